// Stand-in for the maker's portal server (not to be had): starts the Portal of this folder.
using System;
using System.Threading;

namespace PortalServer
{
    class Program
    {
        // PortalServer.exe [connectorPort] [publicPort] [username] [password]
        private static void Main(string[] args)
        {
            int connectorPort = args.Length > 0 ? int.Parse(args[0]) : 8182;
            int publicPort = args.Length > 1 ? int.Parse(args[1]) : 8080;
            string username = args.Length > 2 ? args[2] : "user";
            string password = args.Length > 3 ? args[3] : "password";

            Portal portal = new Portal(connectorPort, publicPort, username, password);
            portal.Start();
            Console.WriteLine("Portal: connectors on port " + portal.ConnectorPort + ", tunnels from port " + portal.PublicPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
