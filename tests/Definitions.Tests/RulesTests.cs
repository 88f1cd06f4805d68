using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using NUnit.Framework;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Rights;

namespace Definitions.Tests
{
    [TestFixture]
    public class RulesTests
    {
        [Test]
        public void StoredSecretReadsBackOnlyWithItsPassphrase()
        {
            string crypted = Crypto.EncryptStringAES("mail password", "passphrase");

            Assert.That(Crypto.DecryptStringAES(crypted, "passphrase"), Is.EqualTo("mail password"));
            Assert.That(crypted, Does.Not.Contain("mail password"));
            Assert.Catch<CryptographicException>(() => Crypto.DecryptStringAES(crypted, "other"));
        }

        [Test]
        public void LoginChecksNameAndPasswordHash()
        {
            EiSUser user = new EiSUser() { Name = "Operator" };
            user.SetUserHash(UserManagerDef.ComputeHash("secret"));

            Assert.That(user.IsMe("Operator", UserManagerDef.ComputeHash("secret")), Is.True);
            Assert.That(user.IsMe("Operator", UserManagerDef.ComputeHash("Secret")), Is.False);
            Assert.That(user.IsMe("operator", UserManagerDef.ComputeHash("secret")), Is.False);
        }

        [Test]
        public void UserWithoutPasswordLogsInWithTheEmptyPassword()
        {
            EiSUser user = new EiSUser() { Name = "Guest" };

            Assert.That(user.PasswordEmpty, Is.True);
            Assert.That(user.IsMe("Guest", UserManagerDef.ComputeHash(string.Empty)), Is.True);
            Assert.That(user.IsMe("Guest", UserManagerDef.ComputeHash("x")), Is.False);
        }

        [Test]
        public void PageSwitchStoresOnlyTheChosenPage()
        {
            SwitchPageSolutionInfo spsi = MakeTree();
            spsi.SetSelectedPageFromPageId(new PPCID(1, 3, 0));
            XmlSerializer xs = new XmlSerializer(typeof(SwitchPageSolutionInfo));
            StringWriter sw = new StringWriter();

            xs.Serialize(sw, spsi);
            SwitchPageSolutionInfo back = (SwitchPageSolutionInfo)xs.Deserialize(new StringReader(sw.ToString()));

            Assert.That(sw.ToString(), Does.Contain("<PPCID>" + new PPCID(1, 3, 0) + "</PPCID>"));
            Assert.That(sw.ToString(), Does.Not.Contain("Sub page"));
            Assert.That(back.GetPageID(), Is.EqualTo(new PPCID(1, 3, 0)));
        }

        [Test]
        public void ChosenSubPageTakesItsNamesFromTheTree()
        {
            SwitchPageSolutionInfo spsi = MakeTree();

            spsi.SetSelectedPageFromPageId(new PPCID(1, 3, 0));

            Assert.That(spsi.SelectedPage.PageName, Is.EqualTo("Sub page"));
            Assert.That(spsi.SelectedPage.ProjectName, Is.EqualTo("Project"));
        }

        private static SwitchPageSolutionInfo MakeTree()
        {
            SwitchPageInfo main = new SwitchPageInfo() { PageID = new PPCID(1, 2, 0), PageName = "Main page" };
            main.SubPages.Add(new SwitchPageInfo() { PageID = new PPCID(1, 3, 0), PageName = "Sub page" });
            SwitchPageProjectInfo project = new SwitchPageProjectInfo() { ProjectID = new PPCID(1, 0, 0), ProjectName = "Project" };
            project.Pages.Add(main);
            SwitchPageSolutionInfo spsi = new SwitchPageSolutionInfo();
            spsi.Projects.Add(project);
            return spsi;
        }
    }
}
