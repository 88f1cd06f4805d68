/*
 * Queries and starts a single Windows service, identified by a fixed name, through
 * System.ServiceProcess.ServiceController.
 */
using Sydefen.Definitions;
using System;

namespace Sydefen.Utils.Updater
{
    public static class UpdateServiceController
    {
        /// <summary>
        /// Returns true only when the service reports Running. Any exception, such as when the
        /// service is not installed, is logged and gives false.
        /// </summary>
        public static bool IsAlive()
        {
            bool bSucess = false;
            try
            {
                System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController("EisBär SCADA 3.0 UpdateService"); ;
                System.ServiceProcess.ServiceControllerStatus state = service.Status;
                if (state == System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    bSucess = true;
                }
                else
                {
                    bSucess = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return bSucess;
        }
        public static bool StartService()
        {
            System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController("EisBär SCADA 3.0 UpdateService");
            // Start sits outside the try, so its exceptions reach the caller; only the wait's
            // timeout is caught.
            service.Start();

            // Waits at most 3 seconds for Running. After a timeout the current status still
            // decides the result, so a service that starts slowly yields false.
            TimeSpan timeOut = new TimeSpan(0, 0, 3);
            try
            {
                service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, timeOut);
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            var state = service.Status;

            if (state == System.ServiceProcess.ServiceControllerStatus.Running)
                return true;
            return false;
        }
    }
}
