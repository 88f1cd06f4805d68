using Sydefen.Editors;
using Sydefen.Editors.LinearGauge;

namespace Sydefen.ComponentProvider.Descriptions.LinearGauge
{
    /// <summary>
    /// Registeres property editors of LinearGauge properties at editors provider.
    /// </summary>
    public class LinearGaugePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // The key names the view model type, not a component type, matching where the property
            // is described.
            EditorsProvider editorsProvider = EditorsProvider.Singleton;

            // To add property editor for a property of a component, take this.
            editorsProvider.RegisterEditorDescriptor("LinearGaugeViewModel.LinearGaugeLayoutMode", typeof(LinearGaugeStylePropertyEditor));
        }
    }
}
