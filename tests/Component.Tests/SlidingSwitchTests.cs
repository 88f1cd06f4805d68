using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SlidingSwitch;
using Sydefen.DataPackets;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SlidingSwitch;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The sliding switch as the runtime drives it: positions configured in the editor, a position
    /// chosen in a view, a position set elsewhere arriving on a position's input.
    /// </summary>
    [TestFixture]
    public class SlidingSwitchTests
    {
        private static SlidingSwitchComponent Start(RecordingFacade facade, RecordingViews views)
        {
            SlidingSwitchComponent component = new SlidingSwitchComponent();
            component.ID = new PPCID(1, 2, 4);
            component.CommunicationFacade = facade;
            component.RTValueStore = new MemoryRTValueStore();
            component.ViewCommunication = views;
            component.InitStaticProperties();

            SlidingSwitchOutputList outputs = new SlidingSwitchOutputList();
            outputs.Add("Low", new SlidingSwitchOutput("Low") { OnValue = new DataPoint8BitUnsignedValue(10), OffValue = new DataPoint8BitUnsignedValue(0) });
            outputs.Add("High", new SlidingSwitchOutput("High") { OnValue = new DataPoint8BitUnsignedValue(90), OffValue = new DataPoint8BitUnsignedValue(1) });
            string error = string.Empty;
            Assert.That(component.TriggerValue("SlidingSwitchOutputs", outputs, ref error), Is.True, error);

            component.AfterLoad();
            component.TurnOn();
            return component;
        }

        private static int[] Bytes(RecordingFacade facade, string name)
        {
            return facade.SentOn(name).ConvertAll(v => (int)((DataPointValue)v).ToByte()).ToArray();
        }

        [Test]
        public void ChosenPositionSendsItsOnValueAfterThePreviousOneItsOffValue()
        {
            RecordingFacade facade = new RecordingFacade();
            SlidingSwitchComponent component = Start(facade, new RecordingViews());
            try
            {
                component.CommandReceivedFromViewModel(new SlidingSwitchCommandPacket { ID = component.ID, OutputName = "Low" });
                component.CommandReceivedFromViewModel(new SlidingSwitchCommandPacket { ID = component.ID, OutputName = "High" });
                component.CommandReceivedFromViewModel(new SlidingSwitchCommandPacket { ID = component.ID, OutputName = "Middle" });

                Assert.That(Bytes(facade, "Low"), Is.EqualTo(new[] { 10, 0 }));
                Assert.That(Bytes(facade, "High"), Is.EqualTo(new[] { 90 }));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
            }
        }

        [Test]
        public void ValueOnAPositionsInputMovesTheViewsThere()
        {
            RecordingViews views = new RecordingViews();
            RecordingFacade facade = new RecordingFacade();
            SlidingSwitchComponent component = Start(facade, views);
            LayerCommunicationFacade.Singleton.CommunicationStrategy = views;
            try
            {
                component.SharedProperties.GetSharedPropertyByInternalName("High_in").ReceiveValue(true, DateTime.Now);

                SlidingSwitchCommandPacket moved = (SlidingSwitchCommandPacket)views.Commands[0];
                Assert.That(moved.OutputName, Is.EqualTo("High"));
                Assert.That(moved.ID, Is.EqualTo(component.ID));
                Assert.That(facade.Sent, Is.Empty);
            }
            finally
            {
                LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
                component.TurnOff();
                component.Dispose();
            }
        }

        [Test]
        public void PositionChosenAfterTheActiveOneWasRemovedIsSwitchedOn()
        {
            RecordingFacade facade = new RecordingFacade();
            SlidingSwitchComponent component = Start(facade, new RecordingViews());
            try
            {
                component.CommandReceivedFromViewModel(new SlidingSwitchCommandPacket { ID = component.ID, OutputName = "Low" });

                SlidingSwitchOutputList outputs = new SlidingSwitchOutputList();
                outputs.Add("High", new SlidingSwitchOutput("High") { OnValue = new DataPoint8BitUnsignedValue(90), OffValue = new DataPoint8BitUnsignedValue(1) });
                string error = string.Empty;
                Assert.That(component.TriggerValue("SlidingSwitchOutputs", outputs, ref error), Is.True, error);

                component.CommandReceivedFromViewModel(new SlidingSwitchCommandPacket { ID = component.ID, OutputName = "High" });

                Assert.That(Bytes(facade, "High"), Is.EqualTo(new[] { 90 }));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
            }
        }
    }
}
