using System;
using System.IO.Ports;
using Sydefen.Definitions;

namespace Sydefen.Utils.Serial
{
    /// <summary>
    /// Helpers for the serial ports a device link opens.
    /// </summary>
    public static class SerialPortHelper
    {
        /// <summary>
        /// Frees a port that an earlier owner in this process left open without closing it: such a
        /// port object is no longer referenced, so collecting it and running its finalizer closes
        /// the handle. Returns whether the port can be opened afterwards (it is then closed again).
        /// </summary>
        public static bool CloseComPortIfOpen(string portName)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            try
            {
                using (SerialPort port = new SerialPort(portName))
                {
                    port.Open();
                    port.Close();
                }
                return true;
            }
            catch (Exception err)
            {
                SimpleTrace.Info("CloseComPortIfOpen " + portName + ": " + err.Message);
                return false;
            }
        }
    }
}
