using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Sydefen.ComponentProvider.Components.SystemInfo
{
    /// <summary>
    /// The machine's physical memory, total and available, in MiB: on Windows from the system's
    /// performance information (psapi GetPerformanceInfo), elsewhere from /proc/meminfo.
    /// </summary>
    internal static class PerformanceInfo
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct PerformanceInformation
        {
            public int Size;
            public IntPtr CommitTotal;
            public IntPtr CommitLimit;
            public IntPtr CommitPeak;
            public IntPtr PhysicalTotal;
            public IntPtr PhysicalAvailable;
            public IntPtr SystemCache;
            public IntPtr KernelTotal;
            public IntPtr KernelPaged;
            public IntPtr KernelNonPaged;
            public IntPtr PageSize;
            public int HandlesCount;
            public int ProcessCount;
            public int ThreadCount;
        }

        [DllImport("psapi.dll", SetLastError = true)]
        private static extern bool GetPerformanceInfo(out PerformanceInformation info, int size);

        public static long GetPhysicalAvailableMemoryInMiB()
        {
            return GetMemory(false);
        }

        public static long GetTotalMemoryInMiB()
        {
            return GetMemory(true);
        }

        private static long GetMemory(bool total)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                PerformanceInformation pi;
                if (GetPerformanceInfo(out pi, Marshal.SizeOf(typeof(PerformanceInformation))))
                {
                    long pages = (total ? pi.PhysicalTotal : pi.PhysicalAvailable).ToInt64();
                    return pages * pi.PageSize.ToInt64() / (1024 * 1024);
                }
                return -1;
            }
            string key = total ? "MemTotal:" : "MemAvailable:";
            foreach (string line in File.ReadAllLines("/proc/meminfo"))
            {
                if (line.StartsWith(key, StringComparison.Ordinal))
                {
                    string[] parts = line.Substring(key.Length).Trim().Split(' ');
                    return long.Parse(parts[0]) / 1024;
                }
            }
            return -1;
        }
    }
}
