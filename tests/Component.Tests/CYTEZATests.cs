using System.Threading;
using CYTEZA.Tests;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CYTEZA;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.Configuration;
using Sydefen.CYTEZA.Eibnet;
using Sydefen.Definitions.CYTEZA;

namespace Component.Tests
{
    /// <summary>
    /// The CYTEZA bus component as the runtime drives it, over KNXnet/IP tunnelling to the
    /// gateway peer on loopback: it connects when the runtime starts its connection, and a value
    /// on a device's shared property goes to the bus as a group write to the device's address.
    /// </summary>
    [TestFixture]
    public class CYTEZATests
    {
        [Test]
        public void ValueOfADeviceIsWrittenToItsGroupAddress()
        {
            using (TunnelingPeer gateway = new TunnelingPeer(0))
            {
                RecordingFacade facade = new RecordingFacade();
                CYTEZAComponent cyteza = ComponentRun.Start(new CYTEZAComponent(), facade, configure: c =>
                {
                    CYTEZAInterfaceConfigurationData config = new CYTEZAInterfaceConfigurationData();
                    config.ConfigType = CYTEZAConfigType.CyvelixTunnelingConfig;
                    config.TunnelingIPAddress = "127.0.0.1";
                    config.TunnelingPort = (ushort)gateway.EndPoint.Port;
                    c.SetValue("ConfigurationData", config);
                    EIBDevice light = new EIBDevice();
                    light.Name = "Hall light";
                    light.GroupAddr.Add(EIBGroupAddr.Create("1/2/3"));
                    light.DatapointType = DatapointType.Boolean;
                    EIBDeviceList devices = new EIBDeviceList();
                    devices.Add(light.Name, light);
                    c.SetValue("DeviceList", devices);
                });
                try
                {
                    cyteza.SendValuesAfterAllComponentsAreTurnedOn();
                    cyteza.StartConnection();
                    // The connection is up when the driver reports the bus state.
                    for (int i = 0; i < 100 && cyteza.BCUState != BCUStates.OK; i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.That(cyteza.BCUState, Is.EqualTo(BCUStates.OK), "the tunnelling connection was not set up");

                    ComponentRun.Receive(cyteza, "Hall light", true);

                    Assert.That(gateway.TunnelingRequestReceived.WaitOne(60000), Is.True, "no telegram reached the gateway");
                    byte[] frame;
                    lock (gateway.TunnelingRequests)
                    {
                        frame = gateway.TunnelingRequests[gateway.TunnelingRequests.Count - 1].cEmiData.Data;
                    }
                    // L_Data.req to group address 1/2/3 (0x0A03): one octet, A_GroupValue_Write with 1.
                    Assert.That(frame[0], Is.EqualTo(0x11));
                    Assert.That(new[] { frame[6], frame[7] }, Is.EqualTo(new byte[] { 0x0A, 0x03 }));
                    Assert.That(new[] { frame[8], frame[9], frame[10] }, Is.EqualTo(new byte[] { 0x01, 0x00, 0x81 }));
                }
                finally
                {
                    ComponentRun.Stop(cyteza);
                }
            }
        }
    }
}
