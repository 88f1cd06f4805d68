/*
 * Samples CPU and memory figures for the current service process, a client process, a database
 * process and the whole machine. The constructor binds the current process and the total and
 * server CPU counters. It then looks up the other two processes by name; RefreshAllProcesses
 * repeats that lookup to follow them as they stop or restart. Each getter reads one stored process
 * or counter and returns 0 when it is null or the read fails. Close releases all of them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.SystemInfo
{
    internal class PerformanceMetricsHelper
    {
        private static string ClientProcessName = "Sydefen.Client.WindowsApplication";
        private static string MongoDbProcessName = "mongod";

        private Process ServiceProcess;
        private Process ClientProcess;
        private Process MongoDbProcess;

        private PerformanceCounter PC_Total_CPU;
        private PerformanceCounter PC_MongoDbProcess_CPU;
        private PerformanceCounter PC_SydefenServerProcess_CPU;
        private PerformanceCounter PC_SydefenClientProcess_CPU;


        /// <summary>
        /// The info list receives one line per process found or lost, for the caller to log.
        /// </summary>
        public PerformanceMetricsHelper(out List<string> info)
        {
            info = new List<string>();

            this.ServiceProcess = Process.GetCurrentProcess();
            info.Add($"ServiceProcess=\"{this.ServiceProcess.ProcessName}\"({ServiceProcess.Id})");

            // The total counter covers all cores and reads 0 to 100; per-process counters are
            // named by process name.
            this.PC_Total_CPU = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            this.PC_SydefenServerProcess_CPU = new PerformanceCounter("Process", "% Processor Time", ServiceProcess.ProcessName);

            RefreshProcesses(ClientProcessName, ref this.ClientProcess, ref this.PC_SydefenClientProcess_CPU, ref info);
            RefreshProcesses(MongoDbProcessName, ref this.MongoDbProcess, ref this.PC_MongoDbProcess_CPU, ref info);

        }

        public void RefreshAllProcesses(out List<string> info)
        {
            info = new List<string>();

            RefreshProcesses(ClientProcessName, ref this.ClientProcess, ref this.PC_SydefenClientProcess_CPU, ref info);
            RefreshProcesses(MongoDbProcessName, ref this.MongoDbProcess, ref this.PC_MongoDbProcess_CPU, ref info);

        }

        /// <summary>
        /// Updates one process/counter pair through its ref arguments. A live process with the same
        /// Id is kept with its existing counter; otherwise the method searches again by name and
        /// replaces or clears the counter. Any exception leaves both references unchanged.
        /// </summary>
        private void RefreshProcesses(string processName, ref Process oldProcess, ref PerformanceCounter pc, ref List<string> info)
        {


            try
            {
                Process refreshedProcess = null;


                if (oldProcess == null)
                {
                    refreshedProcess = Process.GetProcessesByName(processName).FirstOrDefault();

                    if (refreshedProcess != null)
                    {
                        info.Add($"Found new process instance \"{refreshedProcess.ProcessName}\"({refreshedProcess.Id})");
                        // The counter instance is chosen by process name, not by Id, and the first
                        // process returned by name is the one tracked.
                        pc = new PerformanceCounter("Process", "% Processor Time", processName);
                    }
                }
                else
                {
                    try
                    {
                        // GetProcessById throws when no process has that Id, which leaves
                        // refreshedProcess null and leads to the lookup by name below.
                        refreshedProcess = Process.GetProcessById(oldProcess.Id);
                    }
                    catch
                    {
                    }

                    if (refreshedProcess == null)
                    {
                        refreshedProcess = Process.GetProcessesByName(processName).FirstOrDefault();
                        if (refreshedProcess == null)
                        {
                            info.Add($"Process instance \"{processName}\"({oldProcess.Id}) no longer exists");
                            // A null counter makes the matching CPU getter return 0.
                            pc = null;
                        }
                        else
                        {
                            info.Add($"Process instance \"{processName}\"({oldProcess.Id}) no longer exists - found other process with id {refreshedProcess.Id}");
                            pc = new PerformanceCounter("Process", "% Processor Time", processName);

                        }
                    }
                }

                // Null when the process is gone, so the next refresh searches by name again.
                oldProcess = refreshedProcess;
            }
            catch (Exception)
            {

            }
        }



        public void Close()
        {
            this.PC_Total_CPU?.Close();
            this.PC_Total_CPU?.Dispose();

            this.PC_SydefenServerProcess_CPU?.Close();
            this.PC_SydefenServerProcess_CPU?.Dispose();

            this.PC_SydefenClientProcess_CPU?.Close();
            this.PC_SydefenClientProcess_CPU?.Dispose();

            this.PC_MongoDbProcess_CPU?.Close();
            this.PC_MongoDbProcess_CPU?.Dispose();

            this.ClientProcess?.Close();
            this.ClientProcess?.Dispose();

            this.MongoDbProcess?.Close();
            this.MongoDbProcess?.Dispose();

        }

        /// <summary>
        /// The memory values come in the units the PerformanceInfo methods return. Example: total
        /// 16384 and available 4096 give occupied 12288, percentFree 25 and percentOccupied 75. A
        /// total of 0 makes the decimal division throw.
        /// </summary>
        public void GetTotalMemoryUsage(out long total, out long occupied, out long available, out decimal percentOccupied, out decimal percentFree)
        {
            available = PerformanceInfo.GetPhysicalAvailableMemoryInMiB();
            total = PerformanceInfo.GetTotalMemoryInMiB();

            occupied = total - available;

            percentFree = ((decimal)available / (decimal)total) * new decimal(100);
            percentOccupied = new decimal(100) - percentFree;
        }

        public int GetThreadCount()
        {
            // Refresh is needed because Process caches its thread list from the previous read.
            this.ServiceProcess.Refresh();
            return this.ServiceProcess.Threads.Count;
        }

        public double GetCpuUsageSydefenServerProcess()
        {
            // A per-process counter can reach 100 times the core count, so it is scaled to the
            // machine's 0 to 100 range, e.g. 200 on 8 cores gives 25.
            return GetCpuUsage(PC_SydefenServerProcess_CPU) / Environment.ProcessorCount;
        }

        public double GetCpuUsageSydefenClientProcess()
        {
            return GetCpuUsage(PC_SydefenClientProcess_CPU) / Environment.ProcessorCount;
        }

        public double GetCpuUsageMongoDbProcess()
        {
            return GetCpuUsage(PC_MongoDbProcess_CPU) / Environment.ProcessorCount;
        }

        public double GetCpuUsageProcessor()
        {
            // The total counter is already on a 0 to 100 scale, so no division by the core count
            // is applied.
            return GetCpuUsage(PC_Total_CPU);
        }

        public long GetMemoryUsageMongoDbService()
        {
            return GetMemoryUsage(MongoDbProcess);
        }

        public long GetMemoryUsageSydefenService()
        {
            return GetMemoryUsage(ServiceProcess);
        }

        public long GetMemoryUsageSydefenClient()
        {
            return GetMemoryUsage(ClientProcess);
        }

        public double GetCpuUsage(PerformanceCounter pc)
        {
            double result = 0;

            if (pc != null)
            {
                try
                {
                    // For a rate counter the first NextValue call returns 0, so a meaningful value
                    // appears only from the second sample onward.
                    result = Convert.ToDouble(pc.NextValue());
                }
                catch (Exception)
                {

                }
            }
            return result;
        }

        public long GetMemoryUsage(Process p)
        {
            long result = 0;

            if (p != null)
            {
                try
                {
                    p.Refresh();
                    // Working set bytes are cut to whole MiB by integer division, e.g. 157286400
                    // bytes gives 150.
                    result += p.WorkingSet64 / 1024 / 1024;
                }
                catch (Exception)
                {

                }
            }

            return result;
        }

    }
}
