using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SpNetLogger;
using Sydefen.DataPackets.SpNetLogger;
using Sydefen.Utils.Database;

namespace Component.Tests
{
    /// <summary>
    /// The net logger as the runtime drives it: values arriving on its log input become lines on
    /// its views, at most MaxLines of them kept for views that connect later.
    /// </summary>
    [TestFixture]
    public class SpNetLoggerTests
    {
        [Test]
        public void ReceivedValuesBecomeLinesOfWhichTheNewestAreKept()
        {
            RecordingViews views = new RecordingViews();
            SpNetLoggerComponent logger = ComponentRun.Start(new SpNetLoggerComponent(), new RecordingFacade(), views,
                configure: c => ComponentRun.Set(c, "LogWithTimeStamp", false));
            // The line limit takes effect on the list AfterLoad creates.
            ComponentRun.Set(logger, "MaxLines", 2);
            ComponentRun.Receive(logger, "SpInLogText", "first");
            ComponentRun.Receive(logger, "SpInLogText", 2);
            ComponentRun.Receive(logger, "SpInLogText", "third");
            ComponentRun.Receive(logger, "SpSetFilter", "thi");
            SpNetLoggerDataPacket all = (SpNetLoggerDataPacket)logger.GetActualValue(1);
            ComponentRun.Stop(logger);

            SpNetLoggerDataPacket line = (SpNetLoggerDataPacket)views.Data[0];
            Assert.That(line.Action, Is.EqualTo(SpNetLoggerAction.AppendText));
            Assert.That(line.LogTextLine, Is.EqualTo("first"));
            Assert.That(((SpNetLoggerDataPacket)views.Data[3]).FilterText, Is.EqualTo("thi"));
            Assert.That(all.Action, Is.EqualTo(SpNetLoggerAction.ShowAll));
            Assert.That(all.CurrentLogText, Is.EqualTo(new[] { "2", "third" }));
        }

        [Test]
        public void DeletedLogLeavesNoLinesForViewsThatConnectLater()
        {
            string dbFile = Path.Combine(Path.GetTempPath(), "SpNetLoggerTests_" + Guid.NewGuid().ToString("N") + ".EisDb");
            IDatabaseAccess db = new SQLiteDatabaseAccess();
            db.CreateNewDatabase(dbFile, new List<KeyValuePair<string, string>>());
            db.InitializeConnectionToDatabase(dbFile, new List<KeyValuePair<string, string>>());
            SpNetLoggerComponent logger = ComponentRun.Start(new SpNetLoggerComponent(), new RecordingFacade(), new RecordingViews(),
                configure: c =>
                {
                    ComponentRun.Set(c, "LogWithTimeStamp", false);
                    c.ConnectToDataStore(db);
                });
            try
            {
                ComponentRun.Receive(logger, "SpInLogText", "first");
                ComponentRun.Receive(logger, "SpInDeleteLogText", true);
                SpNetLoggerDataPacket all = (SpNetLoggerDataPacket)logger.GetActualValue(1);

                Assert.That(all.CurrentLogText, Is.Empty);
            }
            finally
            {
                ComponentRun.Stop(logger);
                logger.DisconnectFromDataStore();
                File.Delete(dbFile);
            }
        }
    }
}
