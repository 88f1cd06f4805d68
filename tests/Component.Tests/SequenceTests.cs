using System;
using System.Collections.Generic;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Sequence;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The sequence as the runtime drives it: its lists set as the project loads them, a start on
    /// its start/stop input plays the startup sequence once and then the main sequence, a stop
    /// ends it with the shutdown sequence.
    /// </summary>
    [TestFixture]
    public class SequenceTests
    {
        private static DynamicSequenceCommandSimpleList Steps(params bool?[][] steps)
        {
            DynamicSequenceCommandSimpleList list = new DynamicSequenceCommandSimpleList(2);
            foreach (bool?[] values in steps)
            {
                DynamicSequenceCommandSimple step = new DynamicSequenceCommandSimple();
                for (int i = 0; i < values.Length; i++)
                {
                    step[i] = values[i].HasValue ? new DataPointBooleanValue(values[i].Value) : null;
                }
                list.Add(step);
            }
            return list;
        }

        private static List<string> Sent(RecordingFacade facade)
        {
            lock (facade.Sent)
            {
                return facade.Sent.ConvertAll(kv => kv.Key + "=" + ((DataPointBooleanValue)kv.Value).GetBoolean());
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(20);
            }
        }

        [Test]
        public void StartPlaysStartupThenMainStepsAndStopPlaysShutdown()
        {
            RecordingFacade facade = new RecordingFacade();
            SequenceComponent sequence = new SequenceComponent();
            sequence.ID = new PPCID(1, 2, 5);
            sequence.CommunicationFacade = facade;
            sequence.InitStaticProperties();
            string error = string.Empty;
            sequence.TriggerValue("NumberOfOutputs", 2, ref error);
            sequence.TriggerValue("Delay", 0.05, ref error);
            sequence.TriggerValue("StartupSequence", Steps(new bool?[] { true, null }), ref error);
            sequence.TriggerValue("MainSequence", Steps(new bool?[] { null, true }, new bool?[] { null, false }), ref error);
            sequence.TriggerValue("ShutdownSequence", Steps(new bool?[] { false, false }), ref error);
            sequence.InitDynamicProperties();
            sequence.AfterLoad();
            sequence.TurnOn();
            try
            {
                sequence.SharedProperties.GetSharedPropertyByInternalName("EingangStartStop").ReceiveValue(true, DateTime.Now);
                WaitFor(() => facade.Sent.Count >= 5);
                sequence.SharedProperties.GetSharedPropertyByInternalName("EingangStartStop").ReceiveValue(false, DateTime.Now);
                // The shutdown step sends its outputs one after the other: wait for the last of them.
                WaitFor(() => { List<string> s = Sent(facade); return s.Contains("Output1=False") && s[s.Count - 1] == "Output2=False"; });

                List<string> sent = Sent(facade);
                Assert.That(sent.GetRange(0, 5), Is.EqualTo(new[] { "Output1=True", "Output2=True", "Output2=False", "Output2=True", "Output2=False" }));
                Assert.That(sent.GetRange(sent.Count - 2, 2), Is.EqualTo(new[] { "Output1=False", "Output2=False" }));
            }
            finally
            {
                sequence.TurnOff();
                sequence.Dispose();
            }
        }
    }
}
