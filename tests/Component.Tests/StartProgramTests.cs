using System.Diagnostics;
using System.IO;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.StartProgram;

namespace Component.Tests
{
    /// <summary>
    /// The start program component runs its program with its parameter on the server when its
    /// trigger input receives true.
    /// </summary>
    [TestFixture]
    public class StartProgramTests
    {
        [Test]
        public void TriggerStartsProgramWithParameterOnServer()
        {
            string marker = Path.Combine(Path.GetTempPath(), "startprogram-" + Path.GetRandomFileName());
            StartProgramComponent component = ComponentRun.Start(new StartProgramComponent(), new RecordingFacade(), configure: c =>
            {
                ComponentRun.Set(c, "Application", "/usr/bin/touch");
                ComponentRun.Set(c, "ExcecuteLocally", true);
            });
            try
            {
                ComponentRun.Receive(component, "SPInParameter", marker);
                ComponentRun.Receive(component, "SPInTrigger", true);
                Stopwatch watch = Stopwatch.StartNew();
                while (!File.Exists(marker) && watch.Elapsed.TotalSeconds < 20)
                {
                    Thread.Sleep(50);
                }
                Assert.That(File.Exists(marker), Is.True);
            }
            finally
            {
                ComponentRun.Stop(component);
                File.Delete(marker);
            }
        }
    }
}
