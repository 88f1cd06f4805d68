using System.IO;
using System.Xml.Serialization;
using NUnit.Framework;
using Sydefen.Definitions.FileLogger;

namespace ComponentModel.Tests
{
    /// <summary>
    /// A component's property as the page file holds it (written and read by the XmlSerializer).
    /// </summary>
    [TestFixture]
    public class SavedPropertyTests
    {
        [Test]
        public void AChannelListIsSavedAndReadBackWithItsChannels()
        {
            FileLoggerChannelList channels = new FileLoggerChannelList();
            channels.Add("1", new FileLoggerChannel() { ID = 1, Name = "Random" });

            XmlSerializer serializer = new XmlSerializer(typeof(FileLoggerChannelList));
            StringWriter saved = new StringWriter();
            serializer.Serialize(saved, channels);
            FileLoggerChannelList readChannels = (FileLoggerChannelList)serializer.Deserialize(new StringReader(saved.ToString()));

            Assert.That(readChannels.Keys, Is.EqualTo(new[] { "1" }));
            Assert.That(readChannels["1"].Name, Is.EqualTo("Random"));
        }
    }
}
