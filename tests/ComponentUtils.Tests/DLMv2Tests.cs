using System.Collections.Generic;
using NUnit.Framework;
using Sydefen.ComponentUtils.DLMv2;
using Sydefen.Definitions.DLMv2;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The standard distribution of the second load management: stations below a distribution
    /// get their minimum current by priority, stations that do not fit are switched off, and what
    /// is left goes to the highest priority first (up to its maximum).
    /// </summary>
    [TestFixture]
    public class DLMv2Tests
    {
        private static DlmChannelData Station(int id, string name, int priority)
        {
            Channel channel = new Channel { ID = id, Name = name, Type = ChannelTypes.Station, MinCurrent = 6, MaxCurrent = 16, Priority = priority };
            channel.IsCharging = true;
            return new DlmChannelData(channel);
        }

        private static List<DlmChannelData> Distribute(double maxCurrent, params DlmChannelData[] stations)
        {
            DlmChannelData root = new DlmChannelData(new Channel { ID = 1, Name = "Garage", Type = ChannelTypes.Distribution, MaxCurrent = maxCurrent });
            foreach (DlmChannelData station in stations)
            {
                root.AddChild(station);
            }
            List<DlmChannelData> roots = new List<DlmChannelData> { root };
            Dlm_Algo_Standard dlm = new Dlm_Algo_Standard(60, 2, false, 0, false);
            List<DlmChannelData> updated = null;
            dlm.OnUpdate += args => updated = args.rootChannels;
            dlm.Init(roots);
            dlm.ActivateRemainingCurrentSharing();
            dlm.Update();
            dlm.Close();
            Assert.That(updated, Is.SameAs(roots), "the distribution was reported");
            return roots;
        }

        [Test]
        public void ChargingStationsShareTheDistributionsCurrentEqually()
        {
            DlmChannelData a = Station(2, "A", 1), b = Station(3, "B", 1), c = Station(4, "C", 1);
            Distribute(32, a, b, c);

            foreach (DlmChannelData station in new[] { a, b, c })
            {
                Assert.That(station.Channel.IsEnabled, Is.True, station.Channel.Name);
                Assert.That(station.Channel.TmpCurrentToSet, Is.EqualTo(32.0 / 3).Within(0.01), station.Channel.Name);
            }
        }

        [Test]
        public void AStationBeyondTheLimitIsSwitchedOffAndTheRestGoesToTheHighestPriority()
        {
            DlmChannelData high = Station(2, "High", 3), middle = Station(3, "Middle", 2), low = Station(4, "Low", 1);
            Distribute(15, high, middle, low);

            Assert.That(low.Channel.IsEnabled, Is.False, "6 A + 6 A leave 3 A, below the minimum of the lowest priority");
            Assert.That(low.Channel.TmpCurrentToSet, Is.EqualTo(0));
            Assert.That(middle.Channel.TmpCurrentToSet, Is.EqualTo(6).Within(0.01));
            Assert.That(high.Channel.TmpCurrentToSet, Is.EqualTo(9).Within(0.01), "the 3 A left go to the highest priority");
        }

        [Test]
        public void APvOnlyStationTakesOnlyItsOwnCurrentFromTheDistribution()
        {
            DlmChannelData pv = Station(2, "PV", 3), other = Station(3, "Other", 1);
            pv.Channel.OnlySelfProducedCurrent = true;
            DlmChannelData root = new DlmChannelData(new Channel { ID = 1, Name = "Garage", Type = ChannelTypes.Distribution, MaxCurrent = 14 });
            root.Channel.SetCurrent(CurrentValues.SelfProduced, Phases.All, 20);
            root.AddChild(pv);
            root.AddChild(other);
            Dlm_Algo_Standard dlm = new Dlm_Algo_Standard(60, 2, false, 0, false);
            dlm.Init(new List<DlmChannelData> { root });
            dlm.Update();
            dlm.Close();

            Assert.That(pv.Channel.TmpCurrentToSet, Is.EqualTo(6).Within(0.01));
            Assert.That(other.Channel.IsEnabled, Is.True, "14 A - 6 A for the PV station leave 8 A, enough for the minimum of 6 A");
            Assert.That(other.Channel.TmpCurrentToSet, Is.EqualTo(6).Within(0.01));
        }

        [Test]
        public void TheAlternativeAlgorithmTakesOnlyThePvOnlyStationsOwnCurrentFromTheDistribution()
        {
            DlmChannelData pv = Station(2, "PV", 3), other = Station(3, "Other", 1);
            pv.Channel.OnlySelfProducedCurrent = true;
            DlmChannelData root = new DlmChannelData(new Channel { ID = 1, Name = "Garage", Type = ChannelTypes.Distribution, MaxCurrent = 14 });
            root.Channel.SetCurrent(CurrentValues.SelfProduced, Phases.All, 20);
            root.AddChild(pv);
            root.AddChild(other);
            Dlm_Algo_Standard_alt dlm = new Dlm_Algo_Standard_alt(60, 2);
            dlm.Init(new List<DlmChannelData> { root });
            dlm.Update();
            dlm.Close();

            Assert.That(pv.Channel.IsEnabled, Is.True);
            Assert.That(other.Channel.IsEnabled, Is.True, "14 A - 6 A for the PV station leave 8 A, enough for the minimum of 6 A");
            Assert.That(pv.Channel.TmpCurrentToSet + other.Channel.TmpCurrentToSet, Is.EqualTo(14).Within(0.01));
        }
    }
}
