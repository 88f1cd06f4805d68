/*
 * Editor-side component for a maximum monitor that keeps a cached MaxWaechterData and relays it
 * between the "MaxWaechterEditor" shared property and the view. Data arriving on the shared
 * property is merged into the cache field by field according to its Command and then forwarded to
 * the view. Data coming from the view is only sent out on the shared property. GetActualValue
 * hands the cache to a newly opening editor. A one-second countdown runs between
 * StartMaximumMonitor and StopMaximumMonitor and pushes the remaining value to the view on every
 * tick. InitStaticProperties must run first, because it creates the timer and the shared property
 * that TurnOn and the handlers use.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.MaximumMonitor;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils;
using Sydefen.Utils.Json;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.MaximumMonitorEditor
{
    public class MaximumMonitorEditorComponent : SydefenVisibleComponent
    {
        private readonly FileFixedSizeLogger _Logger = new FileFixedSizeLogger();
        public SharedProperty _SharedPropertyMaxWaechter { get; set; }
        /// <summary>
        /// Cache merged by CopyDataForGetLv and returned by GetActualValue; AfterLoad seeds its
        /// EventOutputList from runtime values.
        /// </summary>
        private MaxWaechterData _lastRecievedMaxWaechterData = new MaxWaechterData();
        private System.Timers.Timer _RestzeitTimer;
        private uint _RowNumber;
        /// <summary>
        /// Remaining countdown value, lowered by one per timer tick. It starts at
        /// settings.periodendauer times 60; for example, 15 gives 900, which reaches 0 after 900
        /// one-second ticks.
        /// </summary>
        private uint Restzeit;

        /// <summary>
        /// Held while CopyDataForGetLv merges into the cache.
        /// </summary>
        private object _Lock = new object();

        public MaximumMonitorEditorComponent() : base()
        {
            IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The timer is created but not started, and its interval is set later in TurnOn.
            _RestzeitTimer = new System.Timers.Timer();
            _RestzeitTimer.Elapsed += RestzeitTimer_Event;
            // Registers SpHandler_DataReceived as the receive handler, so every MaxWaechterData
            // arriving on this property goes through the cache merge.
            this._SharedPropertyMaxWaechter = base.SharedProperties.AddSharedProperty(GetID, "MaxWaechterEditor", typeof(MaxWaechterData), new Type[] { typeof(MaxWaechterData) }, SpHandler_DataReceived, null, true);
            _Logger.Active = true;
        }


        /// <summary>
        /// The value never goes below 0. Because AutoReset is true, ticks keep sending 0 to the
        /// view until StopMaximumMonitor or TurnOff stops the timer.
        /// </summary>
        private void RestzeitTimer_Event(Object source, ElapsedEventArgs e)
        {
            if (Restzeit > 0)
            {
                Restzeit--;
            }

            MaximumMonitorRestZeitCommandPacket value = new MaximumMonitorRestZeitCommandPacket(GetID())
            {
                RestZeit = Restzeit
            };
            (LayerCommunicationFacade.Singleton as Sydefen.Layer.Communication.Definitions.ILayerCommunication).SendCommandToView(value);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // Restores the row counter kept as the runtime value "RowCounter".
            _RowNumber = Convert.ToUInt32(GetRTValue("RowCounter"));
            var eventlist = (EventOutputList)GetRTValue("EventList");
            // When no event list was stored, the cache keeps its default list.
            if (eventlist != null)
            {
                _lastRecievedMaxWaechterData.EventOutputList = eventlist;
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Only the interval and tick handler are set here; the timer starts only when a
            // StartMaximumMonitor command arrives.
            _RestzeitTimer.Elapsed -= RestzeitTimer_Event;
            _RestzeitTimer.Elapsed += RestzeitTimer_Event;
            _RestzeitTimer.AutoReset = true;
            _RestzeitTimer.Interval = 1000;
        }

        public override void TurnOff()
        {
            if (_RestzeitTimer != null)
            {
                // Unsubscribing as well as stopping keeps a tick that is already queued from
                // sending a further packet after TurnOff.
                _RestzeitTimer.Elapsed -= RestzeitTimer_Event;
                _RestzeitTimer.Stop();
            }
            base.TurnOff();
        }

        public void SpHandler_DataReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The cache is updated before forwarding, so an editor opened afterwards already sees
            // this change.
            if (value is MaxWaechterData)
            {
                CopyDataForGetLv((MaxWaechterData)value);
                SendDataToViewModel((MaxWaechterData)value);
            }
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            var returndata = new MaximumMonitorTCDP(base.ID);

            try
            {
                // returndata.MaxWaechterData is the cached object itself, so the Command set here
                // stays on the cache.
                _lastRecievedMaxWaechterData.Command = MaxWaechterDataCommandType.GetMaxWaechterData;
                returndata.MaxWaechterData = _lastRecievedMaxWaechterData;
                //set visibility before opening of editor window
                returndata.MaxWaechterData.outputlist = _lastRecievedMaxWaechterData.outputlist.Clone() as OutputLineList;
                base.SetVisibility(returndata);
            }
            catch (Exception e)
            {
                // On failure the packet is still returned, possibly without data or visibility
                // set.
                SimpleTrace.Error(e.ToString());
            }
            return returndata;
        }

        private void SendDataToViewModel(MaxWaechterData data)
        {
            var ddp = new MaximumMonitorTCDP(this.ID);
            ddp.MaxWaechterData = data;
            base.SendDataToView(ddp);
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            try
            {
                // Null values and other packet types are dropped without a trace.
                if ((value != null) && (value is MaximumMonitorTCDP))
                {
                    MaxWaechterData data = ((MaximumMonitorTCDP)value).MaxWaechterData;
                    {
                        // Only sends outward; the cache changes only if the data comes back
                        // through SpHandler_DataReceived.
                        this._SharedPropertyMaxWaechter.SendValue(data);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void CopyDataForGetLv(MaxWaechterData value)
        {
            lock (_Lock)
            {
                // Each command copies only its own fields into the cache. A command not listed
                // here leaves the cache unchanged.
                switch (value.Command)
                {
                    case MaxWaechterDataCommandType.UpdateMaximumMonitorOutputSettings:
                        _lastRecievedMaxWaechterData.outputlist = value.outputlist;
                        break;
                    case MaxWaechterDataCommandType.SetMaxWaechterData:
                        _lastRecievedMaxWaechterData.settings = value.settings;
                        break;
                    case MaxWaechterDataCommandType.SetMAXSource:
                        _lastRecievedMaxWaechterData.MAX_Source = value.MAX_Source;
                        break;
                    case MaxWaechterDataCommandType.SetDisplayParameterMonitor:
                        _lastRecievedMaxWaechterData.display_mom = value.display_mom;
                        _lastRecievedMaxWaechterData.display_trend = value.display_trend;
                        _lastRecievedMaxWaechterData.display_kum = value.display_kum;
                        _lastRecievedMaxWaechterData.display_VerfPeriode = value.display_VerfPeriode;
                        break;
                    case MaxWaechterDataCommandType.SetNotbetrService:
                        _lastRecievedMaxWaechterData.NotBetrieb = false;
                        break;
                    case MaxWaechterDataCommandType.SetNotbetrAutomatik:
                        _lastRecievedMaxWaechterData.NotBetrieb = true;
                        break;
                    case MaxWaechterDataCommandType.SetBMTSwitchOffState:
                        {
                            // Only the first line whose Name matches is updated; when no line
                            // matches, nothing changes.
                            var line = _lastRecievedMaxWaechterData.outputlist.Values.FirstOrDefault(x => x.Name == value.SPName);
                            if (line != null)
                            {
                                line.SwitchedOff = (bool)value.spValue;
                            }
                            break;
                        }
                    case MaxWaechterDataCommandType.SetBMTDisableState:
                        {
                            // Unlike SetBMTSwitchOffState, this updates every line whose Name
                            // matches.
                            foreach (var line in _lastRecievedMaxWaechterData.outputlist.Values)
                            {
                                if (line.Name == value.SPName)
                                {
                                    line.BlockOutput = (bool)value.spValue;
                                }
                            }
                            break;
                        }
                    case MaxWaechterDataCommandType.AlarmSollwertueberschreitung:
                        _lastRecievedMaxWaechterData.AlarmSollwertueberschreitung = value.Alarm;
                        break;
                    case MaxWaechterDataCommandType.Alarm_Arbeitimpuls:
                        _lastRecievedMaxWaechterData.Alarm_Arbeitimpuls = value.Alarm;
                        break;
                    case MaxWaechterDataCommandType.Alarm_Extern:
                        _lastRecievedMaxWaechterData.Alarm_Extern = value.Alarm;
                        break;
                    case MaxWaechterDataCommandType.Alarm_Leistungsimpuls:
                        _lastRecievedMaxWaechterData.Alarm_Leistungsimpuls = value.Alarm;
                        break;
                    case MaxWaechterDataCommandType.Alarm_Syncronimpuls:
                        _lastRecievedMaxWaechterData.Alarm_Syncronimpuls = value.Alarm;
                        break;
                    case MaxWaechterDataCommandType.Alarm_Tarifbruecke:
                        _lastRecievedMaxWaechterData.Alarm_Tarifbruecke = value.Alarm;
                        break;
                    case MaxWaechterDataCommandType.Alarm_Zaehlerimpuls:
                        _lastRecievedMaxWaechterData.Alarm_Zaehlerimpuls = value.Alarm;
                        break;
                    case MaxWaechterDataCommandType.StartMaximumMonitor:
                        // Stopping before resetting restarts the countdown from the full period,
                        // even if it was already running.
                        _RestzeitTimer.Stop();
                        // Reads the cached settings, so the period comes from the last
                        // SetMaxWaechterData received.
                        Restzeit = (uint)_lastRecievedMaxWaechterData.settings.periodendauer * 60;
                        _RestzeitTimer.Start();
                        break;
                    case MaxWaechterDataCommandType.StopMaximumMonitor:
                        _RestzeitTimer.Stop();
                        // With the timer stopped, no tick reports this 0 to the view.
                        Restzeit = 0;
                        break;
                }
            }
        }
    }
}
