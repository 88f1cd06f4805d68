/*
 * Stops a Windows service, unpacks a zip archive into a directory, then starts the service again,
 * logging each phase. RestartWithProjectUpdate fixes that order, with one-second pauses between
 * the steps. StopService and StartService wrap ServiceController calls with a timeout and log
 * exceptions instead of throwing them, so a failed stop still lets the unpacking and the restart
 * attempt go ahead.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace Sydefen.ServiceUtil.Application
{
    public class SeviceUtils
    {
        public static void RestartWithProjectUpdate(string sServiceName, string sInitialDirectory, string sZipFile)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            EventLogTrace.Info("ServiceUtils -> Project Update Restart " + sServiceName + " - Dir: " + sInitialDirectory + " - Zip: " + sZipFile);

            //Stop Service
            EventLogTrace.Info("Stopping service");
            // 300000 ms is five minutes; if the service has not stopped by then, WaitForStatus
            // throws, and StopService logs that and returns.
            StopService(sServiceName, 300000);
            // Measures from just before the first log entry, so it covers the stop request and the
            // wait.
            EventLogTrace.Info($"Server stopped after {sw.ElapsedMilliseconds} ms");

            Thread.Sleep(1000);

            //UnpackZift
            EventLogTrace.Info("Unpacking zip file");

            // A missing zip is only logged, and the service is still restarted with the files
            // already in place.
            if (File.Exists(sZipFile) == true)
            {
                Sydefen.ServiceUtil.Application.ZipTools.UnpackZipFile(sZipFile, sInitialDirectory);
                EventLogTrace.Info(sZipFile + " Files unpacked");
            }
            else
            {
                EventLogTrace.Error("File doesnt exist: " + sZipFile);
            }

            Thread.Sleep(1000);

            //Start Service
            EventLogTrace.Info("Start service");
            StartService(sServiceName, 300000);
        }

        private static void StartService(string serviceName, int timeoutMilliseconds)
        {
            // Names the local machine explicitly, while StopService relies on the single-argument
            // constructor, which also targets the local machine.
            ServiceController service = new ServiceController(serviceName, System.Environment.MachineName);
            
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);

                EventLogTrace.Info("Server started");
            }
            catch (Exception ex)
            {
                EventLogTrace.Error(ex.ToString());

                // After the full ToString dump, the message is logged again, with the inner
                // exception's message appended when there is one.
                if (ex.InnerException != null)
                {
                    EventLogTrace.Error(ex.Message + ex.InnerException.Message);
                }
                else
                {
                    EventLogTrace.Error(ex.Message);
                }
            }
        }


        private static void StopService(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);
            try
            {
                
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                // Stop throws if the service cannot be stopped, for example when it does not
                // exist; that is logged below, and the caller carries on unpacking.
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (Exception ex)
            {
                EventLogTrace.Error(ex.ToString());
            }
        }
    }
}
