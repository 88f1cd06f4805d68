using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Sydefen.Definitions;
using Sydefen.Utils.Database.RunTimeDataStore;

namespace Utils.Tests
{
    /// <summary>
    /// The runtime value database of a project (RunTimeData.EisDB): component values stored by the
    /// component's ID and a name, kept in a SQLite file across runs.
    /// </summary>
    [TestFixture]
    public class RunTimeDataStoreTests
    {
        private string _Folder;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "RunTimeDataStoreTests_" + System.Guid.NewGuid().ToString("N"));
        }

        [TearDown]
        public void TearDown()
        {
            if (Directory.Exists(_Folder))
                Directory.Delete(_Folder, true);
        }

        private RunTimeDataDatabaseAccessLayer Open()
        {
            RunTimeDataDatabaseAccessLayer dal = new RunTimeDataDatabaseAccessLayer();
            dal.InitRunTimeDataDatabaseAccessLayer(Path.Combine(_Folder, "RunTimeData.EisDB"), DatabaseDef.DatabaseType.SqliteDb);
            return dal;
        }

        [Test]
        public void StoredValuesAreReadBackAfterTheDatabaseIsOpenedAgain()
        {
            RunTimeDataDatabaseAccessLayer dal = Open();
            dal.SetValue(7, "Count", 42);
            dal.SetValue(7, "Names", new List<string> { "a", "b" });
            dal.Uninitialize();

            RunTimeDataDatabaseAccessLayer reopened = Open();
            try
            {
                Assert.That(reopened.GetValue(7, "Count"), Is.EqualTo(42));
                Assert.That(reopened.GetValue(7, "Names"), Is.EqualTo(new List<string> { "a", "b" }));
                Assert.That(reopened.GetValue(8, "Count"), Is.Null, "another component's value");
            }
            finally
            {
                reopened.Uninitialize();
            }
        }

        [Test]
        public void StoringUnderTheSameIdAndNameReplacesTheValue()
        {
            RunTimeDataDatabaseAccessLayer dal = Open();
            try
            {
                dal.SetValue(7, "Count", 1);
                dal.SetValue(7, "Count", 2);

                Assert.That(dal.GetValue(7, "Count"), Is.EqualTo(2));
                Assert.That(dal.GetRawValues(7).Rows.Count, Is.EqualTo(1));
            }
            finally
            {
                dal.Uninitialize();
            }
        }

        [Test]
        public void BeforeInitializationNothingIsStoredOrRead()
        {
            RunTimeDataDatabaseAccessLayer dal = new RunTimeDataDatabaseAccessLayer();

            dal.SetValue(7, "Count", 42);

            Assert.That(dal.IsInitialized, Is.False);
            Assert.That(dal.GetValue(7, "Count"), Is.Null);
        }
    }
}
