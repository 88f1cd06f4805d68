/*
 * Accumulates operating hours for two or three switchable groups and decides which groups to
 * switch on, so that run time is spread evenly across them. A one-second timer starts on a
 * separate task once all components are on. On each tick it adds the elapsed time to every group's
 * on-time or off-time, depending on that group's active flag, and raises a maintenance signal when
 * a group's on-time reaches the configured hours. It also publishes the totals every
 * TimeOnOffUpdateInterval ticks and saves them as runtime values every 60 ticks. Boolean
 * shared-property inputs request all groups on, all groups off, or a number of running groups, and
 * SetGroupOutputs turns these requests into switch outputs. Group C's shared properties exist only
 * while NoOfGroups is 3 and are added or removed when that property changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Props;
using Sydefen.Definitions;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.DataPoint;
using System.Timers;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.OperatingHoursMediator
{
    /// <summary>
    /// The timer thread writes the time totals and reads the active flags, while the
    /// shared-property handlers write the input and active flags and read the totals. Both paths
    /// use the same fields without locking.
    /// </summary>
    public class OperatingHoursMediatorComponent : SydefenComponent
    {
        #region private data

        /// <summary>
        /// Tick count at the previous timer tick; the difference to the current
        /// Environment.TickCount is the time credited to the groups.
        /// </summary>
        private int _LastTickCount = Environment.TickCount;

        /// <summary>
        /// Number of one-second ticks between saves of the runtime values. It is also the default
        /// for TimeOnOffUpdateInterval, so by default the totals are both published and saved once
        /// a minute.
        /// </summary>
        private const int _SaveIntervall = 60;
        /// <summary>
        /// Ticks since the last save; reset to zero when it reaches _SaveIntervall.
        /// </summary>
        private int _SaveCount;
        /// <summary>
        /// Ticks since the totals were last published; compared for equality with
        /// TimeOnOffUpdateInterval on every tick.
        /// </summary>
        private int _UpdateCount;

        /// <summary>
        /// Created in InitOperatingHoursMediator and torn down in Dispose; null until all
        /// components have been turned on.
        /// </summary>
        private System.Timers.Timer _UpdateTimer;

        /// <summary>
        /// Accumulated time each group has been switched on. These totals drive both the
        /// maintenance check and the choice of which group to start or stop.
        /// </summary>
        private TimeSpan _OnTimeGroupA = new TimeSpan(0);
        private TimeSpan _OnTimeGroupB = new TimeSpan(0);
        private TimeSpan _OnTimeGroupC = new TimeSpan(0);

        /// <summary>
        /// Accumulated switched-off time. Group C collects off-time even when only two groups are
        /// configured, because its active flag stays false.
        /// </summary>
        private TimeSpan _OffTimeGroupA = new TimeSpan(0);
        private TimeSpan _OffTimeGroupB = new TimeSpan(0);
        private TimeSpan _OffTimeGroupC = new TimeSpan(0);

        /// <summary>
        /// Current switch state of each group as last set through SetGroup; the timer reads these
        /// to decide which total receives the elapsed time.
        /// </summary>
        private bool _ActiveFlagGroupA;
        private bool _ActiveFlagGroupB;
        private bool _ActiveFlagGroupC;

        /// <summary>
        /// Last maintenance state handled per group, so that CheckMainanenceInterval sends only
        /// when a state changes.
        /// </summary>
        private bool _MaintanenceSignalActiveFlagGroupA;
        private bool _MaintanenceSignalActiveFlagGroupB;
        private bool _MaintanenceSignalActiveFlagGroupC;

        /// <summary>
        /// Latest values of the per-group enable inputs. They are counted, not mapped to groups:
        /// each true input asks for one more running group, whichever group that turns out to be.
        /// </summary>
        private bool _InputValueEnableGroup1;
        private bool _InputValueEnableGroup2;
        private bool _InputValueEnableGroup3;
        /// <summary>
        /// Latest all-on and all-off requests after optional inversion; all-on takes precedence
        /// over all-off in SetGroupOutputs.
        /// </summary>
        private bool _InputValueEnableAllGroups;
        private bool _InputValueDisableAllGroups;

        #endregion

        #region Properties
        /// <summary>
        /// Number of groups managed, 2 by default; a value of 3 adds group C's shared properties.
        /// Any other value is stored, but ActivateAdditionalGroup and DeactivateAdditionalGroup
        /// then do nothing.
        /// </summary>
        public int _Property_NoOfGroups
        {
            get
            {
                return (int)GetValue("NoOfGroups");
            }
            set
            {
                SetValue("NoOfGroups", value);
            }
        }
        /// <summary>
        /// On-time in hours at which a group's maintenance signal becomes true; it is compared with
        /// TimeSpan.TotalHours.
        /// </summary>
        public int _Property_MaintenanceInterval
        {
            get
            {
                return (int)GetValue("MaintenanceInterval");
            }
            set
            {
                SetValue("MaintenanceInterval", value);
            }
        }
        /// <summary>
        /// Number of timer ticks, roughly seconds, between publications of the on and off totals.
        /// </summary>
        public int _Property_TimeOnOffUpdateInterval
        {
            get
            {
                return (int)GetValue("TimeOnOffUpdateInterval");
            }
            set
            {
                SetValue("TimeOnOffUpdateInterval", value);
            }
        }
        /// <summary>
        /// When true, the all-on input is negated before use, so a received false requests all
        /// groups on.
        /// </summary>
        public bool _Property_InvertAllOn
        {
            get
            {
                return (bool)GetValue("InvertAllOn");
            }
            set
            {
                SetValue("InvertAllOn", value);
            }
        }
        /// <summary>
        /// When true, the all-off input is negated before use, so a received false requests all
        /// groups off.
        /// </summary>
        public bool _Property_InvertAllOff
        {
            get
            {
                return (bool)GetValue("InvertAllOff");
            }
            set
            {
                SetValue("InvertAllOff", value);
            }
        }
        #endregion

        #region SharedProperties

        #region Out


        /// <summary>
        /// Groups A and B are registered in InitStaticProperties. Group C's properties are
        /// registered in InitDynamicProperties or when NoOfGroups changes to 3, so the C fields can
        /// be null.
        /// </summary>
        public SharedProperty _SPOutMainenanceIntervallReachedGroupA;
        public SharedProperty _SPOutMainenanceIntervallReachedGroupB;
        public SharedProperty _SPOutMainenanceIntervallReachedGroupC;
        public SharedProperty _SPInMainenanceIntervallResetGroupA;
        public SharedProperty _SPInMainenanceIntervallResetGroupB;
        public SharedProperty _SPInMainenanceIntervallResetGroupC;

        /// <summary>
        /// Totals published by SendTimes every TimeOnOffUpdateInterval ticks.
        /// </summary>
        public SharedProperty _SPOutOffTimeGroupA;
        public SharedProperty _SPOutOffTimeGroupB;
        public SharedProperty _SPOutOffTimeGroupC;
        public SharedProperty _SPOutOnTimeGroupA;
        public SharedProperty _SPOutOnTimeGroupB;
        public SharedProperty _SPOutOnTimeGroupC;

        /// <summary>
        /// Each group's on/off command; SetGroup sends on these only when a group's state changes.
        /// </summary>
        public SharedProperty _SPOutSwitchOutputTimeGroupA;
        public SharedProperty _SPOutSwitchOutputTimeGroupB;
        public SharedProperty _SPOutSwitchOutputTimeGroupC;

        /// <summary>
        /// Boolean inputs whose handlers all finish by calling SetGroupOutputs.
        /// </summary>
        public SharedProperty _SPInSwitchInputAllGroups;
        public SharedProperty _SPInSwitchGroups1;
        public SharedProperty _SPInSwitchGroups2;
        public SharedProperty _SPInSwitchGroups3;
        #endregion

        #endregion

        #region Component Methods

        /// <summary>
        /// Registers the configurable properties and the shared properties that exist whatever the
        /// group count. Group C's properties are added later because they depend on NoOfGroups.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Defaults: two groups, a 5000 h maintenance interval, publication every
            // _SaveIntervall ticks and no inversion.
            AddProperty("NoOfGroups", typeof(Int32), SydefenPropertyAttribute.PropertyAttributeTypes.None, 2);
            AddProperty("MaintenanceInterval", typeof(Int32), SydefenPropertyAttribute.PropertyAttributeTypes.None, 5000);
            AddProperty("TimeOnOffUpdateInterval", typeof(Int32), SydefenPropertyAttribute.PropertyAttributeTypes.None, _SaveIntervall);
            AddProperty("InvertAllOn", typeof(Boolean), SydefenPropertyAttribute.PropertyAttributeTypes.None, false);
            AddProperty("InvertAllOff", typeof(Boolean), SydefenPropertyAttribute.PropertyAttributeTypes.None, false);

            // Both reset inputs use SPHandler_Reset, which tells the groups apart by the shared
            // property's name.
            _SPInMainenanceIntervallResetGroupA = SharedProperties.AddSharedProperty(GetID, "MaintenanceIntervalResetGroupA",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Reset
                , null, true, false);
            _SPInMainenanceIntervallResetGroupB = SharedProperties.AddSharedProperty(GetID, "MaintenanceIntervalResetGroupB",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Reset
                , null, true, false);
            _SPInSwitchInputAllGroups = SharedProperties.AddSharedProperty(GetID, "SwitchInputAllOn",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SwitchOnAllGroups
                , null, true, false);
             _SPInSwitchInputAllGroups = SharedProperties.AddSharedProperty(GetID, "SwitchInputAllOff",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SwitchOffAllGroups
                , null, true, false);
            // The per-group enable inputs share one handler that dispatches on the property name.
            _SPInSwitchGroups1 = SharedProperties.AddSharedProperty(GetID, "SwitchOnGroup1",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SwitchOnGroup
                , null, true, false);
            _SPInSwitchGroups2 = SharedProperties.AddSharedProperty(GetID, "SwitchOnGroup2",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SwitchOnGroup
                , null, true, false);

            // Groups A and B always have these outputs, which is why later code sends on them
            // without null checks.
            _SPOutMainenanceIntervallReachedGroupA = SharedProperties.AddSharedProperty(GetID, "MaintenanceIntervalReachedGroupA"
            , typeof(bool), null, true);
            _SPOutMainenanceIntervallReachedGroupB = SharedProperties.AddSharedProperty(GetID, "MaintenanceIntervalReachedGroupB"
            , typeof(bool), null, true);
            _SPOutOffTimeGroupA = SharedProperties.AddSharedProperty(GetID, "OffTimeGroupA"
            , typeof(TimeSpan), null, true);
            _SPOutOffTimeGroupB = SharedProperties.AddSharedProperty(GetID, "OffTimeGroupB"
                , typeof(TimeSpan), null, true);
            _SPOutOnTimeGroupA = SharedProperties.AddSharedProperty(GetID, "OnTimeGroupA"
                , typeof(TimeSpan), null, true);
            _SPOutOnTimeGroupB = SharedProperties.AddSharedProperty(GetID, "OnTimeGroupB"
                , typeof(TimeSpan), null, true);

            _SPOutSwitchOutputTimeGroupA = SharedProperties.AddSharedProperty(GetID, "SwitchOutputGroupA"
                , typeof(bool), null, true);
            _SPOutSwitchOutputTimeGroupB = SharedProperties.AddSharedProperty(GetID, "SwitchOutputGroupB"
                , typeof(bool), null, true);
        }
                    
        /// <summary>
        /// Starts the timer on a task that is not awaited, so this call returns before the timer is
        /// running.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            Task.Factory.StartNew(() => {InitOperatingHoursMediator();});
            
        }

        /// <summary>
        /// Adds group C's inputs and outputs only if NoOfGroups is already 3 here; otherwise they
        /// are added later by TriggerNoOfGroupsChanged.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            if (_Property_NoOfGroups == 3)
            {
                _SPInMainenanceIntervallResetGroupC = SharedProperties.AddSharedProperty(GetID, "MaintenanceIntervalResetGroupC",
                    new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Reset
                    , null, true, false);
                _SPOutMainenanceIntervallReachedGroupC = SharedProperties.AddSharedProperty(GetID, "MaintenanceIntervalReachedGroupC"
                , typeof(bool), null, true);
                _SPInSwitchGroups3 = SharedProperties.AddSharedProperty(GetID, "SwitchOnGroup3",
                    new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SwitchOnGroup
                    , null, true, false);
                _SPOutOffTimeGroupC = SharedProperties.AddSharedProperty(GetID, "OffTimeGroupC"
                    , typeof(TimeSpan), null, true);
                _SPOutOnTimeGroupC = SharedProperties.AddSharedProperty(GetID, "OnTimeGroupC"
                    , typeof(TimeSpan), null, true);
                _SPOutSwitchOutputTimeGroupC = SharedProperties.AddSharedProperty(GetID, "SwitchOutputGroupC"
                    , typeof(bool), null, true);
            }
        }

        /// <summary>
        /// Restores the saved totals, so accumulation continues from them instead of from zero.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            RuntimeValues_Load();
        }

        /// <summary>
        /// Detaches the Elapsed handler, then stops and disposes the timer. The null check covers
        /// disposal before all components were turned on.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (_UpdateTimer != null)
            {
                _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
                _UpdateTimer.Stop();
                _UpdateTimer.Dispose();
            }
        }

        /// <summary>
        /// Turning the component on or off neither starts nor stops the timer; accumulation runs
        /// from InitOperatingHoursMediator until Dispose.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

        }

        public override void TurnOff()
        {
            base.TurnOff();
        }       

        /// <summary>
        /// Lets the base class handle the property first, and matches the name against this
        /// component's properties only if the base returns false. Unknown names leave the result
        /// false. errorMessage is set here only by a helper that catches an exception.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool b = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!b)
            {
                if (sInternalPropertyName == "NoOfGroups")
                {
                    b = TriggerNoOfGroupsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "TimeOnOffUpdateInterval")
                {
                    b = TriggerOnOffUpdateIntervalChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaintenanceInterval")
                {
                    b = TriggerMainenanceIntervalChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "InvertAllOn")
                {
                    b = TriggerInvertAllOnChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "InvertAllOff")
                {
                    b = TriggerInvertAllOffChanged(value, ref errorMessage);
                }
            }

            return b;
        }

        /// <summary>
        /// Converts and stores the new interval, which the next timer tick or reset uses when
        /// rechecking maintenance. A value that cannot be converted to Int32 is traced, its message
        /// is returned in ErrorMessage, and false is returned with the property unchanged.
        /// </summary>
        private bool TriggerMainenanceIntervalChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_MaintenanceInterval = Convert.ToInt32(Value);
                result = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// Same pattern as the maintenance interval; the new value is compared with _UpdateCount
        /// from the next tick on.
        /// </summary>
        private bool TriggerOnOffUpdateIntervalChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_TimeOnOffUpdateInterval = Convert.ToInt32(Value);
                result = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// The new inversion applies only to later all-on values; the stored
        /// _InputValueEnableAllGroups is not recomputed.
        /// </summary>
        private bool TriggerInvertAllOnChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_InvertAllOn = Convert.ToBoolean(Value);
                result = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// The new inversion applies only to later all-off values; the stored
        /// _InputValueDisableAllGroups is not recomputed.
        /// </summary>
        private bool TriggerInvertAllOffChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_InvertAllOff = Convert.ToBoolean(Value);
                result = true;
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// Brings group C's shared properties in line with a change between 2 and 3 groups, then
        /// stores the new count. Each property is looked up first, so a repeated change neither
        /// registers it twice nor tries to remove a missing one.
        /// </summary>
        private bool TriggerNoOfGroupsChanged(object Value, ref string ErrorMessage)
        {
            bool result = true;

            // Kept if conversion throws: for an input such as "abc", result becomes false and
            // NoOfGroups is still set to 2 after the catch.
            int newValue = 2;
            try
            {
                newValue = Convert.ToInt32(Value);

                // The property still holds the old count here; it is overwritten only at the end
                // of the method.
                if (_Property_NoOfGroups == 2 && newValue == 3)
                {
                    //add mainenance event
                    var sp = base.SharedProperties.GetSharedPropertyByInternalName("MaintenanceIntervalResetGroupC");
                    if (sp == null)
                    {
                        _SPInMainenanceIntervallResetGroupC = SharedProperties.AddSharedProperty(GetID, "MaintenanceIntervalResetGroupC",
                            new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Reset
                            , null, true, false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("SwitchOnGroup3");
                    if (sp == null)
                    {
                        _SPInSwitchGroups3 = SharedProperties.AddSharedProperty(GetID, "SwitchOnGroup3",
                            new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SwitchOnGroup
                            , null, true, false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("MaintenanceIntervalReachedGroupC");
                    if (sp == null)
                    {
                        _SPOutMainenanceIntervallReachedGroupC = SharedProperties.AddSharedProperty(GetID, "MaintenanceIntervalReachedGroupC"
                        , typeof(bool), null, true);
                    }
                    //add offtime
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("OffTimeGroupC");
                    if (sp == null)
                    {
                        _SPOutOffTimeGroupC = SharedProperties.AddSharedProperty(GetID, "OffTimeGroupC"
                            , typeof(TimeSpan), null, true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("OnTimeGroupC");
                    if (sp == null)
                    {
                        _SPOutOnTimeGroupC = SharedProperties.AddSharedProperty(GetID, "OnTimeGroupC"
                            , typeof(TimeSpan), null, true);                        
                    }
                    //add switch out
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("SwitchOutputGroupC");
                    if (sp == null)
                    {
                        _SPOutSwitchOutputTimeGroupC = SharedProperties.AddSharedProperty(GetID, "SwitchOutputGroupC"
                            , typeof(Boolean), null, true);
                    }

                }
                else if (_Property_NoOfGroups == 3 & newValue == 2)
                {
                    _ActiveFlagGroupC = false;
                    //remove mainenance event
                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName("MaintenanceIntervalResetGroupC");
                    if (sp != null)
                    {
                        base.SharedProperties.RemoveSharedProperty(sp);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("SwitchOnGroup3");
                    if (sp != null)
                    {
                        base.SharedProperties.RemoveSharedProperty(sp);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("MaintenanceIntervalReachedGroupC");
                    if (sp != null)
                    {
                        base.SharedProperties.RemoveSharedProperty(sp);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("OffTimeGroupC");
                    if (sp != null)
                    {
                        base.SharedProperties.RemoveSharedProperty(sp);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("OnTimeGroupC");
                    if (sp != null)
                    {
                        base.SharedProperties.RemoveSharedProperty(sp);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName("SwitchOutputGroupC");
                    if (sp != null)
                    {
                        base.SharedProperties.RemoveSharedProperty(sp);
                    }
                }

            }
            catch (Exception)
            {
                result = false;
            }

            // Runs both after the try completes and after a caught exception, so the count is
            // always written. Other transitions, such as 2 to 2 or 3 to 3, only store the value.
            _Property_NoOfGroups = newValue;
            return result;
        }
        #endregion


        #region Component Logic
        /// <summary>
        /// Acts only on a true value. It zeroes the on and off totals of the group named by the
        /// property, then rechecks maintenance so that group's reached signal goes back to false at
        /// once. A true value on an unrecognised name only triggers the recheck.
        /// </summary>
        private void SPHandler_Reset(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    if (sharedProperty.Name == "MaintenanceIntervalResetGroupA")
                    {
                        _OnTimeGroupA = new TimeSpan(0);
                        _OffTimeGroupA = new TimeSpan(0);
                    }
                    else if (sharedProperty.Name == "MaintenanceIntervalResetGroupB")
                    {
                        _OnTimeGroupB = new TimeSpan(0);
                        _OffTimeGroupB = new TimeSpan(0);
                    }
                    else if (sharedProperty.Name == "MaintenanceIntervalResetGroupC")
                    {
                        _OnTimeGroupC = new TimeSpan(0);
                        _OffTimeGroupC = new TimeSpan(0);
                    }
                    CheckMainanenceInterval();
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Stores the all-on request, inverted if InvertAllOn is set, and recomputes the outputs;
        /// non-boolean values are ignored. Example: with inversion on, a received false becomes
        /// true and switches every group on.
        /// </summary>
        private void SPHandler_SwitchOnAllGroups(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {

                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool bReceivedValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (_Property_InvertAllOn)
                    {
                        bReceivedValue = !bReceivedValue;
                    }
                    _InputValueEnableAllGroups = bReceivedValue;
                    SetGroupOutputs();
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Mirror of the all-on handler for the all-off request; it only takes effect while the
        /// all-on request is false.
        /// </summary>
        private void SPHandler_SwitchOffAllGroups(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {

                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool bReceivedValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (_Property_InvertAllOff)
                    {
                        bReceivedValue = !bReceivedValue;
                    }
                    _InputValueDisableAllGroups = bReceivedValue;
                    SetGroupOutputs();
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Records which enable input changed, then recomputes the outputs. The input number does
        /// not pick the group: if only SwitchOnGroup2 is true, the group with the least on-time
        /// starts, not necessarily B.
        /// </summary>
        private void SPHandler_SwitchOnGroup(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value)) 
                {
                    bool bReceivedValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);


                    if (sharedProperty.Name == "SwitchOnGroup1")
                    {
                        _InputValueEnableGroup1 = bReceivedValue;
                    }
                    else if (sharedProperty.Name == "SwitchOnGroup2")
                    {
                        _InputValueEnableGroup2 = bReceivedValue;
                    }
                    else if (sharedProperty.Name == "SwitchOnGroup3")
                    {
                        _InputValueEnableGroup3 = bReceivedValue;
                    }

                    SetGroupOutputs();
                }

            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Derives the switch outputs from the inputs in priority order: all-on, then all-off, then
        /// the count of enable inputs. In the count case it starts or stops just enough groups to
        /// make the running count equal the number of true enable inputs. It changes one group per
        /// call, so each choice sees the flags updated by the previous one.
        /// </summary>
        private void SetGroupOutputs()
        {
            // SetGroup ignores group C when only two groups are configured.
            if (_InputValueEnableAllGroups)
            {
                SetGroup(Groups.GROUP_A, true);
                SetGroup(Groups.GROUP_B, true);
                SetGroup(Groups.GROUP_C, true);
                return;
            }
            if (_InputValueDisableAllGroups)
            {
                SetGroup(Groups.GROUP_A, false);
                SetGroup(Groups.GROUP_B, false);
                SetGroup(Groups.GROUP_C, false);
                return;
            }
            // Example: A running, B and C stopped, and inputs 1 and 3 true gives nActiveGroups 1
            // and nEnableTrigger 2, so one more group is started.
            int nActiveGroups = 0;
            if (_ActiveFlagGroupA)
            {
                nActiveGroups++;
            }
            if (_ActiveFlagGroupB)
            {
                nActiveGroups++;
            }
            if (_ActiveFlagGroupC)
            {
                nActiveGroups++;
            }

            int nEnableTrigger = 0;
            if (_InputValueEnableGroup1)
            {
                nEnableTrigger++;
            }
            if (_InputValueEnableGroup2)
            {
                nEnableTrigger++;
            }
            if (_InputValueEnableGroup3)
            {
                nEnableTrigger++;
            }

            // Equal counts leave the running groups as they are, even if a different enable input
            // became true.
            if (nEnableTrigger > nActiveGroups)
            {
                int n = nEnableTrigger - nActiveGroups;
                for (int i = 0; i < n; i++)
                {
                    ActivateAdditionalGroup();
                }
            }
            else if (nEnableTrigger < nActiveGroups)
            {
                // Example: after all-on is released with three groups running and one input true,
                // two groups are stopped here.
                int n = nActiveGroups - nEnableTrigger;
                for (int i = 0; i < n; i++)
                {
                    DeactivateAdditionalGroup();
                }
            }
        }
        
        /// <summary>
        /// Starts the stopped group with the smallest on-time, so that wear is levelled. Example
        /// with two groups: A at 120 h and B at 80 h, both stopped; the ascending order gives B
        /// then A, so B starts. If every group is already running, nothing happens.
        /// </summary>
        private void ActivateAdditionalGroup()
        {
            if (_Property_NoOfGroups == 2)
            {
                Dictionary<string, TimeSpan> result = new Dictionary<string, TimeSpan>();
                result.Add("A", _OnTimeGroupA);
                result.Add("B", _OnTimeGroupB);

                // Enumerable.OrderBy is stable, so groups with equal on-times keep the
                // dictionary's enumeration order.
                foreach (KeyValuePair<String, TimeSpan> item in result.OrderBy(key => key.Value))
                {
                    if (item.Key == "A" && !_ActiveFlagGroupA)
                    {
                        SetGroup(Groups.GROUP_A, true);
                        return;
                    }
                    if (item.Key == "B" && !_ActiveFlagGroupB)
                    {
                        SetGroup(Groups.GROUP_B, true);
                        return;
                    }
                }
            }
            else if (_Property_NoOfGroups == 3)
            {
                Dictionary<string, TimeSpan> result = new Dictionary<string, TimeSpan>();
                result.Add("A", _OnTimeGroupA);
                result.Add("B", _OnTimeGroupB);
                result.Add("C", _OnTimeGroupC);

                foreach (KeyValuePair<String, TimeSpan> item in result.OrderBy(key => key.Value))
                {
                    if (item.Key == "A" && !_ActiveFlagGroupA)
                    {
                        SetGroup(Groups.GROUP_A, true);
                        return;
                    }
                    if (item.Key == "B" && !_ActiveFlagGroupB)
                    {
                        SetGroup(Groups.GROUP_B, true);
                        return;
                    }
                    if (item.Key == "C" && !_ActiveFlagGroupC)
                    {
                        SetGroup(Groups.GROUP_C, true);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Opposite of ActivateAdditionalGroup: orders by on-time descending and stops the running
        /// group that has run longest. Example: A at 120 h and B at 80 h, both running, so A stops.
        /// </summary>
        private void DeactivateAdditionalGroup()
        {
            if (_Property_NoOfGroups == 2)
            {
                Dictionary<string, TimeSpan> result = new Dictionary<string, TimeSpan>();
                result.Add("A", _OnTimeGroupA);
                result.Add("B", _OnTimeGroupB);

                foreach (KeyValuePair<String, TimeSpan> item in result.OrderByDescending(key => key.Value))
                {
                    if (item.Key == "A" && _ActiveFlagGroupA)
                    {
                        SetGroup(Groups.GROUP_A, false);
                        return;
                    }
                    if (item.Key == "B" && _ActiveFlagGroupB)
                    {
                        SetGroup(Groups.GROUP_B, false);
                        return;
                    }
                }
            }else if (_Property_NoOfGroups == 3)
            {
                Dictionary<string, TimeSpan> result = new Dictionary<string, TimeSpan>();
                result.Add("A", _OnTimeGroupA);
                result.Add("B", _OnTimeGroupB);
                result.Add("C", _OnTimeGroupC);

                foreach (KeyValuePair<String, TimeSpan> item in result.OrderByDescending(key => key.Value))
                {
                    if (item.Key == "A" && _ActiveFlagGroupA)
                    {
                        SetGroup(Groups.GROUP_A, false);
                        return;
                    }
                    if (item.Key == "B" && _ActiveFlagGroupB)
                    {
                        SetGroup(Groups.GROUP_B, false);
                        return;
                    }
                    if (item.Key == "C" && _ActiveFlagGroupC)
                    {
                        SetGroup(Groups.GROUP_C, false);
                        return;
                    }
                }
            }
        }

        private enum Groups
        {
            GROUP_A,
            GROUP_B,
            GROUP_C
        }
        /// <summary>
        /// The only place a group's active flag changes. It sends the switch output only when the
        /// state actually changes. Group C is ignored unless NoOfGroups is 3, so nothing is sent to
        /// group C's output in the two-group setup.
        /// </summary>
        private void SetGroup(Groups group, bool on)
        {
            switch (group)
            {
                
                case Groups.GROUP_A:
                    if (_ActiveFlagGroupA != on)
                    {
                        _SPOutSwitchOutputTimeGroupA.SendValue(on);
                    }
                    // The flag is written after sending, and the timer credits time to the new
                    // state from its next tick.
                    _ActiveFlagGroupA = on;
                    break;
                case Groups.GROUP_B:
                    if (_ActiveFlagGroupB != on)
                    {
                        _SPOutSwitchOutputTimeGroupB.SendValue(on);
                    }
                    _ActiveFlagGroupB = on;
                    break;
                case Groups.GROUP_C:
                    if (_Property_NoOfGroups == 3)
                    {
                        if (_ActiveFlagGroupC != on)
                        {
                            _SPOutSwitchOutputTimeGroupC.SendValue(on);
                        }
                        _ActiveFlagGroupC = on;
                    }
                    break;
            }
        }

        /// <summary>
        /// Replaces any existing timer with a new one-second timer. The old handler is detached
        /// first, so a second call does not leave two timers updating the totals.
        /// </summary>
        private void InitOperatingHoursMediator()
        {
            if (_UpdateTimer != null)
            {
                _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
            }
            _UpdateTimer = new System.Timers.Timer();
            _UpdateTimer.Elapsed += _UpdateTimer_Elapsed;
            _UpdateTimer.Interval = 1000;
            _UpdateTimer.Start();

            // Resets the reference tick so the first interval is measured from now, not from when
            // the component was created.
            _LastTickCount = Environment.TickCount;
        }

        /// <summary>
        /// Runs about once a second on a timer thread. Each tick credits the elapsed time to the on
        /// or off totals, rechecks maintenance, and, when the counters reach their limits,
        /// publishes and saves the totals. Exceptions are traced and not rethrown.
        /// </summary>
        private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                int currentTick = Environment.TickCount;
                // Elapsed milliseconds. In C#'s default unchecked context, subtracting two
                // TickCount values gives the right difference even when the counter wraps.
                TimeSpan c = new TimeSpan(0, 0, 0, 0, (int)(currentTick - _LastTickCount));
                // Drops the milliseconds: an interval of 1015 ms adds 1 s and one of 999 ms adds
                // nothing. The remainder is not carried into the next tick, because _LastTickCount
                // moves to currentTick.
                TimeSpan c2 = new TimeSpan(c.Days, c.Hours, c.Minutes, c.Seconds);
                _LastTickCount = currentTick;

                if (_ActiveFlagGroupA)
                {
                    _OnTimeGroupA += c2;
                }
                else
                {
                    _OffTimeGroupA += c2;
                }

                if (_ActiveFlagGroupB)
                {
                    _OnTimeGroupB += c2;
                }
                else
                {
                    _OffTimeGroupB += c2;
                }

                // Group C is updated even in the two-group setup; with its flag false, only its
                // off-time grows.
                if (_ActiveFlagGroupC)
                {
                    _OnTimeGroupC += c2;
                }
                else
                {
                    _OffTimeGroupC += c2;
                }

                CheckMainanenceInterval();

                // Pre-increment: with the default of 60, the first publication happens on the 60th
                // tick.
                if (++_UpdateCount == _Property_TimeOnOffUpdateInterval)
                {
                    SendTimes();
                    _UpdateCount = 0;
                }

                // Saving follows the same counting, so the first save happens on the 60th tick.
                if (++_SaveCount == _SaveIntervall)
                {
                    RuntimeValues_Save();
                    _SaveCount = 0;
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Derives each group's maintenance state from its on-time and sends it only when it
        /// differs from the last state handled. Example: with an interval of 5000, an on-time of
        /// exactly 5000 h gives TotalHours 5000, so true is sent once and later ticks send nothing
        /// until a reset.
        /// </summary>
        private void CheckMainanenceInterval()
        {
            bool mainenanceA = false;
            bool mainenanceB = false;
            bool mainenanceC = false;
            if (_OnTimeGroupA.TotalHours >= _Property_MaintenanceInterval)
            {
                mainenanceA = true;
            }
            if (_OnTimeGroupB.TotalHours >= _Property_MaintenanceInterval)
            {
                mainenanceB = true;
            }
            if (_OnTimeGroupC.TotalHours >= _Property_MaintenanceInterval)
            {
                mainenanceC = true;
            }

            if (mainenanceA != _MaintanenceSignalActiveFlagGroupA)
            {
                _SPOutMainenanceIntervallReachedGroupA.SendValue(mainenanceA);
            }
            if (mainenanceB != _MaintanenceSignalActiveFlagGroupB)
            {
                _SPOutMainenanceIntervallReachedGroupB.SendValue(mainenanceB);
            }
            // Group C's output may not exist, so it is checked for null; its flag below is updated
            // either way.
            if (mainenanceC != _MaintanenceSignalActiveFlagGroupC && _SPOutMainenanceIntervallReachedGroupC != null)
            {
                _SPOutMainenanceIntervallReachedGroupC.SendValue(mainenanceC);
            }

            _MaintanenceSignalActiveFlagGroupA = mainenanceA;
            _MaintanenceSignalActiveFlagGroupB = mainenanceB;
            _MaintanenceSignalActiveFlagGroupC = mainenanceC;
        }
        /// <summary>
        /// Publishes the current totals. Group C's totals are sent only when three groups are
        /// configured and its outputs exist.
        /// </summary>
        private void SendTimes()
        {
            try
            {
                _SPOutOnTimeGroupA.SendValue(_OnTimeGroupA);
                _SPOutOffTimeGroupA.SendValue(_OffTimeGroupA);

                _SPOutOnTimeGroupB.SendValue(_OnTimeGroupB);
                _SPOutOffTimeGroupB.SendValue(_OffTimeGroupB);

                if (_Property_NoOfGroups == 3)
                {
                    if (_SPOutOnTimeGroupC != null)
                    {
                        _SPOutOnTimeGroupC.SendValue(_OnTimeGroupC);
                    }
                    if (_SPOutOffTimeGroupC != null)
                    {
                        _SPOutOffTimeGroupC.SendValue(_OffTimeGroupC);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Restores the totals written by RuntimeValues_Save by parsing their TimeSpan.ToString
        /// text. A missing or non-string value leaves that total unchanged.
        /// </summary>
        private void RuntimeValues_Load()
        {
            Object rtValue = GetRTValue("OnTimeGroupA");
            if (rtValue != null && rtValue is string)
            {
                _OnTimeGroupA = TimeSpan.Parse((string)rtValue);
            }

            rtValue = GetRTValue("OnTimeGroupB");
            if (rtValue != null && rtValue is string)
            {
                _OnTimeGroupB = TimeSpan.Parse((string)rtValue);
            }

            rtValue = GetRTValue("OnTimeGroupC");
            if (rtValue != null && rtValue is string)
            {
                _OnTimeGroupC = TimeSpan.Parse((string)rtValue);
            }

            rtValue = GetRTValue("OffTimeGroupA");
            if (rtValue != null && rtValue is string)
            {
                _OffTimeGroupA = TimeSpan.Parse((string)rtValue);
            }

            rtValue = GetRTValue("OffTimeGroupB");
            if (rtValue != null && rtValue is string)
            {
                _OffTimeGroupB = TimeSpan.Parse((string)rtValue);
            }

            rtValue = GetRTValue("OffTimeGroupC");
            if (rtValue != null && rtValue is string)
            {
                _OffTimeGroupC = TimeSpan.Parse((string)rtValue);
            }
        }

        /// <summary>
        /// Stores all six totals as strings, including group C's when only two groups are
        /// configured.
        /// </summary>
        private void RuntimeValues_Save()
        {
            SetRTValue("OnTimeGroupA", _OnTimeGroupA.ToString());
            SetRTValue("OnTimeGroupB", _OnTimeGroupB.ToString());
            SetRTValue("OnTimeGroupC", _OnTimeGroupC.ToString());

            SetRTValue("OffTimeGroupA", _OffTimeGroupA.ToString());
            SetRTValue("OffTimeGroupB", _OffTimeGroupB.ToString());
            SetRTValue("OffTimeGroupC", _OffTimeGroupC.ToString());
        }

        
        #endregion
    }
}
