using System;
using PingServer;

namespace PortalConnector.Tests
{
    /// <summary>
    /// Runs one round of the connector as its Main does (new Server, Start), inside an application domain whose
    /// config file the test has written, as the connector reads its settings from its own config file.
    /// </summary>
    public class ConnectorRunner : MarshalByRefObject
    {
        public int Start()
        {
            return new Server().Start();
        }
    }
}
