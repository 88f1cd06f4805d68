/*
 * Wraps the native DgcmDriver library behind a disposable class. The constructor asks the driver
 * for a handle, Open connects it to an IP address (optionally with a session key), Send and
 * Receive move byte payloads over it, and Close ends the connection without freeing the handle.
 * Every instance call passes that same stored handle, so Dispose or the finalizer must come last:
 * they free the handle through the driver and zero the field. DgcmErrorCodes turns an integer code
 * into the name of the matching ErrorCodes member.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Sydefen.ComponentUtils.Rapix
{
    public static class DgcmErrorCodes
    {
        /// <summary>
        /// Casting an int to an enum does not check that the value is defined. A code with no
        /// matching ErrorCodes member therefore comes back from ToString as its number in text
        /// form.
        /// </summary>
        public static string GetErrorString(int errorCode)
        {
            ErrorCodes error = ErrorCodes.UNKNOWN;
            try
            {
                error = (ErrorCodes)errorCode;
            }
            catch (Exception)
            {
                throw;
            }

            return error.ToString();
        }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class Dgcm : IDisposable
    {
        /// <summary>
        /// Each import binds a C export of DgcmDriver.dll with the cdecl convention. Strings are
        /// marshalled as ANSI and bool results as a single byte.
        /// </summary>
        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void diginet_dgcm_get_version(ref byte major, ref byte minor);

        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr diginet_dgcm_init();

        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void diginet_dgcm_destroy(IntPtr handle);

        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool diginet_dgcm_open_connection(IntPtr handle, string ipaddress);

        /// <summary>
        /// SizeParamIndex 3 points at length, the fourth parameter, so the marshaller passes length
        /// bytes of key.
        /// </summary>
        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool diginet_dgcm_open_connection_with_session_key(IntPtr handle, string ipaddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 3), In] byte[] key, uint length);

        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void diginet_dgcm_close_connection(IntPtr handle);

        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool diginet_dgcm_send(IntPtr handle, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2), In] byte[] data, uint length);

        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool diginet_dgcm_send_timeout(IntPtr handle, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2), In] byte[] data, uint length, uint timeout);

        /// <summary>
        /// buffer is marshalled in both directions and sized from length. length is passed by
        /// reference, and Receive reads it back after each call.
        /// </summary>
        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool diginet_dgcm_receive(IntPtr handle, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2), In, Out] byte[] buffer, ref int length);

        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool diginet_dgcm_receive_timeout(IntPtr handle, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2), In, Out] byte[] buffer, ref int length, uint timeout);

        [DllImport("DgcmDriver.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int diginet_dgcm_get_last_error(IntPtr handle);

        public const int DGCM_ERROR_SEND_TIMED_OUT = -101;
        public const int DGCM_ERROR_RECEIVE_TIMED_OUT = -201;
        private const string DGCM_DLL = "DgcmDriver.dll";

        private const byte NULL_TERMINATOR_CHAR = 0x00;

        // Handle
        IntPtr connection;

        /// <summary>
        /// Needs no handle, so it can run before any instance exists; for example, major 2 and
        /// minor 5 give "2.5".
        /// </summary>
        public static string GetVersion()
        {
            byte major = 0;
            byte minor = 0;

            diginet_dgcm_get_version(ref major, ref minor);

            return string.Format("{0}.{1}", major, minor);
        }

        public Dgcm()
        {
            // The handle is stored even if the driver returns zero; in that case DestroyDgcmHandle
            // later skips the destroy call.
            connection = diginet_dgcm_init();
        }

        public bool Open(string ipAddress)
        {
            return diginet_dgcm_open_connection(connection, ipAddress);
        }

        public bool Open(string ipAddress, byte[] key)
        {
            // key must not be null, because key.Length is read to pass its size; the whole array
            // goes to the driver.
            return diginet_dgcm_open_connection_with_session_key(connection, ipAddress, key, (uint)key.Length);
        }

        public void Close()
        {
            // Only the connection is closed; the handle stays allocated until Dispose or
            // finalization.
            diginet_dgcm_close_connection(connection);
        }

        public bool Send(string data)
        {
            // UTF-8 adds no terminator, and the length sent counts bytes, not characters: "é" is
            // one character but 2 bytes.
            byte[] buffer = Encoding.UTF8.GetBytes(data);
            return Send(buffer);
        }

        public bool Send(byte[] data)
        {
            return diginet_dgcm_send(connection, data, (uint)data.Length);
        }

        public bool Send(string data, uint timeout)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(data);
            return Send(buffer, timeout);
        }

        public bool Send(byte[] data, uint timeout)
        {
            return diginet_dgcm_send_timeout(connection, data, (uint)data.Length, timeout);
        }

        public byte[] Receive()
        {
            // Reads in two steps. The first call passes a null buffer and only the length it
            // reports is used; if that is positive, an array of that size is allocated and the
            // call is repeated to fill it. Null means either a failed call or a length of zero or
            // less. The returned array keeps the first reported size, so if the first call reports
            // 12, the result is 12 bytes long whatever the second call writes to length.
            int length = 0;
            byte[] buffer = null;

            if (!diginet_dgcm_receive(connection, buffer, ref length))
                return null;

            if (length <= 0)
                return null;

            buffer = new byte[length];

            if (!diginet_dgcm_receive(connection, buffer, ref length))
                return null;

            return buffer;
        }

        public byte[] Receive(uint timeout)
        {
            // Same two-step read as Receive(), with timeout passed to both driver calls.
            int length = 0;
            byte[] buffer = null;

            if (!diginet_dgcm_receive_timeout(connection, buffer, ref length, timeout))
                return null;

            if (length <= 0)
                return null;

            buffer = new byte[length];

            if (!diginet_dgcm_receive_timeout(connection, buffer, ref length, timeout))
                return null;

            return buffer;
        }

        public int GetLastError()
        {
            // The returned int can be passed to DgcmErrorCodes.GetErrorString to get a name.
            return diginet_dgcm_get_last_error(connection);
        }

        public void Dispose()
        {
            DestroyDgcmHandle();
            // Frees the handle and tells the runtime to skip the finalizer, whose only work is the
            // same cleanup.
            GC.SuppressFinalize(this);
        }

        private void DestroyDgcmHandle()
        {
            // Zeroing the field after destroy turns a second call, from Dispose or the finalizer,
            // into a no-op.
            if (connection != IntPtr.Zero)
            {
                diginet_dgcm_destroy(connection);
                connection = IntPtr.Zero;
            }
        }

        ~Dgcm()
        {

            DestroyDgcmHandle();
        }


    }
}
