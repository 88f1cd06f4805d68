/*
 * Registers the property descriptions of the ZigbeeLightLinkComponent type and orders its
 * settings, following the same pattern as PrayTimerComponentPropertyDescriptions. The pattern is
 * base registration first, then one AddPropertyDescription per property with text from PDRes, then
 * SortProperties. The names Channels, Sensors, Groups, Szenes, Connection, TransitionTime and
 * UpdateInterval equal the names under which ZigbeeLightLinkPropertyEditorInfos registers editors
 * for "ZigbeeLightLinkComponent.", so renaming one means changing both files.
 */
#region Usings
using Sydefen.Component.Definitions;
#endregion

namespace Sydefen.ComponentProvider.Descriptions.ZigbeeLightLink
{
    public class ZigbeeLightLinkComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // Runs the base registration before the component's own entries are added.
            base.InitPropertyDescriptions();
            
           
            // Only these four entries pass a nonzero fifth argument: Channels passes 1032,
            // Sensors, Groups and Szenes pass 8, and every other entry passes 0.
            AddPropertyDescription("ZigbeeLightLinkComponent", "Channels", PDRes.GetPropertyName("ZigbeeLightLink.Channels"), PDRes.GetPropertyDescription("ZigbeeLightLink.Channels"), 1032, null, null);
            AddPropertyDescription("ZigbeeLightLinkComponent", "Sensors", PDRes.GetPropertyName("ZigbeeLightLink.Sensors"), PDRes.GetPropertyDescription("ZigbeeLightLink.Sensors"), 8, null, null);
            AddPropertyDescription("ZigbeeLightLinkComponent", "Groups", PDRes.GetPropertyName("ZigbeeLightLink.Groups"), PDRes.GetPropertyDescription("ZigbeeLightLink.Groups"), 8, null, null);
            // The property is spelled Szenes, which matches the editor key
            // "ZigbeeLightLinkComponent.Szenes" and the sort call below. Its text comes from the
            // ZigbeeLightLink.Scenes key.
            AddPropertyDescription("ZigbeeLightLinkComponent", "Szenes", PDRes.GetPropertyName("ZigbeeLightLink.Scenes"), PDRes.GetPropertyDescription("ZigbeeLightLink.Scenes"), 8, null, null);
            AddPropertyDescription("ZigbeeLightLinkComponent", "Connection", PDRes.GetPropertyName("ZigbeeLightLink.Connection"), PDRes.GetPropertyDescription("ZigbeeLightLink.Connection"), 0, null, null);
            // These two entries take their text from keys under a different prefix than
            // ZigbeeLightLink, so editing the ZigbeeLightLink resources does not change them.
            AddPropertyDescription("ZigbeeLightLinkComponent", "IgnoreBrightnessIfOff", PDRes.GetPropertyName("PhillipsHue.IgnoreBrightnessIfOff"), PDRes.GetPropertyDescription("PhillipsHue.IgnoreBrightnessIfOff"), 0, null, null);
            AddPropertyDescription("ZigbeeLightLinkComponent", "PropertySetIndividualLampOnGroupOnCommand", PDRes.GetPropertyName("PhillipsHue.SetIndividualLampOnGroupOn"), PDRes.GetPropertyDescription("PhillipsHue.SetIndividualLampOnGroupOn"), 0, null, null);
            
            AddPropertyDescription("ZigbeeLightLinkComponent", "UpdateInterval", PDRes.GetPropertyName("ZigbeeLightLink.UpdateInterval"), PDRes.GetPropertyDescription("ZigbeeLightLink.UpdateInterval"), 0, null, null);
            AddPropertyDescription("ZigbeeLightLinkComponent", "TransitionTime", PDRes.GetPropertyName("ZigbeeLightLink.TransitionTime"), PDRes.GetPropertyDescription("ZigbeeLightLink.TransitionTime"), 0, null, null);

            AddPropertyDescription("ZigbeeLightLinkComponent", "PropertyDriverOnOff", PDRes.GetPropertyName("ZigbeeLightLink.DriverOnOff"), PDRes.GetPropertyDescription("ZigbeeLightLink.DriverOnOff"), 0, null, null);

            // SpDriverOnOff reuses the DriverOnOff key, so it shows the same text as
            // PropertyDriverOnOff.
            AddPropertyDescription("ZigbeeLightLinkComponent", "SpDriverOnOff", PDRes.GetPropertyName("ZigbeeLightLink.DriverOnOff"), PDRes.GetPropertyDescription("ZigbeeLightLink.DriverOnOff"), 0, null, null);
            AddPropertyDescription("ZigbeeLightLinkComponent", "SpConnectionState", PDRes.GetPropertyName("ZigbeeLightLink.ConnectionState"), PDRes.GetPropertyDescription("ZigbeeLightLink.ConnectionState"), 0, null, null);

            AddPropertyDescription("ZigbeeLightLinkComponent", "Debug", PDRes.GetPropertyName("ZigbeeLightLink.Debug"), PDRes.GetPropertyDescription("ZigbeeLightLink.Debug"), 0, null, null);
            AddPropertyDescription("ZigbeeLightLinkComponent", "DebugVerbose", PDRes.GetPropertyName("ZigbeeLightLink.DebugVerbose"), PDRes.GetPropertyDescription("ZigbeeLightLink.DebugVerbose"), 0, null, null);

            AddPropertyDescription("ZigbeeLightLinkComponent", "SpSendResults", PDRes.GetPropertyName("ZigbeeLightLink.SendResults"), PDRes.GetPropertyDescription("ZigbeeLightLink.SendResults"), 0, null, null);

            // SpStatusEvents and SpStatusEventsFormated take their text from the StatusUpdates
            // keys, not from keys named after the properties.
            AddPropertyDescription("ZigbeeLightLinkComponent", "SpStatusEvents", PDRes.GetPropertyName("ZigbeeLightLink.StatusUpdates"), PDRes.GetPropertyDescription("ZigbeeLightLink.StatusUpdates"), 0, null, null);
            AddPropertyDescription("ZigbeeLightLinkComponent", "SpStatusEventsFormated", PDRes.GetPropertyName("ZigbeeLightLink.StatusUpdatesFormated"), PDRes.GetPropertyDescription("ZigbeeLightLink.StatusUpdatesFormated"), 0, null, null);
           

            // Called once every description above exists.
            SortProperties();

        }

        /// <summary>
        /// Orders only the configuration properties. IgnoreBrightnessIfOff is placed after
        /// PropertySetIndividualLampOnGroupOnCommand, which is the reverse of their registration
        /// order.
        /// </summary>
        private void SortProperties()
        {
            // Called before this component's own settings are added to the order.
            AddBasicProperties();

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Sensors");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Groups");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Szenes");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertySetIndividualLampOnGroupOnCommand");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IgnoreBrightnessIfOff");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TransitionTime");

            // This is the last entry. Debug, DebugVerbose and all Sp properties get no
            // AddToSortOrder call.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");
        }
    }
}
