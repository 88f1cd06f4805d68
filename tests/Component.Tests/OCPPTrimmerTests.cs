using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.OCPP;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.OCPP;

namespace Component.Tests
{
    /// <summary>
    /// The OCPP component's station trimmer: a station added to the list gets its shared properties
    /// (per connector too), and removing it removes every one of them (creating and removing name
    /// them alike).
    /// </summary>
    [TestFixture]
    public class OCPPTrimmerTests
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

        private static void Trim(SharedPropertyBag bag, OCPPChannelList newList, OCPPChannelList oldList, RecordingFacade facade)
        {
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            OCPPChannelSharedPropertyCandidateListTrimmer.Trim(GetID, bag, h, h, h, h, h, h, h, h, h, h, h, h, newList, oldList, facade);
        }

        private static OCPPChannelList Stations(params OCPPChannel[] stations)
        {
            OCPPChannelList list = new OCPPChannelList();
            foreach (OCPPChannel station in stations)
            {
                list.Add(station.GetIdentifier().ToString(), station);
            }
            return list;
        }

        [Test]
        public void StationPropertiesComeWithTheStationAndLeaveWithIt()
        {
            RecordingFacade facade = new RecordingFacade();
            SharedPropertyBag bag = new SharedPropertyBag();
            bag.CommunicationFacade = facade;
            OCPPChannelList stations = new OCPPChannelList();

            Trim(bag, Stations(new OCPPChannel { ID = 1, Name = "Garage", NumberOfConenctors = 2 }), stations, facade);
            Assert.That(bag.ExistSharedProperty(HelperFunctions.GetStatusSpNameFromChannelName("Garage", 2, "SpNameSuffixStatus")), Is.True);
            Assert.That(bag.ExistSharedProperty(HelperFunctions.GetMeterSpNameFromChannelName("Garage", 2, "L1", "Current_Import")), Is.True);
            int created = Names(bag).Count;

            Trim(bag, new OCPPChannelList(), stations, facade);
            Assert.That(Names(bag), Is.Empty);
            Assert.That(facade.DeletedFromNet.Count, Is.EqualTo(created));
        }
    }
}
