using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using NUnit.Framework;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.Plotter;

namespace Utils.Tests
{
    /// <summary>
    /// The plotter's value store: values are queued and written in batches to the component's table
    /// (PlotterChannelDataTable.&lt;id&gt; in its SQLite data store) by the consumer tasks.
    /// </summary>
    [TestFixture]
    public class PlotterDatabaseAccessLayerTests
    {
        private string _DbFile;

        [SetUp]
        public void SetUp()
        {
            _DbFile = Path.Combine(Path.GetTempPath(), "PlotterDatabaseAccessLayerTests_" + Guid.NewGuid().ToString("N") + ".db");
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
        public void ValuesOfAPartialBatchAreWrittenWhenTheConsumersStop()
        {
            IDatabaseAccess db = new SQLiteDatabaseAccess();
            db.CreateNewDatabase(_DbFile, new List<KeyValuePair<string, string>>());
            db.InitializeConnectionToDatabase(_DbFile, new List<KeyValuePair<string, string>>());
            PlotterDatabaseAccessLayer layer = new PlotterDatabaseAccessLayer();
            layer.Initialize("7", db);
            try
            {
                layer.StartConsumerThreads(1, 100);
                Guid channel = Guid.NewGuid();
                for (int i = 0; i < 3; i++)
                {
                    layer.InsertPlotterData("Flow", DateTime.Now.Ticks, i, channel);
                }
                // The consumer polls every 500 ms; it takes the three values into its batch first.
                Thread.Sleep(1500);

                layer.StopConsumerThreads();

                long count = 0;
                Stopwatch waited = Stopwatch.StartNew();
                while (count < 3 && waited.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(100);
                    count = Convert.ToInt64(layer.SelectData("SELECT COUNT(*) FROM [{0}]").Rows[0][0]);
                }
                Assert.That(count, Is.EqualTo(3));
            }
            finally
            {
                layer.Uninitialize();
            }
        }
    }
}
