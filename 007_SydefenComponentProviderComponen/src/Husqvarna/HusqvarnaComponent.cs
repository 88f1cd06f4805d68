/*
 * Exposes configured mower channels as shared properties: it polls each mower's state through a
 * wrapper and forwards commands written to per-channel command properties. Settings arrive through
 * TriggerValue into named component properties. InitDynamicProperties creates the attribute and
 * command shared properties for each channel, and FillChannelMap maps command property IDs back to
 * their channel. InitHusqvarna builds the wrapper, attaches its events and, when cyclic update is
 * on, registers a timer that calls Update. Update reads the mower list and sends each attribute to
 * the shared property named from the channel and a suffix. Threads share _DriverOn, the timer
 * GUID, the wrapper field and the _UpdateRunning guard.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.Husqvarna;
using Sydefen.Definitions;
using Sydefen.Definitions.Husqvarna;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.TimeTools;
using DataPoint = Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.Husqvarna;

public class HusqvarnaComponent : Component.Definitions.SydefenComponent
{
    /// <summary>
    /// Mirrors the DriverOnOff setting at runtime. It is copied from the property in AfterLoad and
    /// TurnOn, and it flips on transitions in SPHandler_DriverOnOff. Every command handler and
    /// SPHandler_Update return early while it is false.
    /// </summary>
    private bool _DriverOn = true;
    /// <summary>
    /// Created by InitHusqvarna and set back to null by CleanUp. Update and PerformTask both call
    /// through this field.
    /// </summary>
    private ComponentUtils.Husqvarna.HusqvarnaWrapper Husqvarna;

    #region Settings

    /// <summary>
    /// Interval passed to RegisterTimer. InitHusqvarna copies it from the UpdateInterval property.
    /// The SPUpdateInterval handler overwrites only this field, not the property.
    /// </summary>
    private int _UpdateInterval;
    /// <summary>
    /// Runtime copy of the cyclic flag. InitHusqvarna resets it from the property, so a value
    /// received over the shared property while the driver is off is replaced on the next init.
    /// </summary>
    private bool _CyclicUpdate;
    /// <summary>
    /// When false, PrintMessageToDebugSp drops every message sent with verboseOnly set, such as raw
    /// websocket messages and verbose wrapper debug output.
    /// </summary>
    private bool Verbose;

    #endregion

    #region driver specific

    /// <summary>
    /// Created by InitHusqvarna when cyclic update is on, or on demand by SPHandler_CyclicUpdate.
    /// CleanUp unregisters its timer but keeps the instance.
    /// </summary>
    private CyclicTimerProvider _cyclicTimerProvider;
    /// <summary>
    /// Identifies the one update timer. Every re-registration unregisters this GUID first, so at
    /// most one timer from this component stays registered.
    /// </summary>
    private Guid _updateTimerGuid;

    /// <summary>
    /// Taken only around the trimmer call in SetDynamicSharedProperties, so two Channels triggers
    /// cannot edit the shared property set at the same time.
    /// </summary>
    private object lockOutputList = new object();

    #endregion
    
    #region DynamicChannelMap

    /// <summary>
    /// Maps a command shared property's SPID to the channel it belongs to. FillChannelMap rebuilds
    /// it, and the six command handlers read it to find the DeviceId to send.
    /// </summary>
    private Dictionary<SharedPropertyID, SpData> _SpChannelMap = new Dictionary<SharedPropertyID, SpData>();

    #endregion


    #region SharedProperties

    // outputs
    private Component.Definitions.Communication.SharedProperty _SPOutDebug;

    // inputs
    private Component.Definitions.Communication.SharedProperty _spInVerbose;
    /// <summary>
    /// Receives any value; the value is ignored and only triggers one Update pass.
    /// </summary>
    private Component.Definitions.Communication.SharedProperty _SPInUpdate;

    /// <summary>
    /// These three "InOut" properties are registered with an output type as well as input types.
    /// SendValuesAfterAllComponentsAreTurnedOn therefore publishes their current settings, and
    /// writes to them come back through their handlers.
    /// </summary>
    private Component.Definitions.Communication.SharedProperty _SPInOutUpdateInterval;
    private Component.Definitions.Communication.SharedProperty _SPInOutCyclicUpdate;
    private Component.Definitions.Communication.SharedProperty _SPInOutDriverOnOff;

    #endregion
    
    #region Properties

    /// <summary>
    /// Each property wrapper reads and writes a value by its string key. The key must match the
    /// name given to AddProperty in InitStaticProperties, and the cast throws if the stored value
    /// has a different type.
    /// </summary>
    public bool _Property_DriverOnOff
    {
        get { return (bool) this.GetValue("DriverOnOff"); }
        set { this.SetValue("DriverOnOff", value); }
    }

    /// <summary>
    /// The channel list also carries its own ConnectionConfig, which UpdateLoginData and
    /// TriggerChannels overwrite.
    /// </summary>
    public HusqvarnaChannelList _Property_Channels
    {
        get { return (HusqvarnaChannelList) this.GetValue("Channels"); }
        set { this.SetValue("Channels", value); }
    }

    /// <summary>
    /// aktuallisierungszeit
    /// ComponentProperty
    /// </summary>
    public ushort _Property_UpdateInterval
    {
        // The unboxing cast needs the stored value to be a UInt16, which is why AddProperty
        // registers the default as (UInt16) 60.
        get { return (ushort) this.GetValue("UpdateInterval"); }
        set { this.SetValue("UpdateInterval", value); }
    }

    /// <summary>
    /// zyklische aktuallisierung
    /// ComponentProperty
    /// </summary>
    public bool _Property_CyclicUpdate
    {
        // Default false, so after a fresh setup there is no timer until this is turned on.
        get { return (bool) this.GetValue("CyclicUpdate"); }
        set { this.SetValue("CyclicUpdate", value); }
    }

    /// <summary>
    /// Verbindungsdaten
    /// ComponentProperty
    /// </summary>
    public HusqvarnaConnectionConfig _Property_ConnectionConfig
    {
        // Stored under the key "Connection", not "ConnectionConfig". TriggerValue switches on that
        // same key.
        get { return (HusqvarnaConnectionConfig) this.GetValue("Connection"); }
        set { this.SetValue("Connection", value); }
    }

    #endregion

    #region InitProperties

    /// <summary>
    /// Registers the five component properties with their defaults and the fixed debug, update,
    /// verbose, interval, cyclic and on/off shared properties. It then copies the connection
    /// settings into the channel list. Per-channel properties are created separately in
    /// InitDynamicProperties.
    /// </summary>
    public override void InitStaticProperties()
    {
        base.InitStaticProperties();
        this.AddProperty("Channels", typeof(HusqvarnaChannelList), 8, new HusqvarnaChannelList());
        this.AddProperty("Connection", typeof(HusqvarnaConnectionConfig), 0,
            new HusqvarnaConnectionConfig());
        this.AddProperty("CyclicUpdate", typeof(bool), 0, false);
        // Default interval value of 60, typed UInt16 to match the ushort getter and the UInt16
        // type of the SPUpdateInterval property.
        this.AddProperty("UpdateInterval", typeof(UInt16), 0, (UInt16) 60);
        // DriverOnOff defaults to false here, while the _DriverOn field starts as true until
        // AfterLoad or TurnOn copies this value.
        this.AddProperty("DriverOnOff", typeof(bool), 0, false);

        #region Output

        //Debug
        this._SPOutDebug = this.SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(string), null, true);

        #endregion Output

        #region Input

        // Accepts a plain bool or a boolean datapoint. SPHandler_DebugVerbose checks which one
        // arrived with SydefenValueChecker.
        _spInVerbose = this.SharedProperties.AddSharedProperty(this.GetID, "DebugVerbose",
            new Type[] {typeof(bool), typeof(DataPoint.DataPointBooleanValue)},
            this.SPHandler_DebugVerbose, null, true, false);
        this._SPInUpdate = this.SharedProperties.AddSharedProperty(this.GetID, "Update",
            new Type[] {typeof(object)},
            this.SPHandler_Update, null, true, false);

        this._SPInOutUpdateInterval = this.SharedProperties.AddSharedProperty(this.GetID, "SPUpdateInterval",
            typeof(UInt16), new Type[] {typeof(UInt16), typeof(DataPoint.DataPointValue)},
            this.SPHandler_CyclicUpdateInterval, null, true, false);
        this._SPInOutCyclicUpdate = this.SharedProperties.AddSharedProperty(this.GetID, "SPCyclicUpdate",
            typeof(bool), new Type[] {typeof(bool), typeof(DataPoint.DataPointBooleanValue)},
            this.SPHandler_CyclicUpdate, null, true, false);
        // The output type is a boolean datapoint, matching the DataPointBooleanValue sent in
        // SendValuesAfterAllComponentsAreTurnedOn.
        this._SPInOutDriverOnOff = this.SharedProperties.AddSharedProperty(this.GetID, "SpDriverOnOff",
            typeof(DataPoint.DataPointBooleanValue), new Type[] {typeof(bool), typeof(DataPoint.DataPointBooleanValue)},
            this.SPHandler_DriverOnOff, null, true, false);

        #endregion Input

        // Keeps the channel list's connection config in step with the Connection property from the
        // start.
        this.UpdateLoginData();
    }

    #endregion

    #region Trigger

    /// <summary>
    /// The base class gets the first chance to handle a property. Only when it returns false are
    /// this component's five keys tried, and an unknown key leaves the result false.
    /// </summary>
    public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
    {
        bool bRv = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

        if (bRv == false)
        {
            switch (sInternalPropertyName)
            {
                case "DriverOnOff":
                    bRv = this.TriggerDriverOnOff(value, ref errorMessage);
                    break;
                case "Channels":
                    bRv = this.TriggerChannels(value, ref errorMessage);
                    break;
                case "Connection":
                    bRv = this.TriggerConnection(value, ref errorMessage);
                    break;
                case "CyclicUpdate":
                    bRv = this.TriggerCyclicUpdate(value, ref errorMessage);
                    break;
                case "UpdateInterval":
                    bRv = this.TriggerUpdateInterval(value, ref errorMessage);
                    break;
            }
        }

        return bRv;
    }

    /// <summary>
    /// Stores the flag and mirrors it into _DriverOn, but starts or stops nothing. Only
    /// SPHandler_DriverOnOff launches InitHusqvarna or CleanUp on a transition. A non-bool value
    /// fails the unboxing cast, is logged, and returns false with the exception message.
    /// </summary>
    public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
    {
        bool bRv = false;

        try
        {
            this._Property_DriverOnOff = ((bool) Value);
            this._DriverOn = this._Property_DriverOnOff;
            bRv = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }

        return bRv;
    }


    /// <summary>
    /// The current channel list is not replaced here. Only its ConnectionConfig is taken from the
    /// new list, and then the new and current lists both go to the trimmer.
    /// </summary>
    public bool TriggerChannels(object Value, ref string ErrorMessage)
    {
        bool bRv = false;

        try
        {
            HusqvarnaChannelList newList = (HusqvarnaChannelList) Value;

            // Reads _Property_Channels before the cast of Value could be the failing step, so an
            // invalid Value throws at the cast and this line is not reached.
            _Property_Channels.ConnectionConfig = newList.ConnectionConfig;

            bRv = SetDynamicSharedProperties(newList);
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }

        return bRv;
    }

    /// <summary>
    /// Returns false when the trimmer throws. In that case the exception is only traced, and the
    /// caller's ErrorMessage stays as it was.
    /// </summary>
    private bool SetDynamicSharedProperties(HusqvarnaChannelList newList)
    {
        bool bRv = true;
        try
        {
            lock (this.lockOutputList)
            {
                // The handlers are passed in the order start, pause, resume, park,
                // park-until-next-task, park-until-further-notice, along with the new list, the
                // current list and the communication singleton.
                HusqvarnaChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SharedProperties, spHandlerStart, spHandlerPause, spHandlerResume, spHandlerPark, spHandlerParkUntilNextTask, spHandlerParkUntilFurtherNotice, newList, this._Property_Channels, Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            bRv = false;
        }

        return bRv;
    }


    /// <summary>
    /// Looks up the six command properties of every channel by their built names and records which
    /// channel owns each SPID. A name that has no shared property is skipped. When two channels
    /// resolve to the same SPID, the first one in iteration order keeps the entry. Command handlers
    /// report "Channel not found" for any SPID missing here.
    /// </summary>
    private void FillChannelMap()
    {
        // refill channel lookup table based on current settings
        _SpChannelMap.Clear();

        foreach (var channel in _Property_Channels.Values)
        {
            // The internal name comes from the channel, the mower service and a command suffix,
            // the same way InitDynamicProperties builds it, so the two must stay in step.
            var sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, Definitions.Husqvarna.HelperFunctions.SPSuffix_Command_Park));
            if (sp != null && !_SpChannelMap.ContainsKey(sp.SPID))
            {
                _SpChannelMap.Add(sp.SPID, new SpData(){channel = channel});
            }

            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, Definitions.Husqvarna.HelperFunctions.SPSuffix_Command_ParkUntilFurtherNotice));
            if (sp != null && !_SpChannelMap.ContainsKey(sp.SPID))
            {
                _SpChannelMap.Add(sp.SPID, new SpData(){channel = channel});
            }

            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, Definitions.Husqvarna.HelperFunctions.SPSuffix_Command_ParkUntilNextSchedule));
            if (sp != null && !_SpChannelMap.ContainsKey(sp.SPID))
            {
                _SpChannelMap.Add(sp.SPID, new SpData(){channel = channel});
            }

            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, Definitions.Husqvarna.HelperFunctions.SPSuffix_Command_Pause));
            if (sp != null && !_SpChannelMap.ContainsKey(sp.SPID))
            {
                _SpChannelMap.Add(sp.SPID, new SpData(){channel = channel});
            }

            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, Definitions.Husqvarna.HelperFunctions.SPSuffix_Command_ResumeSchedule));
            if (sp != null && !_SpChannelMap.ContainsKey(sp.SPID))
            {
                _SpChannelMap.Add(sp.SPID, new SpData(){channel = channel});
            }

            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, Definitions.Husqvarna.HelperFunctions.SPSuffix_Command_Start));
            if (sp != null && !_SpChannelMap.ContainsKey(sp.SPID))
            {
                _SpChannelMap.Add(sp.SPID, new SpData(){channel = channel});
            }
        }

    }

    /// <summary>
    /// Stores the new config and refreshes the channel list's copy. A wrapper that is already
    /// running keeps the config it was built with until InitHusqvarna runs again.
    /// </summary>
    public bool TriggerConnection(object Value, ref string ErrorMessage)
    {
        bool bRv = false;

        try
        {
            this._Property_ConnectionConfig = (HusqvarnaConnectionConfig) Value;
            this.UpdateLoginData();
            bRv = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }

        return bRv;
    }

    /// <summary>
    /// Only the stored property changes. A running timer keeps its interval until the next
    /// InitHusqvarna or an SPUpdateInterval write. A boxed int instead of a boxed UInt16 fails the
    /// unboxing cast and returns false.
    /// </summary>
    public bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
    {
        bool bRv = false;

        try
        {
            this._Property_UpdateInterval = (UInt16) Value;
            bRv = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }

        return bRv;
    }

    /// <summary>
    /// Like TriggerUpdateInterval, this stores the property only and registers or removes no timer.
    /// </summary>
    public bool TriggerCyclicUpdate(object Value, ref string ErrorMessage)
    {
        bool bRv = false;

        try
        {
            this._Property_CyclicUpdate = (bool) Value;
            bRv = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }

        return bRv;
    }


    #endregion Trigger

    #region SPHandler

    /// <summary>
    /// Acts only on a change of state. True while off starts InitHusqvarna on a background task,
    /// false while on starts CleanUp, and a repeat of the current value does nothing. Non-boolean
    /// values are ignored. The persisted DriverOnOff property is not written.
    /// </summary>
    private void SPHandler_DriverOnOff(object value, DateTime timestamp,
        Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        try
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (newVal && !this._DriverOn)
                {
                    Task.Factory.StartNew(() => { this.InitHusqvarna(); });
                }
                else if (!newVal && this._DriverOn)
                {
                    Task.Factory.StartNew(() => { this.CleanUp(); });
                }

                // Set synchronously right after the task is queued, so command handlers see the
                // new state before init or cleanup has finished.
                this._DriverOn = newVal;
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error("Husqvarna SPHandler_DriverOnOff() Exception: " + ex.Message);
        }
    }

    /// <summary>
    /// An optional numeric value becomes the duration. Convert.ToInt16 throws for values outside
    /// -32768..32767, and this handler has no try block, so that exception reaches the caller. A
    /// non-numeric value sends a null duration.
    /// </summary>
    private void spHandlerPark(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        if (!this._DriverOn) return;

        int? duration = null;
        if (SydefenValueChecker.IsNumeric(value))
        {
            duration = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
        }

        // The SPID is resolved through _SpChannelMap, so commands only work after FillChannelMap
        // has run for the current channel set.
        if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
        {
            var data = _SpChannelMap[sharedProperty.SPID];
            // Only the channel entry of SpData is filled by FillChannelMap, so data.service here
            // is the field's default.
            PerformTask(Tasks.park, data.service, data.channel.DeviceId, duration);
        }
        else
        {
            this.PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
        }
    }

    /// <summary>
    /// The incoming value is ignored; any write starts the resumeSchedule task for the mapped
    /// channel.
    /// </summary>
    private void spHandlerResume(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        if (!this._DriverOn) return;

        if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
        {
            var data = _SpChannelMap[sharedProperty.SPID];
            PerformTask(Tasks.resumeSchedule, data.service, data.channel.DeviceId);
        }
        else
        {
            this.PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
        }
    }

    /// <summary>
    /// Sends the parkUntilNextSchedule task. The handler name differs from the task name, but both
    /// refer to this one command property.
    /// </summary>
    private void spHandlerParkUntilNextTask(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        if (!this._DriverOn) return;

        if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
        {
            var data = _SpChannelMap[sharedProperty.SPID];
            PerformTask(Tasks.parkUntilNextSchedule, data.service, data.channel.DeviceId);
        }
        else
        {
            this.PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
        }
    }

    /// <summary>
    /// The incoming value is ignored; any write sends parkUntilFurtherNotice for the mapped
    /// channel.
    /// </summary>
    private void spHandlerParkUntilFurtherNotice(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        if (!this._DriverOn) return;

        if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
        {
            var data = _SpChannelMap[sharedProperty.SPID];
            PerformTask(Tasks.parkUntilFurtherNotice, data.service, data.channel.DeviceId);
        }
        else
        {
            this.PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
        }
    }

    /// <summary>
    /// The incoming value is ignored; any write sends pause for the mapped channel.
    /// </summary>
    private void spHandlerPause(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        if (!this._DriverOn) return;

        if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
        {
            var data = _SpChannelMap[sharedProperty.SPID];
            PerformTask(Tasks.pause, data.service, data.channel.DeviceId);
        }
        else
        {
            this.PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
        }
    }

    /// <summary>
    /// Same duration handling as spHandlerPark. A numeric value is narrowed through Int16 and is
    /// sent with the start task.
    /// </summary>
    private void spHandlerStart(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        if (!this._DriverOn) return;

        int? duration = null;
        if (SydefenValueChecker.IsNumeric(value))
        {
            duration = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
        }

        if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
        {
            var data = _SpChannelMap[sharedProperty.SPID];
            PerformTask(Tasks.start, data.service, data.channel.DeviceId, duration);
        }
        else
        {
            this.PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
        }
    }

    /// <summary>
    /// Sends the control request on a thread pool task, so the calling handler returns at once. The
    /// outcome appears only on the Debug shared property: success, the status code with the
    /// response text, or the exception message. The serviceId passed in is the channel's DeviceId.
    /// </summary>
    private void PerformTask(Tasks task, Services service, string serviceId, int? duration = null)
    {
        Task.Factory.StartNew(() =>
        {
            try
            {
                string response;
                System.Net.HttpStatusCode httpStatusCode;
                ComponentUtils.Husqvarna.CommandErrorResponse.CommandErrorResponse cer;
                if (Husqvarna.ControlRequest(out response, task, service, serviceId, out cer, out httpStatusCode, duration))
                {
                    PrintMessageToDebugSp($"Command {task} sucessfully sent.");
                }
                else
                {
                    PrintMessageToDebugSp($"Error sending command {service}-{task} StatusCode={httpStatusCode} response was: {response}");

                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp($"Exception performing control request {service}-{task}: {e.Message}");
            }
        });
    }

    /// <summary>
    /// Runs Update synchronously on the caller's thread. Update's own guard makes a call that
    /// overlaps a running pass return immediately.
    /// </summary>
    private void SPHandler_Update(object value, DateTime timestamp,
        Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        if (!this._DriverOn) return;

        try
        {
            this.Update();
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    /// <summary>
    /// Stores the new interval in the field only. The timer is swapped only when cyclic update and
    /// the driver are both on and a provider exists. For example, writing 30 in that state
    /// unregisters the current GUID and registers a new timer with 30. Otherwise the value waits,
    /// though InitHusqvarna overwrites it from the property.
    /// </summary>
    private void SPHandler_CyclicUpdateInterval(object value, DateTime timestamp,
        Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        try
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Non-numeric input is ignored entirely, leaving both the field and the timer
                // unchanged.
                var interval = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                this._UpdateInterval = interval;
                if (this._CyclicUpdate && this._DriverOn)
                {
                    if (this._cyclicTimerProvider != null)
                    {
                        // Unregistering before registering keeps a single timer per component when
                        // the interval changes repeatedly.
                        this._cyclicTimerProvider.UnregisterRegisterTimer(this._updateTimerGuid);
                        this._updateTimerGuid =
                            this._cyclicTimerProvider.RegisterTimer(this._UpdateInterval, _updateTimerCallback);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    /// <summary>
    /// No try block is needed because only a checked boolean value is converted.
    /// </summary>
    private void SPHandler_DebugVerbose(object value, DateTime timestamp,
        Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        if (SydefenValueChecker.IsBoolean(value))
        {
            this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }
    }

    /// <summary>
    /// Switching on removes any timer already registered before registering a new one, so sending
    /// true twice leaves one timer.
    /// </summary>
    private void SPHandler_CyclicUpdate(object value, DateTime timestamp,
        Component.Definitions.Communication.SharedProperty sharedProperty)
    {
        try
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this._CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // While the driver is off, only the field is updated; no timer is created or
                // removed.
                if (this._DriverOn)
                {
                    if (this._CyclicUpdate)
                    {
                        // The provider is created here if InitHusqvarna did not create one because
                        // cyclic update was off at init.
                        if (this._cyclicTimerProvider == null)
                        {
                            this._cyclicTimerProvider = new CyclicTimerProvider();
                        }
                        if (this._cyclicTimerProvider != null)
                        {
                            this._cyclicTimerProvider.UnregisterRegisterTimer(this._updateTimerGuid);
                            this._updateTimerGuid =
                                this._cyclicTimerProvider.RegisterTimer(this._UpdateInterval, _updateTimerCallback);
                        }
                    }
                    else
                    {
                        // Switching off unregisters the timer but keeps the provider for a later
                        // switch on.
                        if (this._cyclicTimerProvider != null)
                        {
                            this._cyclicTimerProvider.UnregisterRegisterTimer(this._updateTimerGuid);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    #endregion

    /// <summary>
    /// Links each channel to the shared property whose internal name equals the channel name by
    /// storing that SPID. It then loads _DriverOn from the persisted flag and refreshes the channel
    /// list's connection copy.
    /// </summary>
    public override void AfterLoad()
    {
        base.AfterLoad();
        foreach (var _channel in this._Property_Channels.Values)
        {
            var sp = this.SharedProperties.GetSharedPropertyByInternalName(_channel.Name);
            if (sp != null)
            {
                _channel.SPID = sp.SPID;
            }
        }

        this._DriverOn = this._Property_DriverOnOff;
        this.UpdateLoginData();
    }


    /// <summary>
    /// Fills the command map before starting init, so command handlers can resolve their channel
    /// once the wrapper is ready. InitHusqvarna runs on a background task, so the sends below can
    /// finish before the connection is up.
    /// </summary>
    public override void SendValuesAfterAllComponentsAreTurnedOn()
    {
        base.SendValuesAfterAllComponentsAreTurnedOn();
        // vor einigen anderen Output-SharedProperties können Inputs gesendet werden. Deshalb jetzt erstmal die Variablen,
        // die bereits beim Starten vor der "TurnOn" Phase gesendet werden, tatsächlich dann senden.

        FillChannelMap();
        
        if (this._DriverOn)
        {
            Task.Factory.StartNew(() => { this.InitHusqvarna(); });
        }

        // Sends the runtime _DriverOn wrapped as a boolean datapoint, matching the output type of
        // SpDriverOnOff.
        this._SPInOutDriverOnOff.SendValue(new DataPoint.DataPointBooleanValue(this._DriverOn));
        this._SPInOutUpdateInterval.SendValue(this._Property_UpdateInterval);
        this._SPInOutCyclicUpdate.SendValue(this._Property_CyclicUpdate);
    }

    /// <summary>
    /// For each channel, registers four system/battery outputs, nine calendar outputs per calendar
    /// task, ten mower, planner and metadata outputs, and six command inputs. That makes 20 + 9 ×
    /// NumberOfCalendarTasks properties; a channel with 2 tasks gets 38.
    /// </summary>
    public override void InitDynamicProperties()
    {
        base.InitDynamicProperties();
        
        foreach (var channel in this._Property_Channels.Values)
        {
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_System_Model), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_System_Name), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_System_Serial), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Battery), typeof(byte),
                null, null, null, false, false);

            // Task indexes run from 0 to NumberOfCalendarTasks - 1 and are built into the name.
            // With zero tasks, no calendar properties exist and Update finds none to send.
            for (int i = 0; i < channel.NumberOfCalendarTasks; i++)
            {
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Duration, i), typeof(int),
                    null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Start, i), typeof(int),
                    null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Monday, i), typeof(bool),
                    null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Thuesday, i), typeof(bool),
                    null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Wednesday, i), typeof(bool),
                    null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Thursday, i), typeof(bool),
                    null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Friday, i), typeof(bool),
                    null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Saturday, i), typeof(bool),
                    null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(this.GetID,
                    HelperFunctions.GetCalendarSpNameFromChannelName(channel, Services.mower,
                        HelperFunctions.SPSuffix_Attribute_Calendar_Sunday, i), typeof(bool),
                    null, null, null, false, false);
                
            }

            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Mower_Activity), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Mower_Errorcode), typeof(int),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Mower_ErrorcodeTimestamp), typeof(int),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Mower_Mode), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Mower_State), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Planer_NextStartTimestamp), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Planer_Override), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Planer_RestrictedReason), typeof(string),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Meta_Connected), typeof(bool),
                null, null, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Attribute_Meta_StatusTimestamp), typeof(int),
                null, null, null, false, false);

            // Park and start accept an int that their handlers read as a duration. The other four
            // command properties accept any object and ignore the value.
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Command_Park), null,
                new Type[] {typeof(int)}, spHandlerPark, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Command_ParkUntilFurtherNotice), null,
                new Type[] {typeof(object)}, spHandlerParkUntilFurtherNotice, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Command_ParkUntilNextSchedule), null,
                new Type[] {typeof(object)}, spHandlerParkUntilNextTask, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Command_Pause), null,
                new Type[] {typeof(object)}, spHandlerPause, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Command_ResumeSchedule), null,
                new Type[] {typeof(object)}, spHandlerResume, null, false, false);
            base.SharedProperties.AddSharedProperty(this.GetID,
                HelperFunctions.GetSpNameFromChannelName(channel, Services.mower, HelperFunctions.SPSuffix_Command_Start), null,
                new Type[] {typeof(int)}, spHandlerStart, null, false, false);
        }
    }

    /// <summary>
    /// Only refreshes _DriverOn. The connection is started later by
    /// SendValuesAfterAllComponentsAreTurnedOn.
    /// </summary>
    public override void TurnOn()
    {
        base.TurnOn();
        this._DriverOn = this._Property_DriverOnOff;
    }

    /// <summary>
    /// CleanUp is queued before base.TurnOff and is not awaited, so the base shutdown can run while
    /// the timer and connection are still being released.
    /// </summary>
    public override void TurnOff()
    {
        Task.Factory.StartNew(() => { this.CleanUp(); });
        base.TurnOff();
    }

    /// <summary>
    /// Same unawaited cleanup as TurnOff, started before the base simulation switch-off.
    /// </summary>
    public override void SimulationOff()
    {
        Task.Factory.StartNew(() => { this.CleanUp(); });
        base.SimulationOff();
    }

    /// <summary>
    /// Cleanup is queued and not awaited, so base.Dispose can complete before the wrapper is
    /// closed.
    /// </summary>
    public override void Dispose()
    {
        Task.Factory.StartNew(() => { this.CleanUp(); });
        base.Dispose();
    }

    /// <summary>
    /// Unregisters the update timer, closes the wrapper, detaches its three event handlers and
    /// drops the reference. Any exception is traced as info, and the elapsed milliseconds from
    /// Environment.TickCount are logged. The timer provider is kept for reuse.
    /// </summary>
    private void CleanUp()
    {
        SimpleTrace.Info("Component CleanUp started: " + this.Name);
        int startTime = Environment.TickCount;
        try
        {
            // The null-conditional covers the case where cyclic update was never on, so no
            // provider was created.
            this._cyclicTimerProvider?.UnregisterRegisterTimer(this._updateTimerGuid);
            if (Husqvarna != null)
            {
                Husqvarna.Close();
                Husqvarna.OnDebug -= Husqvarna_OnDebug;
                Husqvarna.OnWebSocketError -= Husqvarna_OnWebSocketError;
                Husqvarna.OnWebSocketMessage -= Husqvarna_OnWebSocketMessage;

                Husqvarna = null;
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
        }

        SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name,
            (Environment.TickCount - startTime)));
    }

    /// <summary>
    /// Builds a display name by keeping everything before the last occurrence of a known suffix and
    /// appending that suffix's localized text. Branches are tested in order and the first EndsWith
    /// match wins. A new suffix that ends with an existing one must therefore be checked before it.
    /// A name that matches no suffix leaves DisplayName as it was.
    /// </summary>
    public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
    {
        if (string.IsNullOrEmpty(spName) || spinf == null)
        {
            return;
        }

        // Looked up before the suffix chain. A name with no shared property still gets its display
        // name on spinf, but nothing is copied back.
        Sydefen.Component.Definitions.Communication.SharedProperty sp =
            this.SharedProperties.GetSharedPropertyByInternalName(spName);
        if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_System_Serial))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_System_Serial)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_System_Serial");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_System_Name))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_System_Name)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_System_Name");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_System_Model))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_System_Model)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_System_Model");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Battery))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Battery)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Battery");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Duration))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Duration)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Duration");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Start))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Start)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Start");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Monday))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Monday)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Monday");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Thuesday))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Thuesday)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Thuesday");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Wednesday))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Wednesday)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Wednesday");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Thursday))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Thursday)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Thursday");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Friday))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Friday)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Friday");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Saturday))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Saturday)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Saturday");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Calendar_Sunday))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Calendar_Sunday)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Calendar_Sunday");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Mower_Activity))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Mower_Activity)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Mower_Activity");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Mower_Errorcode))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Mower_Errorcode)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Mower_Errorcode");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Mower_ErrorcodeTimestamp))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Mower_ErrorcodeTimestamp)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Mower_ErrorcodeTimestamp");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Mower_Mode))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Mower_Mode)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Mower_Mode");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Mower_State))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Mower_State)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Mower_State");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Planer_NextStartTimestamp))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Planer_NextStartTimestamp)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Planer_NextStartTimestamp");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Planer_Override))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Planer_Override)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Planer_Override");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Planer_RestrictedReason))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Planer_RestrictedReason)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Planer_RestrictedReason");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Meta_Connected))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Meta_Connected)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Meta_Connected");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Attribute_Meta_StatusTimestamp))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Attribute_Meta_StatusTimestamp)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Attribute_Meta_StatusTimestamp");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Command_Park))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Command_Park)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Command_Park");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Command_ParkUntilFurtherNotice))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Command_ParkUntilFurtherNotice)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Command_ParkUntilFurtherNotice");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Command_ParkUntilNextSchedule))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Command_ParkUntilNextSchedule)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Command_ParkUntilNextSchedule");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Command_Pause))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Command_Pause)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Command_Pause");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Command_ResumeSchedule))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Command_ResumeSchedule)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Command_ResumeSchedule");
        }
        else if (spName.EndsWith(HelperFunctions.SPSuffix_Command_Start))
        {
            spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(HelperFunctions.SPSuffix_Command_Start)) +
                                PDRes.GetString("Husqvarna.SpSuffix_Command_Start");
        }


        // Copies the display name onto the live shared property only when one was produced or
        // already present, so an empty name never overwrites it.
        if (sp != null)
        {
            if (!string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }
    }

    public override bool ShowInDataPointListWindow()
    {
        return true;
    }

    /// <summary>
    /// Builds the connection datapoint info from this component and the lazily supplied shared
    /// property list.
    /// </summary>
    public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(
        Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
    {
        return HusqvarnaConnectionComponentInfoCreator.Create(this, lst);
    }

    /// <summary>
    /// Messages flagged verboseOnly are dropped unless Verbose is on. All others go to the Debug
    /// shared property when it exists. traceLog also writes the message to the error trace.
    /// </summary>
    private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
    {
        if (!verboseOnly || Verbose)
        {
            string outString = message;
            if (this._SPOutDebug != null)
            {
                this._SPOutDebug.SendValue(outString);
            }

            if (traceLog)
            {
                SimpleTrace.Error("HomeConnect: " + message);
            }
        }
    }
    
    /// <summary>
    /// Creates a new wrapper from the Connection property and a one-entry device list, and calls
    /// Init. Events are attached only when Init succeeds, but a failed Init is only reported and
    /// the rest still runs. The rest clears each channel's LastValues, loads interval and cyclic
    /// flag from the properties and, when cyclic, polls once and registers a timer. It returns
    /// false only when an exception occurs.
    /// </summary>
    private bool InitHusqvarna()
    {
        SimpleTrace.Info("Component Init started: " + this.Name);
        int startTime = Environment.TickCount;

        bool bRv = false;

        try
        {
            string response;
            List<string> devices = new List<string>() {"dummy"};
            Husqvarna = new HusqvarnaWrapper(this._Property_ConnectionConfig, devices);
            string errorMessage;
            if (!Husqvarna.Init(true, true, out response, out errorMessage))
            {
                PrintMessageToDebugSp($"Error establishing the conection. error was -> {errorMessage}\r\n response was -> {response}");
            }
            else
            {
                Husqvarna.OnDebug += Husqvarna_OnDebug;
                Husqvarna.OnWebSocketError += Husqvarna_OnWebSocketError;
                Husqvarna.OnWebSocketMessage += Husqvarna_OnWebSocketMessage;
                PrintMessageToDebugSp("Init done.");
            }

            foreach (HusqvarnaChannel husqvarnaChannel in this._Property_Channels.Values)
            {
                husqvarnaChannel.LastValues.Clear();
            }

            this._UpdateInterval = this._Property_UpdateInterval;
            this._CyclicUpdate = this._Property_CyclicUpdate;
            // The synchronous Update runs before the timer is registered, so values appear without
            // waiting a full interval. Each init creates a new provider and replaces the field.
            if (this._CyclicUpdate)
            {
                this.Update();
                this._cyclicTimerProvider = new CyclicTimerProvider();
                this._updateTimerGuid =
                    this._cyclicTimerProvider.RegisterTimer(this._UpdateInterval, _updateTimerCallback);
            }

            bRv = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
        }

        SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name,
            (Environment.TickCount - startTime)));

        return bRv;
    }

    /// <summary>
    /// Parses one websocket message and collects its id, type and each attribute's value and
    /// timestamp. It returns early for LOCATION and DEVICE types. Otherwise it resolves the device
    /// through _DeviceRelationships and, for the first channel with that DeviceId, logs any type
    /// other than MOWER. Any parse or cast failure is reported on the Debug property with the raw
    /// message.
    /// </summary>
    private void Husqvarna_OnWebSocketMessage(WebSocketMessageEventArgs Args)
    {
        PrintMessageToDebugSp($"WebSocket message received for location {Args.location}: {Args.message}", false, true);
        try
        {
            var jObject = Newtonsoft.Json.Linq.JObject.Parse(Args.message);
            string id = "";
            string deviceid = "";
            string eventType = "";
            Dictionary<string, dynamic> values = new Dictionary<string, dynamic>();
            Dictionary<string, dynamic> timestamps = new Dictionary<string, dynamic>();

            foreach (Newtonsoft.Json.Linq.JProperty jObj in jObject.Children())
            {
                if (jObj.Name.Equals("id"))
                {
                    id = (string) jObj.Value;
                }
                else if (jObj.Name.Equals("type"))
                {
                    eventType = (string) jObj.Value;
                    // The type check runs while the properties are iterated, so the early return
                    // happens only when "type" is reached. Properties earlier in the message have
                    // already been read by then.
                    if (eventType == "LOCATION") return; //Dont handle Location events at the moment
                    if (eventType == "DEVICE") return; //Dont handle Device events at the moment
                }
                else if (jObj.Name.Equals("attributes"))
                {
                    Newtonsoft.Json.Linq.JObject attr = (Newtonsoft.Json.Linq.JObject) jObj.Value;
                    foreach (Newtonsoft.Json.Linq.JProperty feature in attr.Children())
                    {
                        // When a feature name repeats, only its first occurrence is read, because
                        // later ones find the key already in values.
                        if (!values.ContainsKey(feature.Name))
                        {
                            var featureObj = (Newtonsoft.Json.Linq.JObject) feature.Value;
                            foreach (Newtonsoft.Json.Linq.JProperty content in featureObj.Children())
                            {
                                if (content.Name == "value")
                                {
                                    Newtonsoft.Json.Linq.JValue jValue = (Newtonsoft.Json.Linq.JValue) content.Value;
                                    values.Add(feature.Name, jValue.Value);
                                }
                                else if (content.Name == "timestamp")
                                {
                                    Newtonsoft.Json.Linq.JValue jValue = (Newtonsoft.Json.Linq.JValue) content.Value;
                                    DateTime dt = DateTime.MinValue;
                                    // A timestamp that DateTime.TryParse accepts is stored as a
                                    // DateTime; otherwise the raw JSON value is stored under the
                                    // same feature name.
                                    if (DateTime.TryParse(jValue.Value.ToString(), out dt))
                                    {
                                        timestamps.Add(feature.Name, dt);
                                    }
                                    else
                                    {
                                        timestamps.Add(feature.Name, jValue.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // An id with no entry, including the empty default when the message had no "id",
            // leaves deviceid empty and leads to the "not found" message.
            if (_DeviceRelationships.ContainsKey(id))
            {
                deviceid = _DeviceRelationships[id].DeviceId;
            }

            if (deviceid != "")
            {
                foreach (var husqvarnaChannel in this._Property_Channels.Values)
                {
                    if (husqvarnaChannel.DeviceId == deviceid)
                    {
                        switch (eventType)
                        {
                            case "MOWER":
                                break;

                            default:
                                PrintMessageToDebugSp($"Event Type {eventType} not handled: {Args.message}", true);
                                break;
                        }
                        
                        // Stops at the first channel whose DeviceId matches, so a device listed on
                        // two channels is handled once.
                        break;
                    }
                }
            }
            else
            {
                PrintMessageToDebugSp($"Device for service id {id} not found.");
            }
        }
        catch (Exception)
        {
            PrintMessageToDebugSp($"Error parsing event: {Args.message}");
        }
    }

    private void Husqvarna_OnWebSocketError(WebsocketErrorEventArgs Args)
    {
        PrintMessageToDebugSp($"WebSocket Error for location {Args.location}: {Args.error}");
    }

    /// <summary>
    /// Non-verbose wrapper messages are always shown and also traced as errors. Verbose ones are
    /// shown only when Verbose is on. For example, verbose = true gives traceLog false and
    /// verboseOnly true.
    /// </summary>
    private void Husqvarna_OnDebug(DebugEventArgs Args)
    {
        string location = "";
        if (!string.IsNullOrEmpty(Args.location))
        {
            location = $" from WebSocket for location {Args.location}";
        }
        
        PrintMessageToDebugSp($"Debug Message{location}: {Args.message}", !Args.verbose, Args.verbose);
    }

    /// <summary>
    /// Assigns a Clone of the Connection property rather than the same instance, so the channel
    /// list's config is a separate object from the component property.
    /// </summary>
    private void UpdateLoginData()
    {
        this._Property_Channels.ConnectionConfig = (HusqvarnaConnectionConfig) this._Property_ConnectionConfig.Clone();
    }

    /// <summary>
    /// The timer passes a string argument that is not used; each tick simply runs one Update pass.
    /// </summary>
    private void _updateTimerCallback(string obj)
    {
        this.Update();
    }

    /// <summary>
    /// Marked volatile so the timer thread, handler threads and init task all see the latest value
    /// when checking whether a pass is running.
    /// </summary>
    private volatile bool _UpdateRunning = false;

    /// <summary>
    /// One polling pass. It asks the wrapper for the mower list and, on success, sends each mower's
    /// system, mower, calendar, planner, battery and metadata values to every channel's matching
    /// shared properties. A failed call posts the response to Debug. Exceptions are swallowed, and
    /// the running flag is cleared afterwards in both cases.
    /// </summary>
    private void Update()
    {
        if (_UpdateRunning)
        {
            return;
        }
        _UpdateRunning = true;
        string response = null;
        List<string> devices;
        System.Net.HttpStatusCode status = default;
        ComponentUtils.Husqvarna.MowersResponse.MowersResponse response2 = null;
        try
        {
            devices = new List<string>() {"dummy"};
            // The list has one entry, so the request is made once per pass; the loop variable is
            // not passed to GetMowers.
            foreach (string device in devices)
            {
                if (Husqvarna.GetMowers(out response, out response2, out status))
                {
                    foreach (var husqvarnaChannel in this._Property_Channels.Values)
                    {
                        foreach (var mower in response2.Devices)
                        {
                            // Each attribute group is checked for null before use, so a mower
                            // without that group leaves those shared properties at their previous
                            // values.
                            if (mower.Attributes.System != null)
                            {
                                UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.System.Model, HelperFunctions.SPSuffix_Attribute_System_Model, 0);

                                UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.System.Name, HelperFunctions.SPSuffix_Attribute_System_Name, 0);

                                UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.System.SerialNumber, HelperFunctions.SPSuffix_Attribute_System_Serial, 0);

                            }
                            if (mower.Attributes.Mower != null)
                            {
                                UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Mower.Activity, HelperFunctions.SPSuffix_Attribute_Mower_Activity, 0);

                                UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Mower.ErrorCode, HelperFunctions.SPSuffix_Attribute_Mower_Errorcode, 0);
                                UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Mower.ErrorCodeTimestamp, HelperFunctions.SPSuffix_Attribute_Mower_ErrorcodeTimestamp, 0);
                                UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Mower.Mode, HelperFunctions.SPSuffix_Attribute_Mower_Mode, 0);
                                UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Mower.State, HelperFunctions.SPSuffix_Attribute_Mower_State, 0);
                                
                            }

                            if (mower.Attributes.Calendar != null)
                            {
                                // Sends at most min(NumberOfCalendarTasks, Tasks.Count) calendar
                                // entries. With 3 configured tasks and 2 returned, indexes 0 and 1
                                // are sent and index 2 keeps its last value.
                                for (int i = 0; i < husqvarnaChannel.NumberOfCalendarTasks; i++)
                                {
                                    if (mower.Attributes.Calendar.Tasks.Count > i)
                                    {
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Start, HelperFunctions.SPSuffix_Attribute_Calendar_Start, i);
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Duration, HelperFunctions.SPSuffix_Attribute_Calendar_Duration, i);
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Monday, HelperFunctions.SPSuffix_Attribute_Calendar_Monday, i);
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Tuesday, HelperFunctions.SPSuffix_Attribute_Calendar_Thuesday, i);
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Wednesday, HelperFunctions.SPSuffix_Attribute_Calendar_Wednesday, i);
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Thursday, HelperFunctions.SPSuffix_Attribute_Calendar_Thursday, i);
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Friday, HelperFunctions.SPSuffix_Attribute_Calendar_Friday, i);
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Saturday, HelperFunctions.SPSuffix_Attribute_Calendar_Saturday, i);
                                        UpdateCalendarSp(husqvarnaChannel, Services.mower, mower.Attributes.Calendar.Tasks[i].Sunday, HelperFunctions.SPSuffix_Attribute_Calendar_Sunday, i);
                                        
                                    }
                                }

                                if (mower.Attributes.Planner != null)
                                {
                                    UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Planner.NextStartTimestamp, HelperFunctions.SPSuffix_Attribute_Planer_NextStartTimestamp, 0);
                                    UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Planner.Override.Action, HelperFunctions.SPSuffix_Attribute_Planer_Override, 0);
                                    UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Planner.RestrictedReason, HelperFunctions.SPSuffix_Attribute_Planer_RestrictedReason, 0);
                                }
                                if (mower.Attributes.Battery != null)
                                {
                                    UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Battery.BatteryPercent, HelperFunctions.SPSuffix_Attribute_Battery, 0);
                                }
                                if (mower.Attributes.Metadata != null)
                                {
                                    UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Metadata.Connected, HelperFunctions.SPSuffix_Attribute_Meta_Connected, 0);
                                    UpdateSp(husqvarnaChannel, Services.mower, mower.Attributes.Metadata.StatusTimestamp, HelperFunctions.SPSuffix_Attribute_Meta_StatusTimestamp, 0);
                                }
                            }
                        }

                    }

                }
                else
                {
                    PrintMessageToDebugSp($"Error updating states: {response}");
                }
                
            }

        }
        catch (Exception)
        {
            // do nothing, but if it falls here we are in trouble
        }

        _UpdateRunning = false;

    }

    /// <summary>
    /// Resolves the property by its built name and sends the value as is. A name with no registered
    /// property, such as one for a channel added after InitDynamicProperties ran, is skipped
    /// silently.
    /// </summary>
    private void UpdateSp(HusqvarnaChannel channel, Services service, object value, string spSuffix, int? serviceNr)
    {
        Sydefen.Component.Definitions.Communication.SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, spSuffix));
        if (sp != null)
        {
            sp.SendValue(value);
        }
    }

    /// <summary>
    /// Same as UpdateSp, except the name also includes the calendar task index, so it matches the
    /// names created in the InitDynamicProperties calendar loop.
    /// </summary>
    private void UpdateCalendarSp(HusqvarnaChannel channel, Services service, object value, string spSuffix, int tastNumber)
    {
        Sydefen.Component.Definitions.Communication.SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetCalendarSpNameFromChannelName(channel, service, spSuffix, tastNumber));
        if (sp != null)
        {
            sp.SendValue(value);
        }
    }

    /// <summary>
    /// Value stored in _SpChannelMap for each command property. FillChannelMap sets only channel.
    /// </summary>
    private class SpData
    {
        public HusqvarnaChannel channel;
        public Services service;
        public int? serviceNumber;
    }
    
    /// <summary>
    /// Maps a websocket message id to a channel. Husqvarna_OnWebSocketMessage reads it to find the
    /// DeviceId before matching channels.
    /// </summary>
    private Dictionary<string, HusqvarnaChannel> _DeviceRelationships = new Dictionary<string, HusqvarnaChannel>();

    /// <summary>
    /// Marks this component as a connection component, which goes with GetConnectionDatapoints
    /// supplying its datapoint info.
    /// </summary>
    public override bool IsConnection()
    {
        return true;
    }
}
