using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentUtils.Homematic;
using Sydefen.Definitions.Homematic;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Homematic wrapper over the XML-RPC interfaces of a central unit on this machine (the
    /// radio interface on port 2001, the wired one on 2000): devices and their channels come from
    /// listDevices, each channel's datapoints from its VALUES paramset description.
    /// </summary>
    [TestFixture]
    public class HomematicTests
    {
        private const string ListDevicesAnswer =
            "<?xml version=\"1.0\"?><methodResponse><params><param><value><array><data>" +
            "<value><struct><member><name>TYPE</name><value>HM-LC-Sw1-FM</value></member>" +
            "<member><name>ADDRESS</name><value>LEQ0123456</value></member>" +
            "<member><name>PARENT</name><value></value></member></struct></value>" +
            "<value><struct><member><name>TYPE</name><value>SWITCH</value></member>" +
            "<member><name>ADDRESS</name><value>LEQ0123456:1</value></member>" +
            "<member><name>PARENT</name><value>LEQ0123456</value></member>" +
            "<member><name>DIRECTION</name><value><i4>2</i4></value></member>" +
            "<member><name>INDEX</name><value><i4>1</i4></value></member></struct></value>" +
            "</data></array></value></param></params></methodResponse>";

        private const string ParamsetAnswer =
            "<?xml version=\"1.0\"?><methodResponse><params><param><value><struct>" +
            "<member><name>STATE</name><value><struct>" +
            "<member><name>ID</name><value>STATE</value></member>" +
            "<member><name>TYPE</name><value>BOOL</value></member>" +
            "<member><name>OPERATIONS</name><value><i4>7</i4></value></member>" +
            "<member><name>UNIT</name><value></value></member>" +
            "</struct></value></member></struct></value></param></params></methodResponse>";

        private const string Fault =
            "<?xml version=\"1.0\"?><methodResponse><fault><value><struct>" +
            "<member><name>faultCode</name><value><i4>-1</i4></value></member>" +
            "<member><name>faultString</name><value>Service Not Available</value></member>" +
            "</struct></value></fault></methodResponse>";

        [Test]
        public void DevicesOfTheRadioInterfaceAreReadWithTheirChannelsAndDatapoints()
        {
            Func<string, string, string, Tuple<int, string>> rf = (method, path, body) =>
            {
                if (body.Contains("<methodName>listDevices</methodName>"))
                {
                    return Tuple.Create(200, ListDevicesAnswer);
                }
                if (body.Contains("<methodName>getParamsetDescription</methodName>") && body.Contains("LEQ0123456:1") && body.Contains("VALUES"))
                {
                    return Tuple.Create(200, ParamsetAnswer);
                }
                return Tuple.Create(200, Fault);
            };
            using (HttpPeer radio = new HttpPeer("http://127.0.0.1:2001/", rf))
            using (HttpPeer wired = new HttpPeer("http://127.0.0.1:2000/", (m, p, b) => Tuple.Create(200, Fault)))
            {
                HomematicWrapper wrapper = new HomematicWrapper(Api.XmlRpc, "127.0.0.1", 80, "", 5);

                bool ok = wrapper.GetDevices(out DeviceInfos devices, true, false, false, out string error);

                Assert.That(ok, Is.True, error);
                Device device = devices.Device.Single();
                Assert.That(device.Address, Is.EqualTo("LEQ0123456"));
                Assert.That(device.Type, Is.EqualTo("HM-LC-Sw1-FM"));
                Assert.That(device.Interface, Is.EqualTo("BidCos-RF"));
                Channel channel = device.Channel.Single();
                Assert.That(channel.Address, Is.EqualTo("LEQ0123456:1"));
                Assert.That(channel.Name, Is.EqualTo("1"));
                Assert.That(channel.Direction, Is.EqualTo("RECEIVER"));
                Datapoint state = channel.Datapoint.Single();
                Assert.That(state.Name, Is.EqualTo("STATE"));
                Assert.That(state.Valuetype, Is.EqualTo("BOOL"));
                Assert.That(state.Operations, Is.EqualTo("7"));
                // The wired interface refused: its error is kept, the radio's devices still count.
                Assert.That(error, Does.Contain("wired"));
            }
        }

        [Test]
        public void ATokenAnswerWithoutItsTokenIsNoSuccess()
        {
            using (HttpPeer unit = new HttpPeer((method, path, body) => HttpPeer.Answer(200, "<?xml version=\"1.0\"?><tokenRegister></tokenRegister>")))
            {
                HomematicWrapper wrapper = new HomematicWrapper(Api.Xml, "127.0.0.1", unit.Port, "", 5);

                bool ok = wrapper.RegisterToken(out string token, out string error);

                Assert.That(ok, Is.False);
                Assert.That(token, Is.Empty);
            }
        }

        [Test]
        public void ADecimalValueIsSentWithAPointUnderAGermanCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (HttpPeer unit = new HttpPeer((method, path, body) => HttpPeer.Answer(200, "<?xml version=\"1.0\"?><result><changed id=\"1234\" new_value=\"1.5\"/></result>")))
                {
                    HomematicWrapper wrapper = new HomematicWrapper(Api.Xml, "127.0.0.1", unit.Port, "", 5);

                    wrapper.SetValue("LEQ0123456:1", "1234", 1.5, out string error);

                    Assert.That(unit.Received.Single(), Does.Contain("statechange.cgi?ise_id=1234&new_value=1.5 "));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
