using Sydefen.Definitions.VoIP;

using DevExpress.Xpf.Core.Commands;

namespace Sydefen.Utils.VoIP
{
    /// <summary>
    /// Takes no arguments; the handler decides how to show the settings window.
    /// </summary>
    public delegate void ShowSettingsDialogDelegate();

    /// <summary>
    /// Client-side VoIP settings and phone-line registration. RegisterPhoneLine does nothing unless
    /// a server is configured. UnregisterPhoneLine closes that connection.
    /// </summary>
    public interface IVoipClientMachineSettings
    {
        /// <summary>
        /// Request to display the settings window
        /// </summary>
        event ShowSettingsDialogDelegate OnShowSettingsDialog;

        /// <summary>
        /// Request to apply the given settings
        /// </summary>
        DelegateCommand<VoipConfigurationContainer> ApplySettingsCommand { get; set; }

        /// <summary>
        /// Fetch the current Settings
        /// </summary>
        /// <returns></returns>
        VoipConfigurationContainer GetCurrentVoipSettings();

        /// <summary>
        /// Hide the settings window
        /// </summary>
        void HideSettings();

        /// <summary>
        /// Register to configured VOIP ServerMachine, if given
        /// </summary>
        void RegisterPhoneLine();

        /// <summary>
        /// Close the connection to the configured VOIP ServerMachine
        /// </summary>
        void UnregisterPhoneLine();
    }
}
