using System;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.ViewModelVisible.DaliManager;
using Sydefen.Definitions.Dali;

namespace Component.Tests
{
    /// <summary>
    /// A DALI test record as the DALI manager shows it in its history: the record's values and the
    /// gateway's packed result word, decoded into the kind of test run and its failures, with the
    /// users' comments on the record.
    /// </summary>
    [TestFixture]
    public class DaliManagerTests
    {
        [Test]
        public void ResultWordOfARecordIsDecodedIntoTestKindAndFailures()
        {
            DaliDBRecord record = new DaliDBRecord
            {
                DBID = 17,
                DeviceId = 305,
                DeviceName = "Stair 2",
                TestType = DaliTestCommands.DurationTest,
                TestGroup = 3,
                StartedTimeStamp = new DateTime(2024, 3, 2, 22, 0, 0),
            };
            record.Result.FinishedTimeStamp = new DateTime(2024, 3, 3, 1, 0, 0);
            record.Result.Pass = false;
            // Short address 4 (the fifth device), a duration test, at least one error, the
            // battery's charge too low.
            record.Result.ResultValue = 0x00020C04;
            record.UserLogEntries.Add(new DaliManagerUserLog("service", "battery replaced", new DateTime(2024, 3, 4)));

            DaliTestModel model = DaliTestModel.Import(record);

            Assert.That(model.TestType, Is.EqualTo(DaliTestCommands.DurationTest));
            Assert.That(model.Pass, Is.False);
            Assert.That(model.WasDurationTest, Is.True);
            Assert.That(model.WasFunctionalTest, Is.False);
            Assert.That(model.WasPartialTest, Is.False);
            Assert.That(model.AtLeastOneError, Is.True);
            Assert.That(model.BatteryInsufficientError, Is.True);
            Assert.That(model.CircuitError, Is.False);
            Assert.That(model.LampError, Is.False);
            Assert.That(new DaliResultDecoder(record.Result.ResultValue).GetAddress(), Is.EqualTo(5));
            Assert.That(model.UserLogsEditor.UserLogs.Single().LogMessage, Is.EqualTo("battery replaced"));
        }
    }
}
