/*
 * Registers two editor descriptor types with the shared EditorsProvider singleton, each under a
 * "Type.Property" string that names the property it is registered for.
 */
using Sydefen.Editors;
using Sydefen.Editors.Plotter;

namespace Sydefen.ComponentProvider.Descriptions.Plotter
{
	public class PlotterPropertyEditorInfos
	{
		public static void InitPropertyEditorInfos()
		{
            EditorsProvider.Singleton.RegisterEditorDescriptor("PlotterComponent.Channels", typeof(PlotterInputChannelListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("PlotterViewModel.ChartThemeEnum", typeof(EditorDescriptorChartThemeEnum));
        }
	}
}
