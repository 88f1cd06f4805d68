/*
 * Defines the remote terminal contract and its delegates. Commands run either synchronously,
 * returning the response, or asynchronously, with results raised through OnAssyncResult.
 * TermianlType selects SSH or Telnet.
 */
namespace Sydefen.Utils.RemoteTerminal
{
    public interface IRemoteTerminal
    {
        event RemoteTerminalResultDelegate OnAssyncResult;

        bool SendCommand(string command, out string response, out string errorMessage);
        /// <summary>
        /// Returns without a response; the result arrives later through OnAssyncResult. channelId
        /// defaults to -1.
        /// </summary>
        bool SendCommandAssync(string command, out string errorMessage, int channelId = -1);
        bool ConnectAndCheckConnection(out string errorMessage);
        void Disconnect();
    }

    public delegate void RemoteTerminalConnectionDelegate(RemoteTerminalConnectiontEventArgs args);
    public delegate void RemoteTerminalResultDelegate(RemoteTerminalResultEventArgs args);
    /// <summary>
    /// RenciSsh is 0 and Telnet 1.
    /// </summary>
    public enum TermianlType
    {
        RenciSsh,
        Telnet
    }
}
