/*
 * Enumerates the server console's tabs, plus the actions for a wait indicator, messages, network
 * changes and server status.
 */
namespace Sydefen.DataPackets.ServerConsole
{
    public enum ConsoleTab
    {
        All,
        SolutionPage,
        ServerMonitor,
        DbConfiguration,
        DebugServerSolutionPage,
        PingServerSettings
    }

    public enum ConsoleAction
    {
        None,
        ShowWaitIndicator,
        CloseWaitIndicator,
        Message,
        NetChangedMessage,
        ServerStatus
    }
}
