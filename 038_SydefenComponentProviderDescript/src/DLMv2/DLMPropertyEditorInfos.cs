/*
 * Associates seven DLMv2Component properties with editor descriptor types by registering each type
 * on the shared EditorsProvider.Singleton. Each key is the type name, a dot and the property name,
 * all built with nameof, so renaming a member changes its key with it.
 */
using Sydefen.Editors.OCPP;
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.CultureInfoEditor;

namespace Sydefen.ComponentProvider.Descriptions.DLMv2
{
    public class DLMPropertyEditorInfos
    {
        /// <summary>
        /// Static and keeps no state, so every call repeats the same seven registrations; what
        /// happens to a key registered twice is decided inside RegisterEditorDescriptor.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor(nameof(DLMv2Component) + "." + nameof(DLMv2Component.SendMailsConfiguration), typeof(SendMailsConfigurationEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor(nameof(DLMv2Component) + "." + nameof(DLMv2Component.Culture), typeof(EditorDescriptorCultureInfo));
            EditorsProvider.Singleton.RegisterEditorDescriptor(nameof(DLMv2Component) + "." + nameof(DLMv2Component.Seperator), typeof(Sydefen.Editors.Common.EditorDescriptorCommonSeparator));
            EditorsProvider.Singleton.RegisterEditorDescriptor(nameof(DLMv2Component) + "." + nameof(DLMv2Component.Channels), typeof(Editors.DLMv2.ChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor(nameof(DLMv2Component) + "." + nameof(DLMv2Component.IdTagData), typeof(Editors.DLMv2.IdTagEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor(nameof(DLMv2Component) + "." + nameof(DLMv2Component.MqttConnection), typeof(Editors.MqttClient.EditorDescriptorConnection));
            EditorsProvider.Singleton.RegisterEditorDescriptor(nameof(DLMv2Component) + "." + nameof(DLMv2Component.EMailSettings), typeof(Editors.Common.EmailAccountEditorDescriptor));

        }
    }
}
