/*
 * Maps five Gnuplot2 properties to custom editor descriptor types through the shared
 * EditorsProvider. Each key joins "Gnuplot2Component" with a property name described in
 * Gnuplot2PropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.Gnuplot2;
using Sydefen.Editors.Ftp;
using Sydefen.Editors.CultureInfoEditor;

namespace Sydefen.ComponentProvider.Descriptions.Gnuplot2
{
    public class Gnuplot2PropertyEditorInfos
    {
        /// <summary>
        /// Static and stateless, so each call registers the same five key-to-type pairs again.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("Gnuplot2Component.Channels", typeof(ChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("Gnuplot2Component.ImportCulture", typeof(EditorDescriptorCultureInfo));
            EditorsProvider.Singleton.RegisterEditorDescriptor("Gnuplot2Component.Template", typeof(Gnuplot2TemplateEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("Gnuplot2Component.UserDefinedConnection", typeof(FtpConnectionEndpointEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("Gnuplot2Component.PlotType", typeof(EditorDescriptorPlotType));

        }
    }
}
