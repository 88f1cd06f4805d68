using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NUnit.Framework;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.NestedList;

namespace Definitions.Tests
{
    /// <summary>
    /// A nested list's structure and channels as the solution file keeps them (XmlSerializer of
    /// the property's type): the nodes come back with their classes, kinds and settings.
    /// </summary>
    [TestFixture]
    public class NestedListXmlTests
    {
        [Test]
        public void TheStructureComesBackFromItsXml()
        {
            NestedListDefinitionList structure = new NestedListDefinitionList
            {
                new NestedListRootNode { Id = 1, ParentId = -1, DisplayName = "Home", User = "Anna", LandscapePage = new PPCID(1, 5, 0) },
                new NestedListGroupNode { Id = 2, ParentId = 1, DisplayName = "Kitchen", SortOrder = 3 },
                new NestedListActionControl { Id = 3, ParentId = 2, DisplayName = "Scene", DataPointValue1 = new DataPointDataEdit(new DataPoint8BitUnsignedValue(7)) },
                new NestedListSwitchTextControl
                {
                    Id = 4, ParentId = 2, DisplayName = "Window", ShowTextFromList = true,
                    IndexedTextList = new IndexedTextList { new IndexedText { Index = 1, Text = "open" } },
                },
            };

            NestedListDefinitionList back = RoundTrip(structure);

            Assert.That(back.Select(n => n.GetType()), Is.EqualTo(structure.Select(n => n.GetType())));
            Assert.That(back.GetRoot().User, Is.EqualTo("Anna"));
            Assert.That(back.GetRoot().LandscapePage, Is.EqualTo(new PPCID(1, 5, 0)));
            Assert.That(back[1].NodeType, Is.EqualTo(NestedListNodeType.Group));
            Assert.That(back[1].SortOrder, Is.EqualTo(3));
            NestedListControlNode action = (NestedListControlNode)back[2];
            Assert.That(action.ControlType, Is.EqualTo(NestedListControlType.VALUE_ACTION));
            Assert.That(action.DataPointValue1.DataPointValue, Is.InstanceOf<DataPoint8BitUnsignedValue>());
            Assert.That(action.DataPointValue1.DataPointValue.Data, Is.EqualTo(new DataPoint8BitUnsignedValue(7).Data));
            NestedListControlNode text = (NestedListControlNode)back[3];
            Assert.That(text.ShowTextFromList, Is.True);
            Assert.That(text.IndexedTextList.Single().Text, Is.EqualTo("open"));

            NestedListChannelList channels = new NestedListChannelList();
            action.CreateChannels(channels, "Home#Kitchen#Scene");
            NestedListChannelList channelsBack = RoundTrip(channels);
            NestedListChannel channel = channelsBack.Values.Single();
            Assert.That(channel.Name, Is.EqualTo("Home#Kitchen#Scene#Value"));
            Assert.That(channel.ControlSpType, Is.EqualTo(SharedPropertyType.SP_CTRL_VALUE_ACTION));
            Assert.That(channel.GetTypeSending(), Is.EqualTo(typeof(DataPoint8BitUnsignedValue)));
        }

        private static T RoundTrip<T>(T value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                using (StringReader reader = new StringReader(writer.ToString()))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
        }
    }
}
