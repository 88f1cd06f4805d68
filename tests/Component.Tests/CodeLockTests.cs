using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CodeLock;
using Sydefen.DataPackets;
using Sydefen.Definitions.CodeLock;
using Sydefen.Definitions.DataPoint;

namespace Component.Tests
{
    /// <summary>
    /// The code lock as the runtime drives it: the right PIN from the view opens its output (and
    /// locks it again after the delay), a wrong PIN opens nothing and reports access denied.
    /// </summary>
    [TestFixture]
    public class CodeLockTests
    {
        [Test]
        public void RightPinOpensAndRelocksWrongPinIsDenied()
        {
            RecordingFacade net = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            DataPointValue open = new DataPointValue(new byte[] { 1 });
            DataPointValue closed = new DataPointValue(new byte[] { 0 });
            CodeLockComponent codeLock = ComponentRun.Start(new CodeLockComponent(), net, views, configure: c =>
                c.SetValue("CodeLockOutputs", new CodeLockOutputList { new CodeLockOutput { Name = "Door", Code = "4711", UnlockedValue = open, LockedValue = closed, AutoLockDelay = 1 } }));
            try
            {
                codeLock.DataReceivedFromViewModel(new CodeLockPINTCDP(codeLock.ID) { Pin = "1234" });
                Assert.That(net.SentOn("Door"), Is.Empty);
                Assert.That(net.SentOn("SpOutAccessDenied").Last(), Is.EqualTo(true));

                codeLock.DataReceivedFromViewModel(new CodeLockPINTCDP(codeLock.ID) { Pin = "4711" });
                Assert.That(net.SentOn("Door").First(), Is.SameAs(open));
                Assert.That(net.SentOn("SpOutAccessDenied").Last(), Is.EqualTo(false));

                DateTime until = DateTime.Now.AddSeconds(20);
                while (net.SentOn("Door").Count < 2 && DateTime.Now < until)
                {
                    Thread.Sleep(50);
                }
                Assert.That(net.SentOn("Door").ElementAtOrDefault(1), Is.SameAs(closed));
            }
            finally
            {
                ComponentRun.Stop(codeLock);
            }
        }
    }
}
