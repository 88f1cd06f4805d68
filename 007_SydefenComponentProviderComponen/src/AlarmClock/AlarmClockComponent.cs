/*
 * Runs a daily alarm clock inside the Sydefen component framework. A configured time of day and a
 * duration in minutes define a daily recurring DevExpress appointment, and a one-second timer
 * drives a state machine (Init, Running, Snoozing, Off) that switches the Alarm shared property on
 * and off. Alongside the main alarm, a configurable list of additional outputs is scheduled with
 * two more timers; these fire at the next computed start or end, send each output's active or
 * inactive value, and record which outputs are on in _ActiveOutputs. Settings arrive through
 * TriggerValue or through shared-property handlers, are clamped or validated, echoed back, and
 * followed by a schedule rebuild. The lifecycle order is InitStaticProperties,
 * InitDynamicProperties, AfterLoad, TurnOn (which creates the timers) and then
 * SendValuesAfterAllComponentsAreTurnedOn (which starts the cyclic check).
 */
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;


namespace Sydefen.ComponentProvider.Components.AlarmClock
{
  /// <summary>
  /// Timer callbacks run on thread-pool threads, while shared-property handlers run on whatever
  /// thread delivers them, so the output lists below are guarded by separate lock objects; _State,
  /// _AlarmState and the one-shot flags are read and written without a lock.
  /// </summary>
  public class AlarmClockComponent : Sydefen.Component.Definitions.SydefenComponent, Sydefen.Component.Definitions.IDataConfigAccess
  {
    #region Variables
    /// <summary>
    /// Outputs whose start was computed as the earliest upcoming one; TimerElapsed_OutputActivate
    /// switches these on when its timer fires. Guarded by lockActivateList.
    /// </summary>
    private List<AlarmClockOutput> _NextOutputsToActivate = new List<AlarmClockOutput>();
    private object lockActivateList = new object();
    /// <summary>
    /// Counterpart of _NextOutputsToActivate for the earliest upcoming end, consumed by
    /// TimerElapsed_OutputDeactivate; guarded by lockDeactivateList.
    /// </summary>
    private List<AlarmClockOutput> _NextOutputsToDeactivate = new List<AlarmClockOutput>();
    private object lockDeactivateList = new object();
    /// <summary>
    /// Outputs currently considered on, whether or not their value was actually sent (sends are
    /// skipped while the clock is deactivated or an ignore flag is set). Guarded by lockActiveList;
    /// a Contains check before each add keeps entries unique.
    /// </summary>
    private List<AlarmClockOutput> _ActiveOutputs = new List<AlarmClockOutput>();
    private object lockActiveList = new object();
    /// <summary>
    /// Guards reads and changes of the output entries held in _Property_Outputs.
    /// </summary>
    private object lockAdditionalOutputsList = new Object();
    private bool _IgnoreDirectActivation_OneShot = false;

    /// <summary>
    /// Read-once flag: reading returns the pending value and resets the backing field to false, so
    /// only the first schedule pass after it is armed is affected. Only SetNextOutputsToActivate
    /// reads it.
    /// </summary>
    private bool IgnoreDirectActivation_OneShot
    {
      get
      {
        bool retVal = _IgnoreDirectActivation_OneShot;
        _IgnoreDirectActivation_OneShot = false;

        return retVal;
      }
    }

    private bool _IgnoreDirectDeactivation_OneShot = false;

    /// <summary>
    /// Same read-once behaviour for switch-offs; read only by SetNextOutputsToDectivate, which then
    /// skips switching off outputs for that one pass.
    /// </summary>
    private bool IgnoreDirectDeactivation_OneShot
    {
      get
      {
        bool retVal = _IgnoreDirectDeactivation_OneShot;
        _IgnoreDirectDeactivation_OneShot = false;

        return retVal;
      }
    }

    /// <summary>
    /// Selects which season flag of an output, ActiveInWinter or ActiveInSummer, decides whether it
    /// is scheduled at all.
    /// </summary>
    private bool _WinterMode = false;
    /// <summary>
    /// Time the snooze was requested, taken from the incoming shared-property timestamp; the cyclic
    /// check measures the snooze period from it against DateTime.Now.
    /// </summary>
    private DateTime _SnoozeTimeStamp = new DateTime();
    /// <summary>
    /// State of the main alarm, advanced by TimerElapsed_CyclicAlarmCheck, EndAlarm, SnoozeAlarm
    /// and UpdateAlarmOutput.
    /// </summary>
    private AlarmClockState _State = AlarmClockState.Init;
    /// <summary>
    /// The three timers are created in InitAlarmClock and stay null until TurnOn has run, so
    /// anything that starts or stops them must come after it.
    /// </summary>
    private System.Timers.Timer _AlarmTimer = null;
    private System.Timers.Timer _AdditionalOutputActivateTimer = null;
    private System.Timers.Timer _AdditionalOutputDeactivateTimer = null;
    /// <summary>
    /// Last on/off value sent to the Alarm output; it is included in every SendDataToEditor
    /// payload.
    /// </summary>
    private bool _AlarmState = false;

    #endregion

    #region Config Manager
    /// <summary>
    /// Set by ConnectToRTConfigDataStore; ConfigValuesStore skips the write while it is null,
    /// whereas ConfigValuesLoad dereferences it directly.
    /// </summary>
    private ConfigDbAccessManager _RTConfigValues = null;
    #endregion

    #region SharedProperty
    public SharedProperty _SPInEndAlarm { get; set; }
    public SharedProperty _SPInSnooze { get; set; }
    public SharedProperty _SPInWinter { get; set; }
    public SharedProperty _SPOutAlarm { get; set; }
    public SharedProperty _SPInOutAlarmClockEditor { get; set; }
    public SharedProperty _SPInOutActivate { get; set; }
    public SharedProperty _SPInOutAlarmDuration { get; set; }
    public SharedProperty _SPInOutSnoozeDuration { get; set; }
    public SharedProperty _SPInOutAlarmTime { get; set; }
    #endregion

    #region Properties
    /// <summary>
    /// Each property reads and writes the component's value store by key; the casts expect the
    /// stored value to have the type registered for that key in InitStaticProperties.
    /// </summary>
    public AlarmClockOutputList _Property_Outputs
    {
      get { return (AlarmClockOutputList)GetValue("Outputs"); }
      set { SetValue("Outputs", value); }
    }

    public string _Property_AlarmTime
    {
      get { return (string)GetValue("AlarmTime"); }
      set { SetValue("AlarmTime", value); }
    }

    /// <summary>
    /// Minutes the alarm stays on after AlarmTime; the trigger path clamps it to 2..1439.
    /// </summary>
    public int _Property_AlarmDuration
    {
      get { return (int)GetValue("AlarmDuration"); }
      set { SetValue("AlarmDuration", value); }
    }

    /// <summary>
    /// Snooze length in minutes; the trigger path clamps it to 1..1438.
    /// </summary>
    public int _Property_SnoozeDuration
    {
      get { return (int)GetValue("SnoozeDuration"); }
      set { SetValue("SnoozeDuration", value); }
    }

    public bool _Property_SendStateAtStartup
    {
      get { return (bool)GetValue("SendStateAtStartup"); }
      set { SetValue("SendStateAtStartup", value); }
    }

    public bool _Property_SendStateAtActivation
    {
      get { return (bool)GetValue("SendStateAtActivation"); }
      set { SetValue("SendStateAtActivation", value); }
    }

    /// <summary>
    /// Stored under the key "Activate", which is also the name TriggerValue dispatches on.
    /// </summary>
    public bool _Property_AlarmClockActivated
    {
      get { return (bool)GetValue("Activate"); }
      set { SetValue("Activate", value); }
    }

    #endregion

    #region Init Properties
    /// <summary>
    /// Registers the configurable properties with their defaults, plus the fixed shared properties.
    /// EndAlarm, Snooze and Winter are input-only, accept DataPointBooleanValue and route to their
    /// handlers. Alarm is output-only with no handler. The remaining ones both send a value and
    /// accept several input types, which their handlers convert.
    /// </summary>
    public override void InitStaticProperties()
    {
      base.InitStaticProperties();

      this.AddProperty("Outputs", typeof(AlarmClockOutputList), 0, new AlarmClockOutputList());
      this.AddProperty("AlarmTime", typeof(String), 0, "06:00");
      this.AddProperty("AlarmDuration", typeof(Int32), 0, 2);
      this.AddProperty("SnoozeDuration", typeof(Int32), 0, 1);
      this.AddProperty("SendStateAtStartup", typeof(Boolean), 0, false);
      this.AddProperty("SendStateAtActivation", typeof(Boolean), 0, false);
      this.AddProperty("Activate", typeof(Boolean), 0, false);

      _SPInEndAlarm = this.SharedProperties.AddSharedProperty(GetID, "EndAlarm", new Type[] { typeof(DataPointBooleanValue) },
        SpHandler_EndAlarm);
      _SPInSnooze = this.SharedProperties.AddSharedProperty(GetID, "Snooze", new Type[] { typeof(DataPointBooleanValue) },
        SpHandler_Snooze);
      _SPInWinter = this.SharedProperties.AddSharedProperty(GetID, "Winter", new Type[] { typeof(DataPointBooleanValue) },
        SpHandler_Winter);

      _SPOutAlarm = this.SharedProperties.AddSharedProperty(GetID, "Alarm", typeof(DataPointBooleanValue), null);

      _SPInOutAlarmClockEditor = this.SharedProperties.AddSharedProperty(GetID, "AlarmClockEditor",
        typeof(AlarmClockToEditorData), new Type[] { typeof(AlarmClockToEditorData) }, SPHandler_ClockEditor);
      _SPInOutActivate = this.SharedProperties.AddSharedProperty(GetID, "Active", typeof(DataPointBooleanValue),
        new Type[] { typeof(DataPointBooleanValue) }, SPHandler_Activate);
      _SPInOutAlarmDuration = this.SharedProperties.AddSharedProperty(GetID, "AlarmDuration", typeof(String),
        new Type[] { typeof(float), typeof(DataPointValue), typeof(int), typeof(uint) }, SPHandler_AlarmDuration);
      _SPInOutAlarmTime = this.SharedProperties.AddSharedProperty(GetID, "AlarmTime", typeof(DataPointValue),
        new Type[] { typeof(string), typeof(DataPointTimeValue), typeof(System.DateTime) }, SPHandler_AlarmTime);
      _SPInOutSnoozeDuration = this.SharedProperties.AddSharedProperty(GetID, "SnoozeDuration", typeof(DataPointValue),
        new Type[] { typeof(float), typeof(DataPointValue), typeof(int), typeof(uint) }, SPHandler_SnoozeDuration);
    }

    /// <summary>
    /// ChannelDefinitionLoad runs first so that an output list persisted in the config store
    /// replaces the default before shared properties are created. Each output then gets three: its
    /// value channel with no receive handler, plus TimeOffset and ActiveTime channels whose
    /// handlers map the SP name back to the output.
    /// </summary>
    public override void InitDynamicProperties()
    {
      base.InitDynamicProperties();

      ChannelDefinitionLoad();

      foreach (AlarmClockOutput Output in _Property_Outputs.Values)
      {
        //Add SP for Value Output
        this.SharedProperties.AddSharedProperty(GetID, Output.Name, Output.GetTypeSending(), Output.GetTypeReceiving(), null, null, false, false);
        //Add SP for TimeOffset
        String spName = Output.GetName() + "TimeOffset";
        this.SharedProperties.AddSharedProperty(GetID, spName, AlarmClockSPTypes.TimeOffsetTypeSending,
          AlarmClockSPTypes.TimeOffsetTypeReceiving, SPHandler_TimeOffsetReceived, null, false, false);

        //Add SP for ActiveTime
        String spNameActiveTime = Output.GetName() + "ActiveTime";
        this.SharedProperties.AddSharedProperty(GetID, spNameActiveTime, AlarmClockSPTypes.ActiveTimeTypeSending,
          AlarmClockSPTypes.ActiveTimeTypeReceiving, SPHandler_ActiveTimeReceived, null, false, false);
      }
    }


    /// <summary>
    /// Copies the runtime SPID of each output's value channel onto the output, because
    /// PerformOutputActivateTask and PerformOutputDeactivateTask look up the shared property by
    /// that id. Outputs whose SP is not found keep their previous SPID.
    /// </summary>
    public override void AfterLoad()
    {
      base.AfterLoad();

      //Set SPID of Outputs if known
      foreach (AlarmClockOutput Output in _Property_Outputs.Values)
      {
        SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(Output.Name);
        if (sp != null)
        {
          Output.SPID = sp.SPID;
        }
      }
    }
    #endregion

    #region Start / Stop
    /// <summary>
    /// Creates the timers and applies persisted runtime values; an exception is traced and
    /// swallowed, and the component stays turned on.
    /// </summary>
    public override void TurnOn()
    {
      base.TurnOn();
      try
      {
        InitAlarmClock();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }


    /// <summary>
    /// Runs once all components are on. The order matters: the cyclic timer starts,
    /// UpdateAlarmOutput sets the alarm state (sending it only when SendStateAtStartup is set), and
    /// then the one-shot flags are armed. With those flags armed, RecheckAppointments only records
    /// outputs that are already due instead of sending them when startup sending is off.
    /// </summary>
    public override void SendValuesAfterAllComponentsAreTurnedOn()
    {
      base.SendValuesAfterAllComponentsAreTurnedOn();

      //Daten an die Maske schicken!
      SendDataToEditor(AlarmClockEditorActionRequests.CreateAllWeeklyGroups);

      //AlarmTimer muss erst jetzt gestartet werden, da sonst TriggerStates aufgerufen wird, währen noch nicht alle SP eine Transmitter haben!
      _AlarmTimer.Start();

      UpdateAlarmOutput(_Property_SendStateAtStartup);

      //Schreibe den gesicherten Zustand auf den Bus, ansonsten diesen aus der Netzverteilung ignorieren
      _IgnoreDirectActivation_OneShot = !_Property_SendStateAtStartup;
      _IgnoreDirectDeactivation_OneShot = !_Property_SendStateAtStartup;

      RecheckAppointments();

      if (_Property_SendStateAtStartup)
      {
        // With startup sending on, outputs that are not due get their inactive value sent, so
        // every output's state on the bus matches the schedule.
        UpdateInactiveOutputs();
      }

      // Echoes the current settings so connected peers see the loaded values, including those
      // restored by RuntimeValues_Load.
      _SPInOutActivate.SendValue(_Property_AlarmClockActivated);
      _SPInOutAlarmDuration.SendValue(_Property_AlarmDuration);
      _SPInOutAlarmTime.SendValue(_Property_AlarmTime);
      _SPInOutSnoozeDuration.SendValue(_Property_SnoozeDuration);

      // Per-output offset and active time are echoed through the dynamic SPs created in
      // InitDynamicProperties; an output whose SP is missing is skipped.
      foreach (AlarmClockOutput output in _Property_Outputs.Values)
      {
        SharedProperty actSP = base.SharedProperties.GetSharedPropertyByInternalName(output.Name + "TimeOffset");
        if (actSP != null)
        {
          actSP.SendValue(output.TimeOffsetMinutes);
        }

        actSP = base.SharedProperties.GetSharedPropertyByInternalName(output.Name + "ActiveTime");
        if (actSP != null)
        {
          actSP.SendValue(output.ActiveTimeMinutes);
        }
      }
    }

    #endregion

    #region Trigger Value
    /// <summary>
    /// Callback Method if a Property is changed on Execution Time. The Component shall trigger all necessary tasks (e.g. Reinit).
    /// The Method implementation shall return only False if the Property does not exist.
    /// IMPORTANT: This method shall not changes the Value of the Property! The triggered task should change the property-value afterwards.
    /// </summary>
    /// <param name="sInternalPropertyName">Internal Name of the Property</param>
    /// <param name="value">Value to assign</param>
    /// <param name="errorMessage">Reason if Trigger failed (method retruns False)</param>
    /// <returns>True if method can handle the Property, false if not</returns>
    public override bool TriggerValue(String sInternalPropertyName, object value, ref string errorMessage)
    {
      // The base class gets the first chance; only properties it rejects reach the switch below.
      bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

      //if property could not be handled by base method...
      if (retVal == false)
      {
        switch (sInternalPropertyName)
        {
          case "Outputs":
            retVal = TriggerOutputsChanged(value, ref errorMessage);
            break;
          case "AlarmTime":
            retVal = TriggerAlarmTimeChanged(value, ref errorMessage);
            break;
          case "AlarmDuration":
            retVal = TriggerAlarmDurationChanged(value, ref errorMessage);
            break;
          case "SnoozeDuration":
            retVal = TriggerSnoozeDurationChanged(value, ref errorMessage);
            break;
          case "SendStateAtStartup":
            retVal = TriggerSendStateAtStartupChanged(value, ref errorMessage);
            break;
          case "SendStateAtActivation":
            retVal = TriggerSendStateAtActivationChanged(value, ref errorMessage);
            break;
          case "Activate":
            retVal = TriggerActivationChanged(value, ref errorMessage);
            break;
          // Unknown names return false with an error message, so false means the property does not
          // exist here.
          default:
            retVal = false;
            errorMessage = "AlarmClock - Unknown Property";
            break;
        }
      }

      return retVal;
    }

    /// <summary>
    /// Retrigger Value
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="ErrorMessage"></param>
    /// <returns></returns>
    private bool TriggerSendStateAtActivationChanged(object Value, ref string ErrorMessage)
    {
      bool RetVal = false;
      try
      {
        // Convert.ToBoolean throws for values it cannot convert; the exception is traced, its
        // message returned, and false signals failure.
        _Property_SendStateAtActivation = Convert.ToBoolean(Value);
        RetVal = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }

      return RetVal;
    }

    /// <summary>
    /// Retrigger Value
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="ErrorMessage"></param>
    /// <returns></returns>
    private bool TriggerSendStateAtStartupChanged(object Value, ref string ErrorMessage)
    {
      bool RetVal = false;
      try
      {
        // Takes effect at the next SendValuesAfterAllComponentsAreTurnedOn; nothing is re-sent
        // now.
        _Property_SendStateAtStartup = Convert.ToBoolean(Value);
        RetVal = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }

      return RetVal;
    }

    /// <summary>
    /// Retrigger Value
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="ErrorMessage"></param>
    /// <returns></returns>
    private bool TriggerActivationChanged(object Value, ref string ErrorMessage)
    {
      bool RetVal = false;
      try
      {
        // The new activation is persisted with RuntimeValues_Save so it survives a restart;
        // UpdateAlarmOutput then resends the alarm state only when SendStateAtActivation is set.
        _Property_AlarmClockActivated = Convert.ToBoolean(Value);
        RuntimeValues_Save();
        UpdateAlarmOutput(_Property_SendStateAtActivation);
        // On activation with sending enabled, outputs that the schedule considers on get their
        // active value and all others their inactive value. When deactivating, both tasks send
        // nothing because the clock is no longer activated.
        if (_Property_SendStateAtActivation)
        {
          UpdateActiveOutputs();
          UpdateInactiveOutputs();
        }

        // The editor receives ActivateSched for both activation and deactivation; the Active flag
        // in the payload carries the actual value.
        SendDataToEditor(AlarmClockEditorActionRequests.ActivateSched);
        RetVal = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }

      return RetVal;
    }

    /// <summary>
    /// Retrigger Value
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="ErrorMessage"></param>
    /// <returns></returns>
    private bool TriggerSnoozeDurationChanged(object Value, ref string ErrorMessage)
    {
      bool RetVal = false;
      try
      {
        // ConvertToNumericDotNetType normalises the accepted input types before Convert.ToInt32.
        // An out-of-range value is clamped and the clamped value is sent back on the SP so the
        // sender sees what was accepted; for example, 0 becomes 1 and 2000 becomes 1438.
        Int32 tempPropValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(Value));
        if (tempPropValue < 1)
        {
          tempPropValue = 1;
          _SPInOutSnoozeDuration.SendValue(tempPropValue);
        }
        else if (tempPropValue > 1438)
        {
          tempPropValue = 1438;
          _SPInOutSnoozeDuration.SendValue(tempPropValue);
        }

        _Property_SnoozeDuration = tempPropValue;
        RetVal = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }

      return RetVal;
    }

    /// <summary>
    /// Retrigger Value
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="ErrorMessage"></param>
    /// <returns></returns>
    private bool TriggerAlarmDurationChanged(object Value, ref string ErrorMessage)
    {
      bool RetVal = false;
      try
      {
        // Clamped to 2..1439 minutes, with the clamped value echoed; for example, 0 becomes 2 and
        // 5000 becomes 1439. UpdateAlarmOutput then re-evaluates the alarm window with the new
        // length, sending only when SendStateAtActivation is set.
        Int32 tempPropValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(Value));
        if (tempPropValue < 2)
        {
          tempPropValue = 2;
          _SPInOutAlarmDuration.SendValue(tempPropValue);
        }
        else if (tempPropValue > 1439)
        {
          tempPropValue = 1439;
          _SPInOutAlarmDuration.SendValue(tempPropValue);
        }

        _Property_AlarmDuration = tempPropValue;
        UpdateAlarmOutput(_Property_SendStateAtActivation);
        RetVal = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }

      return RetVal;
    }

    /// <summary>
    /// Retrigger Value
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="ErrorMessage"></param>
    /// <returns></returns>
    private bool TriggerAlarmTimeChanged(object Value, ref string ErrorMessage)
    {
      bool RetVal = false;
      try
      {
        //prüfen ob zeit passt?
        String tempPropValue = Value as String;
        if (tempPropValue != null && ParseTimeString((String)Value) != DateTime.MaxValue)
        {
          _Property_AlarmTime = (String)Value;
          _SPInOutAlarmTime.SendValue(_Property_AlarmTime);

          SendDataToEditor(AlarmClockEditorActionRequests.AlarmTimeChanged);

          RefreshAppointments();

          RetVal = true;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }

      return RetVal;
    }

    /// <summary>
    /// Re-evaluates the main alarm and rebuilds the output schedule. Arming both one-shot flags
    /// with the inverse of SendStateAtActivation means that, when sending is off, outputs already
    /// due are only recorded as active and due switch-offs are skipped, for this single pass only.
    /// </summary>
    private void RefreshAppointments()
    {
      UpdateAlarmOutput(_Property_SendStateAtActivation);
      _IgnoreDirectActivation_OneShot = !_Property_SendStateAtActivation;
      _IgnoreDirectDeactivation_OneShot = !_Property_SendStateAtActivation;

      RecheckAppointments();
    }

    /// <summary>
    /// Trigger Event for Outputs changed
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="ErrorMessage"></param>
    private bool TriggerOutputsChanged(object Value, ref string ErrorMessage)
    {
      // lockAdditionalOutputsList is held across the whole update, including RecheckAppointments,
      // so a timer-driven schedule pass waits until the list and its shared properties agree.
      // SetNextOutputsToActivate re-enters the same lock on this thread, which Monitor allows.
      bool retVal = true;

      lock (lockAdditionalOutputsList)
      {
        try
        {
          AlarmClockOutputList newOutputList = (AlarmClockOutputList)Value;
          // Trim receives the new list, the current list and the same TimeOffset and ActiveTime
          // handlers used in InitDynamicProperties.
          AlarmClockChannelListSharedPropertyTrimmer.Trim(GetID, null, null, SPHandler_TimeOffsetReceived, null,
                                                          SPHandler_ActiveTimeReceived, null, SharedProperties, newOutputList, _Property_Outputs,
                                                          ComponentCommunicationFacade.Singleton);

          SendDataToEditor(AlarmClockEditorActionRequests.SingleOutputChange);
          // Persists _Property_Outputs under "Outputs", the key ChannelDefinitionLoad reads at the
          // next InitDynamicProperties.
          ConfigValuesStore("Outputs", _Property_Outputs);

          RecheckAppointments();
        }
        catch (Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
          // A failure returns false without setting ErrorMessage.
          retVal = false;
        }
      }

      return retVal;
    }
    #endregion

    #region SP - Handler

    /// <summary>
    /// SP Handler for Snooze Dauer
    /// </summary>
    /// <param name="value"></param>
    private void SPHandler_SnoozeDuration(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      // Uses the same validation as the property trigger, so clamping and echoing behave
      // identically; a failure is only traced.
      try
      {
        String errorMessage = "";
        if (!TriggerSnoozeDurationChanged(value, ref errorMessage))
          SimpleTrace.Error(errorMessage);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// SP Handler for Wecker Zeit
    /// </summary>
    /// <param name="value"></param>
    private void SPHandler_AlarmTime(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      // Accepts three shapes. A string is parsed with DateTime.TryParse and stored in the current
      // culture's short time pattern ("t"). A DateTime is formatted the same way. A
      // DataPointTimeValue is formatted as 24-hour "HH:mm". An unparsable string or other type
      // leaves the time unchanged, yet the editor update and RefreshAppointments still run.
      try
      {
        if (value is String)
        {
          DateTime obsTime;
          bool retVal = DateTime.TryParse(value as String, out obsTime);
          if (retVal == true)
            _Property_AlarmTime = obsTime.ToString("t");
        }
        else if (value is DateTime)
        {
          _Property_AlarmTime = ((DateTime)value).ToString("t");
        }
        else
        {
          DataPointTimeValue dpValue = value as DataPointTimeValue;
          if (dpValue != null)
            _Property_AlarmTime = dpValue.GetTime().ToString("HH:mm");
        }

        SendDataToEditor(AlarmClockEditorActionRequests.AlarmTimeChanged);
        RefreshAppointments();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// SP Handler for Wecker anschaltdauer
    /// </summary>
    /// <param name="value"></param>
    private void SPHandler_AlarmDuration(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      // Same path as the property trigger, so the 2..1439 clamp and echo apply here too.
      try
      {
        String errorMessage = "";
        if (!TriggerAlarmDurationChanged(value, ref errorMessage))
          SimpleTrace.Error(errorMessage);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// SP Handler for Wecker on
    /// </summary>
    /// <param name="value"></param>
    private void SPHandler_Activate(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      // Routes through TriggerActivationChanged, so activation from the bus is persisted and
      // reported to the editor just like a property change.
      try
      {
        string errorMessage = "";
        if (!TriggerActivationChanged(value, ref errorMessage))
          SimpleTrace.Error(errorMessage);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// SP Handler for Wecker- Maske
    /// </summary>
    /// <param name="value"></param>
    private void SPHandler_ClockEditor(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {
        string errorMessage = string.Empty;

        // Values that are not AlarmClockToEditorData are ignored, and errors reported by the
        // triggers are not traced here.
        AlarmClockToEditorData request = value as AlarmClockToEditorData;
        if (request != null)
        {
          switch (request.Actions)
          {
            case AlarmClockEditorActionRequests.AlarmTimeChanged:
              //Uhrzeit hat sich geändert
              TriggerAlarmTimeChanged(request.AlarmTime, ref errorMessage);
              // Runtime values are saved after the trigger so the new time survives a restart. If
              // the trigger rejected the time, the previous one is saved and the schedule is
              // refreshed with it.
              RuntimeValues_Save();
              RefreshAppointments();
              break;
            case AlarmClockEditorActionRequests.ActivateSched:
              TriggerActivationChanged(true, ref errorMessage);
              break;
            case AlarmClockEditorActionRequests.DeactivateSched:
              TriggerActivationChanged(false, ref errorMessage);
              break;
            case AlarmClockEditorActionRequests.EndAlarm:
              EndAlarm();
              break;
            case AlarmClockEditorActionRequests.SnoozeAlarm:
              // Snooze uses the request's timestamp, the same as the Snooze input.
              SnoozeAlarm(timestamp);
              break;
            case AlarmClockEditorActionRequests.SingleOutputChange:
              TriggerOutputsChanged(request.OutputList, ref errorMessage);
              break;
            case AlarmClockEditorActionRequests.CreateAllWeeklyGroups:
              RefreshAppointments();
              break;
            default:
              break;
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }


    /// <summary>
    /// SP Handler for Winter Mode
    /// </summary>
    /// <param name="value"></param>
    private void SpHandler_Winter(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {
        // Winter mode changes which outputs are eligible, so the schedule is rebuilt. The mode
        // reaches runtime storage only when RuntimeValues_Save next runs.
        _WinterMode = Convert.ToBoolean(value);

        RecheckAppointments();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// SP Handler for Snooze Button
    /// </summary>
    /// <param name="value"></param>
    private void SpHandler_Snooze(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {
        // Only true triggers the snooze; false is ignored, so a button that sends true then false
        // snoozes once.
        bool triggerSnooze = Convert.ToBoolean(value);
        if (triggerSnooze)
        {
          SnoozeAlarm(timestamp);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// SP Handler for Alarm Stop Button
    /// </summary>
    /// <param name="value"></param>
    private void SpHandler_EndAlarm(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {
        // As with snooze, only true ends the alarm.
        bool triggerEndAlarm = Convert.ToBoolean(value);
        if (triggerEndAlarm)
        {
          EndAlarm();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void SPHandler_TimeOffsetReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {
        // The SP name with "TimeOffset" removed is the output's key in _Property_Outputs, and the
        // converted integer is stored as TimeOffsetMinutes. An unknown key is ignored, but the
        // schedule is still rebuilt.
        Int32 timeOffsetMs = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
        String internalName = "";
        lock (lockAdditionalOutputsList)
        {
          internalName = sharedProperty.Name.Replace("TimeOffset", "");
          if (_Property_Outputs.Contains(internalName))
          {
            _Property_Outputs[internalName].TimeOffsetMinutes = timeOffsetMs;
          }
        }

        RecheckAppointments();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }


    private void SPHandler_ActiveTimeReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {
        // Same key mapping for ActiveTime. An ActiveTimeMinutes of 0 or less keeps the output out
        // of every switch-off decision in SetNextOutputsToDectivate.
        Int32 activeTimeMs = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
        String internalName = "";
        lock (lockAdditionalOutputsList)
        {
          internalName = sharedProperty.Name.Replace("ActiveTime", "");
          if (_Property_Outputs.Contains(internalName))
          {
            _Property_Outputs[internalName].ActiveTimeMinutes = activeTimeMs;
          }
        }

        RecheckAppointments();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }
    #endregion

    #region Helper
    /// <summary>
    /// Send action (request) with all necessary values to clock editor
    /// </summary>
    private void SendDataToEditor(AlarmClockEditorActionRequests action)
    {
      // Every request carries a full snapshot (time, activation, outputs, alarm state), so the
      // editor can act on any action with current values.
      _SPInOutAlarmClockEditor.SendValue(new AlarmClockToEditorData()
      {
        AlarmTime = _Property_AlarmTime,
        Active = _Property_AlarmClockActivated,
        OutputList = _Property_Outputs,
        Actions = action,
        AlarmState = _AlarmState
      });
    }

    /// <summary>
    /// Method for AlarmClock Initalization, sreds Outputs and Config
    /// </summary>
    public void InitAlarmClock()
    {
      // Persisted runtime values are applied before the timers exist. The alarm timer ticks every
      // second because System.Timers.Timer repeats by default, but it is only started in
      // SendValuesAfterAllComponentsAreTurnedOn. The two output timers receive their intervals
      // from the schedule passes.
      RuntimeValues_Load();

      _AlarmTimer = new System.Timers.Timer();
      _AlarmTimer.Elapsed += TimerElapsed_CyclicAlarmCheck;
      _AlarmTimer.Interval = 1000;

      _AdditionalOutputActivateTimer = new System.Timers.Timer();
      _AdditionalOutputActivateTimer.Elapsed += TimerElapsed_OutputActivate;

      _AdditionalOutputDeactivateTimer = new System.Timers.Timer();
      _AdditionalOutputDeactivateTimer.Elapsed += TimerElapsed_OutputDeactivate;
    }

    /// <summary>
    /// Switch on Additional Outputs which are set to ON
    /// </summary>
    private void UpdateActiveOutputs()
    {
      // PerformOutputActivateTask re-enters lockActiveList on this thread and adds nothing,
      // because each output is already listed, so the enumeration stays valid. The net effect is
      // to resend the active value of every output considered on.
      lock (lockActiveList)
      {
        foreach (AlarmClockOutput output in _ActiveOutputs)
        {
          PerformOutputActivateTask(output);
        }
      }
    }

    /// <summary>
    /// Switch off Additional Outputs which shall not be switched on after the current state of the alarm clock
    /// </summary>
    private void UpdateInactiveOutputs()
    {
      // Outputs not in _ActiveOutputs get their inactive value; since they are not listed, the
      // removal inside PerformOutputDeactivateTask changes nothing.
      foreach (AlarmClockOutput output in _Property_Outputs.Values)
      {
        if (!_ActiveOutputs.Contains(output))
        {
          PerformOutputDeactivateTask(output);
        }
      }
    }

    /// <summary>
    /// Set "alarm" output of alarm clock to ON/OFF based on the current state of the alarm clock
    /// If method is called with updateSharedProperties = true, the SPs are also updated
    /// </summary>
    /// <param name="updateSharedProperties">If true, the method updates the SP, otherwise the method does nothing but setting the internal state</param>
    private void UpdateAlarmOutput(bool updateSharedProperties)
    {
      // Without sending, the state is only promoted to Running when the window is open and is
      // never moved back to Init here; the cyclic check handles that. With sending, the state, the
      // Alarm SP and the editor are all aligned with the window, regardless of activation.
      if (!updateSharedProperties)
      {
        if (IsCurrentlyRunning())
        {
          _State = AlarmClockState.Running;
        }
      }
      else
      {
        if (IsCurrentlyRunning())
        {
          _State = AlarmClockState.Running;
          _SPOutAlarm.SendValue(true);
          _AlarmState = true;
          SendDataToEditor(AlarmClockEditorActionRequests.AlarmActiveChanged);
        }
        else
        {
          _State = AlarmClockState.Init;
          _SPOutAlarm.SendValue(false);
          _AlarmState = false;
          SendDataToEditor(AlarmClockEditorActionRequests.AlarmActiveChanged);
        }
      }
    }
    /// <summary>
    /// Determine the next output which shall be switched on, start the timer for the next alarm event and switch on all outputs if necessary
    /// </summary>
    private void SetNextOutputsToActivate()
    {
      // actAlarmStart is the next alarm start after now (DateTime.MaxValue when AlarmTime does not
      // parse); each output derives its running state and next start from it.
      DateTime nextStart = DateTime.MaxValue;
      DateTime actItemNextStart = new DateTime();
      List<AlarmClockOutput> nextStartItems = new List<AlarmClockOutput>();
      List<AlarmClockOutput> additionalOutputsToActivate = new List<AlarmClockOutput>();
      DateTime actAlarmStart = GetNextAlarmStart();

      lock (lockAdditionalOutputsList)
      {
        foreach (AlarmClockOutput item in _Property_Outputs.Values)
        {
          // Outputs not enabled for the current season are neither started nor scheduled.
          if ((_WinterMode && item.ActiveInWinter) || (!_WinterMode && item.ActiveInSummer))
          {
            // An output that is due now but not yet active is collected and switched on after the
            // lock is released.
            if (item.IsCurrentlyRunning(actAlarmStart) && !_ActiveOutputs.Contains(item))
            {
              additionalOutputsToActivate.Add(item);
            }

            actItemNextStart = item.GetNextStart(actAlarmStart);

            // Keeps the earliest next start, and outputs with exactly that start are grouped so
            // one timer tick switches all of them. For example, starts at 05:50, 05:45 and 05:45
            // leave only the two 05:45 outputs queued.
            if ((nextStartItems.Count == 0) || (actItemNextStart < nextStart))
            {
              nextStartItems.Clear();
              nextStartItems.Add(item);
              nextStart = actItemNextStart;
            }
            else if (actItemNextStart == nextStart)
            {
              nextStartItems.Add(item);
            }
          }
        }
      }

      if (nextStartItems.Count > 0)
      {
        //start timer
        lock (lockActivateList)
        {
          _NextOutputsToActivate.Clear();
          _NextOutputsToActivate.AddRange(nextStartItems);
        }

        // Milliseconds until the earliest start; a start that is now or already past yields 100
        // ms, because a timer interval must be positive. For example, a start 90 s ahead gives
        // 90000.
        Double span = (nextStart - DateTime.Now).Ticks / TimeSpan.TicksPerMillisecond;
        if (span <= 0)
          span = 100;

        _AdditionalOutputActivateTimer.Interval = span;
        _AdditionalOutputActivateTimer.Start();
      }

      //immediately start all outputs, which needs to run_
      bool ignoreDiectEvent = IgnoreDirectActivation_OneShot;
      foreach (AlarmClockOutput output in additionalOutputsToActivate)
      {
        if (!ignoreDiectEvent)
        {
          PerformOutputActivateTask(output);
        }
        else
        {
          lock (lockActiveList)
          {
            if (!_ActiveOutputs.Contains(output))
              _ActiveOutputs.Add(output);
          }
        }
      }
    }

    /// <summary>
    /// Determine the next output which shall be switched off, start the timer for the next alarm event and switch off all outputs if necessary
    /// </summary>
    private void SetNextOutputsToDectivate()
    {
      DateTime nextEnd = DateTime.MaxValue;
      DateTime actItemNextEnd = new DateTime();
      List<AlarmClockOutput> nextEndItems = new List<AlarmClockOutput>();
      List<AlarmClockOutput> additionalOutputsToDeactivate = new List<AlarmClockOutput>();
      // Works from _ActiveOutputs only, so an output must have been recorded as active before a
      // switch-off can be scheduled for it.
      DateTime actAlarmStart = GetNextAlarmStart();

      lock (lockActiveList)
      {
        foreach (AlarmClockOutput item in _ActiveOutputs)
        {
          if ((_WinterMode && item.ActiveInWinter) || (!_WinterMode && item.ActiveInSummer))
          {
            actItemNextEnd = item.GetNextEnd(actAlarmStart);
            // Outputs with an ActiveTimeMinutes of 0 or less are never collected or scheduled here
            // and remain in _ActiveOutputs.
            if (!item.IsCurrentlyRunning(actAlarmStart) && _ActiveOutputs.Contains(item) && item.ActiveTimeMinutes > 0)
            {
              additionalOutputsToDeactivate.Add(item);
            }

            // Same earliest-with-ties selection as for starts, limited to outputs with a positive
            // active time.
            if ((nextEndItems.Count == 0) || (actItemNextEnd < nextEnd))
            {
              if (item.ActiveTimeMinutes > 0)
              {
                nextEndItems.Clear();
                nextEndItems.Add(item);
                nextEnd = actItemNextEnd;
              }
            }
            else if (actItemNextEnd == nextEnd && item.ActiveTimeMinutes > 0)
            {
              nextEndItems.Add(item);
            }
          }
          else if (_ActiveOutputs.Contains(item) && item.ActiveTimeMinutes > 0)
          {
            additionalOutputsToDeactivate.Add(item);
          }
        }
      }

      if (nextEndItems.Count > 0)
      {
        //start timer
        lock (lockDeactivateList)
        {
          _NextOutputsToDeactivate.Clear();
          _NextOutputsToDeactivate.AddRange(nextEndItems);
        }

        // Same interval rule as for activation, with 100 ms as the floor.
        Double span = (nextEnd - DateTime.Now).Ticks / TimeSpan.TicksPerMillisecond;
        if (span <= 0)
          span = 100;

        _AdditionalOutputDeactivateTimer.Interval = span;
        _AdditionalOutputDeactivateTimer.Start();
      }

      // When the read-once flag is set, collected outputs are neither sent their inactive value
      // nor removed from _ActiveOutputs. Switch-off happens outside the enumeration of
      // _ActiveOutputs because PerformOutputDeactivateTask removes entries from it.
      bool ignoreDirectOff = IgnoreDirectDeactivation_OneShot;
      if (!ignoreDirectOff)
        foreach (AlarmClockOutput output in additionalOutputsToDeactivate)
        {
          PerformOutputDeactivateTask(output);
        }
    }

    /// <summary>
    /// Parse time string in to DateTime, returns DateTime.MaxValue in case of error
    /// </summary>
    /// <param name="dateTimeString"></param>
    /// <returns></returns>
    private DateTime ParseTimeString(string dateTimeString)
    {
      DateTime retVal = DateTime.MaxValue;

      try
      {
        // DateTime.Parse follows the current culture and fills in today's date for a bare time. A
        // null or unparsable string throws, which this method turns into DateTime.MaxValue;
        // callers treat that value as invalid.
        retVal = DateTime.Parse(dateTimeString);
      }
      catch
      {
        SimpleTrace.Error("AlarmClock: Error parsing time string");
      }

      return retVal;
    }

    /// <summary>
    /// Create a DevExpress Appointment including reccurence info based on the current settings
    /// </summary>
    /// <returns></returns>
    private Appointment GetAlarmAppointment()
    {
      Appointment retVal = null;

      DateTime alarmTimeOfDay = ParseTimeString(_Property_AlarmTime);
      if (alarmTimeOfDay != DateTime.MaxValue)
      {
        DateTime actDate = DateTime.Now;
        // Builds today's occurrence at the configured hour and minute, with seconds dropped,
        // lasting AlarmDuration minutes; for example, "06:00" with 2 gives 06:00 to 06:02. The
        // appointment is then made a daily pattern with no end date.
        DateTime start = new DateTime(actDate.Year, actDate.Month, actDate.Day, alarmTimeOfDay.Hour, alarmTimeOfDay.Minute, 0);
        DateTime end = start.AddMinutes(_Property_AlarmDuration);

        retVal = StaticAppointmentFactory.CreateAppointment(AppointmentType.Pattern, start, end);

        retVal.RecurrenceInfo.Type = RecurrenceType.Daily;
        retVal.RecurrenceInfo.Start = retVal.Start;
        retVal.RecurrenceInfo.Periodicity = 1;
        retVal.RecurrenceInfo.Range = RecurrenceRange.NoEndDate;
      }

      return retVal;
    }

    /// <summary>
    /// Return the Start of the next alarm cycle, based on recurring appointments defined in GetAlarmAppointment
    /// </summary>
    /// <returns></returns>
    public DateTime GetNextAlarmStart()
    {
      DateTime retVal = DateTime.MaxValue;

      Appointment app = GetAlarmAppointment();
      if (app != null)
      {
        OccurrenceCalculator calc = OccurrenceCalculator.CreateInstance(app.RecurrenceInfo);
        // Start of the first occurrence after now; while a window is open, this is already the
        // next day's start.
        retVal = calc.FindNextOccurrenceTimeAfter(DateTime.Now, app);
      }

      return retVal;
    }

    /// <summary>
    /// Return the end of the next alarm cycle, based on recurring appointments defined in GetAlarmAppointment
    /// </summary>
    /// <returns></returns>
    public DateTime GetNextAlarmEnd()
    {
      DateTime retVal = DateTime.MaxValue;

      Appointment app = GetAlarmAppointment();
      if (app != null)
      {
        int firstOccurrenceIndex;

        OccurrenceCalculator calc = OccurrenceCalculator.CreateInstance(app.RecurrenceInfo);
        // Index of the first occurrence in the interval from now onward; its end belongs to the
        // window that is open now or, if none is open, to the next one. An index of -1 leaves
        // DateTime.MaxValue.
        firstOccurrenceIndex = calc.FindFirstOccurrenceIndex(new TimeInterval(DateTime.Now, DateTime.MaxValue), app);
        if (firstOccurrenceIndex != -1)
        {
          Appointment currentAppointmentOccurrence = app.GetOccurrence(firstOccurrenceIndex);
          retVal = currentAppointmentOccurrence.End;
        }
      }

      return retVal;
    }

    /// <summary>
    /// Check if alarm cycle is currently in an on phase
    /// </summary>
    /// <returns></returns>
    public bool IsCurrentlyRunning()
    {
      // The window is open when that end comes before the next start. With an alarm at 06:00 for 2
      // minutes: at 06:01 the next start is tomorrow 06:00 and the end is today 06:02, so true; at
      // 07:00 both refer to tomorrow (start 06:00, end 06:02), so false. An invalid AlarmTime
      // makes both MaxValue, so false.
      DateTime alarmStart = new DateTime();
      DateTime alarmEnd = new DateTime();
      alarmStart = GetNextAlarmStart();
      alarmEnd = GetNextAlarmEnd();

      return (alarmEnd < alarmStart);
    }

    /// <summary>
    /// Stop the current active alarm cycle (if any) and switch alarm outputs to OFF
    /// </summary>
    private void EndAlarm()
    {
      // The Alarm output is switched off only if the alarm is running and activated, but the state
      // always becomes Off. Off blocks a restart until the cyclic check sees the window closed;
      // for example, ending at 06:01 of a 06:00 to 06:02 window keeps the alarm off until
      // tomorrow.
      if ((_State == AlarmClockState.Running) && (_Property_AlarmClockActivated))
      {
        _SPOutAlarm.SendValue(false);
        _AlarmState = false;
        SendDataToEditor(AlarmClockEditorActionRequests.AlarmActiveChanged);
      }

      _State = AlarmClockState.Off;
    }

    /// <summary>
    /// Snooze the current active alarm cycle (if any) and switch alarm outputs to OFF
    /// </summary>
    private void SnoozeAlarm(DateTime timestamp)
    {
      // Snoozing is only possible from Running. The given timestamp, not the current time, starts
      // the snooze period that the cyclic timer checks.
      if (_State == AlarmClockState.Running && _Property_SnoozeDuration > 0)
      {
        if (_Property_AlarmClockActivated)
        {
          _SPOutAlarm.SendValue(false);
          _AlarmState = false;
          SendDataToEditor(AlarmClockEditorActionRequests.AlarmActiveChanged);
        }

        _State = AlarmClockState.Snoozing;
        _SnoozeTimeStamp = timestamp;
      }
    }

    /// <summary>
    /// Execute the switch ON for an output
    /// </summary>
    /// <param name="output">Output to switch on</param>
    private void PerformOutputActivateTask(AlarmClockOutput output)
    {
      // The value is sent only while the clock is activated, but the output is recorded as active
      // either way, so a later activation can resend it through UpdateActiveOutputs.
      if (_Property_AlarmClockActivated)
      {
        SharedProperties.GetSharedProperty(output.GetSPID()).SendValue(output.ValueActive);
      }

      lock (lockActiveList)
      {
        if (!_ActiveOutputs.Contains(output))
        {
          _ActiveOutputs.Add(output);
        }
      }
    }

    /// <summary>
    /// Execute the switch OFF for an output
    /// </summary>
    /// <param name="output">Output to switch off</param>
    private void PerformOutputDeactivateTask(AlarmClockOutput output)
    {
      // Sends the inactive value only when activated, and removes the output from the active list
      // either way.
      if (_Property_AlarmClockActivated)
      {
        SharedProperties.GetSharedProperty(output.GetSPID()).SendValue(output.ValueNotActive);
      }

      lock (lockActiveList)
      {
        if (_ActiveOutputs.Contains(output))
        {
          _ActiveOutputs.Remove(output);
        }
      }
    }

    #endregion

    #region Background Tasks

    /// <summary>
    /// Timer Task for cyclical Event Check
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TimerElapsed_CyclicAlarmCheck(object sender, ElapsedEventArgs e)
    {
      try
      {
        // Runs every second. Init moves to Running once the window opens. Snoozing returns to
        // Running after more than SnoozeDuration minutes if the window is still open, or to Init
        // if it has closed. Running returns to Init when the window closes, and Off waits for the
        // window to close. State changes happen even while the clock is deactivated; only the
        // output sends and editor updates depend on activation.
        switch (_State)
        {
          case AlarmClockState.Init:
            if (IsCurrentlyRunning() && _Property_AlarmDuration > 0)
            {
              _State = AlarmClockState.Running;
              if (_Property_AlarmClockActivated)
              {
                _SPOutAlarm.SendValue(true);
                _AlarmState = true;
                SendDataToEditor(AlarmClockEditorActionRequests.AlarmActiveChanged);
              }
            }
            break;
          case AlarmClockState.Snoozing:
            if (IsCurrentlyRunning())
            {
              TimeSpan diffTime = DateTime.Now - _SnoozeTimeStamp;
              // For example, a snooze at 06:00:30 with SnoozeDuration 1 resumes at the first tick
              // after 06:01:30, provided the window is still open.
              if (diffTime.TotalMinutes > _Property_SnoozeDuration)
              {
                _State = AlarmClockState.Running;
                if (_Property_AlarmClockActivated)
                {
                  _SPOutAlarm.SendValue(true);
                  _AlarmState = true;
                  SendDataToEditor(AlarmClockEditorActionRequests.AlarmActiveChanged);
                }
              }
            }
            else
            {
              _State = AlarmClockState.Init;
              if (_Property_AlarmClockActivated)
              {
                _SPOutAlarm.SendValue(false);
                _AlarmState = false;
                SendDataToEditor(AlarmClockEditorActionRequests.AlarmActiveChanged);
              }
            }
            break;
          case AlarmClockState.Running:
            if (!IsCurrentlyRunning())
            {
              _State = AlarmClockState.Init;
              if (_Property_AlarmClockActivated)
              {
                _SPOutAlarm.SendValue(false);
                _AlarmState = false;
                SendDataToEditor(AlarmClockEditorActionRequests.AlarmActiveChanged);
              }
            }
            break;
          case AlarmClockState.Off:
            if (!IsCurrentlyRunning())
            {
              _State = AlarmClockState.Init;
            }
            break;
        }
      }
      catch (System.Threading.ThreadAbortException)
      {
        // ResetAbort cancels the abort request for this thread, so the ThreadAbortException is not
        // rethrown at the end of the catch block.
        System.Threading.Thread.ResetAbort();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Timer Task for Cyclical Output Activation Check
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TimerElapsed_OutputActivate(object sender, ElapsedEventArgs e)
    {
      try
      {
        // Stopping first makes the repeating timer act as a one-shot; SetNextOutputsToActivate
        // restarts it with a new interval if anything remains to schedule.
        _AdditionalOutputActivateTimer.Stop();

        // switch on outputs which needs to run
        lock (lockActivateList)
        {
          if (_NextOutputsToActivate.Count > 0)
          {
            foreach (AlarmClockOutput output in _NextOutputsToActivate)
            {
              PerformOutputActivateTask(output);
            }
          }
        }

        // Both passes run: newly started outputs need their switch-off scheduled, and the next
        // start must be armed.
        SetNextOutputsToActivate();
        SetNextOutputsToDectivate();
      }
      catch (System.Threading.ThreadAbortException)
      {
        System.Threading.Thread.ResetAbort();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Timer Task for Cyclical Output Deactivation Check
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TimerElapsed_OutputDeactivate(object sender, ElapsedEventArgs e)
    {
      try
      {
        // Only the switch-off schedule is rebuilt here; the activation timer keeps its pending
        // interval.
        _AdditionalOutputDeactivateTimer.Stop();

        lock (lockDeactivateList)
        {
          if (_NextOutputsToDeactivate.Count > 0)
          {
            foreach (AlarmClockOutput output in _NextOutputsToDeactivate)
            {
              PerformOutputDeactivateTask(output);
            }
          }
        }

        SetNextOutputsToDectivate();
      }
      catch (System.Threading.ThreadAbortException)
      {
        System.Threading.Thread.ResetAbort();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }
    #endregion

    #region Runtime Data Load/Save
    /// <summary>
    /// Load Values (WinterMode, Activated, AlarmTimeSetting) from RuntimeData and apply value
    /// </summary>
    private void RuntimeValues_Load()
    {
      try
      {
        // Each stored runtime value overrides the configured one; a missing entry keeps the
        // configured value. Any conversion failure, such as a non-string AlarmTimeSetting, is
        // traced and skips the values after it.
        object loadedValue = GetRTValue("WinterMode");
        if (loadedValue != null)
        {
          _WinterMode = Convert.ToBoolean(loadedValue);
        }

        loadedValue = GetRTValue("Activated");
        if (loadedValue != null)
        {
          _Property_AlarmClockActivated = Convert.ToBoolean(loadedValue);
        }

        loadedValue = GetRTValue("AlarmTimeSetting");
        if (loadedValue != null)
        {
          _Property_AlarmTime = (string)loadedValue;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Store Values (WinterMode, Activated, AlarmTimeSetting)
    /// </summary>
    private void RuntimeValues_Save()
    {
      // Winter mode is written only together with the other two values, when activation or the
      // editor time changes.
      SetRTValue("WinterMode", _WinterMode);
      SetRTValue("Activated", _Property_AlarmClockActivated);
      SetRTValue("AlarmTimeSetting", _Property_AlarmTime);
    }

    /// <summary>
    /// Stop timer and call methods to set next on/off actions
    /// </summary>
    private void RecheckAppointments()
    {
      // Stopping both timers first discards any tick computed from the old settings. Activation is
      // computed before deactivation, because the deactivation pass works from _ActiveOutputs,
      // which the activation pass may have just extended.
      _AdditionalOutputActivateTimer.Stop();
      _AdditionalOutputDeactivateTimer.Stop();

      SetNextOutputsToActivate();
      SetNextOutputsToDectivate();
    }
    #endregion

    #region IDataConfigAccess Member
    /// <summary>
    /// Connect Component to Config Store
    /// </summary>
    /// <param name="CDbAM"></param>
    public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
    {
      _RTConfigValues = CDbAM;
    }

    /// <summary>
    /// Disconnect Component to Config Store
    /// </summary>
    public void DisconnectFromRTConfigDataStore()
    {
      _RTConfigValues = null;
    }

    /// <summary>
    /// Load Value by Name, Value will automatically be converted to the correct format
    /// </summary>
    /// <param name="sName">Name of Value</param>
    /// <returns></returns>
    public object ConfigValuesLoad(string sName)
    {
      // Called by ChannelDefinitionLoad during InitDynamicProperties, so the store must be
      // connected by then.
      return _RTConfigValues.GetValue(AutoIncrementID, sName);
    }

    /// <summary>
    /// Store Value by Name
    /// </summary>
    /// <param name="sName">Name of Value</param>
    /// <param name="Value">Value to store</param>
    /// <returns></returns>
    public void ConfigValuesStore(string sName, object Value)
    {
      if (_RTConfigValues != null)
      {
        _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
      }
    }

    public ConfigDbAccessManager GetConfigManager()
    {
      return _RTConfigValues;
    }

    #endregion

    #region Channels
    /// <summary>
    /// Lists the single runtime-config property name this component exposes.
    /// </summary>
    public StringList GetPropertyNames()
    {
      StringList retVal = new StringList();
      retVal.Add("Channels");

      return retVal;
    }

    private void ChannelDefinitionLoad()
    {
      // Only an AlarmClockOutputList replaces the outputs; null or any other stored type keeps the
      // current value.
      object obsOutputs = ConfigValuesLoad("Outputs");
      if (obsOutputs is AlarmClockOutputList)
      {
        _Property_Outputs = (AlarmClockOutputList)obsOutputs;
      }
    }


    /// <summary>
    /// Add Additional Information of the properties
    /// </summary>
    public override void GetAdditionalInfo(String spName, SharedPropertyInfo spinf)
    {
      base.GetAdditionalInfo(spName, spinf);

      // For display, a dynamic SP name has its technical suffix replaced by translated text.
      // ActiveTime is checked before TimeOffset, so at most one suffix is replaced, and any other
      // name is shown unchanged.
      String fixSPName = spName;
      if (fixSPName.Contains("ActiveTime"))
        fixSPName = spName.Replace("ActiveTime", TranslateDynSpName(spName, "AlarmClockComponent.ActiveTimeSuffix"));
      else if (fixSPName.Contains("TimeOffset"))
        fixSPName = fixSPName.Replace("TimeOffset", TranslateDynSpName(spName, "AlarmClockComponent.TimeOffsetSuffix"));

      spinf.DisplayName = fixSPName;
    }

    private string TranslateDynSpName(string SPName, string ResKey)
    {
      // The initial value is overwritten, so the result is the resource text for ResKey and SPName
      // is not used.
      string rv = SPName;

      // nun dynamische Übersetzung aus dem Resource-Keys
      rv = PDRes.GetString(ResKey);

      return rv;
    }

    #endregion

    #region Component Life Cycle
    /// <summary>
    /// Dispose component out-of-scope
    /// </summary>
    public override void Dispose()
    {
      // Handlers are unsubscribed before each timer is stopped and disposed, so later elapsed
      // events no longer reach them. The lists are then set to null, so nothing that touches them
      // may run after Dispose.
      base.Dispose();

      if (_AlarmTimer != null)
      {
        _AlarmTimer.Elapsed -= TimerElapsed_CyclicAlarmCheck;
        _AlarmTimer.Stop();
        _AlarmTimer.Dispose();
      }

      if (_AdditionalOutputActivateTimer != null)
      {
        _AdditionalOutputActivateTimer.Elapsed -= TimerElapsed_OutputActivate;
        _AdditionalOutputActivateTimer.Stop();
        _AdditionalOutputActivateTimer.Dispose();
      }

      if (_AdditionalOutputDeactivateTimer != null)
      {
        _AdditionalOutputDeactivateTimer.Elapsed -= TimerElapsed_OutputDeactivate;
        _AdditionalOutputDeactivateTimer.Stop();
        _AdditionalOutputDeactivateTimer.Dispose();
      }

      _ActiveOutputs = null;
      _NextOutputsToActivate = null;
      _NextOutputsToDeactivate = null;

    }
    #endregion

  }
}
