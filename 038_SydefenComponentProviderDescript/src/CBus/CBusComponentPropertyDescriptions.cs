/*
 * Registers the property-grid descriptions for the CBus component and then sets the order of its
 * settings. InitPropertyDescriptions runs the base setup first, adds one description per property,
 * and calls SortProperties last, once every entry exists. Each description's display name and
 * description text are looked up from PDRes by key. SortProperties adds the basic properties and
 * then lists the settings names under the settings category in a fixed sequence.
 */
namespace Sydefen.ComponentProvider.Descriptions.CBus
{
    public class CBusComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels is the only entry here that passes 1032 rather than 0 as the fifth
            // argument. Every call follows the same shape: owner type name, property name, display
            // name, description text, that number, then two nulls.
            AddPropertyDescription("CBusComponent", "Channels", PDRes.GetPropertyName("CBus.Channels"), PDRes.GetPropertyDescription("CBus.Channels"), 1032, null, null);
            AddPropertyDescription("CBusComponent", "ConnectionSettings", PDRes.GetPropertyName("CBus.ConnectionSettings"), PDRes.GetPropertyDescription("CBus.ConnectionSettings"), 0, null, null);
            AddPropertyDescription("CBusComponent", "UpdateIntervall", PDRes.GetPropertyName("CBus.UpdateIntervall"), PDRes.GetPropertyDescription("CBus.UpdateIntervall"), 0, null, null);
            AddPropertyDescription("CBusComponent", "SingleStepWidtch", PDRes.GetPropertyName("CBus.SingleStepWidtch"), PDRes.GetPropertyDescription("CBus.SingleStepWidtch"), 0, null, null);
            AddPropertyDescription("CBusComponent", "AngleFullOpenCloseSteps", PDRes.GetPropertyName("CBus.AngleFullOpenCloseSteps"), PDRes.GetPropertyDescription("CBus.AngleFullOpenCloseSteps"), 0, null, null);
            AddPropertyDescription("CBusComponent", "DriverOnOff", PDRes.GetPropertyName("CBus.DriverOnOff"), PDRes.GetPropertyDescription("CBus.DriverOnOff"), 0, null, null);


            // SpDriverOnOff reuses the CBus.DriverOnOff resource keys, so it shows the same name
            // and description text as DriverOnOff.
            AddPropertyDescription("CBusComponent", "SpDriverOnOff", PDRes.GetPropertyName("CBus.DriverOnOff"), PDRes.GetPropertyDescription("CBus.DriverOnOff"), 0, null, null);
            AddPropertyDescription("CBusComponent", "ConnectionState", PDRes.GetPropertyName("CBus.ConnectionState"), PDRes.GetPropertyDescription("CBus.ConnectionState"), 0, null, null);

            // The three debug properties take their text from keys whose names differ from the
            // property names: ReceivedEvents, StatusEvents and LevelEvents.
            AddPropertyDescription("CBusComponent", "DebugEvents", PDRes.GetPropertyName("CBus.ReceivedEvents"), PDRes.GetPropertyDescription("CBus.ReceivedEvents"), 0, null, null);
            AddPropertyDescription("CBusComponent", "DebugStatus", PDRes.GetPropertyName("CBus.StatusEvents"), PDRes.GetPropertyDescription("CBus.StatusEvents"), 0, null, null);
            AddPropertyDescription("CBusComponent", "DebugLevelEvents", PDRes.GetPropertyName("CBus.LevelEvents"), PDRes.GetPropertyDescription("CBus.LevelEvents"), 0, null, null);

            SortProperties();
        }

        private void SortProperties()
        {
            // Basic properties go in before any settings name, and the settings names then follow
            // in the order of these calls. ConnectionState, SpDriverOnOff and the debug entries
            // are given no position in this method.
            AddBasicProperties();
            //Settings
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionSettings");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ComType");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ComPort");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BaudRate");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CGateServer");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CGateCommandPort");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CGateEventPort");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateIntervall");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SingleStepWidtch");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AngleFullOpenCloseSteps");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");


        }
    }
}
