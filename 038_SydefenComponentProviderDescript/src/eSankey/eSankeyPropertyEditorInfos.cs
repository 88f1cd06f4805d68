/*
 * Binds editor descriptor types to five eSankeyComponent properties in the EditorsProvider
 * registry. Each key is "eSankeyComponent." plus the property name used in
 * eSankeyComponentPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.Common;
using Sydefen.Editors.eSankey;
using Sydefen.Editors.Ftp;

namespace Sydefen.ComponentProvider.Descriptions.eSankey
{
    public class eSankeyPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            #region eSankeyComponent

            // Each key pairs one property with one descriptor type; CustomEncoding,
            // TriggerInterval and the remaining properties get no editor here.
            EditorsProvider.Singleton.RegisterEditorDescriptor("eSankeyComponent.Channels", typeof(eSankeyChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("eSankeyComponent.Encoding", typeof(EditorDescriptorEncoding));
            EditorsProvider.Singleton.RegisterEditorDescriptor("eSankeyComponent.Trigger", typeof(EditorDescriptorTrigger));
            EditorsProvider.Singleton.RegisterEditorDescriptor("eSankeyComponent.DiagramTemplate", typeof(eSankeyDiagrammTemplateEditorDescriptor));
            // UserDefinedConnection gets FtpConnectionEndpointEditorDescriptor from the Ftp
            // editors namespace.
            EditorsProvider.Singleton.RegisterEditorDescriptor("eSankeyComponent.UserDefinedConnection", typeof(FtpConnectionEndpointEditorDescriptor));
            
            #endregion eSankeyComponent
        }
    }
}
