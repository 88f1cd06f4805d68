using System;
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The rules of the shared property bag that the candidate list trimmers rest on.
    /// </summary>
    [TestFixture]
    public class SharedPropertyBagTests
    {
        private static PPCID GetID()
        {
            return new PPCID(1, 2, 3);
        }

        private static List<string> Names(ISharedPropertyBag bag)
        {
            List<string> names = new List<string>();
            IEnumerator e = bag.GetEnumerator();
            while (e.MoveNext())
            {
                names.Add(((SharedProperty)e.Current).Name);
            }
            return names;
        }

        [Test]
        public void RenameOntoATakenNameIsRefusedButSwapNamesTradesThem()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            SharedProperty a = bag.AddSharedProperty(GetID, "A", typeof(bool));
            SharedProperty b = bag.AddSharedProperty(GetID, "B", typeof(bool));

            bag.ChangeSharedPropertyName(a.SPID, "A", "B");
            Assert.That(bag.GetSharedPropertyByInternalName("B"), Is.SameAs(b));
            Assert.That(a.Name, Is.EqualTo("A"));

            Hashtable swaps = new Hashtable();
            swaps[a.Name] = SwapCandidate.Create(a.SPID, a.Name, "B");
            swaps[b.Name] = SwapCandidate.Create(b.SPID, b.Name, "A");
            SharedPropertyCandidateUtils.SwapNames(bag, swaps);

            Assert.That(bag.GetSharedPropertyByInternalName("B"), Is.SameAs(a));
            Assert.That(bag.GetSharedPropertyByInternalName("A"), Is.SameAs(b));
            Assert.That(Names(bag), Is.EqualTo(new[] { "B", "A" }));
        }

        [Test]
        public void RemovedSharedPropertyIsNoLongerFound()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            SharedProperty a = bag.AddSharedProperty(GetID, "A", typeof(bool));
            SharedProperty b = bag.AddSharedProperty(GetID, "B", typeof(bool));
            SharedProperty c = bag.AddSharedProperty(GetID, "C", typeof(bool));

            bag.RemoveSharedProperty("A");
            bag.RemoveSharedProperty(b.SPID);

            Assert.That(bag.ExistSharedProperty("A"), Is.False);
            Assert.That(bag.GetSharedProperty(b.SPID), Is.Null);
            Assert.That(Names(bag), Is.EqualTo(new[] { "C" }));
        }

        [Test]
        public void TrimmerFollowsTheEditedChannelList()
        {
            RecordingFacade facade = new RecordingFacade();
            SharedPropertyBag bag = new SharedPropertyBag();
            bag.CommunicationFacade = facade;
            List<string> received = new List<string>();
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate handler =
                (value, timestamp, sp) => received.Add(sp.Name + "=" + value);

            TestCandidateList channels = new TestCandidateList();
            SharedPropertyCandidateListTrimmer.Trim(GetID, handler, null, bag,
                new TestCandidateList(new TestCandidate(1, "Lamp"), new TestCandidate(2, "Fan"), new TestCandidate(3, "Door")),
                channels, facade);
            SharedProperty fan = bag.GetSharedPropertyByInternalName("Fan");
            SharedProperty door = bag.GetSharedPropertyByInternalName("Door");

            // Channel 1 removed, channels 2 and 3 trade names, channel 4 added.
            SharedPropertyCandidateListTrimmer.Trim(GetID, handler, null, bag,
                new TestCandidateList(new TestCandidate(2, "Door"), new TestCandidate(3, "Fan"), new TestCandidate(4, "Pump")),
                channels, facade);

            Assert.That(facade.DeletedFromNet, Is.EqualTo(new[] { "Lamp" }));
            Assert.That(bag.ExistSharedProperty("Lamp"), Is.False);
            Assert.That(bag.GetSharedPropertyByInternalName("Door"), Is.SameAs(fan));
            Assert.That(bag.GetSharedPropertyByInternalName("Fan"), Is.SameAs(door));
            SharedProperty pump = bag.GetSharedPropertyByInternalName("Pump");
            Assert.That(((TestCandidate)channels.GetCandidate(new TestCandidate(4, null))).GetSPID(), Is.EqualTo(pump.SPID));

            pump.ReceiveValue(true, DateTime.Now);
            Assert.That(received, Is.EqualTo(new[] { "Pump=True" }));
        }
    }
}
