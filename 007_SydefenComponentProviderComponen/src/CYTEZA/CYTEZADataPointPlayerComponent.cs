/*
 * Plays back a configured list of data point entries as requests through a shared state-table
 * property, one pass per start signal. After all components are on, the entries are copied, sorted
 * by ID and handed to a single background thread that is created once. The StartStop shared
 * property sets or clears the _StartSending event that this thread waits on. Each pass refreshes
 * the entries' GA values and sends a write or read request per entry, with TelegramDelay
 * milliseconds between them. It reports InProgress, Progress and Done through shared properties,
 * and Dispose signals _TerminateThread and waits up to three seconds for the thread to end.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.CYTEZA;
using Sydefen.CYTEZA;
using System;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    public class CYTEZADataPointPlayerComponent : SydefenComponent
    {
        SharedProperty _SPStateTable;
        SharedProperty _SPStartStop;
        SharedProperty _SpInProgress;
        SharedProperty _SpProgress;
        SharedProperty _SpDone;

        /// <summary>
        /// Set while a playback pass is wanted. The sender thread waits on it and clears it itself
        /// when a pass ends, and clearing it from outside stops a running pass at the next entry.
        /// </summary>
        private ManualResetEvent _StartSending = new ManualResetEvent(false);
        /// <summary>
        /// Nothing here resets it once it is set, so the sender loop ends and later StartStop
        /// values are ignored.
        /// </summary>
        private ManualResetEvent _TerminateThread = new ManualResetEvent(false);

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            this.AddProperty("TelegramDelay", typeof(int), 0, 50);
            this.AddProperty("CYTEZADataPointPlayerData", typeof(CYTEZADataPointPlayerData), 0, new CYTEZADataPointPlayerData());

            _SPStateTable = SharedProperties.AddSharedProperty(GetID, "Zustandstabelle", typeof(EISState), null);
            // StartStop accepts bool or DataPointValue and routes incoming values to
            // SPStartStopReceived.
            _SPStartStop = SharedProperties.AddSharedProperty(GetID, "StartStop", new Type[] { typeof(bool), typeof(DataPointValue) }, SPStartStopReceived, null, true);
            _SpInProgress = SharedProperties.AddSharedProperty(GetID, "InProgress", typeof(bool));
            _SpProgress = SharedProperties.AddSharedProperty(GetID, "Progress", typeof(byte));
            _SpDone = SharedProperties.AddSharedProperty(GetID, "Done", typeof(bool));
        }

        public int TelegramDelay
        {
            get => (int)GetValue("TelegramDelay");
            set => SetValue("TelegramDelay", value);
        }

        public CYTEZADataPointPlayerData CYTEZADataPointPlayerData
        {
            get => (CYTEZADataPointPlayerData)GetValue("CYTEZADataPointPlayerData");
            set => SetValue("CYTEZADataPointPlayerData", value);
        }

        #region Overrides

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {

            // The base class gets the first chance; names it does not handle fall to the switch,
            // and unknown names return false.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!ret)
            {
                switch (sInternalPropertyName)
                {
                    case "TelegramDelay":
                        ret = TriggerTelegramDelay(value, ref errorMessage);
                        break;

                    case "CYTEZADataPointPlayerData":
                        ret = TriggerCYTEZADataPointPlayerData(value, ref errorMessage);
                        break;
                }

            }
            return ret;
        }

        #region Triggers

        public bool TriggerTelegramDelay(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                int iVal = Convert.ToInt32(Value);
                // A negative value leaves the delay unchanged while the call still returns true.
                // Values that do not convert to int set ErrorMessage and return false.
                if (iVal >= 0)
                {
                    TelegramDelay = iVal;
                }
                ret = true;
            }
            catch (System.FormatException fEx)
            {
                SimpleTrace.Error(fEx.ToString());
                ErrorMessage = fEx.Message;
            }
            catch (System.InvalidCastException icEx)
            {
                SimpleTrace.Error(icEx.ToString());
                ErrorMessage = icEx.Message;
            }
            catch (System.OverflowException oEx)
            {
                SimpleTrace.Error(oEx.ToString());
                ErrorMessage = oEx.Message;
            }
            return ret;
        }

        public bool TriggerCYTEZADataPointPlayerData(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // A value of another type throws InvalidCastException, which is caught below. The
                // existing data object is cleared and refilled rather than replaced, so the
                // instance behind the property stays the same.
                CYTEZADataPointPlayerData kdppd = (CYTEZADataPointPlayerData)Value;
                CYTEZADataPointPlayerData.Clear();
                CYTEZADataPointPlayerData.CopyFrom(kdppd);
                ret = true;
            }
            catch (System.Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return ret;
        }

        #endregion

        #region Communication

        public override void AfterLoad()
        {
            base.AfterLoad();
        }

        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // The list is rebuilt on every call and swapped in whole; a pass already running keeps
            // its own reference to the old list.
            CYTEZADataPointPlayerEntryList listToPlay = new CYTEZADataPointPlayerEntryList();
            foreach (CYTEZADataPointPlayerEntry kdppe in CYTEZADataPointPlayerData.Values)
            {
                listToPlay.Add(kdppe);
            }
            listToPlay.Sort(CYTEZADataPointPlayerEntryList.CompareCYTEZADataPointPlayerEntryByID);
            _ListToPlay = listToPlay;

            // One sender thread is kept for the component until Dispose clears the field, so later
            // calls only replace the list.
            if (_SenderThread == null)
            {
                _SenderThread = new Thread(new ThreadStart(SendValues));
                _SenderThread.Start();
            }
        }

        public override void SimulationOff()
        {
            base.SimulationOff();
            // Clearing the start signal ends a running pass at its next entry and keeps a new pass
            // from starting.
            _StartSending.Reset();
        }

        public override void Dispose()
        {
            base.Dispose();
            _TerminateThread.Set();
            _StartSending.Reset();
            if (_SenderThread != null)
            {
                // Terminate is set before the join so the loop can exit. An idle thread polls the
                // start event with a one second timeout, so it notices within about a second; the
                // join gives up after three seconds.
                _SenderThread.Join(3000);
                _SenderThread = null;
            }
        }

        #endregion


        #endregion

        Thread _SenderThread;

        void SPStartStopReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value != null)
            {
                bool bVal = Convert.ToBoolean(value);
                // After termination has been signalled, start and stop requests are dropped.
                if (!_TerminateThread.WaitOne(0, false))
                {
                    if (bVal)
                    {
                        // start
                        if (!_StartSending.WaitOne(0, false))
                        {
                            // start sending thread
                            _StartSending.Set();
                        }
                    }
                    else
                    {
                        // stop
                        _StartSending.Reset();
                    }
                }
            }
        }

        CYTEZADataPointPlayerEntryList _ListToPlay = new CYTEZADataPointPlayerEntryList();

        private void SendValues()
        {
            try
            {
                // The outer loop ends only when terminate is set; the inner wait returns every
                // second when idle, so this check keeps running.
                while (!_TerminateThread.WaitOne(0, false))
                {
                    while (_StartSending.WaitOne(1000, false))
                    {
                        _SpInProgress.SendValue(true);
                        RegenerateGA();
                        byte prevProgress = 0;
                        // Copied to a local so that a list swapped in by
                        // SendValuesAfterAllComponentsAreTurnedOn mid-pass does not change this
                        // pass.
                        CYTEZADataPointPlayerEntryList listToPlay = _ListToPlay;
                        int iMax = listToPlay.Count;
                        int iCurrent = 0;
                        foreach (CYTEZADataPointPlayerEntry kdppe in listToPlay)
                        {
                            iCurrent++;
                            // Integer percent of entries reached, at most 100, so it fits in a
                            // byte. With 3 entries it goes 33, 66, 100. With 250 entries the first
                            // gives 0, equal to the start value, so nothing is sent until entry 3
                            // gives 1. An empty list skips the loop, so iMax is never zero here.
                            byte progress = (byte)((iCurrent * 100) / iMax);
                            if (progress != prevProgress)
                            {
                                prevProgress = progress;
                                _SpProgress.SendValue(prevProgress);
                            }
                            // Checked before each entry so a stop takes effect between entries,
                            // skipping the rest of the list.
                            if (_StartSending.WaitOne(0))
                            {
                                Thread.Sleep(TelegramDelay);
                                // Entries without GA are skipped but still count toward progress.
                                if (kdppe.GA != null)
                                {
                                    if (kdppe.IsWriteRequest)
                                    {
                                        EISStateChangeRequest eiscr = new EISStateChangeRequest(kdppe.DPT, kdppe.GA);
                                        _SPStateTable.SendValue(eiscr);
                                    }
                                    else
                                    {
                                        EISStateRequest eisr = new EISStateRequest(kdppe.GA);
                                        _SPStateTable.SendValue(eisr);
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        // These run on completion and on stop alike, so Done does not tell the two
                        // apart. Resetting the start event makes each start signal play the list
                        // once.
                        _SpInProgress.SendValue(false);
                        _SpDone.SendValue(true);
                        _StartSending.Reset();
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Cancels the abort so the thread ends by returning from this method.
                Thread.ResetAbort();
            }

        }
        /// <summary>
        /// Updates GA on the same entry objects the play list holds, since the list stores
        /// references to them. An address that fails to parse is traced as a warning and leaves
        /// that entry's GA as it was.
        /// </summary>
        private void RegenerateGA()
        {
            foreach (var kdppe in CYTEZADataPointPlayerData.Values)
            {
                try
                {
                    kdppe.GA = GAUtils.StringToGroupAddr(kdppe.GroupAddress);
                }
                catch(Exception e)
                {
                    SimpleTrace.Warning(e.ToString());
                }
            }
        }
    }
}
