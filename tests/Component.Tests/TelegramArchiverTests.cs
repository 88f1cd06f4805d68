using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CYTEZA;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The telegram log of the CYTEZA component: telegrams handed to the archiver manager are
    /// written as ETS4 telegram entries to an XML log file of the archiver's directory; the finder
    /// decides when the log goes on in a new file.
    /// </summary>
    [TestFixture]
    public class TelegramArchiverTests
    {
        [Test]
        public void TelegramsAddedBeforeStopAreWrittenToTheLogFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "TelegramArchiverTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                ETS4XmlLogTelegramArchiver archiver = new ETS4XmlLogTelegramArchiver();
                archiver.Initialize(new ETS4XmlLogTelegramArchiverParameter { ID = new PPCID(1, 2, 3), Name = "Bus", Directory = folder });
                TelegramArchiverManager manager = new TelegramArchiverManager();
                manager.Register(archiver);
                manager.Start(1);
                manager.Add("2900BCE01101080A010081", false);
                manager.Add("2900BCE01101080B010080", true);
                manager.Stop();

                // The consumer writes what is left once the queue is completed and drained.
                string text = string.Empty;
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.Elapsed < TimeSpan.FromSeconds(20) && !text.Contains("080B"))
                {
                    Thread.Sleep(100);
                    string[] files = Directory.GetFiles(folder, "*.xml");
                    text = files.Length == 1 ? ReadShared(files[0]) : string.Empty;
                }

                StringAssert.Contains("RawData=\"2900BCE01101080A010081\" FrameFormat=\"CommonEmi\" Service=\"L_Data.ind\"", text);
                StringAssert.Contains("RawData=\"2900BCE01101080B010080\" FrameFormat=\"CommonEmi\" Service=\"L_Data.con\"", text);
                manager.Dispose();
            }
            finally
            {
                try { Directory.Delete(folder, true); } catch (IOException) { }
            }
        }

        [Test]
        public void TelegramsLeftWhenTheManagerIsStoppedAndDisposedAreWrittenToTheLogFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "TelegramArchiverTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                ETS4XmlLogTelegramArchiver archiver = new ETS4XmlLogTelegramArchiver();
                archiver.Initialize(new ETS4XmlLogTelegramArchiverParameter { ID = new PPCID(1, 2, 3), Name = "Bus", Directory = folder });
                TelegramArchiverManager manager = new TelegramArchiverManager();
                manager.Register(archiver);
                manager.Start(1);
                manager.Add("2900BCE01101080A010081", false);
                // As the CYTEZA component does when it is disposed: stop, then dispose at once.
                manager.Stop();
                manager.Dispose();

                string text = string.Empty;
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.Elapsed < TimeSpan.FromSeconds(3) && !text.Contains("080A"))
                {
                    string[] files = Directory.GetFiles(folder, "*.xml");
                    text = files.Length == 1 ? ReadShared(files[0]) : string.Empty;
                    Thread.Sleep(100);
                }

                StringAssert.Contains("RawData=\"2900BCE01101080A010081\"", text);
            }
            finally
            {
                try { Directory.Delete(folder, true); } catch (IOException) { }
            }
        }

        [Test]
        public void TheLogSwitchesFileOnANewDayAndWhenTheLinesRunFull()
        {
            DateTime now = new DateTime(2024, 5, 6, 12, 0, 0);
            LastLogFileInfo today = new LastLogFileInfo { FileDate = now.AddHours(-1), FileCounter = 3, LineCounter = 99990 };
            LastLogFileInfo yesterday = new LastLogFileInfo { FileDate = now.AddDays(-1), FileCounter = 3, LineCounter = 10 };

            Assert.AreEqual(ETS4LogFileSwitchConstellation.ExistingFile, ETS4LogFileSwitchConstellationFinder.GetETS4LogFileSwitchConstellation(now, today, 10));
            Assert.AreEqual(ETS4LogFileSwitchConstellation.DifferentFile, ETS4LogFileSwitchConstellationFinder.GetETS4LogFileSwitchConstellation(now, today, 11));
            Assert.AreEqual(ETS4LogFileSwitchConstellation.NewFile, ETS4LogFileSwitchConstellationFinder.GetETS4LogFileSwitchConstellation(now, yesterday, 1));
        }

        private static string ReadShared(string file)
        {
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader sr = new StreamReader(fs))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (IOException)
            {
                return string.Empty;
            }
        }
    }
}
