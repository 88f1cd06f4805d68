using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using NUnit.Framework;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.ConsumptionValueStorage;

namespace Utils.Tests
{
    /// <summary>
    /// The consumption storage's import of a counter file ("timestamp;counter" lines) into its
    /// SQLite data store: the differences between readings become the channel's consumption rows.
    /// </summary>
    [TestFixture]
    public class ConsumptionValueStorageTests
    {
        private string _DbFile;
        private string _ImportFile;

        [SetUp]
        public void SetUp()
        {
            string name = "ConsumptionValueStorageTests_" + Guid.NewGuid().ToString("N");
            _DbFile = Path.Combine(Path.GetTempPath(), name + ".db");
            _ImportFile = Path.Combine(Path.GetTempPath(), name + ".csv");
        }

        [TearDown]
        public void TearDown()
        {
            foreach (string file in new[] { _DbFile, _ImportFile })
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
            }
        }

        [Test]
        public void AReadingWithoutItsCounterIsSkipped()
        {
            IDatabaseAccess db = new SQLiteDatabaseAccess();
            db.CreateNewDatabase(_DbFile, new List<KeyValuePair<string, string>>());
            db.InitializeConnectionToDatabase(_DbFile, new List<KeyValuePair<string, string>>());
            ConsumptionValueStorageDatabaseAccessLayer layer = new ConsumptionValueStorageDatabaseAccessLayer(new object());
            layer.Initialize(db);
            try
            {
                ConsumptionValueStorageChannel channel = new ConsumptionValueStorageChannel { Name = "Water", ValueType = ConsumptionValueType.Counter, AmountFactor = 1, CostFactor = 1, SelectedUsers = new SelectedUserList() };
                File.WriteAllText(_ImportFile, "2026-01-01 00:00:00;100\n2026-01-02 00:00:00;130\n2026-01-03 00:00:00\n");

                layer.InsertImportedChannelData(_ImportFile, channel);

                DataTable rows = layer.SelectData("SELECT Value FROM [{0}] WHERE ChannelName = '" + channel.ChannelID + "'");
                Assert.That(rows.Rows.Count, Is.EqualTo(1));
                Assert.That(Convert.ToDouble(rows.Rows[0][0]), Is.EqualTo(30.0));
            }
            finally
            {
                layer.Uninitialize();
            }
        }
    }
}
