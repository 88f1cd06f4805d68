using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ComponentUtils.Tests;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Homematic;
using Sydefen.Definitions.Homematic;

namespace Component.Tests
{
    /// <summary>
    /// The Homematic component as the runtime drives it, against a central unit on this machine
    /// that answers the XML-API's lists: a device's reachability, a datapoint's state and a system
    /// variable are sent on their data points in the types of their value types.
    /// </summary>
    [TestFixture]
    public class HomematicTests
    {
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static Tuple<int, string> CentralUnit(string method, string path, string body)
        {
            string xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>";
            if (path.StartsWith("/config/xmlapi/devicelist.cgi"))
                return Tuple.Create(200, xml + "<deviceList><device name=\"Switch\" address=\"LEQ1\" ise_id=\"1001\" interface=\"BidCos-RF\" device_type=\"HM-LC-Sw1-FM\">" +
                    "<channel name=\"Switch:1\" type=\"26\" address=\"LEQ1:1\" ise_id=\"1002\" direction=\"RECEIVER\" index=\"1\" visible=\"true\" operate=\"true\"/></device></deviceList>");
            if (path.StartsWith("/config/xmlapi/statelist.cgi"))
                return Tuple.Create(200, xml + "<stateList><device name=\"Switch\" ise_id=\"1001\" unreach=\"false\"><channel name=\"Switch:1\" ise_id=\"1002\">" +
                    "<datapoint name=\"BidCos-RF.LEQ1:1.STATE\" type=\"STATE\" ise_id=\"1003\" value=\"true\" valuetype=\"2\" valueunit=\"\" timestamp=\"1700000000\" operations=\"7\"/>" +
                    "</channel></device></stateList>");
            if (path.StartsWith("/config/xmlapi/sysvarlist.cgi"))
                return Tuple.Create(200, xml + "<systemVariables><systemVariable name=\"Outside\" variable=\"12.500000\" value=\"12.500000\" ise_id=\"950\" unit=\"°C\" type=\"4\"/></systemVariables>");
            if (path.StartsWith("/config/xmlapi/programlist.cgi"))
                return Tuple.Create(200, xml + "<programList></programList>");
            if (path.StartsWith("/config/xmlapi/systemNotification.cgi"))
                return Tuple.Create(200, xml + "<systemNotification></systemNotification>");
            if (path.StartsWith("/config/xmlapi/rssilist.cgi"))
                return Tuple.Create(200, xml + "<rssiList><rssi device=\"LEQ1\" rx=\"-61\" tx=\"65536\"/></rssiList>");
            return Tuple.Create(404, "");
        }

        [Test]
        public void StatesAndSystemVariablesOfTheCentralUnitAreSent()
        {
            int port = FreePort();
            HomematicDeviceChannelList channels = new HomematicDeviceChannelList();
            channels.AddCandidate(new HomematicDeviceChannel { ID = 1, Name = "Switch", ChannelType = ChannelType.Device, IseId = "1001", Address = "LEQ1", HierarchicalName = "Switch (LEQ1)" });
            channels.AddCandidate(new HomematicDeviceChannel { ID = 2, Name = "STATE", ChannelType = ChannelType.State, IseId = "1003", Address = "LEQ1:1.STATE", Parent = "LEQ1:1", PropertyName = "STATE", DataType = "2", Operations = 7, HierarchicalName = "Switch (LEQ1)#1#STATE" });
            HomematicSystemVariableList variables = new HomematicSystemVariableList();
            variables.AddCandidate(new HomematicSystemVariable { ID = 3, Name = "Outside", IseId = "950", DataType = "4" });

            string stateSp = "SpNameFolderDevices#Switch (LEQ1)#1#STATE";
            string reachableSp = "SpNameFolderDevices#Switch (LEQ1)#SpNameSuffixReachable";
            string rssiRxSp = "SpNameFolderDevices#Switch (LEQ1)#SpNameSuffixRssiRx";
            string variableSp = "SpNameFolderSystemVariables#Outside#SpNameSuffixValue";

            RecordingFacade facade = new RecordingFacade();
            Semaphore passDone = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "LastUpdateDuration") passDone.Release(); };
            using (new ComponentUtils.Tests.HttpPeer("http://127.0.0.1:" + port + "/", CentralUnit))
            {
                HomematicComponent homematic = ComponentRun.Start(new HomematicComponent(), facade, configure: c =>
                {
                    c._Property_Connection = new ConnectionConfig { Api = Api.Xml, Ip = "127.0.0.1", Port = port, Timeout = 5 };
                    c._Property_Channels = channels;
                    c._Property_SystemVariables = variables;
                    c._Property_DriverOnOff = true;
                });
                try
                {
                    homematic.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(passDone.WaitOne(30000), Is.True, "a polling pass ended");
                    Assert.That(facade.SentOn(stateSp), Is.EqualTo(new object[] { true }));
                    Assert.That(facade.SentOn(reachableSp), Is.EqualTo(new object[] { true }));
                    Assert.That(facade.SentOn(rssiRxSp), Is.EqualTo(new object[] { -61 }));
                    Assert.That(facade.SentOn(variableSp), Is.EqualTo(new object[] { 12.5f }));
                    Assert.That(facade.SentOn("ConnectionState"), Does.Contain(true));
                }
                finally
                {
                    ComponentRun.Stop(homematic);
                }
            }
        }

        [Test]
        public void AProgramIsSwitchedWithTheVisibilityTheCentralUnitReports()
        {
            int port = FreePort();
            HomematicProgramList programs = new HomematicProgramList();
            programs.AddCandidate(new HomematicProgram { ID = 4, Name = "Night", IseId = "2001" });
            Func<string, string, string, Tuple<int, string>> centralUnit = (method, path, body) =>
            {
                string xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>";
                if (path.StartsWith("/config/xmlapi/programlist.cgi"))
                    return Tuple.Create(200, xml + "<programList><program id=\"2001\" active=\"true\" timestamp=\"1700000000\" name=\"Night\" description=\"\" visible=\"false\" operate=\"true\"/></programList>");
                if (path.StartsWith("/config/xmlapi/programactions.cgi"))
                    return Tuple.Create(200, xml + "<result><changed id=\"2001\"/></result>");
                return CentralUnit(method, path, body);
            };

            RecordingFacade facade = new RecordingFacade();
            Semaphore activeStateSent = new Semaphore(0, 100);
            facade.ValueSent += (name, value) => { if (name == "SpNameFolderPrograms#Night (2001)#SpNameSuffixActiveState") activeStateSent.Release(); };
            using (ComponentUtils.Tests.HttpPeer peer = new ComponentUtils.Tests.HttpPeer("http://127.0.0.1:" + port + "/", centralUnit))
            {
                HomematicComponent homematic = ComponentRun.Start(new HomematicComponent(), facade, configure: c =>
                {
                    c._Property_Connection = new ConnectionConfig { Api = Api.Xml, Ip = "127.0.0.1", Port = port, Timeout = 5 };
                    c._Property_Programs = programs;
                    c._Property_DriverOnOff = true;
                });
                try
                {
                    homematic.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(activeStateSent.WaitOne(30000), Is.True, "the programs were read");

                    ComponentRun.Receive(homematic, "SpNameFolderPrograms#Night (2001)#SpNameSuffixActive", false);

                    Assert.That(peer.Received, Has.Member("GET /config/xmlapi/programactions.cgi?program_id=2001&active=false&visible=false "));
                }
                finally
                {
                    ComponentRun.Stop(homematic);
                }
            }
        }
    }
}
