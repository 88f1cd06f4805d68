using System;
using System.Collections.Generic;
using NUnit.Framework;
using Sydefen.Utils.Common;

namespace Utils.Tests
{
    /// <summary>
    /// The statistics counter's counts stored in the runtime data and loaded again at the next start.
    /// </summary>
    [TestFixture]
    public class StatisticsCounterTests
    {
        [Test]
        public void CountsStoredEarlierTodayKeepTheirDayAndTotal()
        {
            Assume.That(DateTime.Now.Hour, Is.GreaterThanOrEqualTo(2), "the stored time must be neither this hour nor the last");
            Dictionary<string, object> stored = null;
            StatisticsCounter counter = new StatisticsCounter("Door", data => stored = data);
            counter.Increment(incrementBy: 5);
            counter.CallRunteimeStoreRequest();
            counter.Dispose();
            stored["Door_Timestamp"] = DateTime.Today;

            StatisticsCounter restored = new StatisticsCounter("Door");
            try
            {
                restored.LoadRuntimeData(stored);

                Assert.That(restored.GetInstance().GetCounter(StatisticsCounter.SpanType.Hour), Is.EqualTo(0));
                Assert.That(restored.GetInstance().GetCounter(StatisticsCounter.SpanType.Day), Is.EqualTo(5));
                Assert.That(restored.GetInstance().GetCounter(StatisticsCounter.SpanType.Total), Is.EqualTo(5));
            }
            finally
            {
                restored.Dispose();
            }
        }
    }
}
