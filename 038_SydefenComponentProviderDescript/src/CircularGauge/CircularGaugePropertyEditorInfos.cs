/*
 * Binds the "CircularGaugeViewModel.CircularGaugeStyleIndex" key to EditorDescriptorUIntRangeStyle
 * through EditorsProvider.Singleton.
 */
using Sydefen.Editors;
using Sydefen.Editors.CircularGauge;

namespace Sydefen.ComponentProvider.Descriptions.CircularGauge
{
	public class CircularGaugePropertyEditorInfos
	{
		public static void InitPropertyEditorInfos()
		{
			EditorsProvider.Singleton.RegisterEditorDescriptor("CircularGaugeViewModel.CircularGaugeStyleIndex", typeof(EditorDescriptorUIntRangeStyle));
		}
	}
}
