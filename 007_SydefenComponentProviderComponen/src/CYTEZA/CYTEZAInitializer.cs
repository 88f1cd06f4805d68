/*
 * Requests the current value of each readable group address of a CYTEZA component, one after
 * another with a delay between them. GetGroupAddressAry builds one entry per distinct address from
 * the component's device list. InitializeAsync sorts and walks those entries and calls
 * requestValue on the component for each one. The start and stop methods own the cancellation
 * source that can end the walk early, and the Started and Finished events bracket each run.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Threading;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.CYTEZA;


namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    public class CYTEZAInitializer
    {
        CYTEZAComponent _CYTEZAComp;
        /// <summary>
        /// Created fresh by StartInitialization; either stop method cancels it, disposes it and
        /// clears it, while InitializeAsync only sees its token.
        /// </summary>
        CancellationTokenSource _Cts;
        public event genericEvent EIBInitializationStarted;
        public event genericEvent EIBInitializationFinished;

        /// <summary>
        /// Set when InitializeAsync begins and cleared on cancellation and in its finally block, so
        /// it is true only while entries are being requested.
        /// </summary>
        bool _IsRunning;

        public CYTEZAInitializer(CYTEZAComponent ecCYTEZA)
        {
            _CYTEZAComp = ecCYTEZA;
        }

        public async Task StartInitialization(Sydefen.Component.Definitions.Communication.ISharedPropertyBag sharedProperties)
        {
            // A new source for each run, so a token cancelled by an earlier stop does not end this
            // run at once.
            _Cts = new CancellationTokenSource();
            var ct = _Cts.Token;
            await InitializeAsync(sharedProperties, ct);
        }

        public void StopInitialization()
        {
            _Cts?.Cancel();
            _Cts?.Dispose();
            _Cts = null;
            // Listeners learn of the stop right away, without waiting for the running walk to
            // reach its next cancellation check.
            EIBInitializationFinished?.Invoke();
        }

        public async Task StopInitializationAsync()
        {
            _Cts?.Cancel();
            // Gives a running walk half a second to see the cancelled token before the source is
            // disposed.
            await Task.Delay(500);
            _Cts?.Dispose();
            _Cts = null;
            EIBInitializationFinished?.Invoke();
        }

        public bool IsRunning
        {
            get { return _IsRunning; }
        }

        public async Task InitializeAsync(Sydefen.Component.Definitions.Communication.ISharedPropertyBag sharedProperties, CancellationToken ct)
        {
            _IsRunning = true;
            EIBInitializationStarted?.Invoke();
            ArrayList grpAryList = GetGroupAddressAry(sharedProperties);
            // Passing the element type to ToArray yields a typed grpEntry[], which Array.Sort then
            // orders by grpEntry's own comparison.
            Sydefen.CYTEZA.grpEntry[] grpAry = (Sydefen.CYTEZA.grpEntry[])grpAryList.ToArray(typeof(Sydefen.CYTEZA.grpEntry));

            try
            {
                Array.Sort(grpAry);
                foreach (Sydefen.CYTEZA.grpEntry grpE in grpAry)
                {
                    // Checked once per entry, so a stop takes effect before the next delay and
                    // request, not during a TelegramDelay that has already started.
                    if (ct.IsCancellationRequested)
                    {
                        _IsRunning = false;
                        return;
                    }
                    if (grpE.priority != Sydefen.CYTEZA.EIBPriority.none)
                    {
                        try
                        {
                            // Sums the address bytes so that an all-zero address is not requested:
                            // {0,0} sums to 0 and is skipped, while {0,1} is sent.
                            int allGrp = 0;
                            for (int i = 0; i < grpE.grpAddr.GetLength(0); i++)
                                allGrp += grpE.grpAddr[i];
                            if (allGrp != 0)
                            {
                                // Spaces the read requests by the component's TelegramDelay so
                                // they do not go out in a burst.
                                await Task.Delay(_CYTEZAComp.TelegramDelay);
                                _CYTEZAComp.requestValue(grpE.grpAddr);
                            }
                        }
                        catch (Exception e)
                        {
                            // A failing entry is logged and the walk goes on with the next entry.
                            SimpleTrace.DebugError(e.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                // Runs after a normal end, after a cancellation return and after an error, so
                // Finished follows every Started.
                EIBInitializationFinished?.Invoke();
                _IsRunning = false;
            }
        }


        /// <summary>
        /// Keeps the highest ReadPriority among devices that share an address. On an error it logs
        /// and returns the entries gathered so far.
        /// </summary>
        private ArrayList GetGroupAddressAry(Sydefen.Component.Definitions.Communication.ISharedPropertyBag sharedProperties)
        {
            ArrayList grpAryList = new ArrayList();
            try
            {
                Hashtable hash = new Hashtable();
                foreach (Sydefen.CYTEZA.EIBDevice device in _CYTEZAComp.DeviceList.Values)
                {
                    // Outside gateway mode, a device whose shared property has NETID 0 is left
                    // out; a device whose shared property is not found is still included.
                    if (!_CYTEZAComp.IsGateway)
                    {
                        var sp = sharedProperties.GetSharedProperty(device.SPID);
                        if (sp != null && sp.NETID == 0)
                            continue;
                    }
                    if (device != null && device.Readable && device.SenderAddr != null)
                    {
                        if (device.SenderAddr.Addr == null || device.SenderAddr.Addr.Length < 2)
                            continue;
                        // Builds the key from the first two address bytes, high byte first: {0x0A,
                        // 0x03} gives 10*256+3 = 2563.
                        int grpAdr = device.SenderAddr.Addr[0] * 256 + device.SenderAddr.Addr[1];
                        if (hash.ContainsKey(grpAdr))
                        {
                            // hash maps each key to the list index of its entry, so a repeated
                            // address updates that entry instead of adding another.
                            int index = (int)hash[grpAdr];
                            Sydefen.CYTEZA.grpEntry grpE = (Sydefen.CYTEZA.grpEntry)grpAryList[index];
                            if (device.ReadPriority > grpE.priority)
                                grpE.priority = device.ReadPriority;
                            // Writes the entry back so the raised priority is stored even if
                            // grpEntry is a value type that the cast copied out.
                            grpAryList[index] = grpE;
                        }
                        else
                        {
                            Sydefen.CYTEZA.grpEntry grpE = new Sydefen.CYTEZA.grpEntry();
                            grpE.grpAddr = device.SenderAddr.Addr;
                            grpE.priority = device.ReadPriority;
                            grpAryList.Add(grpE);
                            hash.Add(grpAdr, grpAryList.Count - 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return grpAryList;
        }

    }
}
