using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.AutoReset;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The auto reset (staircase timer) as the runtime drives it: a start on its Start input sets
    /// Output, which falls back once the delay has passed.
    /// </summary>
    [TestFixture]
    public class AutoResetTests
    {
        [Test]
        public void OutputFallsBackAfterTheDelay()
        {
            RecordingFacade facade = new RecordingFacade();
            AutoResetComponent autoReset = new AutoResetComponent();
            autoReset.ID = new PPCID(1, 2, 4);
            autoReset.CommunicationFacade = facade;
            autoReset.RTValueStore = new MemoryRTValueStore();
            autoReset.InitStaticProperties();
            string error = string.Empty;
            Assert.That(autoReset.TriggerValue("Delay", 1, ref error), Is.True);
            autoReset.AfterLoad();
            autoReset.TurnOn();
            try
            {
                autoReset.SharedProperties.GetSharedPropertyByInternalName("Start").ReceiveValue(true, DateTime.Now);
                Assert.That(facade.SentOn("Output"), Is.EqualTo(new object[] { true }));

                DateTime end = DateTime.Now.AddSeconds(5);
                while (facade.SentOn("Remaining").Count < 2 && DateTime.Now < end)
                {
                    Thread.Sleep(50);
                }

                Assert.That(facade.SentOn("Output"), Is.EqualTo(new object[] { true, false }));
                Assert.That(facade.SentOn("Remaining"), Is.EqualTo(new object[] { 1.0, 0 }));
            }
            finally
            {
                autoReset.TurnOff();
                autoReset.Dispose();
            }
        }
    }
}
