using System.Collections.Generic;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.GardenaNew;
using Sydefen.Definitions.GardenaNew;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The channel trimmer of the second Gardena component: a device taken out of the channel list
    /// and put back gets its shared properties again.
    /// </summary>
    [TestFixture]
    public class GardenaNewTests
    {
        private static void Trim(SharedPropertyBag bag, GardenaNewChannelList newList, GardenaNewChannelList oldList, RecordingFacade facade)
        {
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            GardenaNewChannelSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, h, h, h, h, h, h, h, newList, oldList, facade);
        }

        [Test]
        public void ADeviceRemovedAndAddedBackGetsItsPropertiesAgain()
        {
            SharedPropertyBag bag = new SharedPropertyBag();
            RecordingFacade net = new RecordingFacade();
            bag.CommunicationFacade = net;
            GardenaNewChannel hedge = new GardenaNewChannel { ID = 1, Name = "Hedge" };
            hedge.Services.Add(Services.Device, new List<string> { "d1" });
            string name = HelperFunctions.GetSpNameFromChannelName(hedge, Services.Device, "SpSuffix_Attribute_Name", null);
            GardenaNewChannelList current = new GardenaNewChannelList();
            GardenaNewChannelList edited = new GardenaNewChannelList();
            edited.AddCandidate(hedge);

            Trim(bag, edited, current, net);
            Trim(bag, new GardenaNewChannelList(), current, net);
            Assert.That(bag.GetSharedPropertyByInternalName(name), Is.Null);

            Trim(bag, edited, current, net);
            Assert.That(bag.GetSharedPropertyByInternalName(name), Is.Not.Null);
        }
    }
}
