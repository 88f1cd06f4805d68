/*
 * Builds, on a background task, a sorted array of group address entries for the readable devices
 * of a CYTEZA component, one entry per distinct sender address. StartInitialize serializes
 * requests under _Lock: if a task is still running, the new build is chained after it, otherwise
 * it starts at once. Each build replaces the cancellation source, and StopTask cancels the current
 * one. Unless the component is a gateway, devices whose shared property in the constructor's bag
 * has NETID 0 are dropped.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.CYTEZA;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.Backend;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.CYTEZAFalcon
{
    public class CYTEZADeviceInitializer
    {
        private Components.CYTEZA.CYTEZAComponent _CytezaComp;
        private ISharedPropertyBag _SpBag;  // Use Cyteza SPBag not shared!
        private Task _RunningTask;

        /// <summary>
        /// Result of the last build. On a server it is kept once set, and later builds discard
        /// their result.
        /// </summary>
        grpEntry[] grpEntries;
        
        private readonly object _Lock = new object();
        private CancellationTokenSource _Cts = new CancellationTokenSource();

        public CYTEZADeviceInitializer(Components.CYTEZA.CYTEZAComponent ecCYTEZA, ISharedPropertyBag spBag)
        {
            _CytezaComp = ecCYTEZA;
            _SpBag = spBag;
        }
        public void StartInitialize()
        {
            lock (_Lock)
            {
                if (_RunningTask != null && !_RunningTask.IsCompleted)
                {
                    // Chains the build after the running task instead of running two at once.
                    _RunningTask = _RunningTask.ContinueWith(t => InitializeDevices());
                }
                else
                {
                    InitializeDevices();
                }
            }
        }

        private void InitializeDevices()
        {
            // The previous source is disposed and replaced, so a StopTask arriving after this
            // point cancels only the new task.
            _Cts.Dispose();
            _Cts = null;
            _Cts = new CancellationTokenSource();
            // The token is passed to Task.Run, and the body does not check it, so a cancel stops
            // the task only if it has not yet started.
            _RunningTask = Task.Run(() =>
             {
                 try
                 {
                     // On a server with entries already present the list is rebuilt but thrown
                     // away. Otherwise grpEntries takes the new result, which may be null after an
                     // error.
                     if (AppFunctions.IsServer() && (grpEntries != null))
                     {                          
                         _ = GetGrpAddrEntries();
                     }
                     else
                     {
                         grpEntries = GetGrpAddrEntries();
                     }
                 }
                 catch(OperationCanceledException)
                 {
                     SimpleTrace.DebugError("InitilizeDevices() -> Task canceled!");
                 }
                 finally 
                 {
                     SimpleTrace.DebugError("InitilizeDevices() -> Task finished!");
                 }
             }, _Cts.Token);
        }

        private grpEntry[] GetGrpAddrEntries()
        {
            grpEntry[] grpEntries = null;
            try
            {
                ArrayList arrayGrpEntries = new ArrayList();
                Hashtable htGrpEntries = new Hashtable();
                foreach (EIBDevice ed in _CytezaComp.DeviceList.Values)
                {
                    if (!_CytezaComp.IsGateway)
                    {
                        SharedProperty sp = _SpBag.GetSharedProperty(ed.SPID);
                        // A missing shared property gives null here, which is not 0, so that
                        // device is not skipped.
                        if (sp?.NETID == 0)
                        {
                            continue;
                        }
                    }
                    if ((ed != null) && ed.Readable && (ed.SenderAddr != null) && (ed.SenderAddr.Addr != null) && (ed.SenderAddr.Addr.Length >= 2))
                    {
                        // The key comes from the first two address bytes, e.g. bytes 10 and 3 give
                        // 10*256+3 = 2563. It maps to the entry's index in arrayGrpEntries, so a
                        // repeated address reuses the first entry.
                        int addrHash = ed.SenderAddr.Addr[0] * 256 + ed.SenderAddr.Addr[1];
                        if (htGrpEntries.ContainsKey(addrHash))
                        {
                            int index = (int)htGrpEntries[addrHash];
                            grpEntry entry = (grpEntry)(arrayGrpEntries[index]);
                            // The stored priority is compared with each later device's
                            // ReadPriority at the same address.
                            if (ed.ReadPriority > entry.priority)
                            {
                                entry.priority = ed.ReadPriority;
                            }
                        }
                        else
                        {
                            grpEntry grpEntry = new grpEntry();
                            grpEntry.grpAddr = ed.SenderAddr.Addr;
                            grpEntry.priority = ed.ReadPriority;
                            arrayGrpEntries.Add(grpEntry);
                            htGrpEntries.Add(addrHash, (arrayGrpEntries.Count - 1));
                        }
                    }
                }
                grpEntries = (grpEntry[])(arrayGrpEntries.ToArray(typeof(grpEntry)));
                // The order comes from grpEntry's own comparison.
                Array.Sort(grpEntries);
            }
            catch (Exception e)
            {
                // Errors are traced, not rethrown; the return is null if the failure came before
                // the array was built.
                SimpleTrace.DebugError(e.ToString());
            }
            return grpEntries;
        }

        public void StopTask()
        {
            lock(_Lock)
            {
                // Cancels each source at most once; the next build creates a fresh one.
                if (_Cts != null && !_Cts.IsCancellationRequested)
                {
                    _Cts.Cancel();
                }
            }
        }
    }
}
