using System;
using System.Collections;
using System.IO;
using NUnit.Framework;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.AlarmClock;

namespace Utils.Tests
{
    /// <summary>
    /// The alarm clock outputs written to the semicolon CSV file and read back from it.
    /// </summary>
    [TestFixture]
    public class AlarmClockImportExportTests
    {
        [Test]
        public void ANameAndATextHoldingTheSeparatorComeBackWhole()
        {
            string file = Path.Combine(Path.GetTempPath(), "AlarmClockImportExportTest_" + Guid.NewGuid().ToString("N") + ".csv");
            AlarmClockOutputList outputs = new AlarmClockOutputList();
            outputs.AddCandidate(new AlarmClockOutput
            {
                ID = 1, Name = "Hall; lamp", ValueActive = new DataPointStringValue("on; bright"), ValueNotActive = new DataPointStringValue("5\" display"),
                TimeOffsetMinutes = 15, ActiveTimeMinutes = 60, ActiveInSummer = true, ActiveInWinter = false
            });
            ArrayList errors = new ArrayList();
            bool fatal = false;
            try
            {
                AlarmClockImportExport csv = new AlarmClockImportExport(file);
                csv.Export(outputs, errors);
                AlarmClockOutputList read = csv.Import(new AlarmClockOutputList(), errors, ref fatal, false);

                Assert.That(errors, Is.Empty);
                Assert.That(read.Count, Is.EqualTo(1));
                AlarmClockOutput output = read["Hall; lamp"];
                Assert.That(output, Is.Not.Null);
                Assert.That(output.ValueActive.ToStringNonLocalized(), Is.EqualTo("on; bright"));
                Assert.That(output.ValueNotActive.ToStringNonLocalized(), Is.EqualTo("5\" display"));
                Assert.That(output.TimeOffsetMinutes, Is.EqualTo(15));
                Assert.That(output.ActiveTimeMinutes, Is.EqualTo(60));
                Assert.That(output.ActiveInSummer, Is.True);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
