using Sydefen.Editors;
using Sydefen.Editors.EnergyConsumptionCounter;

namespace Sydefen.ComponentProvider.Descriptions.EnergyConsumptionCounter
{
    /// <summary>
    /// Class to init the editors for the properties
    /// </summary>
    public class EnergyConsumptionCounterPropertyEditorInfos
    {
        #region Public Methods

        /// <summary>
        /// Binds the settings editor to the Settings property; the key is
        /// "ComponentType.PropertyName" and must match the names used in the property descriptions.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Editor bestimmten Eigenschaften zuordnen
            EditorsProvider.Singleton.RegisterEditorDescriptor("EnergyConsumptionCounterComponent.Settings", typeof(EnergyConsumptionCounterSettingsEditorDescriptor));
        }
        #endregion Public Methods
    }
}
