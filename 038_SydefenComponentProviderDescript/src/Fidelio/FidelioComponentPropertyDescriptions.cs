/*
 * Supplies the property-grid setup for the Fidelio component. FidelioComponentPropertyDescriptions
 * adds a localized name and description for each property under the "FidelioComponent" key, then
 * orders the settings group. SortProperties is called last, after every description has been
 * added. FidelioPropertyEditorInfos separately registers editor descriptor types for the channel,
 * port, class-of-service, language and check-in/out time properties, keyed by the same property
 * names.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Fidelio
{
    public class FidelioComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region init

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels is the only Fidelio entry passing the 0x408 argument, the same value the
            // CAN bus channels and the ESPA sender channels use.
            AddPropertyDescription("FidelioComponent", "Channels", PDRes.GetPropertyName("Fidelio.Channels"), PDRes.GetPropertyDescription("Fidelio.Channels"), 0x408);
            AddPropertyDescription("FidelioComponent", "ServerIp", PDRes.GetPropertyName("Fidelio.ServerIp"), PDRes.GetPropertyDescription("Fidelio.ServerIp"));
            AddPropertyDescription("FidelioComponent", "ServerPort", PDRes.GetPropertyName("Fidelio.ServerPort"), PDRes.GetPropertyDescription("Fidelio.ServerPort"));
            AddPropertyDescription("FidelioComponent", "Encoding", PDRes.GetPropertyName("Fidelio.Encoding"), PDRes.GetPropertyDescription("Fidelio.Encoding"));
            AddPropertyDescription("FidelioComponent", "ShowMetaDataInMessageText", PDRes.GetPropertyName("Fidelio.ShowMetaDataInMessageText"), PDRes.GetPropertyDescription("Fidelio.ShowMetaDataInMessageText"));
            AddPropertyDescription("FidelioComponent", "ClassOfServiceDataTypes", PDRes.GetPropertyName("Fidelio.ClassOfServiceDataTypes"), PDRes.GetPropertyDescription("Fidelio.ClassOfServiceDataTypes"));
            AddPropertyDescription("FidelioComponent", "DefaultLanguage", PDRes.GetPropertyName("Fidelio.DefaultLanguage"), PDRes.GetPropertyDescription("Fidelio.DefaultLanguage"));
            AddPropertyDescription("FidelioComponent", "SendAtStartup", PDRes.GetPropertyName("Fidelio.SendAtStartup"), PDRes.GetPropertyDescription("Fidelio.SendAtStartup"));
            AddPropertyDescription("FidelioComponent", "CheckInTime", PDRes.GetPropertyName("Fidelio.CheckInTime"), PDRes.GetPropertyDescription("Fidelio.CheckInTime"));
            AddPropertyDescription("FidelioComponent", "CheckOutTime", PDRes.GetPropertyName("Fidelio.CheckOutTime"), PDRes.GetPropertyDescription("Fidelio.CheckOutTime"));
            AddPropertyDescription("FidelioComponent", "DriverOnOff", PDRes.GetPropertyName("Fidelio.DriverOnOff"), PDRes.GetPropertyDescription("Fidelio.DriverOnOff"));
            AddPropertyDescription("FidelioComponent", "Debug", PDRes.GetPropertyName("Fidelio.Debug"), PDRes.GetPropertyDescription("Fidelio.Debug"));
            // ConnectionState, Resync and Debug are described but not placed in the sort order
            // below.
            AddPropertyDescription("FidelioComponent", "ConnectionState", PDRes.GetPropertyName("Fidelio.ConnectionState"), PDRes.GetPropertyDescription("Fidelio.ConnectionState"));
            AddPropertyDescription("FidelioComponent", "Resync", PDRes.GetPropertyName("Fidelio.Resync"), PDRes.GetPropertyDescription("Fidelio.Resync"));
            // The Sp entries reuse the SendAtStartup and DriverOnOff resource keys, so each shows
            // the same name and description text as its counterpart.
            AddPropertyDescription("FidelioComponent", "SpSendAtStartup", PDRes.GetPropertyName("Fidelio.SendAtStartup"), PDRes.GetPropertyDescription("Fidelio.SendAtStartup"));
            AddPropertyDescription("FidelioComponent", "SpDriverOnOff", PDRes.GetPropertyName("Fidelio.DriverOnOff"), PDRes.GetPropertyDescription("Fidelio.DriverOnOff"));

            SortProperties();
        }

        #endregion // init

        #region methods

        private void SortProperties()
        {
            AddBasicProperties();
            // AutoIncrementID goes into the component category right after the shared entries,
            // although this class adds no description for it.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");
            // The settings order matches the order in which the descriptions were added, from
            // Channels through DriverOnOff.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServerIp");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServerPort");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Encoding");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowMetaDataInMessageText");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ClassOfServiceDataTypes");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultLanguage");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendAtStartup");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CheckInTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CheckOutTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

        #endregion // methods
    }

    public class FidelioPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Editor

            // Channels
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioComponent.Channels", typeof(Editors.Fidelio.EditorDescriptorFidelioRooms));
            // ServerPort is registered with EditorDescriptorUIntRangePort; ServerIp, Encoding,
            // ShowMetaDataInMessageText, SendAtStartup and DriverOnOff get no editor from this
            // method.
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioComponent.ServerPort", typeof(Editors.Fidelio.EditorDescriptorUIntRangePort));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioComponent.ClassOfServiceDataTypes", typeof(Editors.Fidelio.EditorDescriptorClassOfService));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioComponent.DefaultLanguage", typeof(Editors.Fidelio.EditorDescriptorDefaultLanguage));
            // Check-in and check-out time share the EditorDescriptorUIntRangeTime type, so a
            // change to that descriptor affects both properties.
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioComponent.CheckInTime", typeof(Editors.Fidelio.EditorDescriptorUIntRangeTime));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioComponent.CheckOutTime", typeof(Editors.Fidelio.EditorDescriptorUIntRangeTime));

        }
    }
}
