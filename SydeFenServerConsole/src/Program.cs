using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Sydefen.Definitions.Paths;

namespace SydeFenServerConsole
{
    /// <summary>
    /// The server console: SydeFenServerConsole.exe [solution file or folder] [settings file].
    /// Without a solution it loads the one of the settings (as when the editor starts it for a
    /// test run). Runs until Enter, Ctrl+C or the end of the input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("SydeFen server console");
            Trace.Listeners.Add(new ConsoleTraceListener());
            ServerRuntime.ReadSettings(args.Length > 1 ? args[1] : Path.Combine(PathDef.ProgramDataPath, "SydefenServerSettingsV3.config"));

            ServerRuntime runtime = new ServerRuntime();
            if (!runtime.Start(args.Length > 0 ? args[0] : null, true))
            {
                Console.Error.WriteLine("The solution could not be loaded.");
                return 1;
            }
            Console.WriteLine("Running. Press Enter or Ctrl+C to stop.");

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            Thread input = new Thread(() => { Console.In.ReadLine(); stop.Set(); }) { IsBackground = true };
            input.Start();
            stop.WaitOne();

            runtime.Stop();
            Console.WriteLine("Stopped.");
            return 0;
        }
    }
}
