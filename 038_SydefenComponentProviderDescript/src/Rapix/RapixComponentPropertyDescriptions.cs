/*
 * Registers the RapixComponent properties with localized text, read-only and container flags, and
 * integer bounds, then orders the connection and timing settings. RapixPropertyEditorInfos is a
 * separate static step. It attaches list, password and range editors using
 * "RapixComponent.Property" keys, which must match the names used in the descriptions.
 * InitPropertyDescriptions runs the base setup, adds every description, and sorts last, because
 * the sort entries refer to the described names.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Editors.EMailer;
using Sydefen.Editors.Common;
using Sydefen.DescriptionsLanguage;
using Sydefen.Editors.Rapix;
using EditorDescriptorUIntRangeTimeout = Sydefen.Editors.Rapix.EditorDescriptorUIntRangeTimeout;

namespace Sydefen.ComponentProvider.Descriptions.Rapix
{
    public class RapixComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The property is named Channels, but its text comes from the "Rapix.Zones" key, and
            // its editor is the zone list descriptor. Channels combines two flags, while
            // Properties and Flags below are only read-only strings.
            this.AddPropertyDescription("RapixComponent", "Channels", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.Zones"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.Zones"), PropertyDescriptionTypes.IsReadOnlyString | PropertyDescriptionTypes.IsContainerForComplexValue);            
            this.AddPropertyDescription("RapixComponent", "Properties", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.Properties"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.Properties"), PropertyDescriptionTypes.IsReadOnlyString);
            this.AddPropertyDescription("RapixComponent", "Flags", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.Flags"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.Flags"), PropertyDescriptionTypes.IsReadOnlyString);

            // PropertyDriverOnOff and the later DriverOnOff both read their name and description
            // from the same "Rapix.DriverOnOff" key. Only PropertyDriverOnOff gets a sort entry.
            this.AddPropertyDescription("RapixComponent", "PropertyDriverOnOff", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.DriverOnOff"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.DriverOnOff"), PropertyDescriptionTypes.None);

            this.AddPropertyDescription("RapixComponent", "Server", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.Server"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.Server"), PropertyDescriptionTypes.None);
            this.AddPropertyDescription("RapixComponent", "User", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.User"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.User"), PropertyDescriptionTypes.None);
            // Password gets the password-string editor in RapixPropertyEditorInfos.
            this.AddPropertyDescription("RapixComponent", "Password", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.Password"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.Password"), PropertyDescriptionTypes.None);
            
            // Timeout and DefaultFadeTime both have bounds of 1 and 10, and each also gets a
            // dedicated unsigned-range editor. DaliStateUpdateInterval allows 0 through 60 and has
            // no custom editor.
            this.AddPropertyDescription("RapixComponent", "Timeout", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.Timeout"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.Timeout"), PropertyDescriptionTypes.None, new IntegerRangeValidationRule(1, 10));
            this.AddPropertyDescription("RapixComponent", "DaliStateUpdateInterval", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.DaliStateUpdateInterval"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.DaliStateUpdateInterval"), PropertyDescriptionTypes.None, new IntegerRangeValidationRule(0, 60));
            this.AddPropertyDescription("RapixComponent", "DefaultFadeTime", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.DefaultFadeTime"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.DefaultFadeTime"), PropertyDescriptionTypes.None, new IntegerRangeValidationRule(1, 10));
            
            this.AddPropertyDescription("RapixComponent", "SendFadeTimeAtStartup", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.SendFadeTimeAtStartup"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.SendFadeTimeAtStartup"), PropertyDescriptionTypes.None);            
            this.AddPropertyDescription("RapixComponent", "ConnectionState", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.ConnectionState"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.ConnectionState"), PropertyDescriptionTypes.None);            
            this.AddPropertyDescription("RapixComponent", "GetStatusAllZones", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.GetStatusAllZones"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.GetStatusAllZones"));
            this.AddPropertyDescription("RapixComponent", "DriverOnOff", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.DriverOnOff"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.DriverOnOff"));
            this.AddPropertyDescription("RapixComponent", "SendResults", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.SendResults"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.SendResults"));
            // StatusEvents takes its text from the "Rapix.StatusUpdates" key.
            this.AddPropertyDescription("RapixComponent", "StatusEvents", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.StatusUpdates"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.StatusUpdates"));
            this.AddPropertyDescription("RapixComponent", "Debug", DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyName("Rapix.Debug"), DescriptionsLanguage.BaseDescriptions.PDRes.GetPropertyDescription("Rapix.Debug"));

            this.SortProperties();
        }
        private void SortProperties()
        {
            // After the basic properties, eleven settings entries follow. They start with the
            // connection fields Server, User and Password, then the three lists, then the timing
            // values.
            this.AddBasicProperties( );
            
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Server");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "User");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Password");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Properties");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Flags");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DaliStateUpdateInterval");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultFadeTime");
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendFadeTimeAtStartup");
            // The sort entry uses PropertyDriverOnOff, not DriverOnOff, so only the former is
            // placed in settings.
            this.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");
            
        }
        
    }

    public class RapixPropertyEditorInfos
    {
        /// <summary>
        /// Each key joins "RapixComponent" with a property name described above. Three list
        /// editors, a password editor and two range editors are registered through the shared
        /// EditorsProvider.Singleton.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("RapixComponent.Channels", typeof(RapixZoneListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("RapixComponent.Properties", typeof(RapixPropertyListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("RapixComponent.Flags", typeof(RapixFlagListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("RapixComponent.Password", typeof(EditorDescriptorPasswordString));
            // EditorDescriptorUIntRangeTimeout is resolved through the alias at the top, so the
            // Rapix version is the one registered.
            EditorsProvider.Singleton.RegisterEditorDescriptor("RapixComponent.Timeout", typeof(EditorDescriptorUIntRangeTimeout));
            EditorsProvider.Singleton.RegisterEditorDescriptor("RapixComponent.DefaultFadeTime", typeof(EditorDescriptorUIntRangeDefaultFadeTime));

            
        }
    }
}
