using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.NestedList;
using Sydefen.DataPackets;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.HeatingClimate;
using Sydefen.Definitions.NestedList;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The nested list as the runtime drives it: the editor's structure becomes one shared
    /// property a channel of each control, named after the control's path; the views' input goes
    /// out on the channels it is for, values received go to the views, and a lock keeps the
    /// views' input back.
    /// </summary>
    [TestFixture]
    public class NestedListTests
    {
        private const int LightId = 3;
        private const int HeatingId = 4;

        private RecordingViews _Layer;

        [SetUp]
        public void SetUp()
        {
            _Layer = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = _Layer;
        }

        [TearDown]
        public void TearDown()
        {
            LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
        }

        [Test]
        public void TheStructuresControlsBecomeChannelsThatCarryTheViewsInputAndTheValuesReceived()
        {
            RecordingFacade net = new RecordingFacade();
            NestedListComponent list = ComponentRun.Start(new NestedListComponent(), net,
                configure: c => ComponentRun.Set(c, "Structure", Structure()));
            try
            {
                List<string> names = list.ChannelList.Values.Select(c => c.Name).ToList();
                Assert.That(names, Does.Contain("Home#Kitchen#Light#State"));
                Assert.That(names, Does.Contain("Home#Kitchen#Light#Switch"));
                Assert.That(names, Does.Contain("Home#Kitchen#Heating#Comfort Value On"));
                foreach (string name in names)
                {
                    Assert.That(list.SharedProperties.GetSharedPropertyByInternalName(name), Is.Not.Null, name);
                }
                Assert.That(list.AdditionalComponentInfo, Is.EqualTo("Anna"));

                // The view switches the light on: the value goes out on the switch channel only.
                list.DataReceivedFromViewModel(FromView(new NestedListSwitchButtonPacket(LightId) { ButtonSwitch = true }));
                Assert.That(net.SentOn("Home#Kitchen#Light#Switch"), Is.EqualTo(new object[] { true }));
                Assert.That(net.SentOn("Home#Kitchen#Light#State"), Is.Empty);

                // The light reports its state: the views get it.
                ComponentRun.Receive(list, "Home#Kitchen#Light#State", new DataPointBooleanValue(true));
                NestedListSwitchButtonPacket shown = (NestedListSwitchButtonPacket)((NestedListTCDP)_Layer.Data.Last()).NLPList.Single();
                Assert.That(shown.NestedListId, Is.EqualTo(LightId));
                Assert.That(shown.ButtonState, Is.True);
                Assert.That(shown.ButtonStateReceived, Is.True);

                // The heating goes to comfort, then to night: each change first sends the value
                // for leaving the old state, then the one for entering the new state.
                list.DataReceivedFromViewModel(FromView(new NestedListRTRProfilControlPacket(HeatingId) { SwitchState = HeatingClimateState.COMFORT, BaseNominalTemperature = 21f }));
                list.DataReceivedFromViewModel(FromView(new NestedListRTRProfilControlPacket(HeatingId) { SwitchState = HeatingClimateState.NIGHT, BaseNominalTemperature = 21f }));
                Assert.That(net.SentOn("Home#Kitchen#Heating#SwitState"), Is.EqualTo(new object[] { (int)HeatingClimateState.COMFORT, (int)HeatingClimateState.NIGHT }));
                Assert.That(Values(net, "Home#Kitchen#Heating#Comfort Value On"), Is.EqualTo(new[] { 22.0 }));
                Assert.That(Values(net, "Home#Kitchen#Heating#Comfort Value Off"), Is.EqualTo(new[] { 20.0 }));
                Assert.That(Values(net, "Home#Kitchen#Heating#Night On"), Is.EqualTo(new[] { 17.0 }));
                Assert.That(Values(net, "Home#Kitchen#Heating#Night Off"), Is.Empty);

                // Locked from outside: the views' input stays back.
                ComponentRun.Receive(list, "SpInOutLocked", true);
                list.DataReceivedFromViewModel(FromView(new NestedListSwitchButtonPacket(LightId) { ButtonSwitch = false }));
                Assert.That(net.SentOn("Home#Kitchen#Light#Switch"), Is.EqualTo(new object[] { true }));
            }
            finally
            {
                ComponentRun.Stop(list);
            }
        }

        [Test]
        public void RenamingAControlRenamesItsChannelsAndRemovingItRemovesThem()
        {
            RecordingFacade net = new RecordingFacade();
            NestedListComponent list = ComponentRun.Start(new NestedListComponent(), net,
                configure: c => ComponentRun.Set(c, "Structure", Structure()));
            try
            {
                NestedListDefinitionList changed = Structure();
                changed.Find(n => n.Id == LightId).DisplayName = "Ceiling";
                changed.RemoveAll(n => n.Id == HeatingId);
                ComponentRun.Set(list, "Structure", changed);

                List<string> names = list.ChannelList.Values.Select(c => c.Name).ToList();
                Assert.That(names, Is.EquivalentTo(new[] { "Home#Kitchen#Ceiling#State", "Home#Kitchen#Ceiling#Switch" }));
                Assert.That(list.SharedProperties.GetSharedPropertyByInternalName("Home#Kitchen#Ceiling#Switch"), Is.Not.Null);
                Assert.That(list.SharedProperties.GetSharedPropertyByInternalName("Home#Kitchen#Heating#SwitState"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(list);
            }
        }

        /// <summary>
        /// Anna's list: Home, the group Kitchen, in it a light and a heating profile.
        /// </summary>
        private static NestedListDefinitionList Structure()
        {
            return new NestedListDefinitionList
            {
                new NestedListRootNode { Id = 1, ParentId = -1, DisplayName = "Home", Name = "root", User = "Anna" },
                new NestedListGroupNode { Id = 2, ParentId = 1, DisplayName = "Kitchen", Name = "kitchen" },
                new NestedListSwitchButton { Id = LightId, ParentId = 2, DisplayName = "Light", Name = "light" },
                new NestedListRTRProfilControl
                {
                    Id = HeatingId, ParentId = 2, DisplayName = "Heating", Name = "heating",
                    ComfortValueOn = Temperature(22), ComfortValueOff = Temperature(20),
                    NightValueOn = Temperature(17), NightValueOff = Temperature(18),
                    StandbyValueOn = Temperature(19), StandbyValueOff = Temperature(20),
                },
            };
        }

        private static DataPointDataEdit Temperature(double value)
        {
            return new DataPointDataEdit(new DataPoint2OctetFloatValue((float)value));
        }

        private static NestedListTCDP FromView(NestedListPacket packet)
        {
            NestedListTCDP data = new NestedListTCDP();
            data.NLPList.Add(packet);
            return data;
        }

        private static double[] Values(RecordingFacade net, string name)
        {
            return net.SentOn(name).Select(v => System.Convert.ToDouble(v)).ToArray();
        }
    }
}
