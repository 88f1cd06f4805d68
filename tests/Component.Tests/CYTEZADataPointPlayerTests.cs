using System.Collections.Generic;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CYTEZA;
using Sydefen.CYTEZA;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Definitions.DataPoint;

namespace Component.Tests
{
    /// <summary>
    /// The CYTEZA data point player as the runtime drives it: on a start its steps go onto its
    /// state table in the order of their numbers (a write with its value, a read request), each to
    /// the group address its text names, and the pass is reported done.
    /// </summary>
    [TestFixture]
    public class CYTEZADataPointPlayerTests
    {
        [Test]
        public void StartPlaysTheStepsInTheOrderOfTheirNumbers()
        {
            RecordingFacade facade = new RecordingFacade();
            List<object> table = new List<object>();
            ManualResetEvent done = new ManualResetEvent(false);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Zustandstabelle")
                {
                    lock (table) { table.Add(value); }
                }
                if (name == "Done" && value is bool && (bool)value)
                {
                    done.Set();
                }
            };
            CYTEZADataPointPlayerComponent player = ComponentRun.Start(new CYTEZADataPointPlayerComponent(), facade, configure: c =>
            {
                CYTEZADataPointPlayerData data = new CYTEZADataPointPlayerData();
                data.Add("2", new CYTEZADataPointPlayerEntry { ID = 2, GroupAddress = "1/2/4" });
                data.Add("1", new CYTEZADataPointPlayerEntry { ID = 1, GroupAddress = "1/2/3", IsWriteRequest = true, DPT = new DataPointBooleanValue(true) });
                ComponentRun.Set(c, "CYTEZADataPointPlayerData", data);
                ComponentRun.Set(c, "TelegramDelay", 1);
            });
            try
            {
                player.SendValuesAfterAllComponentsAreTurnedOn();
                ComponentRun.Receive(player, "StartStop", true);
                Assert.That(done.WaitOne(30000), Is.True, "the pass was reported done");
                lock (table)
                {
                    Assert.That(table.Count, Is.EqualTo(2));
                    EISStateChangeRequest write = table[0] as EISStateChangeRequest;
                    Assert.That(write, Is.Not.Null, "the first step (number 1) is the write");
                    Assert.That(write.GroupAddr, Is.EqualTo(GAUtils.StringToGroupAddr("1/2/3")));
                    Assert.That(write.DataPointValue, Is.InstanceOf<DataPointBooleanValue>());
                    EISStateRequest read = table[1] as EISStateRequest;
                    Assert.That(read, Is.Not.Null, "the second step is the read request");
                    Assert.That(read.GroupAddr, Is.EqualTo(GAUtils.StringToGroupAddr("1/2/4")));
                }
            }
            finally
            {
                ComponentRun.Stop(player);
            }
        }
    }
}
