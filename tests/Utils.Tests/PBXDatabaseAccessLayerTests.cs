using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Sydefen.Definitions.PBX;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.PBX;

namespace Utils.Tests
{
    /// <summary>
    /// The PBX component's user table (PbxUserTable in its SQLite data store): the accounts of the
    /// component's list are written and read back as the exchange's SIP users; a new list replaces
    /// the users before.
    /// </summary>
    [TestFixture]
    public class PBXDatabaseAccessLayerTests
    {
        private string _DbFile;

        [SetUp]
        public void SetUp()
        {
            _DbFile = Path.Combine(Path.GetTempPath(), "PBXDatabaseAccessLayerTests_" + Guid.NewGuid().ToString("N") + ".db");
        }

        [TearDown]
        public void TearDown()
        {
            try
            {
                File.Delete(_DbFile);
            }
            catch (IOException)
            {
            }
        }

        [Test]
        public void AccountsAreWrittenAndReadBackAsSipUsers()
        {
            IDatabaseAccess db = new SQLiteDatabaseAccess();
            db.CreateNewDatabase(_DbFile, new List<KeyValuePair<string, string>>());
            db.InitializeConnectionToDatabase(_DbFile, new List<KeyValuePair<string, string>>());
            PBXDatabaseAccessLayer layer = new PBXDatabaseAccessLayer();
            layer.Initialize("3", db);
            try
            {
                PBXUserAccountList accounts = new PBXUserAccountList();
                accounts.Add(new PBXUserAccount { UserName = "101", Password = "door" });
                accounts.Add(new PBXUserAccount { UserName = "102", Password = "hall" });
                layer.ImportDataFromComponentProperty(accounts);

                SipUserInfoContainer users = layer.GetUserInfoContainer();
                Assert.That(users.Count, Is.EqualTo(2));
                Assert.That(users.GetUserInfo("102").Password, Is.EqualTo("hall"));

                PBXUserAccountList replaced = new PBXUserAccountList();
                replaced.Add(new PBXUserAccount { UserName = "200", Password = "gate" });
                layer.ImportDataFromComponentProperty(replaced);

                users = layer.GetUserInfoContainer();
                Assert.That(users.Count, Is.EqualTo(1));
                Assert.That(users.GetUserInfo("200").Password, Is.EqualTo("gate"));
            }
            finally
            {
                layer.Uninitialize();
            }
        }
    }
}
