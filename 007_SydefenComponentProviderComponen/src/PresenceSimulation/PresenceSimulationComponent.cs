/*
 * Records values arriving on each configured channel as timestamped events and replays them later,
 * shifted forward by the configured interval, so connected devices repeat what happened on earlier
 * days. While the simulation flag is off, SpHandler_ChannelValueReceived appends each event to
 * _PresenceSimulationEvents and persists it through _DB. Once the flag is on, StartNextEventTimer
 * and EventStartTimer_Elapsed play each due event, move its timestamp forward by one interval and
 * rotate it to the tail, so the queue cycles. A separate time-lapse timer steps through a copy of
 * the queue every few seconds, and a midnight timer advances the recorded and played day counters
 * shown by PrintStatus. XML import and export move channels and events between files and this
 * state.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.PresenceSimulation;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.PresenceSimulation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System.Timers;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Paths;
using Sydefen.Resources;

using System.Threading.Tasks;


namespace Sydefen.ComponentProvider.Components.PresenceSimulation
{
    /// <summary>
    /// Represents the behavior of the "PresenceSimulation" component
    /// </summary>
    public class PresenceSimulationComponent : SydefenComponent, IDataStoreAccess
    {

        #region SimulationProperties

        /// <summary>
        /// Length of the replay cycle, default 1. GetNextEventTimestamp adds it as days, or as
        /// minutes or hours when a debug flag is set. The day counters are also capped at this
        /// value, and RuntimeValues_Load uses it to size the window of events it loads.
        /// </summary>
        public int _Property_SimulationIntervall
        {
            get { return (int)GetValue("PresenceSimulationIntervall"); }
            set { SetValue("PresenceSimulationIntervall", value); }
        }

        /// <summary>
        /// Seconds between time-lapse steps, default 1. It is multiplied by 1000 to get the timer
        /// interval in milliseconds, so 5 gives 5000 ms.
        /// </summary>
        public int _Property_TimeLapsIntervall
        {
            get { return (int)GetValue("PresenceSimulation_TimeLapseIntervall"); }
            set { SetValue("PresenceSimulation_TimeLapseIntervall", value); }
        }

        /// <summary>
        /// Channels indexed by the string form of their numeric ID; PerformEventTask, Import and
        /// RuntimeValues_Load all look channels up by ChannelID.ToString() or by the saved key.
        /// InitDynamicProperties creates per-channel shared properties from this list.
        /// </summary>
        public PresenceSimulationChannelList _Property_Channels
        {
            get { return (PresenceSimulationChannelList)GetValue("PresenceSimulationChannels"); }
            set { SetValue("PresenceSimulationChannels", value); }
        }

        #endregion SimulationProperties

        #region SharedProperties

        /// <summary>
        /// Boolean input; a change from false to true starts playback and a change from true to
        /// false stops it, see SPHandler_ActivateSimulation.
        /// </summary>
        public SharedProperty _SPInActivate { get; set; }

        /// <summary>
        /// Boolean input that switches fast cyclic playback on or off, accepted only while the
        /// simulation runs.
        /// </summary>
        public SharedProperty _SPInTimeLapse { get; set; }

        /// <summary>
        /// Boolean input; only a true value clears the recorded events and resets both day
        /// counters.
        /// </summary>
        public SharedProperty _SPInReset { get; set; }

        /// <summary>
        /// String input carrying the file name for Import.
        /// </summary>
        public SharedProperty _SPInImport { get; set; }

        /// <summary>
        /// String input carrying the file name for Export.
        /// </summary>
        public SharedProperty _SPInExport { get; set; }

        /// <summary>
        /// Text output reporting the outcome of the last import or export, prefixed with the short
        /// local time.
        /// </summary>
        public SharedProperty _SPOutImportExportResult { get; set; }

        /// <summary>
        /// Text output filled by PrintStatus with the recording or playback state and the current
        /// day counter.
        /// </summary>
        public SharedProperty _SPOutStatus { get; set; }

        #endregion SharedProperties

        #region IDataStore Members

        /// <summary>
        /// Fixed name under which this component's data store is requested.
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "PresenceSimulationDB";
        }

        /// <summary>
        /// RuntimeValues_Load and SpHandler_ChannelValueReceived read and write events through _DB,
        /// so they depend on this initialization.
        /// </summary>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            //automatically create the tables with user id postfix
            _DB.Initialize(AutoIncrementID.ToString(), acc);
        }

        /// <summary>
        /// Releases the database layer; events already in the in-memory queue stay there.
        /// </summary>
        public void DisconnectFromDataStore()
        {
            _DB.Uninitialize();
        }

        #endregion

        #region SydefenComponent Members

        /// <summary>
        /// Registers the three configurable properties with their defaults and the fixed shared
        /// properties. The handler delegates passed here are what route incoming values into this
        /// class, so renaming a handler means changing its registration too.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Channels
            AddProperty("PresenceSimulationChannels", typeof(PresenceSimulationChannelList), (ushort)PropertyGroup.PropertyGroupAppearance, new PresenceSimulationChannelList());
            
            // Simulations Intervall
            AddProperty("PresenceSimulationIntervall",typeof(int), (ushort)PropertyGroup.PropertyGroupConfiguration, 1);
            
            // Timelapse Intervall
            AddProperty("PresenceSimulation_TimeLapseIntervall", typeof(int), (ushort)PropertyGroup.PropertyGroupConfiguration, 1);

            // Each boolean input accepts either a plain Boolean or a DataPointBooleanValue; the
            // handlers use IsBoolean and ConvertToBooleanDotNetType so both forms are handled.
            _SPInActivate = SharedProperties.AddSharedProperty(this.GetID,"PresenceSimulation_ActivateSimulation",new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_ActivateSimulation, null, true, true);
            _SPInReset = SharedProperties.AddSharedProperty(this.GetID, "PresenceSimulation_Reset", new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_Reset);
            _SPInTimeLapse = SharedProperties.AddSharedProperty(this.GetID, "PresenceSimulation_ActivateTimeLapse", new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_ActivateTimeLapse);
            _SPInImport = SharedProperties.AddSharedProperty(this.GetID, "PresenceSimulation_Import", new Type[] { typeof(String) }, SpHandler_Import);
            _SPInExport = SharedProperties.AddSharedProperty(this.GetID, "PresenceSimulation_Export", new Type[] { typeof(String) }, SpHandler_Export);
            // The two outputs have no handler; the class only writes to them through SendValue.
            _SPOutImportExportResult = SharedProperties.AddSharedProperty(this.GetID, "PresenceSimulation_ImportExportResult", typeof(string));
            _SPOutStatus = SharedProperties.AddSharedProperty(this.GetID, "PresenceSimulation_Status", typeof(string));
        }

        /// <summary>
        /// Pushes each channel's restored playback flag to its "_Playback" shared property once
        /// every component is running, so receivers see the state loaded by RuntimeValues_Load.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            foreach (PresenceSimulationChannel channel in _Property_Channels.Values)
            {
                try
                {
                    // If the lookup finds nothing, calling SendValue on the result throws; the
                    // catch turns that into a trace entry and continues with the next channel.
                    SharedProperties.GetSharedPropertyByInternalName(channel.Name + "_Playback").SendValue(new DataPointBooleanValue(channel.Playback));
                }
                catch (Exception)
                {
                    SimpleTrace.Error("PresenseSimulation - Cannot find playback SP for channel " + channel.Name);
                }
            }
            // Playback always starts counting from day 1 after startup; the recorded day counter
            // is left as RuntimeValues_Load computed it.
            _CurrentPlaybackedDay = 1;
            PrintStatus();
        }

        /// <summary>
        /// Creates three shared properties per channel: a value input named exactly after the
        /// channel, a "_Playback" flag and a "_StatusInput" input.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Both the value input and the "_StatusInput" input are bound to
            // SpHandler_ChannelValueReceived, so a value on either one is recorded as an event for
            // the channel.
            foreach(PresenceSimulationChannel presenceSimulationChannel in _Property_Channels.Values)
            {
                //Input
                SharedProperties.AddSharedProperty(GetID, presenceSimulationChannel.Name, presenceSimulationChannel.GetTypeSending(), presenceSimulationChannel.GetTypeReceiving(),SpHandler_ChannelValueReceived);
                // The "_Playback" suffix must match the name built in
                // SendValuesAfterAllComponentsAreTurnedOn, the suffix stripped in
                // SPHandler_ChannelPlaybackReceived and the lookup in Import.
                String aPlaybackSpName = presenceSimulationChannel.GetName() + "_Playback";
                SharedProperties.AddSharedProperty(GetID, aPlaybackSpName, PresenceSimulationSPTypes.PlaybackTypeSending, PresenceSimulationSPTypes.PlaybackTypeReceiving, SPHandler_ChannelPlaybackReceived);

                //output
                SharedProperties.AddSharedProperty(GetID, presenceSimulationChannel.GetName() + "_StatusInput", new Type[] { typeof(Object) },SpHandler_ChannelValueReceived);
            }
        }

        /// <summary>
        /// After loading, each channel takes the SPID of the shared property carrying its name,
        /// which PerformEventTask later uses through GetSPID to send replayed values.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            //set SPIDs of the channels
            foreach (PresenceSimulationChannel channel in _Property_Channels.Values)
            {
                // A channel with no matching shared property keeps whatever SPID it already had.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if(sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }
        }

        /// <summary>
        /// Timer cleanup is handed to a background task, so base.Dispose can run before or while
        /// the timers are being stopped.
        /// </summary>
        public override void Dispose()
        {
            //Dispose is normally called by main thread, so we return at once
            Task.Factory.StartNew( () => { 
                CleanUp();
            });

            //now dispose base
            base.Dispose();
        }

        /// <summary>
        /// Unhooks, stops and disposes whichever of the three timers exist. The fields keep
        /// pointing at the disposed timers until InitPresenceSimulation replaces them on the next
        /// TurnOn.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + base.Name);
            int startTickCount = Environment.TickCount;

            try
            {
                if (_EventStartTimer != null)
                {
                    _EventStartTimer.Elapsed -= EventStartTimer_Elapsed;
                    _EventStartTimer.Stop();
                    _EventStartTimer.Dispose();
                }

                if (_TimeLapseTimer != null)
                {
                    _TimeLapseTimer.Elapsed -= TimeLapseTimer_Elapsed;
                    _TimeLapseTimer.Stop();
                    _TimeLapseTimer.Dispose();
                }

                if (_DayElapsedTimer != null)
                {
                    _DayElapsedTimer.Elapsed -= DayElapsedTimer_Elapsed;
                    _DayElapsedTimer.Stop();
                    _DayElapsedTimer.Dispose();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + base.Name + " -> " + e.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", base.Name, (Environment.TickCount - startTickCount)));
        }

        /// <summary>
        /// Loads the reset timestamp, events, recorded day and playback flags synchronously, then
        /// builds the timers on a background task.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            // Must run before the timers exist; it fills _PresenceSimulationEvents that the event
            // timer later reads.
            RuntimeValues_Load();

            //init is very long, so we simply start encapsulated into a new task (maybe a thread would be better)
            Task.Factory.StartNew( () => { 
                InitPresenceSimulation();
            });

        }

        /// <summary>
        /// Same background cleanup as Dispose; the stopped timers are rebuilt by the next TurnOn.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew( () => { 
                CleanUp();
            });

            base.TurnOff();
        }

        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => {
                CleanUp();
            });

            base.SimulationOff();
        }

        /// <summary>
        /// The base class gets the first chance to handle the value; only when it reports failure
        /// are this component's three property names checked. Any other name keeps the base result.
        /// </summary>
        public override bool TriggerValue(String sInternalPropertyName, Object value, ref String errorMessage)
        {
            bool resultSuccess = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!resultSuccess)
            {

                if (sInternalPropertyName == "PresenceSimulationChannels")
                {
                    resultSuccess = TriggerChannelsChanged(value, ref errorMessage);
                }

                else if (sInternalPropertyName == "PresenceSimulationIntervall")
                {
                    resultSuccess = TriggerSimulationIntervallChanged(value, ref errorMessage);
                }

                else if (sInternalPropertyName == "PresenceSimulation_TimeLapseIntervall")
                {
                    resultSuccess = TriggerTimelapseIntervallChanged(value, ref errorMessage);
                }
            }
            return resultSuccess;
        }

        /// <summary>
        /// Stores the new interval and reloads runtime values, because the load window and the
        /// recorded day counter are derived from it. A value Convert.ToInt32 cannot parse throws,
        /// is traced, and its message is returned with false.
        /// </summary>
        private bool TriggerSimulationIntervallChanged(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_SimulationIntervall = Convert.ToInt32(Value);
                // For example, changing the interval from 1 to 3 widens the loaded window from the
                // last day to the last three days, limited by the reset timestamp.
                RuntimeValues_Load();
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Updates the stored value and, if the timer already exists, its interval; before
        /// InitPresenceSimulation runs only the property changes and is read there later.
        /// </summary>
        private bool TriggerTimelapseIntervallChanged(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_TimeLapsIntervall = Convert.ToInt32(Value);
                if(_TimeLapseTimer != null)
                {
                    // Seconds to milliseconds; an interval of 2 becomes 2000.
                    _TimeLapseTimer.Interval = (Double)(_Property_TimeLapsIntervall*1000);
                    // Stopping and starting a running timer makes the new interval count from now
                    // instead of waiting for the old tick.
                    if(_TimeLapseActive)
                    {
                        //restart timer
                        _TimeLapseTimer.Stop();
                        _TimeLapseTimer.Start();
                    }
                }
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// A value of another type fails the cast, is traced, and yields false with the exception
        /// message.
        /// </summary>
        private bool TriggerChannelsChanged(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                // _Property_Channels is not assigned here; the new list and the current list are
                // both handed to the trimmer.
                PresenceSimulationChannelList newList = (PresenceSimulationChannelList)Value;

                // Easier to update the dynamic shared properties in this case
                success = SetDynamicSharedProperties(newList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Delegates the change of per-channel shared properties to the trimmer, passing the value
        /// and playback handlers so new properties get the same routing as in
        /// InitDynamicProperties. Returns false only when the trimmer throws.
        /// </summary>
        private bool SetDynamicSharedProperties(PresenceSimulationChannelList newList)
        {
            bool success = true;
            try
            {
                PresenceSimulationChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SpHandler_ChannelValueReceived, null, SPHandler_ChannelPlaybackReceived, null, SharedProperties, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Recording path for channel values.
        /// </summary>
        private void SpHandler_ChannelValueReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // While playback runs nothing is recorded, so values arriving during the simulation do
            // not enter the queue or the database.
            if (_SimulationActive)
            {
                return;
            }

            PresenceSimulationEvent presenceEvent = null;
            try
            {
                foreach (PresenceSimulationChannel channel in _Property_Channels.Values)
                {
                    // A channel named "Light" matches both the shared property "Light" and
                    // "Light_StatusInput".
                    if (channel.Name == sharedProperty.Name || (string.Format("{0}{1}", channel.Name, "_StatusInput") == sharedProperty.Name))
                    {
                        // The type checks are tried in this order and the first match wins: data
                        // point values are kept as they are, then boolean, float, integer and
                        // string values are wrapped in matching data point types. A value matching
                        // none of them produces no event.
                        if (SydefenValueChecker.IsDataPointValue(value))
                        {
                            presenceEvent = new PresenceSimulationEvent(timestamp, channel.ID, (DataPointValue)value);
                            break;
                        }
                        else if (SydefenValueChecker.IsBoolean(value))
                        {
                            presenceEvent = new PresenceSimulationEvent(timestamp, channel.ID, new DataPointBooleanValue(SydefenValueConverter.ConvertToBooleanDotNetType(value)));
                            break;
                        }
                        else if (SydefenValueChecker.IsFloat(value))
                        {
                            presenceEvent = new PresenceSimulationEvent(timestamp, channel.ID, new DataPoint4OctetFloatValue(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value))));
                            break;
                        }
                        else if (SydefenValueChecker.IsInteger(value))
                        {
                            presenceEvent = new PresenceSimulationEvent(timestamp, channel.ID, new DataPoint8OctetSignedValue(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value))));
                            break;
                        }
                        else if (SydefenValueChecker.IsString(value))
                        {
                            presenceEvent = new PresenceSimulationEvent(timestamp, channel.ID, new DataPointStringExtendedValue(Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))));
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            // The event is appended at the tail. RemoveOldEvents and EventStartTimer_Elapsed only
            // inspect the head, so they assume the queue is ordered oldest first.
            if (presenceEvent != null) 
            {
                // The queue is shared with timer callbacks, which System.Timers raises on
                // thread-pool threads, hence the lock.
                lock (lockEventQueue)
                {
                    _PresenceSimulationEvents.Enqueue(presenceEvent);
                }

                // check if events are older than specified amount of time and remove them
                RemoveOldEvents();

                // add event to database
                _DB.AddNewEvent(presenceEvent);
                // The event itself is stored by _DB.AddNewEvent; this call saves the reset
                // timestamp and the playback flags.
                RuntimeValues_Save();
            }
        }

        /// <summary>
        /// Sets a channel's playback flag from its "_Playback" shared property and saves the flags;
        /// non-boolean values are ignored without a trace.
        /// </summary>
        private void SPHandler_ChannelPlaybackReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    var boolvalue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // The channel name is the shared property name with "_Playback" removed, so
                    // "Kitchen_Playback" selects channel "Kitchen".
                    string desiredChannelName = sharedProperty.Name.Replace("_Playback", "");

                    bool foundChannel = false;
                    foreach (PresenceSimulationChannel channel in _Property_Channels.Values)
                    {
                        if(channel.Name == desiredChannelName)
                        {
                            channel.Playback = boolvalue;
                            foundChannel = true;
                            RuntimeValues_Save();
                            break;
                        }
                    }
                    if(!foundChannel)
                    {
                        SimpleTrace.Error("Presence Simulation - Channel Playback Received: Channel not found (SP Name = "+ sharedProperty.Name + " - Desired Channel name = " + desiredChannelName + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Starts or stops playback only on a real change of state; repeating the current value
        /// just sets the flag again and republishes the status.
        /// </summary>
        private void SPHandler_ActivateSimulation(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool activate = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // On activation, events whose replay slot has already passed are dropped, so
                    // playback does not begin with a burst of missed events.
                    if (activate && !_SimulationActive)
                    {
                        RemoveOldEvents();
                        _CurrentPlaybackedDay = 1;

                        lock (lockEventQueue)
                        {
                            // TrimExcess only shrinks the queue's capacity; its contents are
                            // unchanged.
                            _PresenceSimulationEvents.TrimExcess();
                        }
                        if (_PresenceSimulationEvents.Count > 0)
                        {
                            // The first tick is scheduled for the head event's timestamp plus one
                            // interval. With an empty queue no timer starts and nothing is
                            // replayed.
                            StartNextEventTimer(_PresenceSimulationEvents.Peek());
                        }
                    }
                    else if (!activate && _SimulationActive)
                    {
                        // Stopping the simulation also stops time-lapse, since time-lapse is only
                        // meaningful while the simulation runs.
                        _EventStartTimer.Stop();
                        if (_TimeLapseActive)
                        {
                            _TimeLapseActive = false;
                            _TimeLapseTimer.Stop();
                        }
                    }
                    _SimulationActive = activate;
                    PrintStatus();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Switches time-lapse mode on or off; requests made while the simulation is off are only
        /// traced.
        /// </summary>
        private void SPHandler_ActivateTimeLapse(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool activateTimeLapse = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // While time-lapse runs, EventStartTimer_Elapsed keeps rotating the main queue
                    // without sending, so normal playback resumes on schedule when time-lapse
                    // ends.
                    if(_SimulationActive)
                    {
                        if (activateTimeLapse && !_TimeLapseActive)
                        {
                            // Time-lapse works on a snapshot, so rotating it never disturbs the
                            // order or timestamps of the main queue.
                            _PresenceSimulationEventsTimeLapseCopy = new Queue<PresenceSimulationEvent>(_PresenceSimulationEvents);

                            //send first value
                            PresenceSimulationEvent firstEvent = _PresenceSimulationEventsTimeLapseCopy.Dequeue();
                            // The first event is sent immediately and moved to the tail, so the
                            // first timer tick continues with the second. On an empty snapshot
                            // Dequeue throws, the catch traces it, and _TimeLapseActive stays
                            // false.
                            _PresenceSimulationEventsTimeLapseCopy.Enqueue(firstEvent);
                            PerformEventTask(firstEvent);
                            _TimeLapseTimer.Start();
                        }
                        else if (!activateTimeLapse && _TimeLapseActive)
                        {
                            _TimeLapseTimer.Stop();
                        }

                        _TimeLapseActive = activateTimeLapse;
                    }
                    else
                    {
                        SimpleTrace.Verbose("PresenceSimulation - Cannot start Time-Lapse - Simulation is not running");
                    }
                    PrintStatus();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clears recorded history from a given moment on.
        /// </summary>
        private void SPHandler_Reset(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool performReset = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // A false value does nothing.
                    if (performReset)
                    lock (lockEventQueue)
                    {
                        // Saved before clearing so RuntimeValues_Load later uses this time as the
                        // lower bound and does not reload earlier events from the database; the
                        // database itself is not changed here.
                        _ResetTimeStamp = timestamp;   
                        RuntimeValues_Save();
                        // If the event timer is running, its next tick finds the queue empty and
                        // does not restart.
                        _PresenceSimulationEvents.Clear();
                        _CurrentRecordedDay = 1;
                        _CurrentPlaybackedDay = 1;
                        PrintStatus();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Import reports its own result through _SPOutImportExportResult; this handler only adds a
        /// warning trace on failure.
        /// </summary>
        private void SpHandler_Import(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsString(value))
                {
                    string Filename = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                    string ErrorMessage = "";

                    if (!Import(Filename, ref ErrorMessage))
                    {
                        SimpleTrace.Warning("PresenceSimulation: Import Error: " + ErrorMessage);
                    }
                }
                else
                {
                    SimpleTrace.Warning("PresenceSimulation: Import SP requires string value");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Export reports its own result through _SPOutImportExportResult; this handler only adds a
        /// warning trace on failure.
        /// </summary>
        private void SpHandler_Export(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsString(value))
                {
                    string Filename = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                    string ErrorMessage = "";

                    if (!Export(Filename, ref ErrorMessage))
                    {
                        SimpleTrace.Warning("PresenceSimulation: Export failed: " + ErrorMessage);
                    }
                }
                else
                {
                    SimpleTrace.Warning("PresenceSimulation: Export SP requires string value");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion SydefenComponent Members

        private object lockOutputList = new object();
    

        /// <summary>
        /// Events ordered oldest first. During playback each played event gets its timestamp moved
        /// one interval forward and goes to the tail, so the queue repeats indefinitely.
        /// </summary>
        private Queue<PresenceSimulationEvent> _PresenceSimulationEvents = new Queue<PresenceSimulationEvent>();
        /// <summary>
        /// Lock for _PresenceSimulationEvents; the timer callbacks and the time-lapse tick also
        /// take it.
        /// </summary>
        private object lockEventQueue = new object();

        /// <summary>
        /// Snapshot of the event queue, rotated one event per time-lapse tick.
        /// </summary>
        private Queue<PresenceSimulationEvent> _PresenceSimulationEventsTimeLapseCopy = new Queue<PresenceSimulationEvent>();

        /// <summary>
        /// One-based counter of recorded days, capped at the interval by DayElapsedTimer_Elapsed
        /// and RuntimeValues_Load.
        /// </summary>
        private int _CurrentRecordedDay = 1;
        /// <summary>
        /// One-based counter of the day being replayed; it wraps to 1 after reaching the interval.
        /// </summary>
        private int _CurrentPlaybackedDay = 1;

        /// <summary>
        /// Lower bound for loading events from the database. MinValue means no reset yet, so only
        /// the interval limits the load.
        /// </summary>
        private DateTime _ResetTimeStamp = DateTime.MinValue;

        //datastore access
        private PresenceSimulationDatabaseAccessLayer _DB = new PresenceSimulationDatabaseAccessLayer();

        /// <summary>
        /// True while playing back; SpHandler_ChannelValueReceived checks it to stop recording.
        /// </summary>
        private bool _SimulationActive = false;

        /// <summary>
        /// Fires once per due event; the handler stops it and StartNextEventTimer sets the next
        /// interval and restarts it.
        /// </summary>
        private System.Timers.Timer _EventStartTimer;

        /// <summary>
        /// True while time-lapse playback replaces sending from the event timer.
        /// </summary>
        private bool _TimeLapseActive = false;
        private System.Timers.Timer _TimeLapseTimer;
        private System.Timers.Timer _DayElapsedTimer;

        /// <summary>
        /// These flags switch the interval unit from days to minutes or hours in every time
        /// calculation of the class; with both false the unit is days.
        /// </summary>
        private bool _DEBUG_MINUTE = false;
        private bool _DEBUG_HOUR = false;

        /// <summary>
        /// Builds fresh timers, unhooking the handlers from any previous instances first so an old
        /// timer cannot call into this component again. Only the midnight timer is started here;
        /// the event timer starts on activation and the time-lapse timer when time-lapse is
        /// switched on.
        /// </summary>
        private void InitPresenceSimulation()
        {
            SimpleTrace.Info("Component Init started: " + base.Name);
            int startTickCount = Environment.TickCount;

            //sim timer
            if (_EventStartTimer != null)
            {
                _EventStartTimer.Elapsed -= EventStartTimer_Elapsed;
            }
            // The interval stays at its default until StartNextEventTimer sets it.
            _EventStartTimer = new System.Timers.Timer();
            _EventStartTimer.Elapsed += new System.Timers.ElapsedEventHandler(EventStartTimer_Elapsed);
            
            //timelapse timer
            if (_TimeLapseTimer != null)
            {
                _TimeLapseTimer.Elapsed -= TimeLapseTimer_Elapsed;
            }
            _TimeLapseTimer = new System.Timers.Timer();
            _TimeLapseTimer.Elapsed += new System.Timers.ElapsedEventHandler(TimeLapseTimer_Elapsed);
            // Read once here; later changes go through TriggerTimelapseIntervallChanged.
            _TimeLapseTimer.Interval = (Double)_Property_TimeLapsIntervall * 1000; // timelapes intervall in seconds

            //day timer
            if (_DayElapsedTimer != null)
            {
                _DayElapsedTimer.Elapsed -= DayElapsedTimer_Elapsed;
            }
            _DayElapsedTimer = new System.Timers.Timer();
            _DayElapsedTimer.Elapsed += new System.Timers.ElapsedEventHandler(DayElapsedTimer_Elapsed);
            // Sets the interval to the time left until the next midnight and starts the timer.
            SetDayTimerToMidnight();

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", base.Name, (Environment.TickCount - startTickCount))); 
        }

        /// <summary>
        /// Plays every event whose replay time has arrived, then schedules the tick for the next
        /// one.
        /// </summary>
        private void EventStartTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            DateTime currentTime = System.DateTime.Now;

            lock (lockEventQueue)
            {
                try
                {
                    // Stopped first so no second tick can run while the queue is being processed.
                    _EventStartTimer.Stop();

                    PresenceSimulationEvent sevent = null;

                    bool retry = false;
                    do
                    {
                        retry = false;
                        if (_PresenceSimulationEvents.Count > 0)
                        {
                            sevent = _PresenceSimulationEvents.Peek();

                            // Several events can be due in one tick after a delay; the loop keeps
                            // going until the head's replay time is in the future. Example with
                            // interval 1 day: the head was recorded Monday 18:00 and it is now
                            // Tuesday 18:00, so it is played, its timestamp becomes Tuesday 18:00
                            // and it moves to the tail. If the next head is Monday 19:00, its
                            // replay time Tuesday 19:00 lies ahead, and the loop ends.
                            if (GetNextEventTimestamp(sevent.TimeStamp) <= currentTime)
                            {
                                retry = true;

                                // During time-lapse the event is rotated without being sent.
                                if (!_TimeLapseActive)
                                {
                                    PerformEventTask(sevent);
                                }
                                //change timestamp
                                sevent.TimeStamp = GetNextEventTimestamp(sevent.TimeStamp);
                                //remove event and enqueue it as last event
                                _PresenceSimulationEvents.Dequeue();
                                // Rotating instead of discarding is what makes the recording
                                // replay again one interval later.
                                _PresenceSimulationEvents.Enqueue(sevent);
                            }
                        }
                    }
                    while (retry);

                    // call next event
                    if (sevent != null)
                    {
                        // After the loop, sevent is the current head whose replay time is still
                        // ahead, so the timer is set for it; in the example above that is one
                        // hour.
                        StartNextEventTimer(sevent);
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // ResetAbort cancels a pending abort of this thread, so the
                    // ThreadAbortException is not raised again at the end of the catch.
                    System.Threading.Thread.ResetAbort();
                }
                catch (Exception exception)
                {
                    SimpleTrace.Error(exception.ToString());
                }
            }
        }

        /// <summary>
        /// Sends the next event of the time-lapse snapshot and moves it to the tail, so the
        /// snapshot plays in a loop at the time-lapse interval.
        /// </summary>
        private void TimeLapseTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (lockEventQueue)
            {
                try
                {
                    // An empty snapshot makes Dequeue throw on every tick; the exception is
                    // traced.
                    PresenceSimulationEvent firstEvent = _PresenceSimulationEventsTimeLapseCopy.Dequeue();
                    _PresenceSimulationEventsTimeLapseCopy.Enqueue(firstEvent);
                    PerformEventTask(firstEvent);
                }
                catch (System.Threading.ThreadAbortException)
                {
                    System.Threading.Thread.ResetAbort();
                }
                catch (Exception exception)
                {
                    SimpleTrace.Error(exception.ToString());
                }
            }
        }

        /// <summary>
        /// Runs at each midnight to advance the day counters.
        /// </summary>
        private void DayElapsedTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                //set the timer for next midnight
                SetDayTimerToMidnight();

                // The recorded counter stops at the interval: with interval 3 it counts 1, 2, 3,
                // 3, and so on.
                if (_CurrentRecordedDay < _Property_SimulationIntervall)
                {
                    _CurrentRecordedDay++;
                }
                // The played counter wraps: with interval 3 it counts 1, 2, 3, 1, 2, and so on,
                // matching the cycle of the rotated queue.
                if (_CurrentPlaybackedDay < _Property_SimulationIntervall)
                {
                    _CurrentPlaybackedDay++;
                }
                else
                {
                    _CurrentPlaybackedDay = 1;
                }
                PrintStatus();
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
            }
        }

        /// <summary>
        /// Restores runtime state in a fixed order: reset timestamp, then events since the later of
        /// reset and one interval ago, then the recorded day counter from the oldest event, then
        /// playback flags. Each part has its own catch so a failure in one does not block the
        /// others.
        /// </summary>
        private void RuntimeValues_Load()
        {
            try
            {
                //restore reset timestamp
                try
                {
                    // The key must stay identical to the one written in RuntimeValues_Save.
                    object rtValue = GetRTValue("PresenceSimululation_ResetTimestamp");
                    if(rtValue != null)
                    {
                        _ResetTimeStamp = (DateTime)rtValue;
                    }
                }
                catch (Exception e)
                {
                    SimpleTrace.DebugError(e.ToString());
                }
                    

                // load events from last specified day start
                DateTime currentTime = DateTime.Now;
                // The window start is the current time minus one interval, since AddDays(n) minus
                // currentTime is n days. With interval 3 and now Friday 10:00 it is Tuesday 10:00.
                DateTime relativeTime;
                if(_DEBUG_MINUTE)
                {
                    relativeTime = currentTime.Subtract(currentTime.AddMinutes(_Property_SimulationIntervall) - currentTime);
                }
                else if (_DEBUG_HOUR)
                {
                    relativeTime = currentTime.Subtract(currentTime.AddHours(_Property_SimulationIntervall) - currentTime);
                }
                else
                {

                    relativeTime = currentTime.Subtract(currentTime.AddDays(_Property_SimulationIntervall) - currentTime);
                }

                // check if time is before _ResetTimeStamp
                if(_ResetTimeStamp > relativeTime)
                {
                    // A reset inside the window moves the start forward, so events recorded before
                    // the reset are not loaded.
                    relativeTime = _ResetTimeStamp;
                }

                // The queue is replaced only when the database returns a result; a null result
                // leaves the previous queue, and the next check guarantees a non-null queue.
                var lastEvents = _DB.GetLastEvents(relativeTime);
                if (lastEvents != null)
                {
                    _PresenceSimulationEvents = _DB.GetLastEvents(relativeTime);
                }
                if (_PresenceSimulationEvents == null)
                {
                    _PresenceSimulationEvents = new Queue<PresenceSimulationEvent>();
                }

                // With an empty queue the recorded day counter keeps its current value.
                if (_PresenceSimulationEvents.Count > 0)
                {
                    PresenceSimulationEvent peekEvent = _PresenceSimulationEvents.Peek();
                    TimeSpan diffCurrentDayToPeekEvent = System.DateTime.Now - peekEvent.TimeStamp;

                    if (_DEBUG_MINUTE)
                    {
                        _CurrentRecordedDay = (int)diffCurrentDayToPeekEvent.TotalMinutes;
                    }
                    else if (_DEBUG_HOUR)
                    {
                        _CurrentRecordedDay = (int)diffCurrentDayToPeekEvent.TotalHours;
                    }
                    else
                    {
                        //init day counter from events
                        int currentRecordedDay = 0;
                        // The first midnight after the oldest event, found by adding a day and
                        // cutting the time.
                        DateTime peekPlusOneDay = peekEvent.TimeStamp.AddDays(1);
                        DateTime beginningPeekDay = new DateTime(peekPlusOneDay.Year, peekPlusOneDay.Month, peekPlusOneDay.Day, 0, 0, 0);
                        // Counts midnights passed since then. Example: oldest event Tuesday 15:00,
                        // now Thursday 10:00; counting starts at Wednesday 00:00, Wednesday and
                        // Thursday midnights are past, so the loop gives 2 and the counter becomes
                        // 3.
                        while (beginningPeekDay.AddDays(currentRecordedDay) < System.DateTime.Now)
                        {
                            currentRecordedDay++;
                        }
                        _CurrentRecordedDay = currentRecordedDay + 1; // 1 is the current day
                        // The counter is capped at the interval, so with interval 2 the example
                        // above gives 2.
                        if (_CurrentRecordedDay > _Property_SimulationIntervall)
                        {
                            _CurrentRecordedDay = _Property_SimulationIntervall; // max value = intervall, to avoid duplicate values
                        }
                    }
                }

                //restore playback flags
                try
                {
                    // Playback flags are stored as pairs of channel ID and flag; pairs whose ID no
                    // longer matches a channel are skipped.
                    SerializableIntBoolKeyValuePairList rtValue = (SerializableIntBoolKeyValuePairList)GetRTValue("PresenceSimululation_PlaybackInfo");
                    if (rtValue != null)
                    {
                        foreach (SerializableIntBoolKeyValuePair chPlayback in rtValue)
                        {
                            try
                            {
                                // The integer key is turned into a string because the channel list
                                // is indexed by the ID's string form.
                                if(_Property_Channels.Contains(chPlayback.Key.ToString()))
                                {
                                    _Property_Channels[chPlayback.Key.ToString()].Playback = chPlayback.Value;
                                }
                            }
                            catch (Exception)
                            {
                                SimpleTrace.Error("Presence Simulation - Error loading Playback-Flag");
                            }
                        }
                    }
                }
                catch
                {
                    SimpleTrace.Error("Presence Simulation - Error loading Playback-Flags");
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Persists the reset timestamp and the playback flags of all channels under the keys
        /// RuntimeValues_Load reads; events are persisted separately through _DB.
        /// </summary>
        private void RuntimeValues_Save()
        {
            // save reset time stamp
            SetRTValue("PresenceSimululation_ResetTimestamp", _ResetTimeStamp);

            // save playback flags
            SerializableIntBoolKeyValuePairList channelPlaybacks = new SerializableIntBoolKeyValuePairList();
            // Built from the current channel list, so flags of removed channels are not kept.
            foreach (PresenceSimulationChannel chPlayback in _Property_Channels.Values)
            {
                channelPlaybacks.Add(new SerializableIntBoolKeyValuePair(new KeyValuePair<int, bool>(chPlayback.ID, chPlayback.Playback)));
            }
            SetRTValue("PresenceSimululation_PlaybackInfo", channelPlaybacks);
        }

        /// <summary>
        /// Removes events from the head whose replay time is already past and stops at the first
        /// that is still ahead. Example with interval 1 day at Thursday 12:00: an event from
        /// Wednesday 11:00 (replay Thursday 11:00) is dropped, one from Wednesday 13:00 stays and
        /// ends the loop. Only the in-memory queue changes.
        /// </summary>
        private void RemoveOldEvents()
        {
            DateTime currentTime = System.DateTime.Now;

            lock (lockEventQueue)
            {
                bool leave = false;
                PresenceSimulationEvent presenceEvent = null;
                do
                {
                    if (_PresenceSimulationEvents.Count <= 0)
                    {
                        break;
                    }

                    // Only the head is checked, which relies on the queue being ordered oldest
                    // first.
                    presenceEvent = _PresenceSimulationEvents.Peek();

                    // day comperation today -> end of day of the first event
                    if (GetNextEventTimestamp(presenceEvent.TimeStamp) < currentTime)
                    {
                        _PresenceSimulationEvents.Dequeue();
                    }
                    else
                    {
                        leave = true;
                    }
                } while (!leave && _PresenceSimulationEvents.Count != 0);
            }
        }

        /// <summary>
        /// Sets the event timer to fire at the given event's replay time.
        /// </summary>
        private void StartNextEventTimer(PresenceSimulationEvent nextEvent)
        {
            // day calculation of last midnight -> timestamp of that day + intervall = next execution
            TimeSpan nextTime = GetNextEventTimestamp(nextEvent.TimeStamp) - System.DateTime.Now;

            // check if the time is in the past (e.g. because of timezone change)
            if (nextTime.TotalMilliseconds < 0)
            {
                // A negative interval cannot be given to System.Timers.Timer, so a replay time
                // already passed is turned into a 10 ms delay and the tick plays the event almost
                // at once.
                _EventStartTimer.Interval = 10;
            }
            else
            {
                // Example: replay at 19:00 and now 18:15 gives 2,700,000 ms.
                _EventStartTimer.Interval = nextTime.TotalMilliseconds;
            }

            _EventStartTimer.Start();
        }

        /// <summary>
        /// Sends a recorded value to its channel's shared property, but only if that channel's
        /// playback flag is on.
        /// </summary>
        private void PerformEventTask(PresenceSimulationEvent presenceEvent)
        {
            try
            {
                // Find channel for event
                PresenceSimulationChannel psChannel = _Property_Channels[presenceEvent.ChannelID.ToString()];
                // Any exception from the lookup or the send is traced and the event is skipped;
                // the caller still rotates it.
                if (psChannel != null && psChannel.Playback)
                {
                    // broadcast event to the selected channel (shared property)
                    SharedProperties.GetSharedProperty(psChannel.GetSPID()).SendValue(presenceEvent.Value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PresenceSimulation - Error updating shared property of the selected channel. " + ex.Message);
            }
        }

        /// <summary>
        /// Replay time of an event: its timestamp plus one interval. With interval 2, Monday 18:00
        /// becomes Wednesday 18:00.
        /// </summary>
        private DateTime GetNextEventTimestamp(DateTime timeStamp)
        {
            if (_DEBUG_MINUTE)
            {
                return timeStamp.AddMinutes(_Property_SimulationIntervall);
            }
            if (_DEBUG_HOUR)
            {
                return timeStamp.AddHours(_Property_SimulationIntervall);
            }
            // Normal mode: the interval counts in days.
            return timeStamp.AddDays(_Property_SimulationIntervall);
        }

        /*
         * Export event queue to a file and channel names and IDs to another file
         */
        private bool Export(string filename, ref string errorMessage)
        {
            // Writes the channel list and the event queue to two XML files and reports the result
            // on _SPOutImportExportResult.
            bool success = true;
            // Events are copied into a list, since the serializer writes
            // List<PresenceSimulationEvent>, the type Import reads back.
            List<PresenceSimulationEvent> buffer = _PresenceSimulationEvents.ToList();
            TextWriter tw = null;
            TextWriter twChannels = null;

            // A name without extension gets ".xml", so "week" becomes "week.xml".
            if (Path.GetExtension(filename) == "")
            {
                filename += ".xml";
            }

            string filePath = filename;
            // A relative name is placed in the project's Export folder.
            if (!Path.IsPathRooted(filePath))
            {
                //we check that the path only contains the file name, so the path was relative to the project path (and not rooted or something we don't know)
                //only when there is no path, we are sure, the file is realated to the project export folder
                filePath = Sydefen.Definitions.LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + filename;
            }

            // The channel file sits next to the event file with "_channels" added before the
            // extension, so "C:\data\week.xml" pairs with "C:\data\week_channels.xml"; Import
            // builds the same pair.
            string fileChannelPath = Path.GetDirectoryName(filePath) + "\\" + Path.GetFileNameWithoutExtension(filePath) + "_channels" + Path.GetExtension(filePath);

            FileInfo file = new FileInfo(filePath);
            // The folder is created outside the try, so an error here reaches the catch in
            // SpHandler_Export instead of the result output.
            if (!Directory.Exists(file.Directory.FullName))
            {
                Directory.CreateDirectory(file.Directory.FullName);
            }

            try
            {
                // The channel file is opened first; if opening the event file then fails, the
                // channel file may remain empty.
                twChannels = new StreamWriter(fileChannelPath);
                tw = new StreamWriter(filePath);

                // The serializer is built from the list's runtime type, which matches how Import
                // deserializes channels.
                System.Type t = _Property_Channels.GetType();
                XmlSerializer serializer = new XmlSerializer(t);
                serializer.Serialize(twChannels, _Property_Channels);

                // A second serializer is needed for the event list type.
                t = buffer.GetType();
                serializer = new XmlSerializer(t);
                serializer.Serialize(tw, buffer);
            }
            catch (Exception ex)
            {
                errorMessage = ex.ToString();
                SimpleTrace.Error("PresenceSimulation: Error exporting channels/events." + ex.ToString());
                success = false;
            }
            finally
            {
                // Both writers are closed even after an error, flushing whatever was written.
                if (twChannels != null)
                {
                    twChannels.Close();
                }
                if (tw != null)
                {
                    tw.Close();
                }
            }

            // trigger export button result
            if (success)
            {
                // The message includes the full path actually used, which may differ from the
                // requested name.
                _SPOutImportExportResult.SendValue(System.DateTime.Now.ToShortTimeString() + ": " + PDRes.GetString("ExportSucceeded") + " (" + filePath + ")");
            }
            else
            {
                _SPOutImportExportResult.SendValue(System.DateTime.Now.ToShortTimeString() + ": " + PDRes.GetString("ExportFailed")+" - " + errorMessage);
            }

            // return
            return success;
        }


        /*
         * Import event queue from a file and channel names and IDs from another file
         */
        private bool Import(string filename, ref string errorMessage)
        {
            // Reads channels and events from the file pair written by Export, replaces the event
            // queue with the imported events shifted to the present, and reports a combined
            // result. Channels are replaced only in the editor and only when none of the current
            // channel properties has a nonzero NETID.
            bool success = true;
            bool pl_importEventSuccess = false;
            bool pl_importChannelSuccess = false;
            bool pl_somethingFailed = false;

            TextReader trChannels = null;
            TextReader trPresenceEvents = null;

            // Same default extension as Export.
            if (Path.GetExtension(filename) == "")
            {
                filename += ".xml";
            }

            // Second candidate for relative names, under PathDef.CommonAppDataExportPath.
            string rooted_Filename = filename;
            if (!Path.IsPathRooted(rooted_Filename))
            {
                rooted_Filename = PathDef.CommonAppDataExportPath + "\\" + filename;
            }
            string rooted_FileChannelName = Path.GetDirectoryName(rooted_Filename) + "\\" + Path.GetFileNameWithoutExtension(rooted_Filename) + "_channels" + Path.GetExtension(rooted_Filename);

            // First candidate for relative names, the project Export folder, as used by Export.
            // For a rooted name both candidates are the same file.
            string Filename = filename;
            if (!Path.IsPathRooted(Filename))
            {
                //we check that the path only contains the file name, so the path was relative to the project path (and not rooted or something we don't know)
                //only when there is no path, we are sure, the file is realated to the project export folder
                Filename = Sydefen.Definitions.LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + filename;
            }
            string FileChannelName = Path.GetDirectoryName(Filename) + "\\" + Path.GetFileNameWithoutExtension(Filename) + "_channels" + Path.GetExtension(Filename);

            // check if the non rooted files exist, otherwise try the rooted files
            if (!File.Exists(Filename) || !File.Exists(FileChannelName))
            {
                // The second location is used only when the first pair is incomplete and the
                // second pair exists completely, so files are never mixed across folders.
                if (File.Exists(rooted_Filename) && File.Exists(rooted_FileChannelName))
                {
                    Filename = rooted_Filename;
                    FileChannelName = rooted_FileChannelName;
                }
            }

            // check for existance of the files
            if (File.Exists(Filename) && File.Exists(FileChannelName))
            {
                try
                {
                    trChannels = new StreamReader(FileChannelName);
                    trPresenceEvents = new StreamReader(Filename);

                    // With DTD processing prohibited and no resolver, a document declaring a DTD
                    // fails to parse and no external resources are fetched.
                    XmlReaderSettings xmlSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                    // import channels only if not in runtime, because channels are dynamic and updates can't be handled in runtime
                    if (Sydefen.Definitions.AppFunctions.IsEditor())
                    {
                        // Channels are read only when AppFunctions.IsEditor() is true; otherwise
                        // the channel file is opened but not parsed.
                        XmlSerializer channelSerializer = new XmlSerializer(_Property_Channels.GetType());
                        PresenceSimulationChannelList newChannelList = (PresenceSimulationChannelList)channelSerializer.Deserialize(XmlReader.Create(trChannels, xmlSettings));

                        // Imported channels reuse the SPID of an existing shared property of the
                        // same name, otherwise they get a new ID, so existing connections keep
                        // working for channels that survive.
                        foreach (PresenceSimulationChannel psChannel in newChannelList.Values)
                        {
                            SharedProperty channelSP = SharedProperties.GetSharedPropertyByInternalName(psChannel.Name);
                            if (channelSP != null)
                            {
                                psChannel.SPID = channelSP.SPID;
                            }
                            else
                            {
                                SharedPropertyID newSPID = new SharedPropertyID();
                                newSPID.GenerateNewID();
                                psChannel.SPID = newSPID;
                            }
                        }

                        //check if SP in use first
                        bool inUse = false;
                        // If any current channel property or its "_Playback" property has a
                        // nonzero NETID, the channel list is left unchanged.
                        foreach (PresenceSimulationChannel presentChannel in _Property_Channels.Values)
                        {
                            SharedProperty sp = SharedProperties.GetSharedProperty(presentChannel.SPID);
                            if (sp.NETID != 0)
                            {
                                inUse = true;
                                break;
                            }
                            SharedProperty spPlayback = SharedProperties.GetSharedPropertyByInternalName(sp.Name + "_Playback");
                            if (spPlayback != null)
                            {
                                if (spPlayback.NETID != 0)
                                {
                                    inUse = true;
                                    break;
                                }
                            }
                        }
                        if (!inUse)
                        {
                            success = SetDynamicSharedProperties(newChannelList);
                        }
                        else
                        {
                            errorMessage = PDRes.GetString("SPInUse");
                            success = false;
                            // Setting this flag selects the "ChannelImportFailed" text in the
                            // editor message below.
                            pl_importChannelSuccess = true; //just set true to avoid misleading information
                        }
                    }

                    //restore date from imported events
                    DateTime savedDate = DateTime.MinValue;

                    // import events
                    XmlSerializer eventSerializer = new XmlSerializer(typeof(List<PresenceSimulationEvent>));
                    // Events are read even when the channel update was refused.
                    List<PresenceSimulationEvent> newEventList = (List<PresenceSimulationEvent>)eventSerializer.Deserialize(XmlReader.Create(trPresenceEvents, xmlSettings));

                    // Only the in-memory queue is replaced; imported events are not written
                    // through _DB here.
                    if (newEventList != null)
                    {
                        lock (lockEventQueue)
                        {
                            _PresenceSimulationEvents.Clear();

                            foreach (PresenceSimulationEvent sevent in newEventList)
                            {
                                // Events for channels not in the current list are skipped, and the
                                // latest timestamp of the kept events is tracked for the shift
                                // below.
                                if (_Property_Channels.Contains(sevent.ChannelID.ToString()))
                                {
                                    _PresenceSimulationEvents.Enqueue(sevent);

                                    if (sevent.TimeStamp > savedDate)
                                    {
                                        savedDate = sevent.TimeStamp;
                                    }
                                }
                                else
                                {
                                    // Setting this flag marks at least one skipped event; on
                                    // success it adds a note to the result message.
                                    pl_importEventSuccess = true; //just set true to avoid misleading information
                                }
                            }
                            // The trace is written once per import, not once per skipped event.
                            if (pl_importEventSuccess)
                            {
                                SimpleTrace.Error("PresenceSimulation: Error importing events. At least on of the imported events referenced an non existing channel");
                                pl_somethingFailed = true;
                            }
                            //update timestamp
                            int numberOfEvents = _PresenceSimulationEvents.Count;
                            // Despite its name, this holds the current time; the shift below is
                            // measured from the date of the latest imported event to today.
                            DateTime peekPlusOneDay = DateTime.Now;
                            TimeSpan diffCurrentDayToPeekEvent;

                            // In debug modes the shift is rounded to whole minutes or hours
                            // instead of whole days.
                            if (_DEBUG_MINUTE)
                            {
                                diffCurrentDayToPeekEvent = new DateTime(peekPlusOneDay.Year, peekPlusOneDay.Month, peekPlusOneDay.Day, peekPlusOneDay.Hour, peekPlusOneDay.Minute, 0) - new DateTime(savedDate.Year, savedDate.Month, savedDate.Day, savedDate.Hour, savedDate.Minute, 0);
                            }
                            else if (_DEBUG_HOUR)
                            {
                                diffCurrentDayToPeekEvent = new DateTime(peekPlusOneDay.Year, peekPlusOneDay.Month, peekPlusOneDay.Day, peekPlusOneDay.Hour, 0, 0) - new DateTime(savedDate.Year, savedDate.Month, savedDate.Day, savedDate.Hour, 0, 0);
                            }
                            else
                            {
                                // Whole-day shift. If the latest event was five days ago at 21:00,
                                // every event moves five days forward, so the latest lands today
                                // at 21:00 and the spacing of the recording is kept.
                                diffCurrentDayToPeekEvent = new DateTime(peekPlusOneDay.Year, peekPlusOneDay.Month, peekPlusOneDay.Day) - new DateTime(savedDate.Year, savedDate.Month, savedDate.Day);
                            }
                            PresenceSimulationEvent itterativeEvent = null;
                            // Rotating the queue exactly Count times shifts every event once and
                            // leaves the original order.
                            for(int k = 0; k < numberOfEvents; k++)
                            {
                                itterativeEvent = _PresenceSimulationEvents.Dequeue();
                                itterativeEvent.TimeStamp += diffCurrentDayToPeekEvent;
                                _PresenceSimulationEvents.Enqueue(itterativeEvent);
                            }
                        }
                    }
                    // Drops shifted events whose replay slot has passed. With interval 1, an event
                    // moved to yesterday 08:00 replays today 08:00 and is dropped if that time is
                    // past, while one moved to today 21:00 is kept.
                    RemoveOldEvents();
                }
                catch (Exception ex)
                {
                    errorMessage = " (" + ex.ToString() + ")";
                    SimpleTrace.Error("PresenceSimulation: Error importing events." + ex.ToString());
                    success = false;
                    pl_somethingFailed = true; ;
                }
                finally
                {
                    if (trChannels != null)
                    {
                        trChannels.Close();
                    }
                    if (trPresenceEvents != null)
                    {
                        trPresenceEvents.Close();
                    }
                }
            }
            else
            {
                // Both file pairs were incomplete; the message lists the first pair that was tried
                // or, if the fallback was taken, that pair.
                errorMessage = PDRes.GetString("FileNotExist") + " (" + Filename + " ; " + FileChannelName + ")";
                success = false;
                pl_somethingFailed = true;
                pl_importChannelSuccess = true; //just set true when desired to avoid misleading result
            }

            if (success)
            {
                // Success covers both parts; if events were skipped for unknown channels a note is
                // appended.
                string statusMessage = System.DateTime.Now.ToShortTimeString() + ": " + PDRes.GetString("ImportSucceeded");

                if (pl_importEventSuccess)
                {
                    statusMessage += " - " + PDRes.GetString("ImportSucceededButAtLeastOneReferencedChannelFailed");
                }
                _SPOutImportExportResult.SendValue(statusMessage);
            }
            else
            {
                // The failure message has a channel part, shown only in the editor, and an event
                // part chosen by pl_somethingFailed. When the channel update was refused but
                // events loaded, it reads as channel import failed and event import succeeded.
                string importMessage = "";
                if (Sydefen.Definitions.AppFunctions.IsEditor())
                {
                    if (pl_importChannelSuccess)
                    {
                        importMessage += PDRes.GetString("PresenceSimulation.ChannelImportFailed");
                    }
                    else
                    {
                        importMessage += PDRes.GetString("PresenceSimulation.ChannelImportSucceeded");
                    }
                }

                if (pl_somethingFailed)
                {
                    importMessage += PDRes.GetString("PresenceSimulation.EventImportFailed");
                }
                else
                {
                    importMessage += PDRes.GetString("PresenceSimulation.EventImportSucceeded");
                }

                _SPOutImportExportResult.SendValue(System.DateTime.Now.ToShortTimeString() + ": " + PDRes.GetString("ImportFailed") + "(" + importMessage + ") - " + errorMessage);
            }

            return success;
        }

        /// <summary>
        /// Stops the day timer and re-arms it for the next local midnight, or the next full minute
        /// or hour in the debug modes.
        /// </summary>
        private void SetDayTimerToMidnight()
        {
            // Stopped first so the new interval takes effect from now.
            _DayElapsedTimer.Stop();

            //recalculate interval
            TimeSpan midnight;
            DateTime currentTime = System.DateTime.Now;
            if (_DEBUG_MINUTE)
            {
                DateTime currentTimePlusOneHour = currentTime.AddMinutes(1);
                DateTime nextMinute = new DateTime(currentTimePlusOneHour.Year, currentTimePlusOneHour.Month, currentTimePlusOneHour.Day, currentTimePlusOneHour.Hour, currentTimePlusOneHour.Minute, 0);
                midnight = nextMinute - currentTime;
            }
            else if (_DEBUG_HOUR)
            {
                DateTime currentTimePlusOneDay = currentTime.AddHours(1);
                DateTime nextHour = new DateTime(currentTimePlusOneDay.Year, currentTimePlusOneDay.Month, currentTimePlusOneDay.Day, currentTimePlusOneDay.Hour, 0, 0);
                midnight = nextHour - currentTime;
            }
            else
            {
                // Tomorrow's date with the time cut off is the next midnight; at 22:30 the
                // interval is 1.5 hours, or 5,400,000 ms.
                DateTime currentTimePlusOneDay = currentTime.AddDays(1);
                DateTime nextMidnight = new DateTime(currentTimePlusOneDay.Year, currentTimePlusOneDay.Month, currentTimePlusOneDay.Day);
                midnight = nextMidnight - currentTime;
            }

            // Recomputed on every tick, so the timer stays aligned to midnight instead of drifting
            // by fixed 24-hour steps.
            _DayElapsedTimer.Interval = midnight.TotalMilliseconds;
            _DayElapsedTimer.Start();
        }

        /// <summary>
        /// Builds the status text from localized resource strings and sends it to the status
        /// output.
        /// </summary>
        private void PrintStatus()
        {
            string statusText = "";
            if (_SimulationActive)
            {
                statusText = PDRes.GetString("PresenceSimulation.SimulationActive");
                if (!_TimeLapseActive)
                {
                    // The counter is shown with the interval in parentheses, for example day 2 of
                    // 3 as "2 (3)".
                    statusText += PDRes.GetString("PresenceSimulation.CurrentPlayedDay") + _CurrentPlaybackedDay.ToString() + " (" + _Property_SimulationIntervall.ToString() + ")";
                }
                else
                {
                    statusText += PDRes.GetString("PresenceSimulation.TimeLapseActive");
                }
            }
            else
            {
                // While not playing back, the status shows recording with the recorded day counter
                // and the interval.
                statusText = PDRes.GetString("PresenceSimulation.RecordingActive") + PDRes.GetString("PresenceSimulation.DaysRecorded") + _CurrentRecordedDay.ToString() + " (" + _Property_SimulationIntervall.ToString() + ")";
            }

            // Sent on every call, even when the text did not change.
            _SPOutStatus.SendValue(statusText);
        }
    }
}
