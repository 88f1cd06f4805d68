/*
 * Starts, stops and checks external programs given by path, and reads a running process's command
 * line through WMI. Stopping and checking match processes by file name without extension, so any
 * process of that name counts, whatever folder it was started from.
 */
namespace Sydefen.Utils.ProcessTools
{
    using Sydefen.Definitions;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Management;


    public static class ProcessTools
    {
        public static bool StartProcess(string sProgram)
        {
            bool bIsOk = false;
            Process Myprocess = new Process();
            Myprocess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            Myprocess.StartInfo.FileName = sProgram;
            Myprocess.StartInfo.UseShellExecute = true;
            // The program's own folder becomes the working directory; for a bare file name with no
            // folder this is empty.
            Myprocess.StartInfo.WorkingDirectory = Path.GetDirectoryName(sProgram);
            // Major version 6 and above is Windows Vista or later, where the runas verb requests
            // elevation. The verb only takes effect because UseShellExecute is true.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                Myprocess.StartInfo.Verb = "runas";
            }
            // Start returns false when no new process was started, for example when the shell
            // passed the file to a process that was already running.
            bIsOk = Myprocess.Start();
            return bIsOk;
        }

        public static bool StopProcess(string sProgram)
        {
            bool bIsOk = false;
            // For example, C:\Tools\app.exe becomes app, which is the form GetProcessesByName
            // expects.
            string sProgramName = Path.GetFileNameWithoutExtension(sProgram);
            Process[] oProcess = Process.GetProcessesByName(sProgramName);
            if (oProcess != null && (oProcess.GetLength(0) > 0))
            {
                // Only the first matching process is killed; any further instances keep running,
                // yet the result is still true.
                oProcess[0].Kill();
                bIsOk = true;
            }
            return bIsOk;
        }

        public static bool IsProcessStarted(string sProgram)
        {
            bool bIsOk = false;
            string sProgramName = Path.GetFileNameWithoutExtension(sProgram);
            Process[] oProcess = Process.GetProcessesByName(sProgramName);
            if (oProcess != null)
            {
                bIsOk = (oProcess.GetLength(0) > 0);
            }
            return bIsOk;
        }

        /// <summary>
        /// Getter for commandline used to start process
        /// </summary>
        /// <param name="process">The current process</param>
        /// <returns>The command line, <see langword="null"/> if the process ended</returns>
        public static string GetCommandLine(this Process process)
        {

            using (var searcher = new ManagementObjectSearcher(
                "SELECT CommandLine FROM Win32_Process WHERE ProcessId = "
                    + process.Id))
            {
                using (var objects = searcher.Get())
                {
                    // The query filters on a single process id, so at most one row comes back. If
                    // the process has already ended there is no row and the result is null.
                    return objects.Cast<ManagementBaseObject>().SingleOrDefault()?["CommandLine"]?.ToString();
                }
            }
        }
    }
}
