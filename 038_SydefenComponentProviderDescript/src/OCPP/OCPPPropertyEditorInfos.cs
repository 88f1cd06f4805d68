/*
 * Maps OCPPComponent properties to their editors. For each "OCPPComponent.<Property>" key it
 * registers an editor descriptor type with the shared EditorsProvider singleton, passing null as
 * the third argument in all fourteen registrations.
 */
using Sydefen.Editors.OCPP;
using Sydefen.Editors.Common;
using Sydefen.Editors.MqttClient;
using Sydefen.Editors;
using Sydefen.Definitions;
using Sydefen.Editors.Ftp;
using Sydefen.Editors.CultureInfoEditor;

namespace Sydefen.ComponentProvider.Descriptions.OCPP
{
    public class OCPPPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.SendMailsConfiguration",    typeof(SendMailsConfigurationEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.GnuplotConfiguration",      typeof(GnuplotConfigurationEditorDescriptor), null);
            // UserDefinedConnection reuses the FTP connection endpoint editor descriptor instead
            // of a dedicated OCPP one.
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.UserDefinedConnection",     typeof(FtpConnectionEndpointEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.Culture",     typeof(EditorDescriptorCultureInfo), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.Seperator",           typeof(EditorDescriptorCommonSeparator), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.Channels",            typeof(OCPPChannelsEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.Meters",              typeof(OCPPMeterEditorDescriptor), null);
            // The Users property is edited through IdTagEditorDescriptor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.Users",               typeof(IdTagEditorDescriptor), null);
            // DisableConfigurations and the DisableConfiguration key below differ only by the
            // trailing s, yet they get different descriptors: OCPPDisableConfigEditorDescriptor
            // here and DisableConfigurationEditorDescriptor there.
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.DisableConfigurations", typeof(OCPPDisableConfigEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.ProxyBackends",       typeof(ProxyConfigEditorDescriptor), null);
            // MqttConnection uses EditorDescriptorConnection, while the plain Connection key below
            // uses ConnectionEditorDescriptor, so the two keys are not interchangeable.
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.MqttConnection",      typeof(EditorDescriptorConnection), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.Connection",          typeof(ConnectionEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.DisableConfiguration", typeof(DisableConfigurationEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("OCPPComponent.EMailSettings",        typeof(EmailAccountEditorDescriptor), null);
        }
    }
}
