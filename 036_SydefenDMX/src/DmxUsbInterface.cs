/*
 * Writes DMX frames to an FTDI USB interface through native functions of the D2XX driver. Each
 * public call takes one global lock, opens the device, works with it, and closes the handle in a
 * finally block, so no connection stays open between calls. The handle and status are static
 * fields shared by every call, which is why the lock is needed. WriteDMXData configures the line
 * through InitOpenDMX, sends a break, then writes the start code and up to 512 channel bytes
 * through Write.
 */
using System;
using System.Runtime.InteropServices;

namespace Sydefen.DMX
{
    public class DmxUsbInterface
    {
        /// <summary>
        /// P/Invoke signatures for the native driver. The device handle is passed as a 32-bit
        /// value, and most functions return an FT_STATUS code; only some of them are called here.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_Open(UInt32 uiPort, ref UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_OpenEx(string pvSerial, UInt32 dwFlags, ref UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_SetBaudRate(UInt32 ftHandle, UInt32 lBaudRate);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_W32_CloseHandle(UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_CloseHandle(UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_Read(UInt32 ftHandle, IntPtr lpBuffer, UInt32 dwBytesToRead, ref UInt32 lpdwBytesReturned);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_Write(UInt32 ftHandle, IntPtr lpBuffer, UInt32 dwBytesToRead, ref UInt32 lpdwBytesWritten);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_SetDataCharacteristics(UInt32 ftHandle, byte uWordLength, byte uStopBits, byte uParity);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_SetFlowControl(UInt32 ftHandle, char usFlowControl, byte uXon, byte uXoff);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_GetModemStatus(UInt32 ftHandle, ref UInt32 lpdwModemStatus);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_Purge(UInt32 ftHandle, UInt32 dwMask);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_ClrRts(UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_SetBreakOn(UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_SetBreakOff(UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_GetStatus(UInt32 ftHandle, ref UInt32 lpdwAmountInRxQueue, ref UInt32 lpdwAmountInTxQueue, ref UInt32 lpdwEventStatus);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_ResetDevice(UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_SetDivisor(UInt32 ftHandle, char usDivisor);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_SetTimeouts(UInt32 ftHandle, UInt32 dwReadTimeout, UInt32 dwWriteTimeout);
        [DllImport("FTD2XX.dll")]
        static extern DmxConnectionDef.FT_STATUS FT_ListDevices(UInt32 pvArg1, IntPtr pvArg2, UInt32 dwFlags);
        [DllImport("FTD2XX.dll")]
        static extern UInt32 FT_W32_CreateFile(string sDeviceName, UInt32 dwAccess, UInt32 dwShareMode, IntPtr lpSecurityAttributes, UInt32 dwCreate, UInt32 dwAttrsAndFlags, IntPtr Handel);
        [DllImport("FTD2XX.dll")]
        static extern bool FT_W32_SetCommBreak(UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern bool FT_W32_ClearCommBreak(UInt32 ftHandle);
        [DllImport("FTD2XX.dll")]
        static extern bool FT_W32_WriteFile(UInt32 ftHandle, IntPtr lpBuffer, UInt32 dwBytesToRead, ref UInt32 lpdwBytesWritten, IntPtr lpOverlapped);
        [DllImport("FTD2XX.dll")]
        static extern bool FT_W32_PurgeComm(UInt32 ftHandle, UInt32 dwMask);
        /// <summary>
        /// Shared by all calls; status keeps only the result of the latest driver call.
        /// </summary>
        private static DmxConnectionDef.FT_STATUS status;
        private static UInt32 handle = 0;
        private static int bytesWritten = 0;
        /// <summary>
        /// Serial framing used by InitOpenDMX: 8 data bits, 2 stop bits, no parity.
        /// </summary>
        private const byte BITS_8 = 8;
        private const byte STOP_BITS_2 = 2;
        private const byte PARITY_NONE = 0;
        private const ushort FLOW_NONE = 0;
        /// <summary>
        /// Purge masks, applied by InitOpenDMX as two separate calls.
        /// </summary>
        private const byte PURGE_RX = 1;
        private const byte PURGE_TX = 2;
        private const UInt32 FT_OPEN_BY_SERIAL_NUMBER = 1;
        private static object LockInterface = new object();

        /// <summary>
        /// Reports whether the device can be opened. ComPort values below 100 are a device index
        /// for FT_Open; larger values become a decimal serial-number string, so 12345 becomes
        /// "12345". The handle is closed whether or not the open succeeded.
        /// </summary>
        public static bool TestDMXConnection(UInt32 ComPort)
        {
            bool retval = false;

            lock (LockInterface)
            {
                try
                {
                    handle = 0;

                    if (ComPort < 100)
                    {
                        status = FT_Open(ComPort, ref handle);
                    }
                    else
                    {
                        status = FT_OpenEx(ComPort.ToString(), FT_OPEN_BY_SERIAL_NUMBER, ref handle);
                    }

                    if (status == DmxConnectionDef.FT_STATUS.FT_OK)
                    {

                        retval = true;
                    }
                }
                finally
                {
                    FT_W32_CloseHandle(handle);
                }
            }

            return retval;
        }

        /// <summary>
        /// Sends one frame and returns true only if the open succeeds and the driver reports more
        /// than zero bytes written. Results of the setup and break calls are not checked. A null
        /// array throws after the finally block closes the handle.
        /// </summary>
        public static bool WriteDMXData(UInt32 ComPort, byte[] data)
        {
            bool retval = false;
            lock (LockInterface)
            {
                try
                {
                    handle = 0;

                    if (ComPort < 100)
                    {
                        status = FT_Open(ComPort, ref handle);
                    }
                    else
                    {
                        status = FT_OpenEx(ComPort.ToString(), FT_OPEN_BY_SERIAL_NUMBER, ref handle);
                    }

                    if (status == DmxConnectionDef.FT_STATUS.FT_OK)
                    {
                        InitOpenDMX();
                        // Setting and then clearing break marks the start of a new frame on the
                        // line before the data bytes follow.
                        status = FT_SetBreakOn(handle);
                        status = FT_SetBreakOff(handle);
                        bytesWritten = Write(handle, data, data.Length);
                        if (bytesWritten > 0)
                        {
                            retval = true;
                        }
                    }
                }
                finally
                {
                    FT_W32_CloseHandle(handle);
                }
            }
            // Cleared after the lock is released; the return value is already decided by this
            // point.
            bytesWritten = 0;

            return retval;
        }

        /// <summary>
        /// Prepends the zero start code and copies at most 512 data bytes, so a 24-byte array sends
        /// 25 bytes and a 600-byte array sends 513. The bytes pass through unmanaged memory, which
        /// is freed even if the write throws. Returns the count the driver reported.
        /// </summary>
        private static int Write(UInt32 handle, byte[] data, int length)
        {
            byte[] buffer = new byte[513];
            buffer[0] = 0; // Start Code

            for (int i = 0; i < 512 && i < length; i++)
            {
                buffer[i + 1] = data[i];
            }
            length = Math.Min(length, 512);
            IntPtr ptrData = Marshal.AllocHGlobal(length + 1);
            uint bytesWritten = 0;
            try
            {
                Marshal.Copy(buffer, 0, ptrData, length + 1);

                FT_Write(handle, ptrData, (uint)(length + 1), ref bytesWritten);
            }
            finally
            {
                Marshal.FreeHGlobal(ptrData);
            }

            return (int)bytesWritten;
        }

        /// <summary>
        /// Resets the device, then sets 250000 baud with 8N2 framing, clears RTS, purges both
        /// queues and sets 500 ms read and write timeouts. It uses the shared handle, so it must
        /// follow a successful open.
        /// </summary>
        private static void InitOpenDMX()
        {
            status = FT_ResetDevice(handle);
            status = FT_SetBaudRate(handle, 250000);
            status = FT_SetDataCharacteristics(handle, BITS_8, STOP_BITS_2, PARITY_NONE);
            status = FT_ClrRts(handle);
            status = FT_Purge(handle, PURGE_TX);
            status = FT_Purge(handle, PURGE_RX);
            status = FT_SetTimeouts(handle, 500, 500);
        }
    }
}
