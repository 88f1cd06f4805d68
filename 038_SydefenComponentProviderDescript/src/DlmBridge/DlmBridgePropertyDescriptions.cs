/*
 * Registers display metadata for the "DlmBridgeComponent" type: first fixed entries with localized
 * names and descriptions from PDRes, then three per-phase sets built in a loop, and finally the
 * settings-category order. Every entry passes 0x0000 and no validation rule. The name given to
 * AddPropertyDescription is passed separately from the resource key used for its text, and several
 * of them differ, so renaming one does not rename the other. SortProperties runs after all entries
 * are added and calls AddBasicProperties before naming StationName and DriverOnOff.
 */
namespace Sydefen.ComponentProvider.Descriptions.DlmBridge
{
    using Sydefen.Definitions.ValidationRules;
    using Sydefen.Resources.PropertyGroup;
	using Sydefen.ComponentProvider.Descriptions;

    public class DlmBridgePropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initializes the property descriptions
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            

            AddPropertyDescription("DlmBridgeComponent", "StationName", PDRes.GetPropertyName("DlmBridge.StationName"), PDRes.GetPropertyDescription("DlmBridge.StationName"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "DriverOnOff", PDRes.GetPropertyName("DlmBridge.DriverOnOff"), PDRes.GetPropertyDescription("DlmBridge.DriverOnOff"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "Debug", PDRes.GetPropertyName("DlmBridge.Debug"), PDRes.GetPropertyDescription("DlmBridge.Debug"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "DebugVerbose", PDRes.GetPropertyName("DlmBridge.DebugVerbose"), PDRes.GetPropertyDescription("DlmBridge.DebugVerbose"), 0x0000);
            // Sp_DriverOnOff and SpStationName reuse the DriverOnOff and StationName resources, so
            // each pair gets identical name and description text while remaining two properties.
            AddPropertyDescription("DlmBridgeComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("DlmBridge.DriverOnOff"), PDRes.GetPropertyDescription("DlmBridge.DriverOnOff"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "SpStationName", PDRes.GetPropertyName("DlmBridge.StationName"), PDRes.GetPropertyDescription("DlmBridge.StationName"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "DlmConnection", PDRes.GetPropertyName("DlmBridge.DlmConnection"), PDRes.GetPropertyDescription("DlmBridge.DlmConnection"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "CurrentMax", PDRes.GetPropertyName("DlmBridge.CurrentMax"), PDRes.GetPropertyDescription("DlmBridge.CurrentMax"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "AtLeastOneChargingTotal", PDRes.GetPropertyName("DlmBridge.AtLeastOneChargingTotal"), PDRes.GetPropertyDescription("DlmBridge.AtLeastOneChargingTotal"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "Enabled", PDRes.GetPropertyName("DlmBridge.Enabled"), PDRes.GetPropertyDescription("DlmBridge.Enabled"), 0x0000);
            // AtLeastOneCharging and NumberOfChargingChargepoints read resources suffixed
            // "Locale", while their "Total" counterparts read keys that match their property
            // names. The loop below follows the same pattern for CurrentCharge and CurrentOther.
            AddPropertyDescription("DlmBridgeComponent", "AtLeastOneCharging", PDRes.GetPropertyName("DlmBridge.AtLeastOneChargingLocale"), PDRes.GetPropertyDescription("DlmBridge.AtLeastOneChargingLocale"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "NumberOfChargingChargepointsTotal", PDRes.GetPropertyName("DlmBridge.NumberOfChargingChargepointsTotal"), PDRes.GetPropertyDescription("DlmBridge.NumberOfChargingChargepointsTotal"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "NumberOfChargingChargepoints", PDRes.GetPropertyName("DlmBridge.NumberOfChargingChargepointsLocale"), PDRes.GetPropertyDescription("DlmBridge.NumberOfChargingChargepointsLocale"), 0x0000);
            // CurrentMin, CurrentMax and CurrentBackup carry no validation rule here, unlike the
            // range-checked current settings in OcppClientPropertyDescriptions.
            AddPropertyDescription("DlmBridgeComponent", "CurrentMin", PDRes.GetPropertyName("DlmBridge.CurrentMin"), PDRes.GetPropertyDescription("DlmBridge.CurrentMin"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "CurrentBackup", PDRes.GetPropertyName("DlmBridge.CurrentBackup"), PDRes.GetPropertyDescription("DlmBridge.CurrentBackup"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "Lock", PDRes.GetPropertyName("DlmBridge.Lock"), PDRes.GetPropertyDescription("DlmBridge.Lock"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "CurrentAssigned", PDRes.GetPropertyName("DlmBridge.CurrentAssigned"), PDRes.GetPropertyDescription("DlmBridge.CurrentAssigned"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "CurrentUsedMax", PDRes.GetPropertyName("DlmBridge.CurrentUsedMax"), PDRes.GetPropertyDescription("DlmBridge.CurrentUsedMax"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "CurrentUnusedMin", PDRes.GetPropertyName("DlmBridge.CurrentUnusedMin"), PDRes.GetPropertyDescription("DlmBridge.CurrentUnusedMin"), 0x0000);
            AddPropertyDescription("DlmBridgeComponent", "CurrentFreeMin", PDRes.GetPropertyName("DlmBridge.CurrentFreeMin"), PDRes.GetPropertyDescription("DlmBridge.CurrentFreeMin"), 0x0000);

      
            
            // Adds nine entries per pass for i = 1, 2, 3, so 27 per-phase entries in total. Each
            // property name is formatted as "{base} (L{i})": with i = 2, "CurrentFree" becomes
            // "CurrentFree (L2)", and the display name becomes the localized CurrentFree name
            // followed by " (L2)". The description argument is built from the same name resource,
            // so each per-phase entry's description equals its display name.
            for (int i = 1; i <= 3; i++)
            {
                // These property names contain a space and parentheses, so any code that looks one
                // up by name needs the exact formatted string, for example "CurrentMeassured
                // (L3)".
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "CurrentFree", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentFree"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentFree"), i), 0x0000);
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "CurrentUnused", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentUnused"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentUnused"), i), 0x0000);
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "CurrentMeassured", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentMeassured"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentMeassured"), i), 0x0000);
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "CurrentCharge", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentChargeLocale"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentChargeLocale"), i), 0x0000);
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "CurrentChargeTotal", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentChargeTotal"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentChargeTotal"), i), 0x0000);
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "CurrentOther", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentOtherLocale"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentOtherLocale"), i), 0x0000);
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "CurrentOtherTotal", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentOtherTotal"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentOtherTotal"), i), 0x0000);
                // The property named "Current (Lx)" takes its text from the DlmBridge.CurrentTotal
                // resource rather than from a key named Current.
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "Current", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentTotal"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentTotal"), i), 0x0000);                
                AddPropertyDescription("DlmBridgeComponent", string.Format("{0} (L{1})", "CurrentSupply", i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentSupply"), i), string.Format("{0} (L{1})", PDRes.GetPropertyName("DlmBridge.CurrentSupply"), i), 0x0000);                
           }
 
            // Runs after the loop, so the sort step comes after every fixed and per-phase entry
            // has been added.
            this.SortProperties();
        }

        /// <summary>
        /// Sort the properties
        /// </summary>
        private void SortProperties()
        {


            // Only StationName and DriverOnOff are named in the settings-category order; the
            // per-phase values and the current limits are not listed here.
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StationName");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");


        }
    }
}
