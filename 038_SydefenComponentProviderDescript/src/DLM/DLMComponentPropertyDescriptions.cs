/*
 * Declares the properties of the DLMComponent type for the component provider.
 * InitPropertyDescriptions first lets the base class run its own setup. It then registers each
 * DLMComponent property with a display name and a description, both fetched by resource keys
 * prefixed "DLM.", plus a number and an optional range rule. It ends by building the sort order:
 * the base class's basic properties, then a fixed list of settings. Properties missing from that
 * list, such as MaxCurrent, the debug flags and the Sp readings, are still described but get no
 * sort-order entry.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;
using System.Resources;

namespace Sydefen.ComponentProvider.Descriptions.DLM
{
	/// <summary>
	/// Declares no fields; it relies on AddPropertyDescription, AddBasicProperties and
	/// AddToSortOrder from ComponentTypePropertyDescriptions.
	/// </summary>
	public class DLMComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{
		/// <summary>
		/// Each call names the component type "DLMComponent" and the property name as it stands on
		/// that type; the resource key is given separately and is usually that name prefixed with
		/// "DLM.".
		/// </summary>
		public override void InitPropertyDescriptions()
		{
            // The base setup runs before any DLM entry is added, so whatever it prepares is in
            // place for the calls below.
            base.InitPropertyDescriptions();

            // Stations is the only entry here that passes a nonzero number, 1032, instead of 0;
            // its custom editor is registered in DLMPropertyEditorInfos under the key
            // "DLMComponent.Stations".
            AddPropertyDescription("DLMComponent", "Stations", PDRes.GetPropertyName("DLM.Stations"), PDRes.GetPropertyDescription("DLM.Stations"), 1032, null);
            // Currents are checked as doubles; MinCurrent accepts 3 to 1000, while MaxCurrent,
            // MaxAvailableCurrent and MaxAllowedCurrentByFuse accept 3 to 2000, so a value such as
            // 1500 passes for a maximum but not for the minimum.
            AddPropertyDescription("DLMComponent", "MinCurrent", PDRes.GetPropertyName("DLM.MinCurrent"), PDRes.GetPropertyDescription("DLM.MinCurrent"), 0, new DoubleRangeValidationRule(3, 1000));
            AddPropertyDescription("DLMComponent", "MaxCurrent", PDRes.GetPropertyName("DLM.MaxCurrent"), PDRes.GetPropertyDescription("DLM.MaxCurrent"), 0, new DoubleRangeValidationRule(3, 2000));
            AddPropertyDescription("DLMComponent", "MaxAvailableCurrent", PDRes.GetPropertyName("DLM.MaxAvailableCurrent"), PDRes.GetPropertyDescription("DLM.MaxAvailableCurrent"), 0, new DoubleRangeValidationRule(3, 2000));
            AddPropertyDescription("DLMComponent", "MaxAllowedCurrentByFuse", PDRes.GetPropertyName("DLM.MaxAllowedCurrentByFuse"), PDRes.GetPropertyDescription("DLM.MaxAllowedCurrentByFuse"), 0, new DoubleRangeValidationRule(3, 2000));
            // The two timing entries pass null, so unlike UpdateDelay they carry no range rule.
            AddPropertyDescription("DLMComponent", "ChargeEnableToDisableDelay", PDRes.GetPropertyName("DLM.ChargeEnableToDisableDelay"), PDRes.GetPropertyDescription("DLM.ChargeEnableToDisableDelay"), 0, null);
            AddPropertyDescription("DLMComponent", "ChargeReductionSettleTime", PDRes.GetPropertyName("DLM.ChargeReductionSettleTime"), PDRes.GetPropertyDescription("DLM.ChargeReductionSettleTime"), 0, null);
            // BackupCurrent's lower bound is 0 rather than 3, so it may be set below the floor
            // used for MinCurrent.
            AddPropertyDescription("DLMComponent", "BackupCurrent", PDRes.GetPropertyName("DLM.BackupCurrent"), PDRes.GetPropertyDescription("DLM.BackupCurrent"), 0, new DoubleRangeValidationRule(0, 2000));
            // MinimumCurrentDifference and ThresholdOffsetForChargeReductionDetection share the
            // range 0.1 to 50, so zero fails both rules.
            AddPropertyDescription("DLMComponent", "MinimumCurrentDifference", PDRes.GetPropertyName("DLM.MinimumCurrentDifference"), PDRes.GetPropertyDescription("DLM.MinimumCurrentDifference"), 0, new DoubleRangeValidationRule(0.1, 50));
            AddPropertyDescription("DLMComponent", "ShareUnusedCurrent", PDRes.GetPropertyName("DLM.ShareUnusedCurrent"), PDRes.GetPropertyDescription("DLM.ShareUnusedCurrent"), 0, null);
            AddPropertyDescription("DLMComponent", "ThresholdOffsetForChargeReductionDetection", PDRes.GetPropertyName("DLM.ThresholdOffsetForChargeReductionDetection"), PDRes.GetPropertyDescription("DLM.ThresholdOffsetForChargeReductionDetection"), 0, new DoubleRangeValidationRule(0.1, 50));
            // UpdateDelay is the only DLM entry checked as an integer, with the range 0 to 30.
            AddPropertyDescription("DLMComponent", "UpdateDelay", PDRes.GetPropertyName("DLM.UpdateDelay"), PDRes.GetPropertyDescription("DLM.UpdateDelay"), 0, new IntegerRangeValidationRule(0, 30));
            AddPropertyDescription("DLMComponent", "DriverOnOff", PDRes.GetPropertyName("DLM.DriverOnOff"), PDRes.GetPropertyDescription("DLM.DriverOnOff"), 0, null);
            // SpDriverOnOff reads the "DLM.DriverOnOff" resource keys, so it shows the same name
            // and description text as DriverOnOff.
            AddPropertyDescription("DLMComponent", "SpDriverOnOff", PDRes.GetPropertyName("DLM.DriverOnOff"), PDRes.GetPropertyDescription("DLM.DriverOnOff"), 0, null);
            AddPropertyDescription("DLMComponent", "Debug", PDRes.GetPropertyName("DLM.Debug"), PDRes.GetPropertyDescription("DLM.Debug"), 0, null);
            AddPropertyDescription("DLMComponent", "DebugVerbose", PDRes.GetPropertyName("DLM.DebugVerbose"), PDRes.GetPropertyDescription("DLM.DebugVerbose"), 0, null);            
            // The Sp phase entries from here to the combined sums drop the "Sp" prefix in their
            // resource keys, for example property SpPhase1MaxCurrent reads key
            // "DLM.Phase1MaxCurrent"; none of them has a range rule.
            AddPropertyDescription("DLMComponent", "SpPhase1MaxCurrent", PDRes.GetPropertyName("DLM.Phase1MaxCurrent"), PDRes.GetPropertyDescription("DLM.Phase1MaxCurrent"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase2MaxCurrent", PDRes.GetPropertyName("DLM.Phase2MaxCurrent"), PDRes.GetPropertyDescription("DLM.Phase2MaxCurrent"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase3MaxCurrent", PDRes.GetPropertyName("DLM.Phase3MaxCurrent"), PDRes.GetPropertyDescription("DLM.Phase3MaxCurrent"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase1ChargeCurrentSum", PDRes.GetPropertyName("DLM.Phase1ChargeCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase1ChargeCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase2ChargeCurrentSum", PDRes.GetPropertyName("DLM.Phase2ChargeCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase2ChargeCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase3ChargeCurrentSum", PDRes.GetPropertyName("DLM.Phase3ChargeCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase3ChargeCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase1OtherCurrentSum", PDRes.GetPropertyName("DLM.Phase1OtherCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase1OtherCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase2OtherCurrentSum", PDRes.GetPropertyName("DLM.Phase2OtherCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase2OtherCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase3OtherCurrentSum", PDRes.GetPropertyName("DLM.Phase3OtherCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase3OtherCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase1RemainingCurrentSum", PDRes.GetPropertyName("DLM.Phase1RemainingCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase1RemainingCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase2RemainingCurrentSum", PDRes.GetPropertyName("DLM.Phase2RemainingCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase2RemainingCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase3RemainingCurrentSum", PDRes.GetPropertyName("DLM.Phase3RemainingCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase3RemainingCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase1CombinedCurrentSum", PDRes.GetPropertyName("DLM.Phase1CombinedCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase1CombinedCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase2CombinedCurrentSum", PDRes.GetPropertyName("DLM.Phase2CombinedCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase2CombinedCurrentSum"), 0, null);
            AddPropertyDescription("DLMComponent", "SpPhase3CombinedCurrentSum", PDRes.GetPropertyName("DLM.Phase3CombinedCurrentSum"), PDRes.GetPropertyDescription("DLM.Phase3CombinedCurrentSum"), 0, null);            
            // The last two entries pass 0 and null, like the Sp readings above them.
            AddPropertyDescription("DLMComponent", "AtLeastOneStationIsCharging", PDRes.GetPropertyName("DLM.AtLeastOneStationIsCharging"), PDRes.GetPropertyDescription("DLM.AtLeastOneStationIsCharging"), 0, null);
            AddPropertyDescription("DLMComponent", "NumberOfChargingStations", PDRes.GetPropertyName("DLM.NumberOfChargingStations"), PDRes.GetPropertyDescription("DLM.NumberOfChargingStations"), 0, null);
                       
            // The sort order is built only after every description has been added.
            SortProperties();

		}

        /// <summary>
        /// Builds the sort order: the base class's basic properties first, then ten DLM properties
        /// under the settings category in the sequence of the calls below.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            // This sequence differs from the description order: MaxCurrent is skipped, and
            // BackupCurrent and ShareUnusedCurrent come before MinimumCurrentDifference.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Stations");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinCurrent");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxAvailableCurrent");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxAllowedCurrentByFuse");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BackupCurrent");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShareUnusedCurrent");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinimumCurrentDifference");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ThresholdOffsetForChargeReductionDetection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateDelay");
            // DriverOnOff is the last entry; SpDriverOnOff, Debug, DebugVerbose, the Sp readings
            // and the station counts are not added to the sort order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }

    }
}
