using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using NUnit.Framework;
using Sydefen.DataPackets;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.WcfService.ServiceContracts;

namespace DataPackets.Tests
{
    /// <summary>
    /// Packets as the WCF communication contract carries them between server and clients: each
    /// operation's data contract serializer, built from the contract's description.
    /// </summary>
    [TestFixture]
    public class PacketSerializationTests
    {
        private static OperationDescription Operation(Type contract, string name)
        {
            return ContractDescription.GetContract(contract).Operations.Find(name);
        }

        /// <summary>
        /// Writes and reads the packet with the serializer WCF builds for the operation: the data
        /// contract serializer with the operation's known types and the resolver its behaviour
        /// names, if any.
        /// </summary>
        private static T RoundTrip<T>(OperationDescription operation, T packet)
        {
            DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), new DataContractSerializerSettings
            {
                KnownTypes = operation.KnownTypes,
                DataContractResolver = behavior != null ? behavior.DataContractResolver : null
            });
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, packet);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Test]
        public void CommandPacketCarriesADataPointValueThroughItsKnownTypes()
        {
            ColorShowEditorCommandPacket sent = new ColorShowEditorCommandPacket
            {
                ID = new PPCID(1, 2, 3),
                Parameter = new DataPoint2OctetFloatValue(21.5f),
                ClientMachineName = "panel-1"
            };

            SydefenCommandPacket received = RoundTrip<SydefenCommandPacket>(Operation(typeof(ISydefenServerCommunicationService), "SendCommandToModel"), sent);

            ColorShowEditorCommandPacket command = received as ColorShowEditorCommandPacket;
            Assert.That(command, Is.Not.Null);
            Assert.That(command.ID, Is.EqualTo(new PPCID(1, 2, 3)));
            Assert.That(command.Parameter, Is.TypeOf<DataPoint2OctetFloatValue>());
            Assert.That(((DataPoint2OctetFloatValue)command.Parameter).GetOctet2FloatValue(), Is.EqualTo(21.5f));
            // Set on the server for addressing only: not a data member.
            Assert.That(command.ClientMachineName, Is.Null);
        }

        [Test]
        public void MessageEntryKeepsItsFields()
        {
            MsgEntryStruct sent = new MsgEntryStruct { MessageTitle = "Door open", Status = 2, FileName = "door.wav" };
            DataContractSerializer serializer = new DataContractSerializer(typeof(MsgEntryStruct));
            MsgEntryStruct received;
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, sent);
                stream.Position = 0;
                received = (MsgEntryStruct)serializer.ReadObject(stream);
            }

            Assert.That(received.MessageTitle, Is.EqualTo("Door open"));
            Assert.That(received.Status, Is.EqualTo(2));
            Assert.That(received.FileName, Is.EqualTo("door.wav"));
        }

        [Test]
        public void LightSceneScenarioWithoutChannelsReadsAsEmpty()
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(LightSceneScenarioPacket));
            string xml = "<LightSceneScenarioPacket xmlns=\"http://schemas.datacontract.org/2004/07/Sydefen.DataPackets\"><ID>4</ID><Name>Evening</Name></LightSceneScenarioPacket>";
            LightSceneScenarioPacket received;
            using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
            {
                received = (LightSceneScenarioPacket)serializer.ReadObject(stream);
            }

            Assert.That(received.ID, Is.EqualTo(4));
            Assert.That(received.Channels, Is.Empty);
        }
    }
}
