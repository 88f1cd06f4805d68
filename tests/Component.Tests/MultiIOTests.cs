using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.MultiIO;
using Sydefen.Definitions.MultiIO;

namespace Component.Tests
{
    /// <summary>
    /// The MultiIO component over TCP as the runtime drives it, against a device peer on loopback:
    /// a channel's value goes out framed by its prefix/postfix, the data filter takes the value out
    /// of the device's answer and the channel sends it; an answer that is not the expected
    /// acknowledge is reported on Debug.
    /// </summary>
    [TestFixture]
    public class MultiIOTests
    {
        private static MultiIOComponent StartOn(LoopbackPeer peer, RecordingFacade facade, MultiIOEntry entry, MultiIOFilterEntryList filters, params MultiIOEntry[] moreEntries)
        {
            Semaphore initDone = new Semaphore(0, 10);
            facade.ValueSent += (name, value) => { if (name == "Debug" && ((string)value).EndsWith("Init done.")) initDone.Release(); };
            MultiIOComponent multiIO = ComponentRun.Start(new MultiIOComponent(), facade, configure: c =>
            {
                // The values of a saved solution.
                c._Property_TransportType = MultiIOTransportTypes.Tcp;
                MultiIOSettings settings = new MultiIOSettings();
                settings.TcpUdpDestination = new IPEndPoint(IPAddress.Loopback, peer.Port);
                c._Property_Settings = settings;
                MultiIOPrePostfixList frames = new MultiIOPrePostfixList();
                frames.Add("0", new MultiIOPrePostfix { ID = 0, Name = "STX-LF", Prefix = "0x02", Postfix = "0x0A" });
                c._Property_PrePostFixes = frames;
                c._Property_Filter = filters;
                MultiIOEntryList entries = new MultiIOEntryList();
                entries.Add(entry.ID.ToString(), entry);
                foreach (MultiIOEntry more in moreEntries)
                {
                    entries.Add(more.ID.ToString(), more);
                }
                c._Property_Entries = entries;
            });
            multiIO.SendValuesAfterAllComponentsAreTurnedOn();
            Assert.That(initDone.WaitOne(60000), Is.True, "the connection to the peer was not opened");
            return multiIO;
        }

        private static List<object> SentOn(RecordingFacade facade, string name)
        {
            List<object> values = new List<object>();
            lock (facade.Sent)
            {
                foreach (KeyValuePair<string, object> kv in facade.Sent)
                {
                    if (kv.Key == name)
                    {
                        values.Add(kv.Value);
                    }
                }
            }
            return values;
        }

        [Test]
        public void ValueTakenOutOfTheAnswerIsSent()
        {
            using (LoopbackPeer peer = new LoopbackPeer(0, line => line == "\u0002T?" ? "T=21.5\n" : "ERR\n"))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore valueSent = new Semaphore(0, 10);
                facade.ValueSent += (name, value) => { if (name == "Temperature") valueSent.Release(); };
                MultiIOFilterEntryList filters = new MultiIOFilterEntryList();
                filters.Add("3", new MultiIOFilterEntry { ID = 3, Name = "temperature", FilterType = MultiIOFilterTypes.MB_FILTERTYPE_REGEX, FilterExpression = "T=(?<value>[0-9.]+)", TypeToConvert = typeof(string) });
                MultiIOComponent multiIO = StartOn(peer, facade,
                    new MultiIOEntry { ID = 1, Name = "Temperature", Request = "T?", PrePostfixID = 0, FilterID = 3 }, filters);
                try
                {
                    ComponentRun.Receive(multiIO, "Temperature", "T?");

                    Assert.That(peer.WaitForLines(1, 10000), Is.True, "the peer got no telegram");
                    Assert.That(peer.Received[0], Is.EqualTo("\u0002T?"));
                    Assert.That(valueSent.WaitOne(60000), Is.True, "no value was taken out of the answer");
                    Assert.That(SentOn(facade, "Temperature"), Is.EqualTo(new object[] { "21.5" }));
                    Assert.That(SentOn(facade, "SentTelegramsText"), Is.EqualTo(new object[] { "\u0002T?\n" }));
                }
                finally
                {
                    ComponentRun.Stop(multiIO);
                }
            }
        }

        [Test]
        public void AnswerThatIsNotTheAcknowledgeIsReported()
        {
            using (LoopbackPeer peer = new LoopbackPeer(0, line => "NAK\n"))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore nack = new Semaphore(0, 10);
                facade.ValueSent += (name, value) => { if (name == "Debug" && ((string)value).Contains("NO ACK received")) nack.Release(); };
                MultiIOComponent multiIO = StartOn(peer, facade,
                    new MultiIOEntry { ID = 1, Name = "Switch", Request = "ON", ExpectedAnswer = "0x06", PrePostfixID = 0 }, new MultiIOFilterEntryList());
                try
                {
                    // A boolean sends the entry's request; other values would be sent as text.
                    ComponentRun.Receive(multiIO, "Switch", true);

                    Assert.That(peer.WaitForLines(1, 10000), Is.True, "the peer got no telegram");
                    Assert.That(peer.Received[0], Is.EqualTo("\u0002ON"));
                    Assert.That(nack.WaitOne(60000), Is.True, "the wrong acknowledge was not reported");
                }
                finally
                {
                    ComponentRun.Stop(multiIO);
                }
            }
        }

        [Test]
        public void AnswerRedirectedInACycleIsSentOncePerEntry()
        {
            using (LoopbackPeer peer = new LoopbackPeer(0, line => "T=21.5\n"))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore copySent = new Semaphore(0, 10);
                facade.ValueSent += (name, value) => { if (name == "Copy") copySent.Release(); };
                MultiIOFilterEntryList filters = new MultiIOFilterEntryList();
                filters.Add("3", new MultiIOFilterEntry { ID = 3, Name = "temperature", FilterType = MultiIOFilterTypes.MB_FILTERTYPE_REGEX, FilterExpression = "T=(?<value>[0-9.]+)", TypeToConvert = typeof(string) });
                // Each entry redirects the answer to the other one.
                MultiIOComponent multiIO = StartOn(peer, facade,
                    new MultiIOEntry { ID = 1, Name = "Temperature", Request = "T?", PrePostfixID = 0, FilterID = 3, RedirectAnswerToEntryID = 2 }, filters,
                    new MultiIOEntry { ID = 2, Name = "Copy", PrePostfixID = 0, FilterID = 3, RedirectAnswerToEntryID = 1 });
                try
                {
                    ComponentRun.Receive(multiIO, "Temperature", "T?");

                    Assert.That(copySent.WaitOne(60000), Is.True, "the redirected answer was not sent");
                    Assert.That(SentOn(facade, "Temperature"), Is.EqualTo(new object[] { "21.5" }));
                    Assert.That(SentOn(facade, "Copy"), Is.EqualTo(new object[] { "21.5" }));
                }
                finally
                {
                    ComponentRun.Stop(multiIO);
                }
            }
        }

        [Test]
        public void QueuedItemAfterAFailingHandlerIsStillDelivered()
        {
            MultiIOEventQueue queue = new MultiIOEventQueue();
            Semaphore delivered = new Semaphore(0, 10);
            queue.OnDataInQueue += obj =>
            {
                if ("first".Equals(obj))
                {
                    throw new InvalidOperationException("handler fails");
                }
                delivered.Release();
            };
            queue.Open();
            try
            {
                queue.Send("first");
                queue.Send("second");
                Assert.That(delivered.WaitOne(5000), Is.True, "the second item was not delivered");
            }
            finally
            {
                queue.Close();
            }
        }
    }
}
