using System;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.SimpleStringParser;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SimpleStringParser;

namespace Component.Tests
{
    /// <summary>
    /// The string parser as the runtime drives it: outputs configured in the editor (each becomes
    /// a shared property), texts arriving on its input.
    /// </summary>
    [TestFixture]
    public class SimpleStringParserTests
    {
        private static SimpleStringParserComponent Start(RecordingFacade facade)
        {
            SimpleStringParserComponent component = new SimpleStringParserComponent();
            component.ID = new PPCID(1, 2, 3);
            component.CommunicationFacade = facade;
            component.RTValueStore = new MemoryRTValueStore();
            component.InitStaticProperties();

            SimpleStringParserOutputList outputs = new SimpleStringParserOutputList();
            outputs.Add("Error", new SimpleStringParserOutput { Name = "Error", ReferenceValue = "ERR", SendValue = new DataPoint8BitUnsignedValue(1) });
            outputs.Add("Ready", new SimpleStringParserOutput { Name = "Ready", ReferenceValue = "RDY", SendValue = new DataPoint8BitUnsignedValue(2) });
            string error = string.Empty;
            Assert.That(component.TriggerValue("SimpleStringParserOutput", outputs, ref error), Is.True, error);

            component.AfterLoad();
            component.TurnOn();
            return component;
        }

        [Test]
        public void EveryOutputWhoseReferenceIsInTheTextSendsItsValue()
        {
            RecordingFacade facade = new RecordingFacade();
            SimpleStringParserComponent component = Start(facade);
            try
            {
                component.SharedProperties.GetSharedPropertyByInternalName("SimpleStringParser_SP_Input")
                    .ReceiveValue(new DataPointStringValue("state ERR 4"), DateTime.Now);
                component.SharedProperties.GetSharedPropertyByInternalName("SimpleStringParser_SP_Input")
                    .ReceiveValue("RDY/ERR", DateTime.Now);
                component.SharedProperties.GetSharedPropertyByInternalName("SimpleStringParser_SP_Input")
                    .ReceiveValue("idle", DateTime.Now);

                Assert.That(facade.SentOn("Error").ConvertAll(v => (int)((DataPointValue)v).ToByte()), Is.EqualTo(new[] { 1, 1 }));
                Assert.That(facade.SentOn("Ready").ConvertAll(v => (int)((DataPointValue)v).ToByte()), Is.EqualTo(new[] { 2 }));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
            }
        }

        [Test]
        public void OutputTakenOutOfTheListLosesItsSharedProperty()
        {
            RecordingFacade facade = new RecordingFacade();
            SimpleStringParserComponent component = Start(facade);
            // The trimmer takes a removed output off its net through the runtime's facade.
            ComponentCommunicationFacade.Singleton = facade;
            try
            {
                SimpleStringParserOutputList outputs = new SimpleStringParserOutputList();
                outputs.Add("Ready", new SimpleStringParserOutput { Name = "Ready", ReferenceValue = "OK", SendValue = new DataPoint8BitUnsignedValue(3) });
                string error = string.Empty;
                Assert.That(component.TriggerValue("SimpleStringParserOutput", outputs, ref error), Is.True, error);

                component.SharedProperties.GetSharedPropertyByInternalName("SimpleStringParser_SP_Input").ReceiveValue("ERR OK", DateTime.Now);

                Assert.That(component.SharedProperties.GetSharedPropertyByInternalName("Error"), Is.Null);
                Assert.That(facade.DeletedFromNet, Is.EqualTo(new[] { "Error" }));
                Assert.That(facade.SentOn("Ready").ConvertAll(v => (int)((DataPointValue)v).ToByte()), Is.EqualTo(new[] { 3 }));
            }
            finally
            {
                ComponentCommunicationFacade.Singleton = null;
                component.TurnOff();
                component.Dispose();
            }
        }
    }
}
