using System.Collections.Generic;
using System.Reflection;
using NUnit.Framework;
using Sydefen.ComponentUtils.CommeoCcuHV;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The CCU HV wrapper's reading of one received 20-byte frame (DLE STX, CAN id in bytes 6-9,
    /// data in bytes 11-16, DLE ETX).
    /// </summary>
    [TestFixture]
    public class CommeoCcuHVTests
    {
        [Test]
        public void AnInfoFrameIsReportedAsInfos()
        {
            CommeoCcuHVWrapper ccu = new CommeoCcuHVWrapper("127.0.0.1");
            List<StateEventArgs> states = new List<StateEventArgs>();
            ccu.OnState += args => states.Add(args);
            byte[] frame = { 0x10, 0x02, 0, 0, 0, 0, 0x00, 0x02, 0x80, 0x05, 0, 0, 0, 0, 0, 0x01, 0x02, 0, 0x10, 0x03 };

            typeof(CommeoCcuHVWrapper).GetMethod("ProcessFrame", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ccu, new object[] { frame });

            Assert.That(states.Count, Is.EqualTo(1));
            Assert.That(states[0].CcuhvId, Is.EqualTo(5));
            Assert.That(states[0].State, Is.EqualTo(States.Infos));
            Assert.That(states[0].Value, Is.EqualTo(0x0102UL));
        }
    }
}
