using System.Diagnostics;
using System.IO;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.CYTEZA;
using Sydefen.Definitions.Common;
using Sydefen.Utils.Files;
using TestHelpers;

namespace CYTEZA.Tests
{
	[TestFixture]
	[IntegrationTest]
	public class Ets3ImporterTests
	{
		/// <summary>
		/// The ETS3 importer started as ETSUtils.EtsExportEx starts it, with the transfer file it writes; the user
		/// picks a database in the folder given there, the missing ETS engine is reported, the user closes the
		/// dialog. The result left for EtsExportEx says "not exported".
		/// </summary>
		[Test]
		public void Ets3Importer_WithoutEtsEngine_LeavesAResultThatSaysNotExported()
		{
			string transfer = Path.Combine(Path.GetTempPath(), "ETS3Import.Transfer");
			string database = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(database);
			File.WriteAllText(Path.Combine(database, "ets.db"), "");
			// As EtsExportEx writes it: ask, ETS database folder, wait for finish.
			FileWriter.WriteLine(transfer, "false");
			FileWriter.AppendLine(transfer, database);
			FileWriter.AppendLine(transfer, "true");
			string importer = Path.Combine(Path.GetDirectoryName(typeof(ETSUtils).Assembly.Location), "Sydefen.ETS3Importer.Application.exe");
			Process process = Process.Start(new ProcessStartInfo(importer));
			try
			{
				using (XInput input = new XInput())
				{
					input.WaitForWindow("ETS3 export");
					// The database browser opens in the folder of the transfer file; only the file name is typed.
					input.Click(XInput.Center(input.FindWindows("...")[0]));
					input.MoveTo(XInput.Center(input.WaitForWindow("Open")));
					input.Type("e", "t", "s", "period", "d", "b", "Return");
					// The open fails (no ETS engine here) and is reported in a message box.
					input.Click(XInput.Center(input.WaitForWindow("OK")));
					input.WaitUntilGone("OK");
					input.Click(XInput.Center(input.WaitForWindow("Close")));
				}
				Assert.IsTrue(process.WaitForExit(XInput.TimeoutMs));
				Assert.AreEqual(0, process.ExitCode);

				// Read back as EtsExportEx reads it.
				StringList result = FileReader.ReadLines(transfer);
				Assert.GreaterOrEqual(result.Count, 2);
				Assert.AreEqual("false", result[0]);
				Assert.IsFalse(bool.Parse(result[0]));
			}
			finally
			{
				if (!process.HasExited)
					process.Kill();
				File.Delete(transfer);
				Directory.Delete(database, true);
			}
		}
	}
}
