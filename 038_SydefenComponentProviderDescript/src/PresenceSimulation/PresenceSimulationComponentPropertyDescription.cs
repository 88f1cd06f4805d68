/*
 * Describes ten properties of PresenceSimulationComponent and orders entries into the component
 * and settings categories. The display texts come from PDRes under "PresenceSimulation." keys that
 * do not always equal the property names; for example, property
 * PresenceSimulation_ActivateSimulation uses key PresenceSimulation.PresenceSimulationActivate.
 * InitPropertyDescriptions runs the base registration, adds the ten entries, then calls
 * SortProperties.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyCategory;
using Sydefen.Resources.PropertyGroup;
using System.Windows;

namespace Sydefen.ComponentProvider.Descriptions.PresenceSimulation
{
	public class PresenceSimulationComponentPropertyDescription : ComponentTypePropertyDescriptions
	{
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

            // PresenceSimulationChannels is the only entry here with a non-zero numeric argument,
            // 1032. It and the two interval entries below have custom editors registered in
            // PresenceSimulationPropertyEditorInfos.
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulationChannels", PDRes.GetPropertyName("PresenceSimulation.Channels"), PDRes.GetPropertyDescription("PresenceSimulation.Channels"), 1032);
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulationIntervall", PDRes.GetPropertyName("PresenceSimulation.SimulationIntervall"), PDRes.GetPropertyDescription("PresenceSimulation.SimulationIntervall"), 0);
            // Apart from the first two, every property name carries a "PresenceSimulation_"
            // prefix, which its resource key does not share.
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulation_TimeLapseIntervall", PDRes.GetPropertyName("PresenceSimulation.TimelapseIntervall"), PDRes.GetPropertyDescription("PresenceSimulation.TimelapseIntervall"), 0);
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulation_ActivateSimulation", PDRes.GetPropertyName("PresenceSimulation.PresenceSimulationActivate"), PDRes.GetPropertyDescription("PresenceSimulation.PresenceSimulationActivate"), 0);
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulation_Reset", PDRes.GetPropertyName("PresenceSimulation.PresenceSimulationReset"), PDRes.GetPropertyDescription("PresenceSimulation.PresenceSimulationReset"), 0);
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulation_ActivateTimeLapse", PDRes.GetPropertyName("PresenceSimulation.PresenceSimulationActivateTimeLapse"), PDRes.GetPropertyDescription("PresenceSimulation.PresenceSimulationActivateTimeLapse"), 0);
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulation_Status", PDRes.GetPropertyName("PresenceSimulation.Status"), PDRes.GetPropertyDescription("PresenceSimulation.Status"), 0);
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulation_Export", PDRes.GetPropertyName("PresenceSimulation.Export"), PDRes.GetPropertyDescription("PresenceSimulation.Export"), 0);
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulation_Import", PDRes.GetPropertyName("PresenceSimulation.Import"), PDRes.GetPropertyDescription("PresenceSimulation.Import"), 0);
            AddPropertyDescription("PresenceSimulationComponent", "PresenceSimulation_ImportExportResult", PDRes.GetPropertyName("PresenceSimulation.ImportExportResult"), PDRes.GetPropertyDescription("PresenceSimulation.ImportExportResult"), 0);

			SortProperties();
		}

		private void SortProperties()
		{
			AddBasicProperties();

			// AutoIncrementID is not described in this class, yet it is placed in the component
			// category, ahead of the settings entries.
			AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

			// These three settings entries are the same three that get custom editors. The
			// activate, reset, status, import and export entries are not placed here.
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PresenceSimulationChannels");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PresenceSimulationIntervall");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PresenceSimulation_TimeLapseIntervall");
		}

	}
}
