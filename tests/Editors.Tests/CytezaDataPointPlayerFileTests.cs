using System.IO;
using NUnit.Framework;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Definitions.DataPoint;
using Sydefen.Editors.CYTEZA;
using Sydefen.Utils;

namespace Editors.Tests
{
    /// <summary>
    /// The data point player's step file as its editor writes and reads it: the steps come back
    /// with their numbers, group addresses, writes with their values and reads.
    /// </summary>
    [TestFixture]
    public class CytezaDataPointPlayerFileTests
    {
        [Test]
        public void StepsWrittenToTheFileAreReadBack()
        {
            string file = Path.GetTempFileName();
            try
            {
                CYTEZADataPointPlayerData data = new CYTEZADataPointPlayerData();
                data.Add("2", new CYTEZADataPointPlayerEntry { ID = 2, GroupAddress = "1/2/4" });
                data.Add("1", new CYTEZADataPointPlayerEntry { ID = 1, GroupAddress = "1/2/3", IsWriteRequest = true, DPT = new DataPointBooleanValue(true) });
                CytezaDataPointPlayerExportImport file2 = new CytezaDataPointPlayerExportImport();
                OperationResult result = new OperationResult();
                Assert.That(file2.Export(file, data, result), Is.True, string.Join("\n", result.Messages));

                CYTEZADataPointPlayerData read = new CYTEZADataPointPlayerData();
                Assert.That(file2.Import(file, read, result), Is.True, string.Join("\n", result.Messages));

                Assert.That(read.Count, Is.EqualTo(2));
                Assert.That(read["1"].GroupAddress, Is.EqualTo("1/2/3"));
                Assert.That(read["1"].IsWriteRequest, Is.True);
                Assert.That(read["1"].DPT, Is.InstanceOf<DataPointBooleanValue>());
                Assert.That(((DataPointBooleanValue)read["1"].DPT).GetBoolean(), Is.True);
                Assert.That(read["2"].GroupAddress, Is.EqualTo("1/2/4"));
                Assert.That(read["2"].IsWriteRequest, Is.False);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
