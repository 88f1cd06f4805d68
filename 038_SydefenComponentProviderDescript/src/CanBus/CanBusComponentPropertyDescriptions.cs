/*
 * Registers the property-grid entries for the CAN bus component. InitPropertyDescriptions runs the
 * base setup, then adds a localized name and description for each property under the
 * "CanBusComponent" key. It then orders the settings group through SortProperties. A separate
 * static class maps four of those properties to editor descriptor types keyed as
 * "CanBusComponent.<property>", so those keys have to match the property names used in the
 * descriptions.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.CanBus
{
    public class CanBusComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region init

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels alone carries the extra 0x408 argument; the remaining entries use the
            // shorter overload.
            AddPropertyDescription("CanBusComponent", "Channels", PDRes.GetPropertyName("CanBus.Channels"), PDRes.GetPropertyDescription("CanBus.Channels"), 0x408);
            AddPropertyDescription("CanBusComponent", "Device", PDRes.GetPropertyName("CanBus.Device"), PDRes.GetPropertyDescription("CanBus.Device"));
            AddPropertyDescription("CanBusComponent", "BaudRate", PDRes.GetPropertyName("CanBus.BaudRate"), PDRes.GetPropertyDescription("CanBus.BaudRate"));
            AddPropertyDescription("CanBusComponent", "FrameFormat", PDRes.GetPropertyName("CanBus.FrameFormat"), PDRes.GetPropertyDescription("CanBus.FrameFormat"));
            AddPropertyDescription("CanBusComponent", "DriverOnOff", PDRes.GetPropertyName("CanBus.DriverOnOff"), PDRes.GetPropertyDescription("CanBus.DriverOnOff"));
            AddPropertyDescription("CanBusComponent", "Debug", PDRes.GetPropertyName("CanBus.Debug"), PDRes.GetPropertyDescription("CanBus.Debug"));
            AddPropertyDescription("CanBusComponent", "DriverState", PDRes.GetPropertyName("CanBus.DriverState"), PDRes.GetPropertyDescription("CanBus.DriverState"));
            AddPropertyDescription("CanBusComponent", "DebugMessageLog", PDRes.GetPropertyName("CanBus.DebugMessageLog"), PDRes.GetPropertyDescription("CanBus.DebugMessageLog"));
            // SpDriverOnOff reuses the CanBus.DriverOnOff resource keys, so it shows the same name
            // and description text as DriverOnOff.
            AddPropertyDescription("CanBusComponent", "SpDriverOnOff", PDRes.GetPropertyName("CanBus.DriverOnOff"), PDRes.GetPropertyDescription("CanBus.DriverOnOff"));
            AddPropertyDescription("CanBusComponent", "VerboseDebug", PDRes.GetPropertyName("CanBus.VerboseDebug"), PDRes.GetPropertyDescription("CanBus.VerboseDebug"));

            // Ordering runs last, after every description above has been added.
            SortProperties();
        }

        #endregion // init

        #region methods

        private void SortProperties()
        {
            // The shared entries go in before the settings entries below. Debug, DriverState,
            // DebugMessageLog, SpDriverOnOff and VerboseDebug are described but not placed in the
            // sort order here.
            AddBasicProperties();

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Device");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BaudRate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FrameFormat");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

        #endregion // methods
    }

    public class CanBusPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {   
            // Channels
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("CanBusComponent.Channels", typeof(Editors.CanBus.EditorDescriptorChannels));
            // Each key joins the component key and the property name from the descriptions above,
            // so renaming a property there means changing the matching string here as well.
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("CanBusComponent.Device", typeof(Editors.CanBus.EditorDescriptorDriver));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("CanBusComponent.BaudRate", typeof(Editors.CanBus.EditorDescriptorBaudRates));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("CanBusComponent.FrameFormat", typeof(Editors.CanBus.EditorDescriptorFrameFormat));

        }
    }
}
