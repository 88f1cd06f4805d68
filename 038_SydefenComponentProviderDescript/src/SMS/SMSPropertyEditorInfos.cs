/*
 * Maps the three SMS configuration properties, the same ones that share the dependent-name list in
 * SMSComponentPropertyDescriptions, to editor descriptor types in the shared EditorsProvider
 * registry under keys of the form "SMSComponent.<property>".
 */
using Sydefen.Editors;
using Sydefen.Editors.SMS;

namespace Sydefen.ComponentProvider.Descriptions.SMS
{
    public class SMSPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SMSComponent.Channels", typeof(EditorDescriptorConnections));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SMSComponent.Recipients", typeof(RecipientsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SMSComponent.ServiceConfig", typeof(EditorDescriptorService));
        }
    }
}
