using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ZWave;
using Sydefen.Definitions.ZWave;

namespace Component.Tests
{
    /// <summary>
    /// The Z-Wave component as the runtime drives it, against a Fibaro Home Center played on
    /// loopback: the Home Center's information and a listed device's value and chosen property
    /// are sent on their data points, and false on the device's on/off point calls its turnOff
    /// action; the data point list shows each button of a scene controller.
    /// </summary>
    [TestFixture]
    public class ZWaveTests
    {
        private const string Devices = "[{\"id\":12,\"name\":\"Kitchen light\",\"roomID\":3,\"type\":\"com.fibaro.binarySwitch\",\"baseType\":\"com.fibaro.actor\",\"enabled\":true,\"visible\":true,"
            + "\"properties\":{\"value\":\"true\",\"power\":\"12.5\",\"dead\":\"false\"},\"actions\":{\"turnOn\":0,\"turnOff\":0}}]";

        [Test]
        public void DeviceStatesAreSentAndOnOffCallsTheDevicesAction()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Semaphore called = new Semaphore(0, 100);
            Func<string, string, string, Tuple<int, string>> homeCenter = (method, path, body) =>
            {
                if (path == "/api/settings/info")
                {
                    return Tuple.Create(200, "{\"serialNumber\":\"HC2-012345\",\"mac\":\"38:60:77:00:00:01\",\"softVersion\":\"4.600\",\"zwaveRegion\":\"EU\"}");
                }
                if (path == "/api/devices")
                {
                    return Tuple.Create(200, Devices);
                }
                if (path.StartsWith("/api/callAction", StringComparison.Ordinal))
                {
                    called.Release();
                    return Tuple.Create(202, "{}");
                }
                return Tuple.Create(404, "");
            };
            RecordingFacade facade = new RecordingFacade();
            Semaphore value = new Semaphore(0, 100);
            facade.ValueSent += (name, sent) => { if (name == "Kitchen light#Property#power") value.Release(); };
            using (ComponentUtils.Tests.HttpPeer peer = new ComponentUtils.Tests.HttpPeer("http://127.0.0.1:" + port + "/", homeCenter))
            {
                ZWaveComponent zwave = ComponentRun.Start(new ZWaveComponent(), facade, configure: c =>
                {
                    c._Property_Connection = new ConnectionConfig { FibaroServer = "127.0.0.1:" + port, FibaroUser = "admin", FibaroPassword = "pw", FibaroTimeout = 10000 };
                    ZWaveDeviceList devices = new ZWaveDeviceList();
                    ZWaveDevice light = new ZWaveDevice { ID = 1, Name = "Kitchen light", HierarchicalName = "Kitchen light", ZWaveDeviceId = 12 };
                    light.FibaroActions.Add("turnOn", 0);
                    light.FibaroActions.Add("turnOff", 0);
                    light.FibaroProperties.Add("power");
                    devices.Add("1", light);
                    c._Property_Devices = devices;
                    c._Property_UpdateInterval = 60;
                });
                try
                {
                    zwave.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(value.WaitOne(60000), Is.True, "device state sent");
                    Assert.That(facade.SentOn("FibaroSPOutInfoSerial"), Is.EqualTo(new object[] { "HC2-012345" }));
                    Assert.That(facade.SentOn("Kitchen light#SpSuffixDeviceValue").First(), Is.EqualTo("true"));
                    Assert.That(facade.SentOn("Kitchen light#Property#power").First(), Is.EqualTo("12.5"));

                    ComponentRun.Receive(zwave, "Kitchen light#Action#turnOnOff", false);
                    Assert.That(called.WaitOne(60000), Is.True, "action called");
                    Assert.That(peer.Received.Last(), Does.StartWith("GET /api/callAction?deviceId=12&name=turnOff"));
                }
                finally
                {
                    ComponentRun.Stop(zwave);
                }
            }
        }

        [Test]
        public void TheDataPointListShowsEachButtonOfASceneController()
        {
            ZWaveComponent zwave = ComponentRun.Start(new ZWaveComponent(), new RecordingFacade(), configure: c =>
            {
                ZWaveDeviceList devices = new ZWaveDeviceList();
                ZWaveDevice remote = new ZWaveDevice { ID = 1, Name = "Remote", HierarchicalName = "Remote", ZWaveDeviceId = 20, NumberOfSubChannels = 2 };
                remote.CommandClassList.Add(CommandClasses.CentralScene);
                devices.Add("1", remote);
                c._Property_Devices = devices;
            });
            try
            {
                Sydefen.Definitions.Info.ConnectionComponentInfo info = ZWaveConnectionComponentInfoCreator.Create(zwave,
                    new Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList>(() => new Sydefen.Definitions.Info.SharedPropertyInfoList()));
                List<object> listed = info.DPs.Rows.Cast<System.Data.DataRow>().Select(row => row["SPID"]).ToList();
                foreach (string name in new[] { "Remote#1#SpSuffixSceneControlerButtonPressed", "Remote#2#SpSuffixSceneControlerButtonPressed", "Remote#2#SpSuffixSceneControlerButtonHeldDown" })
                {
                    Assert.That(listed, Has.Member(zwave.SharedProperties.GetSharedPropertyByInternalName(name).SPID), name);
                }
            }
            finally
            {
                ComponentRun.Stop(zwave);
            }
        }
    }
}
