using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using NUnit.Framework;
using Sydefen.Definitions.IDs;
using Sydefen.WcfService.DataContracts;

namespace Definitions.Tests
{
    [TestFixture]
    public class PPCIDTests
    {
        [Test]
        public void ComponentIdSurvivesItsStringForm()
        {
            PPCID id = new PPCID(3, 12, 4711);

            PPCID back = PPCID.Parse(id.ToString());

            Assert.That(back, Is.EqualTo(id));
            Assert.That(back.ProjID, Is.EqualTo(3));
            Assert.That(back.PageID, Is.EqualTo(12));
            Assert.That(back.CompID, Is.EqualTo(4711u));
        }

        [Test]
        public void ZeroIsTheEmptyId()
        {
            Assert.That(PPCID.Parse("0").IsEmpty(), Is.True);
            Assert.That(PPCID.Parse("0") == PPCID.EMPTY_ID, Is.True);
            Assert.That(PPCID.Create(), Is.EqualTo(new PPCID()));
            Assert.That(new PPCID().ToString(), Is.EqualTo("0"));
        }

        [Test]
        public void ParseRefusesText()
        {
            Assert.Throws<System.FormatException>(() => PPCID.Parse("PAG0001"));
        }

        [Test]
        public void ComponentBelongsToItsPageAndProject()
        {
            PPCID comp = new PPCID(2, 5, 77);

            Assert.That(comp.IsComponent(), Is.True);
            Assert.That(comp.IsPage() || comp.IsProject(), Is.False);
            Assert.That(comp.ToPageID(), Is.EqualTo(new PPCID(2, 5, 0)));
            Assert.That(comp.ToPageID().IsPage(), Is.True);
            Assert.That(comp.ToProjID(), Is.EqualTo(new PPCID(2, 0, 0)));
            Assert.That(comp.ToProjID().IsProject(), Is.True);
            Assert.That(comp.ToPageID().ToUInt32(), Is.EqualTo(5u));
        }

        [Test]
        public void MacroPanelTagIsNoPartOfTheIdentity()
        {
            PPCID tagged = new PPCID(1, 1, 9);
            tagged.MakroPanelID = 42;

            Assert.That(tagged, Is.EqualTo(new PPCID(1, 1, 9)));
            Assert.That(tagged.GetHashCode(), Is.EqualTo(new PPCID(1, 1, 9).GetHashCode()));
        }

        [Test]
        public void SolutionFilesHoldTheIdAsElementText()
        {
            XmlSerializer xs = new XmlSerializer(typeof(PPCID));
            StringWriter sw = new StringWriter();
            xs.Serialize(sw, new PPCID(1, 2, 3));

            PPCID back = (PPCID)xs.Deserialize(new StringReader("<PPCID>" + new PPCID(1, 2, 3) + "</PPCID>"));

            Assert.That(sw.ToString(), Does.Contain(">" + new PPCID(1, 2, 3) + "</PPCID>"));
            Assert.That(back, Is.EqualTo(new PPCID(1, 2, 3)));
        }

        [Test]
        public void ProjectStatusTravelsWithItsIdThroughTheDownloadService()
        {
            ProjectStatusInfo psi = new ProjectStatusInfo();
            psi.ID = new PPCID(4, 0, 0);
            DataContractSerializer dcs = new DataContractSerializer(typeof(ProjectStatusInfo));
            MemoryStream ms = new MemoryStream();

            dcs.WriteObject(ms, psi);
            ms.Position = 0;
            ProjectStatusInfo back = (ProjectStatusInfo)dcs.ReadObject(ms);

            Assert.That(back.ID, Is.EqualTo(psi.ID));
            Assert.That(back.ID.IsProject(), Is.True);
        }
    }
}
