using System.Collections.Generic;
using NUnit.Framework;
using Sydefen.Definitions.Feig;

namespace Definitions.Tests
{
    /// <summary>
    /// The FEIG access component's users as its access check reads them: the users' text file
    /// (groups by name or ID, lines that cannot be read returned, a card given twice refused) and a
    /// configured user's readers and groups.
    /// </summary>
    [TestFixture]
    public class FeigUsersTests
    {
        private static GroupList Groups()
        {
            GroupList groups = new GroupList();
            groups.Add(new Group { ID = 3, Name = "Staff" });
            return groups;
        }

        [Test]
        public void UserFileIsReadAndWrittenWithItsGroupsByID()
        {
            List<string> lines = new List<string>
            {
                HelperFunctions.UserFileHeader,
                "Anna;04a1b2;7;Door1,Door2;Staff;true # first shift",
                "Bert;1234;x;Door1;;false",
                "Carl;99;8;Door1;Cleaners;false",
                "Dora;04A1B2;9;Door1;;false",
                "Emil;55;10;Door2;3",
            };
            List<string> errors;
            Dictionary<string, UserData> users = HelperFunctions.ImpoprtUser(lines, false, new Dictionary<string, string>(), Groups(), out errors);

            Assert.That(users.Keys, Is.EquivalentTo(new[] { "04A1B2", "55" }));
            Assert.That(errors, Is.EqualTo(new[] { lines[2], lines[3], lines[4] }));
            UserData anna = users["04A1B2"];
            Assert.That(anna.UserId, Is.EqualTo(7));
            Assert.That(anna.RestrictAccess, Is.True);
            Assert.That(anna.AllowedReaderAdresses, Is.EqualTo(new[] { "Door1", "Door2" }));
            Assert.That(anna.Groups, Is.EqualTo(new[] { "3" }));
            Assert.That(HelperFunctions.ExportUsers(users, false, false), Is.EqualTo(new[] { "Anna;04A1B2;7;Door1,Door2;3;true", "Emil;55;10;Door2;3;false" }));
        }

        [Test]
        public void ConfiguredUserGetsItsReadersAddressesAndKnownGroups()
        {
            FeigScannerList scanners = new FeigScannerList();
            scanners.Add(new FeigScanner { ID = 1, Name = "Door1", Address = "192.0.2.10" });
            User user = new User { ID = 1, Name = "Anna", CardId = "04a1b2", UserId = 7, Readers = "1, Lift", Groups = "3,4" };

            UserData data = user.GetUserData(scanners, Groups());

            Assert.That(data.UniqueCardId, Is.EqualTo("04A1B2"));
            Assert.That(data.AllowedReaderAdresses, Is.EqualTo(new[] { "192.0.2.10", "Lift" }));
            Assert.That(data.Groups, Is.EqualTo(new[] { "3" }));
            Assert.That(data.guid, Is.EqualTo(user.Guid));
        }
    }
}
