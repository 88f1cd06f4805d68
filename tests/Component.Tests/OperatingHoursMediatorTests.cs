using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.OperatingHoursMediator;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The operating hours mediator as the runtime drives it: the running hours of its groups come
    /// back from the runtime value store, and a request to switch on one group starts the group
    /// that has run least.
    /// </summary>
    [TestFixture]
    public class OperatingHoursMediatorTests
    {
        [Test]
        public void ASwitchOnRequestStartsTheGroupWithTheFewestRunningHours()
        {
            MemoryRTValueStore store = new MemoryRTValueStore();
            store.SetValue(8, "OnTimeGroupA", TimeSpan.FromHours(10).ToString());
            store.SetValue(8, "OnTimeGroupB", TimeSpan.FromHours(1).ToString());
            RecordingFacade facade = new RecordingFacade();
            OperatingHoursMediatorComponent mediator = new OperatingHoursMediatorComponent();
            mediator.ID = new PPCID(1, 2, 7);
            mediator.AutoIncrementID = 8;
            mediator.CommunicationFacade = facade;
            mediator.RTValueStore = store;
            mediator.InitStaticProperties();
            mediator.InitDynamicProperties();
            mediator.AfterLoad();
            mediator.TurnOn();
            try
            {
                mediator.SharedProperties.GetSharedPropertyByInternalName("SwitchOnGroup1").ReceiveValue(true, DateTime.Now);

                Assert.That(facade.SentOn("SwitchOutputGroupB"), Is.EqualTo(new object[] { true }));
                Assert.That(facade.SentOn("SwitchOutputGroupA"), Is.Empty);
            }
            finally
            {
                mediator.TurnOff();
                mediator.Dispose();
            }
        }

        [Test]
        public void TwoGroupsSendTheirTimesWhenTheStoredGroupCIsDueForMaintenance()
        {
            MemoryRTValueStore store = new MemoryRTValueStore();
            store.SetValue(8, "OnTimeGroupC", TimeSpan.FromHours(6000).ToString());
            RecordingFacade facade = new RecordingFacade();
            OperatingHoursMediatorComponent mediator = new OperatingHoursMediatorComponent();
            mediator.ID = new PPCID(1, 2, 7);
            mediator.AutoIncrementID = 8;
            mediator.CommunicationFacade = facade;
            mediator.RTValueStore = store;
            mediator.InitStaticProperties();
            mediator._Property_TimeOnOffUpdateInterval = 1;
            mediator.InitDynamicProperties();
            mediator.AfterLoad();
            mediator.TurnOn();
            try
            {
                mediator.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(SpinWait.SpinUntil(() => facade.SentOn("OnTimeGroupA").Count > 0, 5000), Is.True, "times sent");
            }
            finally
            {
                mediator.TurnOff();
                mediator.Dispose();
            }
        }
    }
}
