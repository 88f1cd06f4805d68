using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentUtils.FreeAtHome.Structure;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The free@home configuration answer (/fhapi/v1/api/rest/configuration) read into the
    /// structure of system access points, floors, rooms and devices.
    /// </summary>
    [TestFixture]
    public class FreeAtHomeTests
    {
        [Test]
        public void AnAccessPointWithoutFloorplanKeepsItsDevices()
        {
            const string configuration =
                "{\"00000000-0000-0000-0000-000000000000\":{\"connectionState\":true,\"sysapName\":\"Home\"," +
                "\"devices\":{\"ABB700000001\":{\"displayName\":\"Light\",\"unresponsive\":false,\"floor\":\"01\",\"room\":\"02\"," +
                "\"channels\":{\"ch0000\":{\"displayName\":\"Ceiling\",\"functionID\":\"12\"," +
                "\"inputs\":{\"idp0000\":{\"pairingID\":1,\"value\":\"0\"}},\"outputs\":{\"odp0000\":{\"pairingID\":256,\"value\":\"1\"}}}}}}}}";

            Structure structure = Structure.Parse(configuration);

            Assert.That(structure, Is.Not.Null);
            Sysapp sysap = structure.Systems.Single();
            Assert.That(sysap.Name, Is.EqualTo("Home"));
            Assert.That(sysap.Floors, Is.Empty);
            Device device = sysap.Devices.Single();
            Assert.That(device.DisplayName, Is.EqualTo("Light"));
            Assert.That(device.Channels.Single().Outputs.Single().Value, Is.EqualTo("1"));
        }
    }
}
