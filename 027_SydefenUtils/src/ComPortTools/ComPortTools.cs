/*
 * Returns the serial port names the system reports, using SerialPort.GetPortNames.
 */
using System;
using System.IO.Ports;
using System.Management;

namespace Sydefen.Utils.ComPortTools
{
    public static class ComPortTools
    {
        public static String[] GetExsistingCOMPorts()
        {
            return SerialPort.GetPortNames();
        }
    }
}
