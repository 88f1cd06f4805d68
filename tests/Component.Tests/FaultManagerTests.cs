using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.FaultManager;
using Sydefen.Definitions.FaultManager;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.FaultManager;

namespace Component.Tests
{
    /// <summary>
    /// The fault manager as the runtime drives it: a value outside a message's allowed range raises
    /// the message (collective outputs, active list), the value back in range ends it, the
    /// confirmation closes it and it is written to the history database.
    /// </summary>
    [TestFixture]
    public class FaultManagerTests
    {
        private TempConfigStore _Store;
        private string _DbFile;

        [SetUp]
        public void SetUp()
        {
            _Store = new TempConfigStore();
            _DbFile = Path.Combine(Path.GetTempPath(), "FaultManagerTests_" + Guid.NewGuid().ToString("N") + ".EisDb");
        }

        [TearDown]
        public void TearDown()
        {
            ComponentCommunicationFacade.Singleton = null;
            _Store.Dispose();
            try
            {
                File.Delete(_DbFile);
            }
            catch (IOException)
            {
            }
        }

        private static FaultManagerMessageDefinitionList Pump(bool disabledAtStart = false)
        {
            FaultManagerMessageDefinitionList list = new FaultManagerMessageDefinitionList();
            list.Add(new FaultManagerMessageDefinition
            {
                ID = 1,
                Name = "Pump",
                AllowedValueType = AllowedValueType.Range,
                AllowedIntervalValueFrom = 0,
                AllowedIntervalValueTo = 10,
                MessagePriority = MalfunctionMessagePriority.High,
                MessageConfirmation = MalfunctionMessageState.TriggerMessage | MalfunctionMessageState.EndMessage,
                EMailSettings = new FaultManagerMessageMailSettings(),
                PrintSettings = new FaultManagerMessagePrintSettings(),
                MalfunctionDetailedInfo = string.Empty
            });
            return list;
        }

        private FaultManagerComponent Start(RecordingFacade facade)
        {
            ComponentCommunicationFacade.Singleton = facade;
            IDatabaseAccess db = new SQLiteDatabaseAccess();
            db.CreateNewDatabase(_DbFile, new List<KeyValuePair<string, string>>());
            db.InitializeConnectionToDatabase(_DbFile, new List<KeyValuePair<string, string>>());
            FaultManagerComponent fm = ComponentRun.Start(new FaultManagerComponent(), facade, configure: c =>
            {
                c.ConnectToRTConfigDataStore(_Store.Manager);
                c.ConnectToDataStore(db);
                c.SetValue("MessageDefinitions", Pump());
            });
            fm.SendValuesAfterAllComponentsAreTurnedOn();
            return fm;
        }

        private static object Last(RecordingFacade facade, string name)
        {
            return facade.SentOn(name).LastOrDefault();
        }

        [Test]
        public void AFaultIsRaisedEndedConfirmedAndWrittenToTheHistory()
        {
            RecordingFacade facade = new RecordingFacade();
            FaultManagerComponent fm = Start(facade);
            try
            {
                ComponentRun.Receive(fm, "SpFolderAlarminput#Pump", 5.0);
                Assert.That(Last(facade, "CollectiveErrorsActiveNotification"), Is.Not.EqualTo(true), "an allowed value raises nothing");

                ComponentRun.Receive(fm, "SpFolderAlarminput#Pump", 13.0);
                Assert.That(Last(facade, "CollectiveErrorsActiveNotification"), Is.EqualTo(true));
                Assert.That(Last(facade, "CollectiveHighPriorityErrorsActiveCount"), Is.EqualTo(1u));
                Assert.That(Last(facade, "FaultManager_AllActiveAlarms"), Is.EqualTo("Pump; "));
                Assert.That(Last(facade, "CollectiveAccousticNotification"), Is.EqualTo(true), "an unconfirmed fault asks for attention");
                Assert.That(fm._FaultMessagesConfirmationPending.Values.Single().CurrentFaultValue, Is.EqualTo(13.0));

                ComponentRun.Receive(fm, "SpFolderAlarminput#Pump", 4.0);
                Assert.That(Last(facade, "CollectiveErrorsActiveNotification"), Is.EqualTo(false));
                Assert.That(Last(facade, "FaultManager_AllActiveAlarms"), Is.EqualTo(string.Empty));
                Assert.That(fm._FaultMessagesConfirmationPending.Values.Single().MessageState, Is.EqualTo(MalfunctionMessageState.EndMessage),
                    "the end waits for its confirmation");

                ComponentRun.Receive(fm, "SpFolderConfirmations#Pump", true);
                Assert.That(fm._FaultMessagesConfirmationPending, Is.Empty);
                Assert.That(Last(facade, "CollectiveAccousticNotification"), Is.EqualTo(false));

                FaultManagerDatabaseAccessLayer history = new FaultManagerDatabaseAccessLayer();
                IDatabaseAccess reader = new SQLiteDatabaseAccess();
                reader.InitializeConnectionToDatabase(_DbFile, new List<KeyValuePair<string, string>>());
                history.Initialize("test", reader);
                SortedList<long, FaultManagerDBRecord> rows = history.GetAllRows();
                Stopwatch watch = Stopwatch.StartNew();
                while (rows.Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Thread.Sleep(200);
                    rows = history.GetAllRows();
                }
                history.Uninitialize();
                Assert.That(rows.Count, Is.EqualTo(1));
                FaultManagerDBRecord row = rows.Values[0];
                Assert.That(row.DefinitionName, Is.EqualTo("Pump"));
                Assert.That(row.ErrorValue, Is.EqualTo(13.0));
                Assert.That(row.MessagePriority, Is.EqualTo(MalfunctionMessagePriority.High));
                Assert.That(row.ConfirmationState, Is.EqualTo(MalfunctionMessageState.TriggerMessage | MalfunctionMessageState.EndMessage));
                Assert.That(row.FinishedTimeStamp, Is.GreaterThan(row.TriggeredTimeStamp));
            }
            finally
            {
                ComponentRun.Stop(fm);
            }
        }

        [Test]
        public void ANewSmtpPasswordIsKeptOverARestart()
        {
            RecordingFacade facade = new RecordingFacade();
            FaultManagerComponent fm = Start(facade);
            try
            {
                ComponentRun.Receive(fm, "SmtpAccountName", "mailer");
                ComponentRun.Receive(fm, "SmtpAccountPwd", "new secret");
            }
            finally
            {
                ComponentRun.Stop(fm);
            }

            fm = Start(facade);
            try
            {
                Assert.That(fm.EmailAccountSettings.SMTP_User, Is.EqualTo("mailer"));
                Assert.That(fm.EmailAccountSettings.SMTP_Password, Is.EqualTo("new secret"));
            }
            finally
            {
                ComponentRun.Stop(fm);
            }
        }

        [Test]
        public void AFaultSeenWhileDisabledIsRaisedWhenEnabledAgain()
        {
            RecordingFacade facade = new RecordingFacade();
            FaultManagerComponent fm = Start(facade);
            try
            {
                ComponentRun.Receive(fm, "SpFolderDisable#Pump", true);
                ComponentRun.Receive(fm, "SpFolderAlarminput#Pump", 20.0);
                Assert.That(fm._FaultMessagesConfirmationPending, Is.Empty, "nothing is raised while disabled");

                ComponentRun.Receive(fm, "SpFolderDisable#Pump", false);
                Assert.That(fm._FaultMessagesConfirmationPending.Values.Single().CurrentFaultValue, Is.EqualTo(20.0));
                Assert.That(Last(facade, "FaultManager_AllActiveAlarms"), Is.EqualTo("Pump; "));
            }
            finally
            {
                ComponentRun.Stop(fm);
            }
        }
    }
}
