using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.FileLogger;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FileLogger;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The file logger as the runtime drives it: each value received on a channel writes a line
    /// with the running number and the values of all channels (scaled by their factor, in the
    /// logger's culture) to its file.
    /// </summary>
    [TestFixture]
    public class FileLoggerTests
    {
        /// <summary>
        /// All loggers share one writer, which a stopped logger lets go of in the background: a
        /// logger started before that is done would find it stopped under it.
        /// </summary>
        [SetUp]
        public void WaitUntilAStoppedLoggerHasLetGoOfTheWriter()
        {
            FieldInfo writer = typeof(FileLoggerComponent).GetField("_Task", BindingFlags.NonPublic | BindingFlags.Static);
            SpinWait.SpinUntil(() => writer.GetValue(null) == null, TimeSpan.FromSeconds(10));
            Thread.Sleep(500);
        }

        [Test]
        public void AChangedValueWritesALineOfAllChannels()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FileLoggerTests_" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(folder, "log.csv");
            RecordingFacade net = new RecordingFacade();
            Semaphore initDone = new Semaphore(0, 10);
            net.ValueSent += (name, value) =>
            {
                if (name == "DEBUG" && "Init done.".Equals(value))
                {
                    initDone.Release();
                }
            };
            FileLoggerComponent logger = ComponentRun.Start(new FileLoggerComponent(), net, configure: l =>
            {
                FileLoggerChannelList channels = new FileLoggerChannelList();
                channels.Add("1", new FileLoggerChannel { ID = 1, Name = "Temperature", SortOrder = 1 });
                channels.Add("2", new FileLoggerChannel { ID = 2, Name = "Power", SortOrder = 2, Factor = 0.001 });
                l.SetValue("Channels", channels);
                l.SetValue("FileName", file);
                l.SetValue("Active", true);
                l.SetValue("LogDate", false);
                l.SetValue("LogTime", false);
                l.SetValue("LogHeader", false);
            });
            try
            {
                // The runtime starts the logger's writer once all components are on.
                logger.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(initDone.WaitOne(60000), Is.True, "logger started");

                ComponentRun.Receive(logger, "Temperature", new DataPoint4OctetFloatValue(21.5f));
                ComponentRun.Receive(logger, "Power", 1500);

                // A channel without a value yet leaves its field empty. The lines are sent by the logger's writer.
                SpinWait.SpinUntil(() => net.SentOn("SP_LogLine").Count() >= 2, TimeSpan.FromSeconds(15));
                Assert.That(net.SentOn("SP_LogLine").Cast<string>(), Is.EqualTo(new[] { "1;21,5;", "2;21,5;1,5" }));
                string[] lines = new string[0];
                for (int i = 0; i < 150 && lines.Length < 2; i++)
                {
                    Thread.Sleep(100);
                    lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                }
                Assert.That(lines, Is.EqualTo(new[] { "1;21,5;", "2;21,5;1,5" }));
            }
            finally
            {
                ComponentRun.Stop(logger);
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// A line logged while another program holds the file is written once the file is free.
        /// </summary>
        [Test]
        public void ALineLoggedWhileTheFileIsLockedIsWrittenOnceItIsFree()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FileLoggerTests_" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(folder, "log.csv");
            Directory.CreateDirectory(folder);
            RecordingFacade net = new RecordingFacade();
            Semaphore initDone = new Semaphore(0, 10);
            net.ValueSent += (name, value) =>
            {
                if (name == "DEBUG" && "Init done.".Equals(value))
                {
                    initDone.Release();
                }
            };
            FileLoggerComponent logger = ComponentRun.Start(new FileLoggerComponent(), net, configure: l =>
            {
                FileLoggerChannelList channels = new FileLoggerChannelList();
                channels.Add("1", new FileLoggerChannel { ID = 1, Name = "Temperature", SortOrder = 1 });
                l.SetValue("Channels", channels);
                l.SetValue("FileName", file);
                l.SetValue("Active", true);
                l.SetValue("LogDate", false);
                l.SetValue("LogTime", false);
                l.SetValue("LogHeader", false);
            });
            try
            {
                logger.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(initDone.WaitOne(60000), Is.True, "logger started");

                using (new FileStream(file, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None))
                {
                    ComponentRun.Receive(logger, "Temperature", new DataPoint4OctetFloatValue(21.5f));
                    SpinWait.SpinUntil(() => net.SentOn("SP_LogLine").Any(), TimeSpan.FromSeconds(15));
                    Thread.Sleep(1000);
                }

                string[] lines = new string[0];
                for (int i = 0; i < 150 && lines.Length < 1; i++)
                {
                    Thread.Sleep(100);
                    lines = File.ReadAllLines(file);
                }
                Assert.That(lines, Is.EqualTo(new[] { "1;21,5" }));
            }
            finally
            {
                ComponentRun.Stop(logger);
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// A counter placed before the logger sends its start values to it when the project starts.
        /// </summary>
        [Test]
        public void ALoggerFedAtProjectStartWritesItsHeaderFirst()
        {
            string file = Path.Combine(Path.GetTempPath(), "FileLoggerTests_" + Guid.NewGuid().ToString("N") + ".csv");
            FileLoggerChannelList channels = new FileLoggerChannelList();
            channels.Add("1", new FileLoggerChannel { ID = 1, Name = "Count", SortOrder = 1 });
            using (SolutionRun run = new SolutionRun())
            {
                PPCID counter = run.Add(new CounterTypeInfo());
                PPCID logger = run.Add(new FileLoggerTypeInfo(), "Channels", channels, "FileName", file, "Active", true,
                    "LogDate", false, "LogTime", false);
                run.Join(counter, "Count", logger, "Count");
                run.SaveAndLoad();
                run.Start();

                string[] lines = new string[0];
                for (int i = 0; i < 150 && lines.Length < 2; i++)
                {
                    Thread.Sleep(100);
                    lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                }
                Assert.That(lines, Is.EqualTo(new[] { "Nr.;Count", "1;0" }));
            }
            File.Delete(file);
        }
    }
}
