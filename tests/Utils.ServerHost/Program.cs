using Sydefen.Utils.PortalPingServer;
using Sydefen.Utils.Settings;

namespace Utils.Tests.ServerHost
{
    /// <summary>
    /// Test helper: loads the server settings from the file given and writes the portal
    /// connector's config from them, as the server does before it starts the connector.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            ServerConfigSettingsManager.Singleton.ConfigFile = args[0];
            ServerConfigSettingsManager.Singleton.Initialize();
            PortalPingServerProcess.Singleton.SetPingServerConfig();
            return 0;
        }
    }
}
