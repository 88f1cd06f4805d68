/*
 * Declares Win32 interop types: a low-level keyboard hook callback and the structs and enums used
 * when creating processes and tokens. The struct layouts mirror native structures, so field order
 * and types must not change.
 */
using System;
using System.Runtime.InteropServices;

namespace Sydefen.Utils.OSTools
{
    /// <summary>
    /// A hook callback receives nCode, wParam and lParam and returns an IntPtr result.
    /// </summary>
    public delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Field order matches the native structure: process handle, thread handle, process id, thread
    /// id.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public uint dwProcessId;
        public uint dwThreadId;
    }


    /// <summary>
    /// nLength conventionally holds the struct size, and bool marshals by default as a 4-byte Win32
    /// BOOL.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SECURITY_ATTRIBUTES
    {
        public uint nLength;
        public IntPtr lpSecurityDescriptor;
        public bool bInheritHandle;
    }

    /// <summary>
    /// Values run 0 to 3 by implicit numbering.
    /// </summary>
    enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous = 0x0,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }

    /// <summary>
    /// cb conventionally holds the struct size, and CharSet.Auto marshals the string fields in the
    /// platform's character set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct STARTUPINFO
    {
        public uint cb;
        public string lpReserved;
        public string lpDesktop;
        public string lpTitle;
        public uint dwX;
        public uint dwY;
        public uint dwXSize;
        public uint dwYSize;
        public uint dwXCountChars;
        public uint dwYCountChars;
        public uint dwFillAttribute;
        public uint dwFlags;
        public short wShowWindow;
        public short cbReserved2;
        public IntPtr lpReserved2;
        public IntPtr hStdInput;
        public IntPtr hStdOutput;
        public IntPtr hStdError;
    }

    /// <summary>
    /// Starts at 1, so TokenImpersonation is 2 and 0 is not a member.
    /// </summary>
    internal enum TOKEN_TYPE
    {
        TokenPrimary = 1,
        TokenImpersonation
    }
}
