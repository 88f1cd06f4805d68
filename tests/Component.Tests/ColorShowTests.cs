using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ColorShow;
using Sydefen.Definitions.ColorShow;

namespace Component.Tests
{
    /// <summary>
    /// The colour show as the runtime drives it: a colour received as hex text is sent on in the
    /// other colour forms; colours stored in banks are shown by their bank number, and a running
    /// sequence shows the stored banks one after the other, skipping empty ones, and ends after the
    /// last unless it loops.
    /// </summary>
    [TestFixture]
    public class ColorShowTests
    {
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(20);
            }
            Assert.That(condition(), Is.True);
        }

        [Test]
        public void ColoursAreSentInEveryFormAndStoredBanksAreShownInSequence()
        {
            RecordingFacade facade = new RecordingFacade();
            ColorShowComponent show = ComponentRun.Start(new ColorShowComponent(), facade);
            try
            {
                show.SendValuesAfterAllComponentsAreTurnedOn();
                // The start-up runs on a task; it tells the editor what it shows when done.
                WaitFor(() => facade.SentOn("ColorShowEditor").Count > 0);

                ComponentRun.Receive(show, "ColorPacket", "#FF8000");
                Assert.That(facade.SentOn("ColorHslH_Unscaled").Last(), Is.EqualTo(30));
                Assert.That(facade.SentOn("ColorHsvS_Unscaled").Last(), Is.EqualTo(100));
                ComponentRun.Receive(show, "StoreColorAtIndex", 1);

                ComponentRun.Receive(show, "ColorPacket", "0000FF");
                ComponentRun.Receive(show, "StoreColorAtIndex", 3);

                ComponentRun.Receive(show, "ShowColorAtIndex", 1);
                Assert.That(facade.SentOn("SPOutRGBHexString").Last(), Is.EqualTo("FF8000"));
                Assert.That(facade.SentOn("ColorPacket").Last(), Is.EqualTo("FF8000FF"));

                // Bank 2 is empty: the sequence (one second a colour, not looping) shows bank 1,
                // then bank 3, and ends there.
                int before = facade.SentOn("SPOutRGBHexString").Count;
                ComponentRun.Receive(show, "SequenceStartStop", true);
                WaitFor(() => facade.SentOn("SPOutRGBHexString").Count >= before + 2);
                Thread.Sleep(1500);

                string[] shown = facade.SentOn("SPOutRGBHexString").Skip(before).Cast<string>().ToArray();
                Assert.That(shown, Is.EqualTo(new[] { "FF8000", "0000FF" }));
                Assert.That(facade.SentOn("SequenceStartStop").Last(), Is.EqualTo(false));
            }
            finally
            {
                ComponentRun.Stop(show);
            }
        }

        [Test]
        public void DimmingAShownBankColourLeavesTheStoredBankAsItWas()
        {
            RecordingFacade facade = new RecordingFacade();
            ColorShowComponent show = ComponentRun.Start(new ColorShowComponent(), facade);
            try
            {
                show.SendValuesAfterAllComponentsAreTurnedOn();
                WaitFor(() => facade.SentOn("ColorShowEditor").Count > 0);

                ComponentRun.Receive(show, "ColorPacket", "#FF8000");
                ComponentRun.Receive(show, "StoreColorAtIndex", 1);
                ComponentRun.Receive(show, "ShowColorAtIndex", 1);
                ComponentRun.Receive(show, "DecreaseBrightness", true);
                Assert.That(facade.SentOn("ColorPacket").Last(), Is.Not.EqualTo("FF8000FF"));

                // Bank 1 is shown again as it was stored, at full brightness.
                ComponentRun.Receive(show, "ShowColorAtIndex", 1);
                Assert.That(facade.SentOn("ColorPacket").Last(), Is.EqualTo("FF8000FF"));
            }
            finally
            {
                ComponentRun.Stop(show);
            }
        }
    }
}
