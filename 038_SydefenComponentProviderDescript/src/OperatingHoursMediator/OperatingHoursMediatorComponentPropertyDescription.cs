/*
 * Describes the properties of OperatingHoursMediatorComponent: five settings values, then
 * per-group signals for groups A, B and C, then the all-group switch inputs and three numbered
 * SwitchOnGroup entries. Every entry uses the short call form with numeric argument 0 and PDRes
 * texts under "OperatingHoursMediator." keys, which drop the "Component" suffix of the type name.
 * InitPropertyDescriptions runs the base registration, adds these twenty-five entries, and calls
 * SortProperties to put the five settings values into the settings category. NoOfGroups also gets
 * a custom editor from OperatingHoursMediatorPropertyEditorInfos.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyCategory;
using Sydefen.Resources.PropertyGroup;
using System.Windows;

namespace Sydefen.ComponentProvider.Descriptions.OperatingHoursMediator
{
	/// <summary>
	/// Declares no fields; all registration goes through the inherited AddPropertyDescription,
	/// AddBasicProperties and AddToSortOrder.
	/// </summary>
	public class OperatingHoursMediatorComponentPropertyDescription : ComponentTypePropertyDescriptions
	{
		/// <summary>
		/// Runs base.InitPropertyDescriptions before adding entries, so the base descriptions are
		/// kept and these are added on top.
		/// </summary>
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

            // The first five entries are the ones SortProperties places in the settings category,
            // in the same order as they appear here.
            AddPropertyDescription("OperatingHoursMediatorComponent", "NoOfGroups", PDRes.GetPropertyName("OperatingHoursMediator.NoOfGroups"), PDRes.GetPropertyDescription("OperatingHoursMediator.NoOfGroups"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "MaintenanceInterval", PDRes.GetPropertyName("OperatingHoursMediator.MaintenanceInterval"), PDRes.GetPropertyDescription("OperatingHoursMediator.MaintenanceInterval"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "TimeOnOffUpdateInterval", PDRes.GetPropertyName("OperatingHoursMediator.TimeOnOffUpdateInterval"), PDRes.GetPropertyDescription("OperatingHoursMediator.TimeOnOffUpdateInterval"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "InvertAllOn", PDRes.GetPropertyName("OperatingHoursMediator.InvertAllOn"), PDRes.GetPropertyDescription("OperatingHoursMediator.InvertAllOn"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "InvertAllOff", PDRes.GetPropertyName("OperatingHoursMediator.InvertAllOff"), PDRes.GetPropertyDescription("OperatingHoursMediator.InvertAllOff"), 0);
            // Reached, Reset, OffTime, OnTime and SwitchOutput each come as a set of three, one
            // per group letter A to C, with a resource key of the same shape for each entry.
            AddPropertyDescription("OperatingHoursMediatorComponent", "MaintenanceIntervalReachedGroupA", PDRes.GetPropertyName("OperatingHoursMediator.MaintenanceIntervalReachedGroupA"), PDRes.GetPropertyDescription("OperatingHoursMediator.MaintenanceIntervalReachedGroupA"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "MaintenanceIntervalReachedGroupB", PDRes.GetPropertyName("OperatingHoursMediator.MaintenanceIntervalReachedGroupB"), PDRes.GetPropertyDescription("OperatingHoursMediator.MaintenanceIntervalReachedGroupB"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "MaintenanceIntervalReachedGroupC", PDRes.GetPropertyName("OperatingHoursMediator.MaintenanceIntervalReachedGroupC"), PDRes.GetPropertyDescription("OperatingHoursMediator.MaintenanceIntervalReachedGroupC"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "MaintenanceIntervalResetGroupA", PDRes.GetPropertyName("OperatingHoursMediator.MaintenanceIntervalResetGroupA"), PDRes.GetPropertyDescription("OperatingHoursMediator.MaintenanceIntervalResetGroupA"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "MaintenanceIntervalResetGroupB", PDRes.GetPropertyName("OperatingHoursMediator.MaintenanceIntervalResetGroupB"), PDRes.GetPropertyDescription("OperatingHoursMediator.MaintenanceIntervalResetGroupB"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "MaintenanceIntervalResetGroupC", PDRes.GetPropertyName("OperatingHoursMediator.MaintenanceIntervalResetGroupC"), PDRes.GetPropertyDescription("OperatingHoursMediator.MaintenanceIntervalResetGroupC"), 0);
            // The OffTime and OnTime sets follow the same A, B, C order as the maintenance sets
            // above.
            AddPropertyDescription("OperatingHoursMediatorComponent", "OffTimeGroupA", PDRes.GetPropertyName("OperatingHoursMediator.OffTimeGroupA"), PDRes.GetPropertyDescription("OperatingHoursMediator.OffTimeGroupA"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "OffTimeGroupB", PDRes.GetPropertyName("OperatingHoursMediator.OffTimeGroupB"), PDRes.GetPropertyDescription("OperatingHoursMediator.OffTimeGroupB"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "OffTimeGroupC", PDRes.GetPropertyName("OperatingHoursMediator.OffTimeGroupC"), PDRes.GetPropertyDescription("OperatingHoursMediator.OffTimeGroupC"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "OnTimeGroupA", PDRes.GetPropertyName("OperatingHoursMediator.OnTimeGroupA"), PDRes.GetPropertyDescription("OperatingHoursMediator.OnTimeGroupA"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "OnTimeGroupB", PDRes.GetPropertyName("OperatingHoursMediator.OnTimeGroupB"), PDRes.GetPropertyDescription("OperatingHoursMediator.OnTimeGroupB"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "OnTimeGroupC", PDRes.GetPropertyName("OperatingHoursMediator.OnTimeGroupC"), PDRes.GetPropertyDescription("OperatingHoursMediator.OnTimeGroupC"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "SwitchOutputGroupA", PDRes.GetPropertyName("OperatingHoursMediator.SwitchOutputGroupA"), PDRes.GetPropertyDescription("OperatingHoursMediator.SwitchOutputGroupA"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "SwitchOutputGroupB", PDRes.GetPropertyName("OperatingHoursMediator.SwitchOutputGroupB"), PDRes.GetPropertyDescription("OperatingHoursMediator.SwitchOutputGroupB"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "SwitchOutputGroupC", PDRes.GetPropertyName("OperatingHoursMediator.SwitchOutputGroupC"), PDRes.GetPropertyDescription("OperatingHoursMediator.SwitchOutputGroupC"), 0);
            // SwitchInputAllOn and SwitchInputAllOff are inputs for all groups together rather
            // than one per group.
            AddPropertyDescription("OperatingHoursMediatorComponent", "SwitchInputAllOn", PDRes.GetPropertyName("OperatingHoursMediator.SwitchInputAllOn"), PDRes.GetPropertyDescription("OperatingHoursMediator.SwitchInputAllOn"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "SwitchInputAllOff", PDRes.GetPropertyName("OperatingHoursMediator.SwitchInputAllOff"), PDRes.GetPropertyDescription("OperatingHoursMediator.SwitchInputAllOff"), 0);
            // The SwitchOnGroup entries are numbered 1 to 3, while the other per-group sets use
            // the letters A to C. The names are used as they stand in both the property name and
            // the resource key.
            AddPropertyDescription("OperatingHoursMediatorComponent", "SwitchOnGroup1", PDRes.GetPropertyName("OperatingHoursMediator.SwitchOnGroup1"), PDRes.GetPropertyDescription("OperatingHoursMediator.SwitchOnGroup1"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "SwitchOnGroup2", PDRes.GetPropertyName("OperatingHoursMediator.SwitchOnGroup2"), PDRes.GetPropertyDescription("OperatingHoursMediator.SwitchOnGroup2"), 0);
            AddPropertyDescription("OperatingHoursMediatorComponent", "SwitchOnGroup3", PDRes.GetPropertyName("OperatingHoursMediator.SwitchOnGroup3"), PDRes.GetPropertyDescription("OperatingHoursMediator.SwitchOnGroup3"), 0);

			// Sorting runs only after all twenty-five descriptions are in place.
			SortProperties();
		}

		/// <summary>
		/// Places only the five settings values; the twenty per-group and switch entries receive no
		/// position from this method.
		/// </summary>
		private void SortProperties()
		{
			// AddBasicProperties comes before the settings entries, as in the other description
			// classes here.
			AddBasicProperties();
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NoOfGroups");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaintenanceInterval");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeOnOffUpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InvertAllOn");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InvertAllOff");
		}
	}
}
