/*
 * Writes a snapshot of the running process's operating-system threads to a file named after the
 * executable. The file holds a timestamp line, then one tab-separated line per thread. Any error
 * is traced and the method simply returns.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using Sydefen.Definitions;

namespace Sydefen.Utils
{
   /// <summary>
   /// Writes the state of the process threads to a file beside the executable.
   /// </summary>
   public class LogThreads
   {
      #region Support for ShutdownEvents
      #region Debug Thread status handling
      public static void LogThreadStatus()
      {
         try
         {
            // Tool.exe yields Tool.state in the same folder, and StreamWriter replaces any
            // existing file, so only the latest snapshot remains.
            string sFileName = Path.ChangeExtension(Application.ExecutablePath, ".state");

            using (StreamWriter sw = new StreamWriter(sFileName))
            {
               sw.WriteLine(DateTime.Now.ToString());
               foreach (ProcessThread cur in Process.GetCurrentProcess().Threads)
               {
                  // Line looks like threadId \t state \t start \t processor time
                  // e.g. 4032	Wait	15.11.2005 12:05:01	00:00:00.0310000
                  string sLine = cur.Id.ToString() + "\t" +
                                 cur.ThreadState.ToString() + "\t" +
                                 cur.StartTime.ToString() + "\t" +
                                 cur.TotalProcessorTime.ToString() + "\t";
                                 
                  // WaitReason is read only in the Wait state, because ProcessThread throws
                  // InvalidOperationException for it otherwise.
                  if (cur.ThreadState == ThreadState.Wait)
                  {
                     sLine += cur.WaitReason.ToString();
                  }
                  sw.WriteLine(sLine);
               }

               sw.Close();
            }
         }
         catch (Exception ex)
         {
            SimpleTrace.Error(ex.ToString());
         }
      }
      #endregion
      #endregion

	}

}
