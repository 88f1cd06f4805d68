using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using SerializableKeyValuePairs = Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.DLM;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.TimeTools;
using Sydefen.Utils;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.DLM
{
    /// <summary>
    /// Shares the available current among charging stations by priority and charge time. It
    /// switches stations on and off through shared properties and reports phase current sums.
    /// </summary>
    public class DLMComponent : SydefenComponent
    {
        /// <summary>
        /// Stationfilter for searching for stations that shall/should not be charging
        /// </summary>
        public enum StationFilter
        {
            /// <summary>
            /// Charging stations are searched when deactivating.
            /// </summary>
            OnlyStationsThatAreCharging = 0,
            /// <summary>
            /// Stations that were switched off for lack of current are searched when reactivating.
            /// </summary>
            OnlyTemporarryDeactivatedStations = 1
        }

        /// <summary>
        /// Dictionary that holds the mapping from the entered channel name to the dynamic property
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string,string>();

        /// <summary>
        /// Timer for getting the other currents without a current total value request
        /// </summary>
        private System.Timers.Timer otherCurrentsDelayTimer = new System.Timers.Timer(100);

        /// <summary>
        /// Property to hold the last tick count timer
        /// </summary>
        private int _LastCalculationTimeStamp = int.MinValue;

        /// <summary>
        /// Property holding the timer for minuting up date recalculation timers
        /// </summary>
        private CyclicTimerProvider _cyclicTimerProvider;

        /// <summary>
        /// Id of minute timer
        /// </summary>
        private Guid _minuteTimerGuid;

        /// <summary>
        /// Flag to indicate if the driver is powered up and started
        /// </summary>
        private bool DriverActivated = true;

        /// <summary>
        /// Flag to indicate if the stop of the driver was initialized
        /// </summary>
        private bool StopRequested = false;

		/// <summary>
		/// Last number of charging stations
		/// </summary>
		private int LastNumberOfChargingStations = -1;

		/// <summary>
		/// Last number of fully charging stations for distributing unused current
		/// </summary>
		private int lastNumberOfFullyChargingStations = -1;

		/// <summary>
		/// Last additional current to share over the fully charging stations
		/// </summary>
		private double lastAdditionalCurrentToShare = -1;

        /// <summary>
        /// Shows if a station is disabled beacuse of not charging stations
        /// </summary>
        private bool NotChargingStationsDisabled;

        /// <summary>
        /// Flag to indicate that a recalculation was requested while it could not be performed
        /// </summary>
        private bool RecalculationRequested;

        /// <summary>
        /// Flag to indicate that a recalculation is in progress
        /// </summary>
        private bool RecalculationInProgress;

        /// <summary>
        /// Max current available on phase1
        /// </summary>
        private double Phase1MaxAvailableCurrent;
        /// <summary>
        /// Max current available on phase2
        /// </summary>
        private double Phase2MaxAvailableCurrent;
        /// <summary>
        /// Max current available on phase3
        /// </summary>
        private double Phase3MaxAvailableCurrent;

        /// <summary>
        /// Combined (Charge + Other) Currents measured on phase1
        /// </summary>
        private double Phase1CombinedCurrentMeassured;
        /// <summary>
        /// Combined (Charge + Other) Currents measured on phase2
        /// </summary>
        private double Phase2CombinedCurrentMeassured;
        /// <summary>
        /// Combined (Charge + Other) Currents measured on phase3
        /// </summary>
        private double Phase3CombinedCurrentMeassured;

        /// <summary>
        /// Other current meassured on phase1
        /// </summary>
        private double? Phase1OtherCurrent;
        /// <summary>
        /// Other current meassured on phase2
        /// </summary>
        private double? Phase2OtherCurrent;
        /// <summary>
        /// Other current meassured on phase3
        /// </summary>
        private double? Phase3OtherCurrent;

        /// <summary>
        /// Remaining current meassured on phase1
        /// </summary>
        private double Phase1RemainingCurrent;
        /// <summary>
        /// Remaining current meassured on phase2
        /// </summary>
        private double Phase2RemainingCurrent;
        /// <summary>
        /// Remaining current meassured on phase3
        /// </summary>
        private double Phase3RemainingCurrent;

        /// <summary>
        /// Summary of current at the phase 1
        /// </summary>
        private double Phase1ChargeCurrent;
        /// <summary>
        /// Summary of current at the phase 2
        /// </summary>
        private double Phase2ChargeCurrent;
        /// <summary>
        /// Summary of current at the phase 3
        /// </summary>
        private double Phase3ChargeCurrent;

        /// <summary>calculated by MaxAvailableCurrent - otherCurrentFromNotManagedChargingStations
        /// 
        /// </summary>
        private double MaxAvailableCurrent;

        /// <summary>
        /// Access to the MaxAvailableCurrent property including offset for fuse and backup current
        /// </summary>
        private double MaxAvailableCurrentBackupCorrected
        {   
            // Budget for the managed stations: the lower of the measured-derived
            // MaxAvailableCurrent and the fuse limit, minus the reserved backup current. Example:
            // available 45 A, fuse 60 A, backup 6 A gives 39 A. Available 70 A with the same fuse
            // gives 60 - 6 = 54 A. The result is negative when the backup exceeds the limit.
            get{
                if (MaxAvailableCurrent < _Property_MaxAllowedCurrentByFuse)
                {
                    return MaxAvailableCurrent - _Property_BackupCurrent;
                }
                return _Property_MaxAllowedCurrentByFuse - _Property_BackupCurrent;
            }
        }

		private double _MaxAvailableCurrentBackupCorrected;

        /// <summary>
        /// Flag to activate verbose logging
        /// </summary>
        private bool Verbose;

		/// <summary>
		/// Timer to change current charge current depending on the current / degree availablility
		/// </summary>
	    private System.Timers.Timer _SecondTimer = null;

        /*
         * Common used Shared Properties
         **/
        private SharedProperty _spOutDebug;
        private SharedProperty _spInDebugVerbose;
        private SharedProperty _spInOutDriverOnOff;

        /*
        * Max I for phases from OD powermeter (NumericValue)
        **/
        private SharedProperty _spInPhase1MaxCurrent;
        private SharedProperty _spInPhase2MaxCurrent;
        private SharedProperty _spInPhase3MaxCurrent;

        /*
        * phase charge current sum sender
        **/
        private SharedProperty _spOutChargeCurrentSumPhase1;
        private SharedProperty _spOutChargeCurrentSumPhase2;
        private SharedProperty _spOutChargeCurrentSumPhase3;

        /*
        * phase other current sum sender
        **/
        private SharedProperty _spOutOtherCurrentSumPhase1;
        private SharedProperty _spOutOtherCurrentSumPhase2;
        private SharedProperty _spOutOtherCurrentSumPhase3;

        /*
        * phase remaining current sum sender
        **/
        private SharedProperty _spOutRemainingCurrentSumPhase1;
        private SharedProperty _spOutRemainingCurrentSumPhase2;
        private SharedProperty _spOutRemainingCurrentSumPhase3;

        /*
        * Receiver for the combined (= charge - other) currents
        **/
        private SharedProperty _spInCombinedCurrentSumPhase1;
        private SharedProperty _spInCombinedCurrentSumPhase2;
        private SharedProperty _spInCombinedCurrentSumPhase3;

        /*
        * Shared Property for the number of charging stations
        **/
        private SharedProperty _spOutNumberOfChargingStations;

        /*
        * At least one charging station is charging
        * */
        private SharedProperty _spOutAtLeastOneStationIsCharging;

        /// <summary>
        /// Flag to disable the minutly forece update checks
        /// </summary>
        private bool disableMinuteCalc = false;

        #region Properties Configuration
        
            
       
        /// <summary>
        /// Time the fuse needs until they switched off - measured from the suddenly  drop of the other current to the 0 of this current 
        /// </summary>
        public int _Property_ChargeReductionSettleTime
        {
            get
            {
                return (int)GetValue("ChargeReductionSettleTime");
            }
            set
            {
                SetValue("ChargeReductionSettleTime", value);
            }
        }


        /// <summary>
        /// delay after enable (enabled to charging) before disable is check (not charging to disable)
        /// </summary>
        public int _Property_ChargeEnableToDisableDelay
        {
            get
            {
                return (int)GetValue("ChargeEnableToDisableDelay");
            }
            set
            {
                SetValue("ChargeEnableToDisableDelay", value);
            }
        }

        /// <summary>
        /// Available channels for power management
        /// </summary>
        public DLMStationList _Property_Stations
        {
            get
            {
                return (DLMStationList)GetValue("Stations");
            }
            set
            {
                SetValue("Stations", value);
            }
        }

        /// <summary>
        /// Delay between two up date calculation runs
        /// </summary>
        public int _Property_UpdateDelay
        {
            get
            {
                return (int)GetValue("UpdateDelay");
            }
            set
            {
                SetValue("UpdateDelay", value);
            }
        }

        /// <summary>
        /// Minimum allowed current for an wallbox
        /// </summary>
        public double _Property_MinCurrent
        {
            get
            {
                return (double)GetValue("MinCurrent");
            }
            set
            {
                SetValue("MinCurrent", value);
            }
        }

        /// <summary>
        /// Maximum allowed current
        /// </summary>
        public double _Property_MaxAvailableCurrent
        {
            get
            {
                return (double)GetValue("MaxAvailableCurrent");
            }
            set
            {
                SetValue("MaxAvailableCurrent", value);
            }
        }

        /// <summary>
        /// Maximum of allowed current by the installation fuse
        /// </summary>
        public double _Property_MaxAllowedCurrentByFuse
        {
            get
            {
                return (double)GetValue("MaxAllowedCurrentByFuse");
            }
            set
            {
                SetValue("MaxAllowedCurrentByFuse", value);
            }
        }

        /// <summary>
        /// Flag to decide if the unused current should be shared over all other additional charge wallboxes
        /// </summary>
        public bool _Property_ShareUnusedCurrent
        {
            get
            {
                return (bool)GetValue("ShareUnusedCurrent");
            }
            set
            {
                SetValue("ShareUnusedCurrent", value);
            }
        }

        /// <summary>
        /// Reserved current (for wallboxes not using dlm) that is subtracted from the max available current
        /// </summary>
        public double _Property_BackupCurrent
        {
            get
            {
                return (double)GetValue("BackupCurrent");
            }
            set
            {
                SetValue("BackupCurrent", value);
            }
        }

        /// <summary>
        /// Minimum current difference between the current setting on the stations and the new calculated setting before the new value is send to the station
        /// </summary>
        public double _Property_MinimumCurrentDifferenceBeforeChange
        {
            get
            {
                return (double)GetValue("MinimumCurrentDifference");
            }
            set
            {
                SetValue("MinimumCurrentDifference", value);
            }
        }

        /// <summary>
        /// Threshold that must be fullfilled to detect a charge reduction of an charge process while calculating distribute unused current
        /// </summary>
        public double _Property_ThresholdOffsetForChargeReductionDetection
        {
            get
            {
                return (double)GetValue("ThresholdOffsetForChargeReductionDetection");
            }
            set
            {
                SetValue("ThresholdOffsetForChargeReductionDetection", value);
            }
        }

        /// <summary>
        /// Flag to disable / enable the main functionality of the DLM Component
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Adding shared properties and properties to the component
        /// </summary>
        public override void InitStaticProperties()
        {
            //call parent method
            base.InitStaticProperties();

            //add DLM specific properties
            base.AddProperty("Stations", typeof(DLMStationList), 0, new DLMStationList());
            base.AddProperty("ChargeEnableToDisableDelay", typeof(Int32), 0, 10);             // not used by now
            base.AddProperty("ChargeReductionSettleTime", typeof(Int32), 0, 10);
            base.AddProperty("MinCurrent", typeof(double), 0, 6.0);
            base.AddProperty("MaxAvailableCurrent", typeof(double), 0, 60.0);
            base.AddProperty("MaxAllowedCurrentByFuse", typeof(double), 0, 60.0);
            base.AddProperty("BackupCurrent", typeof(double), 0, 6.0);
            base.AddProperty("MinimumCurrentDifference", typeof(double), 0, 0.5);
            base.AddProperty("ThresholdOffsetForChargeReductionDetection", typeof(double), 0, 0.5);
            base.AddProperty("ShareUnusedCurrent", typeof(bool), 0, false);
            base.AddProperty("UpdateDelay", typeof(Int32), 0, 1);
            base.AddProperty("DriverOnOff", typeof(bool), 0, false);


            //add common shared properties
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(base.GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = base.SharedProperties.AddSharedProperty(base.GetID, "Debug", typeof(String), null, true);
            _spInDebugVerbose = base.SharedProperties.AddSharedProperty(base.GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
            _spInPhase1MaxCurrent = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase1MaxCurrent", new Type[] { typeof(Single), typeof(Int32), typeof(UInt32) }, SPHandler_MaxCurrent, null, true, false);
            _spInPhase2MaxCurrent = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase2MaxCurrent", new Type[] { typeof(Single), typeof(Int32), typeof(UInt32) }, SPHandler_MaxCurrent, null, true, false);
            _spInPhase3MaxCurrent = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase3MaxCurrent", new Type[] { typeof(Single), typeof(Int32), typeof(UInt32) }, SPHandler_MaxCurrent, null, true, false);
            _spOutChargeCurrentSumPhase1 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase1ChargeCurrentSum", typeof(double), null, true);
            _spOutChargeCurrentSumPhase2 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase2ChargeCurrentSum", typeof(double), null, true);
            _spOutChargeCurrentSumPhase3 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase3ChargeCurrentSum", typeof(double), null, true);
            _spOutOtherCurrentSumPhase1 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase1OtherCurrentSum", typeof(double), null, true);
            _spOutOtherCurrentSumPhase2 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase2OtherCurrentSum", typeof(double), null, true);
            _spOutOtherCurrentSumPhase3 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase3OtherCurrentSum", typeof(double), null, true);
            _spOutRemainingCurrentSumPhase1 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase1RemainingCurrentSum", typeof(double), null, true);
            _spOutRemainingCurrentSumPhase2 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase2RemainingCurrentSum", typeof(double), null, true);
            _spOutRemainingCurrentSumPhase3 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase3RemainingCurrentSum", typeof(double), null, true);
            _spInCombinedCurrentSumPhase1 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase1CombinedCurrentSum", new Type[] { typeof(double), typeof(DataPoint4OctetFloatValue) }, SPHandler_CombinedCurrent, null, true, false);
            _spInCombinedCurrentSumPhase2 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase2CombinedCurrentSum", new Type[] { typeof(double), typeof(DataPoint4OctetFloatValue) }, SPHandler_CombinedCurrent, null, true, false);
            _spInCombinedCurrentSumPhase3 = base.SharedProperties.AddSharedProperty(base.GetID, "SpPhase3CombinedCurrentSum", new Type[] { typeof(double), typeof(DataPoint4OctetFloatValue) }, SPHandler_CombinedCurrent, null, true, false);
            _spOutAtLeastOneStationIsCharging = base.SharedProperties.AddSharedProperty(base.GetID, "AtLeastOneStationIsCharging", typeof(System.Boolean), null, true);
            _spOutNumberOfChargingStations = base.SharedProperties.AddSharedProperty(base.GetID, "NumberOfChargingStations", typeof(System.Int32), null, true);




            //initialize other values
            //uses module level (default) value
            Phase1MaxAvailableCurrent = _Property_MaxAvailableCurrent;
            Phase2MaxAvailableCurrent = _Property_MaxAvailableCurrent;
            Phase3MaxAvailableCurrent = _Property_MaxAvailableCurrent;
            MaxAvailableCurrent = _Property_MaxAvailableCurrent;
        }

        /// <summary>
        /// Send the current values, after all components were turned on
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            
            //init DLM stuff
            if (DriverActivated)
            {

                //[EAR-1028] - EAR-1028_-_WallboxAreNotSwitchedOnDuringStart_Multiple [SC-000313] // get rid of time out existing (around 30 secs) during startup
                Task.Factory.StartNew(() => 
                {
                    InitDLM();
                });
                
                //send all channels lock state
                foreach (DLMStation s in _Property_Stations.Values)
                {
                    if (s.UseInProject)
                    {
                        // A station's lock, enable state, station packet and priority are sent
                        // once at start. Only stations used in the project are included.
                        SharedProperty spisLock = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(s.Name, "SpSuffix_Lock"));
                        if (spisLock != null)
                        {
                            spisLock.SendValue(s.IsLocked);
                        }

                        //Lock/Unlock
                        bool IsEnabled = !s.IsLocked;
                        SharedProperty spEnableUnlock = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(s.Name, "SpSuffix_Enable"));
                        if (spEnableUnlock != null)
                        {
                            spEnableUnlock.SendValue(IsEnabled);
                        }
                        DLMStationData Data = new DLMStationData(DLMStationData.DlmDataSender.DLM, "", 0x01);
                        Data.Command = DLMStationData.DlmDataCommand.Enable;
                        Data.Parameter = IsEnabled;
                        SharedProperty spStation = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(s.Name, "SpSuffix_Station"));
                        if (spStation != null)
                        {
                            spStation.SendValue(Data);
                        }

                        //send current prio
                        SharedProperty spPrio = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(s.Name, "SpSuffix_Prio"));
                        if (spPrio != null)
                        {
                            spPrio.SendValue(s.PriorityToUse);
                        }
                    }
                }
            }

            //send driver state
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Gets the additional Infos that will be send to the remoteDataHandler -> will provide the SetupUI with this informations
        /// </summary>
        /// <param name="spName"></param>
        /// <param name="spinf"></param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }
            
            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);

            //only use the name from ressource table
            if (spName.EndsWith("SpSuffix_Station"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_Station", "DLM.SpSuffix_Station");
            }
            else if (spName.EndsWith("SpSuffix_ChargeCurrentPhase1"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_ChargeCurrentPhase1", "DLM.SpSuffix_ChargeCurrentPhase1");
            }
            else if (spName.EndsWith("SpSuffix_ChargeCurrentPhase2"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_ChargeCurrentPhase2", "DLM.SpSuffix_ChargeCurrentPhase2");
            }
            else if (spName.EndsWith("SpSuffix_ChargeCurrentPhase3"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_ChargeCurrentPhase3", "DLM.SpSuffix_ChargeCurrentPhase3");
            }
            else if (spName.EndsWith("SpSuffix_ChargeCurrentSet"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_ChargeCurrentSet", "DLM.SpSuffix_ChargeCurrentSet");
            }
            else if (spName.EndsWith("SpSuffix_IsCharging"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_IsCharging", "DLM.SpSuffix_IsCharging");
            }
            else if (spName.EndsWith("SpSuffix_Enable"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_Enable", "DLM.SpSuffix_Enable");
            }
            else if (spName.EndsWith("SpSuffix_Lock"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_Lock", "DLM.SpSuffix_Lock");
            }
            else if (spName.EndsWith("SpSuffix_TransferedEnergy"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_TransferedEnergy", "DLM.SpSuffix_TransferedEnergy");
            }
            else if (spName.EndsWith("SpSuffix_Prio"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_Prio", "DLM.SpSuffix_Prio");
            }
            else if (spName.EndsWith("SpSuffix_CombinedMeassuredCurrentPhase1"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_CombinedMeassuredCurrentPhase1", "DLM.SpSuffix_CombinedMeassuredCurrentPhase1");
            }
            else if (spName.EndsWith("SpSuffix_CombinedMeassuredCurrentPhase2"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_CombinedMeassuredCurrentPhase2", "DLM.SpSuffix_CombinedMeassuredCurrentPhase2");
            }
            else if (spName.EndsWith("SpSuffix_CombinedMeassuredCurrentPhase3"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_CombinedMeassuredCurrentPhase3", "DLM.SpSuffix_CombinedMeassuredCurrentPhase3");
            }

            // The translated name is copied to the shared property so lists of dynamic properties
            // show it too.
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                //Update Shared Property for translation of the DynamicShared Property list e.g. "Set"
                sp.DisplayName = spinf.DisplayName;
            }
        }

        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string newName;
            try
            {
                //e.g. 006cf194-3a40-49c4-bd5e-20fe2e3c9baf.DLM.DLM.Channel#11#SpSuffix_Set
                int SuffixIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
                // Everything up to the last '#' is kept and the translated parts are appended. A
                // name without '#' makes Substring throw; the catch then returns the name
                // unchanged.
                newName = spName.Substring(0, SuffixIndex) + "#";
                if (!String.IsNullOrEmpty(resKeyMidFix))
                {
                    // An empty midfix adds only the translated suffix.
                    newName += PDRes.GetString(resKeyMidFix) + "#";
                }
                newName += PDRes.GetString(resKeySuffix);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                newName = spName;
            }
            return newName;
        }

        /// <summary>
        /// Operations to do while the component is turned off
        /// </summary>
        public override void SimulationOff()
        {
            //for config mode
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            //call parent method
            base.SimulationOff();
        }

        /// <summary>
        /// Operations to do while the component is turned off
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int TimeStampStart = Environment.TickCount;

            try
            {
                // Set first, so a tick that is running right now does not restart the timer.
                StopRequested = true;

                //stop timer
                StopSecondTimer();
                // The null check covers a CleanUp that runs before InitDLM created the provider.
                _cyclicTimerProvider?.UnregisterRegisterTimer(_minuteTimerGuid);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + Ex.Message);
            }
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - TimeStampStart));
            this.PrintMessageToDebugSp("Clean up done.");
        }

        /// <summary>
        /// Creates the dynamic properties for the dynamic channels
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            //add DLM specific properties
            foreach (DLMStation Station in _Property_Stations.Values)
            {
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_IsCharging"), null, new Type[] { typeof(bool) }, SpHandler_StationIsCharging, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_Enable"), typeof(bool), null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_Lock"), typeof(bool), new Type[] { typeof(bool) }, SpHandler_StationLock, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_ChargeCurrentSet"), typeof(float), new Type[] { typeof(float) }, SpHandler_StationChargeCurrentSet, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_ChargeCurrentPhase1"), null, new Type[] { typeof(float) }, SpHandler_StationChargeCurrentPhase1, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_ChargeCurrentPhase2"), null, new Type[] { typeof(float) }, SpHandler_StationChargeCurrentPhase2, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_ChargeCurrentPhase3"), null, new Type[] { typeof(float) }, SpHandler_StationChargeCurrentPhase3, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_TransferedEnergy"), null, new Type[] { typeof(float) }, SpHandler_StationTransferedEnergy, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_Prio"), typeof(byte), new Type[] { typeof(bool), typeof(byte) }, SpHandler_StationPrio, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_Station"), typeof(DLMStationData), new Type[] { typeof(DLMStationData) }, SpHandler_StationDataReceived, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_CombinedMeassuredCurrentPhase1"), null, new Type[] { typeof(float) }, SpHandler_StationCombinedMeassuredCurrent, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_CombinedMeassuredCurrentPhase2"), null, new Type[] { typeof(float) }, SpHandler_StationCombinedMeassuredCurrent, null, false, false);
                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_CombinedMeassuredCurrentPhase3"), null, new Type[] { typeof(float) }, SpHandler_StationCombinedMeassuredCurrent, null, false, false);
            }
        }

        /// <summary>
        /// operation to do when the component is completely build and all other dependend components were build
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            
            //update channel spnames in  dlmchannels
            //for those at cricuit calculator
            foreach (DLMStation Station in this._Property_Stations.Values)
            {
                // The station's SPID is taken from the shared property with the station's name, if
                // one exists.
                SharedProperty spTemp = base.SharedProperties.GetSharedPropertyByInternalName(Station.Name);
                if (spTemp != null)
                {
                    Station.SPID = spTemp.SPID;
                }
            }
            
            //power off as default
            DriverActivated = _Property_DriverOnOff;

            //init 
            FillChannelMap();

            //load runtime values
            RuntimeValuesLoad();

            //init max current to module settings
            Phase1MaxAvailableCurrent = _Property_MaxAvailableCurrent;
            Phase2MaxAvailableCurrent = _Property_MaxAvailableCurrent;
            Phase3MaxAvailableCurrent = _Property_MaxAvailableCurrent;
            MaxAvailableCurrent = _Property_MaxAvailableCurrent;
        }

        /// <summary>
        /// When the module will be deleted by deleting the component 
        /// </summary>
        public override void Dispose()
        {
            //clenaup
            Task.Factory.StartNew(() => 
            { 
                CleanUp();
            });

            // and only than call parent method
            base.Dispose();
        }

        /// <summary>
        /// will be overriden by DLM -> only turning on all available stations
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// called when the system is shutting down
        /// </summary>
        public override void TurnOff()
        {
            //clenaup
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            //call Parent method
            base.TurnOff();
        }

        /// <summary>
        /// override for setting value
        /// </summary>
        /// <param name="sInternalPropertyName"></param>
        /// <param name="value"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // Only properties the base class did not handle are dispatched here.
            bool bReturnValue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bReturnValue)
            {
                if (sInternalPropertyName == "Stations")
                {
                    bReturnValue = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MinCurrent")
                {
                    bReturnValue = TriggerMinCurrent(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ChargeReductionSettleTime")
                {
                    bReturnValue = TriggerChargeReductionSettleTime(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ChargeEnableToDisableDelay")
                {
                    bReturnValue = TriggerChargeEnableToDisableDelay(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxAvailableCurrent")
                {
                    bReturnValue = TriggerMaxAvailableCurrent(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxAllowedCurrentByFuse")
                {
                    bReturnValue = TriggerMaxAllowedCurrent(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BackupCurrent")
                {
                    bReturnValue = TriggerBackupCurrent(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    bReturnValue = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateDelay")
                {
                    bReturnValue = TriggerUpdateDelay(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MinimumCurrentDifference")
                {
                    bReturnValue = TriggerMinimumDifference(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ThresholdOffsetForChargeReductionDetection")
                {
                    bReturnValue = TriggerThresholdOffset(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ShareUnusedCurrent")
                {
                    bReturnValue = TriggerShareUnusedCurrent(value, ref errorMessage);
                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the ChargeReductionSettleTime property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerChargeReductionSettleTime(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_ChargeReductionSettleTime = Convert.ToInt32(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the ChargeEnableToDisableDelay property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerChargeEnableToDisableDelay(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_ChargeEnableToDisableDelay = Convert.ToInt32(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the ShareUnusedCurrent property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerShareUnusedCurrent(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_ShareUnusedCurrent = Convert.ToBoolean(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the Threshold Offset changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerThresholdOffset(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_ThresholdOffsetForChargeReductionDetection = Convert.ToDouble(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the MinimumDifference changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerMinimumDifference(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_MinimumCurrentDifferenceBeforeChange = Convert.ToDouble(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the UpdateDelay property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerUpdateDelay(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_UpdateDelay = Convert.ToInt32(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the OnOff property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                // Keeps the runtime flag in line with the stored setting.
                DriverActivated = _Property_DriverOnOff;
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the MinCurrent property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerMinCurrent(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_MinCurrent = Convert.ToDouble(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the MaxAllowedCurrentByFuse property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerMaxAllowedCurrent(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_MaxAllowedCurrentByFuse = Convert.ToDouble(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the MaxAvailableCurrent property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerMaxAvailableCurrent(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                // Phase maxima fall back to the configured value until the meter sends new ones.
                _Property_MaxAvailableCurrent = Convert.ToDouble(Value);

                //must also set the SP 
                Phase1MaxAvailableCurrent = _Property_MaxAvailableCurrent;
                Phase2MaxAvailableCurrent = _Property_MaxAvailableCurrent;
                Phase3MaxAvailableCurrent = _Property_MaxAvailableCurrent;
                MaxAvailableCurrent = _Property_MaxAvailableCurrent;

                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the BackupCurrent property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerBackupCurrent(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                _Property_BackupCurrent = Convert.ToDouble(Value);
                bReturnValue = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Fired when the Stations property changed
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bReturnValue = false;
            try
            {
                DLMStationList CommunicationChannelListTemp = (DLMStationList)Value;

                //create temp channel list     
                bReturnValue = this.SetDynamicSharedProperties(CommunicationChannelListTemp);

                //update channel id map
                FillChannelMap();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return bReturnValue;
        }
        
        #endregion
        #region Private Methods

        /// <summary>
        /// Create or destroy dynamic shared properties for the given dlm channel list
        /// </summary>
        /// <param name="newList"></param>
        /// <returns></returns>
        private bool SetDynamicSharedProperties(DLMStationList newList)
        {
            bool bReturnValue = true;
            try
            {
                DLMChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, base.SharedProperties, SpHandler_StationDataReceived, SpHandler_StationTransferedEnergy, SpHandler_StationIsCharging, SpHandler_StationChargeCurrentSet, SpHandler_StationChargeCurrentPhase1, SpHandler_StationChargeCurrentPhase2, SpHandler_StationChargeCurrentPhase3, SpHandler_StationLock, SpHandler_StationPrio, SpHandler_StationCombinedMeassuredCurrent, newList, _Property_Stations, ComponentCommunicationFacade.Singleton);

            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                bReturnValue = false;
            }
            return bReturnValue;
        }

        /// <summary>
        /// Gets back the station with the given shared property
        /// </summary>
        /// <param name="sharedProperty"></param>
        /// <returns></returns>
        private DLMStation GetStation(SharedProperty sharedProperty)
        {
            DLMStation Station = null;
            
            //extract channel name from spname
            string ChannelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name);
            // Returns null for a name that is not mapped, an ID that is not in the list, or a
            // station not used in the project. Every handler skips such values.
            if(_channelMapNameToId.ContainsKey(ChannelName))
            {
                string StationId = _channelMapNameToId[ChannelName];
                if (_Property_Stations.Contains(StationId))
                {
                    Station = _Property_Stations[StationId];
                }
            }
            if(Station!=null && Station.UseInProject == false)
            {
                PrintMessageToDebugSp("Station " + Station.Name + " is not used in the project");
                Station = null;
            }
            return Station;
        }

        /// <summary>
        /// Shared property handler for receiving the current set point of a station
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationChargeCurrentSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if(SydefenValueChecker.IsNumeric(value))
            {
                // Set points are rounded to 2 decimals before they are stored.
                double newChargeCurrentSet = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                DLMStation TempStation = GetStation(sharedProperty);
                if (TempStation != null)
                {
                    TempStation.ChargeCurrentSet = newChargeCurrentSet;
                    this.PrintMessageToDebugSp("Charge current set received for station " + TempStation.Name + ": " + newChargeCurrentSet.ToString(), false, true);
                }
            }
        }

        /// <summary>
        /// Shared property handler for receiving the combined meassured current in phase X
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationCombinedMeassuredCurrent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                double newCurrent = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                DLMStation Station = GetStation(sharedProperty);
                if (Station != null)
                {
                    if(sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_CombinedMeassuredCurrentPhase1")))
                    {
                        Station.CombinedMeassuredCurrentMeassuredPhase1 = newCurrent;
                    }
                    else if(sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_CombinedMeassuredCurrentPhase2")))
                    {
                        Station.CombinedMeassuredCurrentMeassuredPhase2 = newCurrent;
                    }
                    else if(sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(Station.Name, "SpSuffix_CombinedMeassuredCurrentPhase3")))
                    {
                        Station.CombinedMeassuredCurrentMeassuredPhase3 = newCurrent;
                    }

                    // A station's combined meter value changes only that station's available
                    // current. A recalculation follows only when it moved by the minimum
                    // difference.
                    UpdateStationAvailableChargeCurrent(Station);
                }
            }
        }

        /// <summary>
        /// Shared property handler for receiving the current in phase 1 of a station
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationChargeCurrentPhase1(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                double newChargeCurrent = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                DLMStation Station = GetStation(sharedProperty);
                if (Station != null)
                {
                    Station.ChargeCurrentMeassuredPhase1 = newChargeCurrent;
                
                    //update sps for sums
                    UpdateChargeSumCurrentSps();
                
                    //recalculate
                    UpdateRemainingCurrents();
                }
            }
        }

        /// <summary>
        /// Shared property handler for receiving the current in phase 2 of a station
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationChargeCurrentPhase2(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                double newChargeCurrent = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                DLMStation Station = GetStation(sharedProperty);
                if (Station != null)
                {
                    Station.ChargeCurrentMeassuredPhase2 = newChargeCurrent;
                
                    //update sps for sums
                    UpdateChargeSumCurrentSps();
                
                    //recalculate
                    UpdateRemainingCurrents();
                }
            }
        }

        /// <summary>
        /// Shared property handler for receiving the current in phase 3 of a station
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationChargeCurrentPhase3(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                double newChargeCurrent = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                DLMStation Station = GetStation(sharedProperty);
                if (Station != null)
                {
                    Station.ChargeCurrentMeassuredPhase3 = newChargeCurrent;
                
                    //update sps for sums
                    UpdateChargeSumCurrentSps();
                
                    //recalculate
                    UpdateRemainingCurrents();
                }
            }
        }

        /// <summary>
        /// Shared property handler for receiving the transfered energy of linked stations
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationTransferedEnergy(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                double energy = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                DLMStation TempStation = GetStation(sharedProperty);
                if (TempStation != null)
                {
                    HandleEnergyChanged(TempStation, energy);
                }
            }
        }

        /// <summary>
        /// Handles the energy changed event
        /// </summary>
        /// <param name="station"></param>
        /// <param name="energy"></param>
        private void HandleEnergyChanged(DLMStation station, double energy)
        {
            // A drop of more than 0.1 in transferred energy is taken as a new session. Example:
            // 12.0 to 0.5 resets the session, 12.0 to 11.95 does not.
            if(energy + 0.1 < station.TransferedEnergy)
            {
                station.ResetSession();
            }
            station.TransferedEnergy = energy;
        }

        /// <summary>
        /// Shared property handler for receiving the priority trigger for a station
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationPrio(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            DLMStation TempStation = GetStation(sharedProperty);
            if (TempStation != null)
            {
                Int32 NewPrio = -1;
                // Boolean true keeps the configured Priority when it is above 0, otherwise uses 1.
                // False sets 0. Numeric values 0 to 3 are taken as they are; others are ignored.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool newPrio = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // Boolean input maps to the same 0 or 1 scale as the numeric input.
                    if (newPrio == true)
                    {
                        NewPrio = 1;
                    }
                    else
                    {
                        NewPrio = 0;
                    }
                    if (newPrio == true)
                    {
                        //old prio OR 1
                        if (TempStation.Priority > 0)
                        {
                            TempStation.PriorityToUse = TempStation.Priority;
                        }
                        else
                        {
                            TempStation.PriorityToUse = 1;
                        }
                    }
                    else
                    {
                        TempStation.PriorityToUse = 0;
                    }
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    //overwrite by former prio setting
                    Int16 newPrio = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    // Values outside 0 to 3 leave the priority unchanged.
                    if (newPrio >= 0 && newPrio <= 3)
                    {
                        TempStation.PriorityToUse = Convert.ToByte(newPrio);
                    }
                }
            }
        }

        /// <summary>
        /// Shared property handler for station state
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationIsCharging(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                DLMStation TempStation = GetStation(sharedProperty);
                if (TempStation != null)
                {
                    HandleChargeStateChange(TempStation, newValue);
                }
            }
        }

        /// <summary>
        /// Handles the chanrge state change event
        /// </summary>
        /// <param name="station"></param>
        /// <param name="ischarging"></param>
        private void HandleChargeStateChange(DLMStation station, bool ischarging)
        {
            // Repeated reports of the same state do nothing. A real change forces a recalculation
            // right away.
            if (station.IsCharging != ischarging)
            {
                station.IsCharging = ischarging;

				//[EAR-1216] - Adaption of ValetMode
                station._ChargingJustStarted = ischarging;

                this.PrintMessageToDebugSp("Charge state changed for station " + station.Name + ": charging = " + ischarging.ToString(), false, true);

                //forced calculation of current distribution
                PerformUpdateCalculation(true);
            }
        }
        
        /// <summary>
        /// Shared property handler for lock state of a station
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationLock(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                DLMStation TempStation = GetStation(sharedProperty);
                if (TempStation != null)
                {
                    // Only a real change of the lock is stored and acted on.
                    if (TempStation.IsLocked != newValue)
                    {
                        //set station lock state
                        TempStation.IsLocked = newValue;
                        // Stored at once, so the lock survives a restart.
                        RuntimeValuesStore();
                        this.PrintMessageToDebugSp("Lock state changed for station " + TempStation.Name + ": locked = " + newValue.ToString(), false, true);

                        //enable/disable station
                        StationEnable(TempStation, !newValue && !NotChargingStationsDisabled);

                        //[EAR-1038] - Important to set the station to its minimum current when the lock state changes
                        StationSetCurrent(TempStation, TempStation.MinCurrent);

                        //forced calculation of current distribution
                        PerformUpdateCalculation(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shared property handler for station data (must be used to enable/disbale Stations and old stations must get actual values)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SpHandler_StationDataReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            DLMStationData stationData = null;
            try
            {
                stationData = (DLMStationData)value;
            }
            catch
            {
                SimpleTrace.Error("DLM - Error converting Shared Property <STATION>");
            }
            if(stationData != null)
            {
                if (stationData.Sender == DLMStationData.DlmDataSender.DLM)
                {
                    // Packets sent by this component come back through the same shared property
                    // and must not be processed as station data.
                    return; //this is a packet from this component
                }

                DLMStation TempStation = GetStation(sharedProperty);
                if (TempStation != null)
                {
                    HandleChargeStateChange(TempStation, stationData.IsCharging);
                    HandleEnergyChanged(TempStation, stationData.TransferedEnergySession);
                    // When set, phase currents come only from the per-phase shared properties and
                    // the packet values are ignored.
                    if(TempStation.IgnoreDlmPacketMeassurements == false)
                    {
                        TempStation.ChargeCurrentMeassuredPhase1 = stationData.CurrentPhase1;
                        TempStation.ChargeCurrentMeassuredPhase2 = stationData.CurrentPhase2;
                        TempStation.ChargeCurrentMeassuredPhase3 = stationData.CurrentPhase3;

                        //update sps for sums
                        UpdateChargeSumCurrentSps();

                        //recalculate
                        UpdateRemainingCurrents();
                    }
                }
            }
        }

        /// <summary>
        /// Shared property handler for debug verbose
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Shared property handler for receiving the max current for the given phase
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_MaxCurrent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                if (sharedProperty == _spInPhase1MaxCurrent)
                {
                    // Values are rounded to 2 decimals. The phase is chosen by comparing the
                    // shared property instance, so an unknown sender changes nothing but still
                    // schedules an update.
                    Phase1MaxAvailableCurrent = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                }
                else if (sharedProperty == _spInPhase2MaxCurrent)
                {
                    Phase2MaxAvailableCurrent = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                }
                else if (sharedProperty == _spInPhase3MaxCurrent)
                {
                    Phase3MaxAvailableCurrent = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                }

                UpdateOtherCurrentsDelayed();
            }
        }

        /// <summary>
        /// Shared property handler for receiving the combined (charge + other) for the given phase
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_CombinedCurrent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                if (sharedProperty == _spInCombinedCurrentSumPhase1)
                {
                    Phase1CombinedCurrentMeassured = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                }
                else if (sharedProperty == _spInCombinedCurrentSumPhase2)
                {
                    Phase2CombinedCurrentMeassured = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                }
                else if (sharedProperty == _spInCombinedCurrentSumPhase3)
                {
                    Phase3CombinedCurrentMeassured = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 2);
                }
                UpdateOtherCurrentsDelayed();
            }
        }

        /// <summary>
        /// Enforces a delayed update of the other currents
        /// </summary>
        private void UpdateOtherCurrentsDelayed()
        {
            // The delay timer runs once (AutoReset is false, set in InitDLM). Starting it again
            // while it runs does not restart it, so values arriving in a burst within 100 ms lead
            // to one update.
            this.otherCurrentsDelayTimer.Start();
        }

        /// <summary>
        /// Delay timer elapsed event for updating the other currents
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OtherCurrentsDelayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UpdateOtherCurrents();
        }

        /// <summary>
        /// Calculate the remaining current
        /// </summary>
        private void UpdateOtherCurrents()
        {
            //deduce the charge currents
            double deduced1 = Phase1CombinedCurrentMeassured - Phase1ChargeCurrent;
            double deduced2 = Phase2CombinedCurrentMeassured - Phase2ChargeCurrent;
            double deduced3 = Phase3CombinedCurrentMeassured - Phase3ChargeCurrent;

            //limit the min value to zero
            if (deduced1 < 0) { deduced1 = 0; }
            if (deduced2 < 0) { deduced2 = 0; }
            if (deduced3 < 0) { deduced3 = 0; }
            
            //Calculate the difference relatet to the last other current value and handle the send new value
            if (deduced1 != Phase1OtherCurrent.GetValueOrDefault() || !Phase1OtherCurrent.HasValue)
            {
                _spOutOtherCurrentSumPhase1.SendValue(deduced1);
            }
            if (deduced2 != Phase2OtherCurrent.GetValueOrDefault() || !Phase2OtherCurrent.HasValue)
            {
                _spOutOtherCurrentSumPhase2.SendValue(deduced2);
            }
            if (deduced3 != Phase3OtherCurrent.GetValueOrDefault() || !Phase3OtherCurrent.HasValue)
            {
                _spOutOtherCurrentSumPhase3.SendValue(deduced3);
            }
            
            //save others current
            Phase1OtherCurrent = deduced1;
            Phase2OtherCurrent = deduced2;
            Phase3OtherCurrent = deduced3;

            //recalculate
            UpdateRemainingCurrents();
            // Remaining currents use the new values first. The available maximum then may trigger
            // a forced recalculation.
            UpdateMaxAvailableCurrent();
        }

        /// <summary>
        /// Calculate the remaining current
        /// </summary>
        private void UpdateRemainingCurrents()
        {
            //get currents to use
            double current1 = (Phase1CombinedCurrentMeassured == 0) ? Phase1ChargeCurrent : Phase1CombinedCurrentMeassured;
            double current2 = (Phase2CombinedCurrentMeassured == 0) ? Phase2ChargeCurrent : Phase2CombinedCurrentMeassured;
            double current3 = (Phase3CombinedCurrentMeassured == 0) ? Phase3ChargeCurrent : Phase3CombinedCurrentMeassured;

            //calculate maximum remaining currents based on fuse known 
            double remaining1 = (_Property_MaxAllowedCurrentByFuse > Phase1MaxAvailableCurrent) ? Phase1MaxAvailableCurrent - current1 : _Property_MaxAllowedCurrentByFuse - current1;
            double remaining2 = (_Property_MaxAllowedCurrentByFuse > Phase2MaxAvailableCurrent) ? Phase2MaxAvailableCurrent - current2 : _Property_MaxAllowedCurrentByFuse - current2;
            double remaining3 = (_Property_MaxAllowedCurrentByFuse > Phase3MaxAvailableCurrent) ? Phase3MaxAvailableCurrent - current3 : _Property_MaxAllowedCurrentByFuse - current3;

            //substract backup current
            remaining1 -= _Property_BackupCurrent;
            remaining2 -= _Property_BackupCurrent;
            remaining3 -= _Property_BackupCurrent;

            //limit the min value to zero
            if (remaining1 < 0) { remaining1 = 0; }
            if (remaining2 < 0) { remaining2 = 0; }
            if (remaining3 < 0) { remaining3 = 0; }

            //send remaining currents
            if (remaining1 != Phase1RemainingCurrent)
            {
                _spOutRemainingCurrentSumPhase1.SendValue(remaining1);
            }
            if (remaining2 != Phase2RemainingCurrent)
            {
                _spOutRemainingCurrentSumPhase2.SendValue(remaining2);
            }
            if (remaining3 != Phase3RemainingCurrent)
            {
                _spOutRemainingCurrentSumPhase3.SendValue(remaining3);
            }

            //save remaining currents
            Phase1RemainingCurrent = remaining1;
            Phase2RemainingCurrent = remaining2;
            Phase3RemainingCurrent = remaining3;
        }

        /// <summary>
        /// Gets back the new calculated max available current depending on the other power consumer
        /// </summary>
        private void UpdateMaxAvailableCurrent()
        {
            double oldMaxAvailableCurrent = MaxAvailableCurrent;

            //considering than other charge current
            double maxAvail1 = ((Phase1OtherCurrent != null) ? Phase1MaxAvailableCurrent - Phase1OtherCurrent.Value : Phase1MaxAvailableCurrent);
            double maxAvail2 = ((Phase2OtherCurrent != null) ? Phase2MaxAvailableCurrent - Phase2OtherCurrent.Value : Phase2MaxAvailableCurrent);
            double maxAvail3 = ((Phase3OtherCurrent != null) ? Phase3MaxAvailableCurrent - Phase3OtherCurrent.Value : Phase3MaxAvailableCurrent);
            
            //find available current
            MaxAvailableCurrent = maxAvail1;
			if (maxAvail2 < MaxAvailableCurrent) { MaxAvailableCurrent = maxAvail2; }
			if (maxAvail3 < MaxAvailableCurrent) { MaxAvailableCurrent = maxAvail3; }

            // A recalculation is forced only when the maximum moved by at least
            // MinimumCurrentDifference, so small meter noise does not trigger it.
            if (Math.Abs(oldMaxAvailableCurrent - MaxAvailableCurrent) >= this._Property_MinimumCurrentDifferenceBeforeChange)
            {
                //recalculate stations charge currents, when max available current changed
                this.PerformUpdateCalculation(true);
            }
        }

        /// <summary>
        /// Performs a reclculation for the given station
        /// Used with the combined meassured current
        /// Then the current is recalculated without the timed update delay
        /// The update delay is used to improve the consistence of the message send/received
        /// </summary>
        /// <param name="station"></param>
        private void UpdateStationAvailableChargeCurrent(DLMStation station)
        {
            double oldAvailableChargeCurrent = station.AvailableChargeCurrent;

            //update the combined current meassurement
            station.UpdateCombinedCurrentMeassured();

            //calculate the new available charge current for this station
            double newAvailableChargeCurrent = station.AvailableChargeCurrent;

            // Same threshold rule, for one station's available current. It is not forced, so
            // UpdateDelay still applies.
            if (Math.Abs(oldAvailableChargeCurrent - newAvailableChargeCurrent) >= this._Property_MinimumCurrentDifferenceBeforeChange)
            {
                //recalculate stations charge currents, when the available charge current of the station changed
                this.PerformUpdateCalculation(false, true);
            }
        }

        /// <summary>
        /// Shared property handler for driver in / out
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool isActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                //when off --> on
                if (isActivated == true && DriverActivated == false)
                {
                    // Runs on a worker task so the shared property handler returns without waiting
                    // for timer setup.
                    Task.Factory.StartNew(() => 
                    { 
                        InitDLM();
                    });
                }
                //when on --> off
                else if (isActivated == false && DriverActivated == true)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                DriverActivated = isActivated;
            }
        }

        /// <summary>
        /// Operations to do while the component is turned on
        /// </summary>
        private void InitDLM()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int TimeStampStart = Environment.TickCount;

            StopRequested = false;
            try
            {
                //prework for other currents calculation
                this.otherCurrentsDelayTimer.AutoReset = false;
                this.otherCurrentsDelayTimer.Elapsed += new ElapsedEventHandler(OtherCurrentsDelayTimer_Elapsed);
                
                //start recalculation timer
                StartSecondTimer();

                //start cyclic timer
                _cyclicTimerProvider = new CyclicTimerProvider();
                _minuteTimerGuid = _cyclicTimerProvider.RegisterTimer(60, _minuteTimerCallback);
                
                PrintMessageToDebugSp("Init done.");
            }
            catch (Exception Ex)
            {
                PrintMessageToDebugSp("Error initializing DLM: " + Ex.Message);
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + Ex.Message);
            }

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - TimeStampStart));
        }

        /// <summary>
        /// Perfomed every minute
        /// </summary>
        /// <param name="obj"></param>
        private void _minuteTimerCallback(string obj)
        {
            if(disableMinuteCalc == false)
            {
                //perform recalculation every minute - needed for debugging
                PrintMessageToDebugSp("Minutly forced recalculation.", false, true);
                // Forced once a minute even without new values, keeping additional current.
                PerformUpdateCalculation(true, true);
            }
        }

        /// <summary>
        /// Start the timer that check every second if the current must be changed depending on the degree of availability
        /// </summary>
        private void StartSecondTimer()
        {
            // Any running timer is disposed first, so only one second timer exists.
            if (_SecondTimer != null)
            {
                StopSecondTimer();
            }
            _SecondTimer = new System.Timers.Timer();

            _SecondTimer.Interval = 1000;

            // Removing before adding keeps a single Elapsed subscription on this instance.
            _SecondTimer.Elapsed -= _SecondTimer_Elapsed;
            _SecondTimer.Elapsed += _SecondTimer_Elapsed;

            _SecondTimer.Start();
        }

        /// <summary>
        /// Stop the timer that check every second if the current must be changed depending on the degree of availability
        /// </summary>
        private void StopSecondTimer()
        {
            if (_SecondTimer != null)
            {
				int TimeStampStart = Environment.TickCount;

                _SecondTimer.Elapsed -= _SecondTimer_Elapsed;
                _SecondTimer.Stop();
                _SecondTimer.Dispose();
                _SecondTimer = null;
            }
        }

        /// <summary>
        /// Elapsed event of the second timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SecondTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped while the tick is handled, so a slow calculation cannot overlap the next
            // tick. It is restarted at the end unless a stop was requested.
            _SecondTimer.Stop();
            //Perform recalculation for chargetimes of stations if forced or recalculation requested preriod occured
            //ALWAYS called to act as timer

			//[EAR-1216] - Adaption of ValetMode
            foreach (DLMStation channel in _Property_Stations.Values)
			{
                if(channel.UseInProject == true)
                {
			        // Charge time grows by one per tick for every used station. It orders which
			        // station is switched on or off first.
			        channel.IncrementChargeTime();
                }
			}

            //recalculation
            if (RecalculationRequested)
            {
                // Runs calculations that were refused earlier because of UpdateDelay or a
                // calculation in progress.
                PerformUpdateCalculation(false, true);
            }

            //share unused current, even if no recalculation took place
            ShareUnusedCurrent();
            
            //second timer
            if (!StopRequested)
            {
                // StopRequested is set by CleanUp. After it, the timer is not restarted and the
                // cycle ends.
                _SecondTimer.Start();
            }
        }

        /// <summary>
        /// Start the calculation 
        /// </summary>
        private void PerformUpdateCalculation(bool forceCalculation, bool keepAdditionalCurrent=false)
        {
            if (DriverActivated)
            {
				// forceCalculation means from main thread, while calculation from above
                bool doCalculation = TimeFunctions.IsTimeoutEllapsed(_LastCalculationTimeStamp, _Property_UpdateDelay * 1000) || forceCalculation;

                //check if calculation is in progress
                if (RecalculationInProgress && !forceCalculation)
                {
                    //abort this start
                    doCalculation = false;
                }
                
                //check if the timeout since the last calc has ellapsed
                if (!doCalculation)
                {
                    // A deferred request is picked up by the second timer on its next tick.
                    RecalculationRequested = true;
                    return;
                }

                try
                {
                    this.RecalculationInProgress = true;
                    this.RecalculationRequested = false;
                    
                    //RECALCULATION STARTS HERE ///////////////////////////////////
                    _LastCalculationTimeStamp = Environment.TickCount;

                    //get number of charging stations
                    int numberOfChargingStations = 0;
                    double currentTotal = 0, meassuredCurrentTotal = 0;
                    foreach (DLMStation Station in _Property_Stations.Values)
                    {
                        if (Station.UseInProject && Station.IsCharging)
                        {
                            numberOfChargingStations++;
                            currentTotal += Station.ChargeCurrentSet;
                            meassuredCurrentTotal += Station.ChargeCurrentMeassured;
                        }
                    }

                    //output actual values
                    this.PrintMessageToDebugSp("Maximum (Phase) Current (max available current considering backup current and fuse limit): " + MaxAvailableCurrent.ToString() + " (" + MaxAvailableCurrentBackupCorrected.ToString() + ")", false, true);
                    this.PrintMessageToDebugSp("Number of charging stations: " + numberOfChargingStations.ToString(), false, true);
                    this.PrintMessageToDebugSp("Current total (maximum) charge current (should be <= MaxCurrent - BackupCurrent): " + currentTotal.ToString(), false, true);
                    this.PrintMessageToDebugSp("Current total (maximum) charge current meassured: " + meassuredCurrentTotal.ToString(), false, true);
                    
                    //send number of charging stations
                    if(LastNumberOfChargingStations != numberOfChargingStations)
                    {
                        _spOutNumberOfChargingStations?.SendValue(numberOfChargingStations);
                        _spOutAtLeastOneStationIsCharging?.SendValue(numberOfChargingStations > 0);
                    }
                    LastNumberOfChargingStations = numberOfChargingStations;

                        //deactivate or read currents to the remaining stations
                        bool enough = true;
                        // Share each charging station would get if one more station joined: the
                        // corrected budget divided by (charging stations + 1). Example: budget 39
                        // A with 2 stations charging gives 39 / 3 = 13 A. This is at least the
                        // default MinCurrent of 6 A, so there is room for another station.
                        double remainingCurrent = (MaxAvailableCurrentBackupCorrected) / (numberOfChargingStations + 1);

                        //[EAR-1216] - Adaption of ValetMode
                        foreach (DLMStation Station in _Property_Stations.Values)
                        {
                            if (Station.UseInProject && Station.CurrentPriority && Station.IsCharging)
                            {
                                double maxAvail = MaxAvailableCurrentBackupCorrected;
                                if (Station.MaxCurrent < maxAvail)
                                {
                                    maxAvail = Station.MaxCurrent;
                                }

                                // A charging station with CurrentPriority takes its own limit
                                // first: the lower of the budget and its MaxCurrent. The rest is
                                // split over the charging count. Example: budget 39 A, prioritized
                                // MaxCurrent 16 A, 3 charging stations gives (39 - 16) / 3 = 7.67
                                // A. Only the first such station in list order is used.
                                remainingCurrent = (MaxAvailableCurrentBackupCorrected - maxAvail) / numberOfChargingStations;
                                break;
                            }
                        }
  


                        // Whether another station can be switched on, or not-charging stations
                        // must be disabled, depends only on this comparison with MinCurrent.
                        enough = (remainingCurrent >= this._Property_MinCurrent);

                        bool? enable = null;
                        bool stationActivated = false;

                        if (enough)
                        {
                            //if the remaining current is exact or greater then the allowed miniumum
                            //try to find a temporarry deactivated station and enable it
                            if (ActivateNextTemporarryDeactivatedStation())
                            {
                                //do the last recalculation with a new number of charging stations
                                PerformUpdateCalculation(true, keepAdditionalCurrent);
                                // The inner call has already set the currents with the new count.
                                // This flag stops the outer call from applying its outdated
                                // per-station value afterwards.
                                stationActivated = true;
                            }
                            else
                            {
                                this.PrintMessageToDebugSp("Enought current for at least one more station -> enable not-charging stations.", false, true);
                                enable = true;
                                // Cleared here and set below, this flag is read by the lock
                                // handler. It decides whether an unlocked station may be enabled
                                // right away.
                                NotChargingStationsDisabled = false;
                            }
                        }
                        else
                        {
                            //if the remaining current is smaller than the allowed miniumum
                            //disable the not-charging stations
                            this.PrintMessageToDebugSp("Not enought current for another station -> disable not-charging stations.", false, true);
                            enable = false;
                            NotChargingStationsDisabled = true;
                        }

                        //apply state for stations (only non-charging ones allowed, since charging ones are now disbalaning after timeout!)
                        if (enable.HasValue)
                        {
                            // Only unlocked stations that are not charging are switched here.
                            // Charging stations are reduced or deactivated further down through
                            // their current.
                            foreach (DLMStation Station in _Property_Stations.Values)
                            {
                                //find non-locked and non-charging stations to disable or enable
                                if (Station.UseInProject && !Station.IsLocked && !Station.IsCharging)
                                {
                                    if (Station.IsEnabled != enable.Value)
                                    {
                                        StationEnable(Station, enable.Value);
                                    }
                                }
                            }
                        }

                        //just apply changes if no station was activated (to have smooth behaviour - times out of ACC!)
                        if (!stationActivated)
                        {


                            //set new charging current for charging stations
                            double newMaxCurrent = MaxAvailableCurrentBackupCorrected;
                            // With no charging station the whole budget is kept as the per-station
                            // value. This avoids a division by zero.
                            if (numberOfChargingStations > 0)
                            {
                                newMaxCurrent = newMaxCurrent / numberOfChargingStations;
                            }
                            this.PrintMessageToDebugSp(String.Format("New (maximum) charge current per station: {0}A", Math.Round(newMaxCurrent, 3)), false, true);

                            bool priorizedStationAlreadyFilled = false;
                            foreach (DLMStation Station in _Property_Stations.Values)
                            {
                                //[EAR-1216] - Adaption of ValetMode

                                if (Station.UseInProject && Station.CurrentPriority && Station.IsCharging)
                                {
                                    // A prioritized station that was temporarily disabled ends the
                                    // search. No priority share is assigned, and all stations fall
                                    // through to the equal split below.
                                    if (Station.TemporarryDisabled)
                                    {
                                        //disables prioritized station
                                        break;
                                    }
                                    double stationSetCurrent = MaxAvailableCurrentBackupCorrected;
                                    if (Station.MaxCurrent < stationSetCurrent)
                                    {
                                        stationSetCurrent = Station.MaxCurrent;
                                    }

                                    if (stationSetCurrent >= this._Property_MinCurrent)
                                    {
                                        this.PrintMessageToDebugSp(String.Format("PRIORIZED station found - set its current to {0} A", Math.Round(stationSetCurrent, 3)), false, true);
                                        this.StationSetCurrent(Station, stationSetCurrent, keepAdditionalCurrent);
                                        priorizedStationAlreadyFilled = true;

                                        // Remaining stations share what the prioritized station
                                        // leaves. Example: budget 39 A, prioritized set to 16 A, 3
                                        // charging stations gives (39 - 16) / 2 = 11.5 A each.
                                        // With a single charging station the whole remainder stays
                                        // as the value.
                                        newMaxCurrent = MaxAvailableCurrentBackupCorrected - stationSetCurrent;
                                        if (numberOfChargingStations > 1)
                                        {
                                            newMaxCurrent = newMaxCurrent / (numberOfChargingStations - 1);
                                        }
                                        this.PrintMessageToDebugSp(string.Format("New (maximum) charge current for the remaining stations: {0}A", Math.Round(newMaxCurrent, 3)), false, true);
                                    }
                                    else
                                    {

                                        if (stationSetCurrent < this._Property_MinCurrent)
                                        {
                                            // Passing false allows a prioritized station to be
                                            // chosen as the last candidate. This lets a station
                                            // whose limit is below MinCurrent be taken out.
                                            DeactivateNextChargingStation(false);
                                        }
                                    }
                                    // Only the first prioritized charging station in list order is
                                    // handled.
                                    break;
                                }
                            }

                            if (newMaxCurrent >= this._Property_MinCurrent)
                            {
                                this.PrintMessageToDebugSp("New (maximum) charge current per station is above the minimum -> just send it to the active stations.", false, true);
                                foreach (DLMStation Station in _Property_Stations.Values)
                                {
                                    // The prioritized station already got its own value and must
                                    // not be overwritten by the equal share.
                                    if (Station.UseInProject && !(Station.CurrentPriority && priorizedStationAlreadyFilled))
                                    {
                                        if (Station.IsCharging == true)
                                        {
                                            //use the calculated value and send it to the stations
                                            this.StationSetCurrent(Station, newMaxCurrent, keepAdditionalCurrent);
                                        }
                                        else
                                        {
                                            //ensure non-charging satations always have minimum set!
                                            this.StationSetCurrent(Station, this._Property_MinCurrent);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                this.PrintMessageToDebugSp("New (maximum) charge current per station is below the minimum -> deactivate charging station(s).", false, true);
                                //deactivate charging station(s) --> until new max current for one cs per cs is above the allowed minimum
                                if (this.DeactivateNextChargingStation(true) && (this.GetNumberOfChargingStations() > 0))
                                {
                                    this.PerformUpdateCalculation(true, keepAdditionalCurrent);
                                }
                            }
                        }
                    //RECALCULATION STOPS HERE ///////////////////////////////////
                }
                catch (Exception Ex)
                {
                    PrintMessageToDebugSp("Recalculation Exception: " + Ex.Message, true);
                }
                finally
                {
                    // Cleared in finally so an exception cannot block later unforced calculations.
                    this.RecalculationInProgress = false;
                }
            }
        }
        /// <summary>
        /// Distributes the current that is not charged by a vehicle 
        /// => share unused current with other wallboxes 
        /// </summary>
        private void ShareUnusedCurrent()
        {
            if (this._Property_ShareUnusedCurrent)
            {
                //not used current of wallboxes with not locked priority and reduced charging (limited by the wallbox / vehicle)
                double additionalCurrentToShare;

                int numberOfFullyChargingStations;
                // Example: three stations charging, one reduced with 16 A assigned and 10 A
                // measured. That gives 6 A to share over 2 stations, 3 A each.
                GetUnusedCurrent(out additionalCurrentToShare, out numberOfFullyChargingStations);

                //round to 2 digits ( = calc error )
                additionalCurrentToShare = Math.Round(additionalCurrentToShare, 2);

                //Calculate the additional current for the other charging stations
                double additionalCurrentPerStation = additionalCurrentToShare;
                // The loop below reaches exactly the stations counted as fully charging. With a
                // count of zero, nothing is sent even though the per-station value keeps the whole
                // amount.
                if (numberOfFullyChargingStations > 0)
                {
                    additionalCurrentPerStation = additionalCurrentPerStation / numberOfFullyChargingStations;
                }

                // Stations are only updated when the total to share or the number of receiving
                // stations changed. The last values start at -1, so the first tick always sends.
                if (!lastAdditionalCurrentToShare.Equals(additionalCurrentToShare) || !lastNumberOfFullyChargingStations.Equals(numberOfFullyChargingStations))
                {
                    lastNumberOfFullyChargingStations = numberOfFullyChargingStations;
                    lastAdditionalCurrentToShare = additionalCurrentToShare;
                    this.PrintMessageToDebugSp("ShareUnusedCurrent() - Cumulated additional current to share over " + numberOfFullyChargingStations.ToString() + " fully charging stations: " + additionalCurrentToShare.ToString() + " -> " + additionalCurrentPerStation.ToString() + " additional current per station", false, true);
                    foreach (DLMStation Station in _Property_Stations.Values)
                    {
                        // Stations that show a charge reduction give current away and never
                        // receive the shared current.
                        if (Station.UseInProject && Station.IsCharging && Station.IsChargeReduced(this._Property_ThresholdOffsetForChargeReductionDetection, _Property_ChargeReductionSettleTime * 1000) == false)
                        {
                            StationSetAdditionalCurrent(Station, additionalCurrentPerStation);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Calcutales the current that is not used by the stations
        /// </summary>
        /// <param name="additionalCurrentToShare">current total</param>
        /// <param name="numberOfFullyChargingStations">number of stations consuming the current fully</param>
        private void GetUnusedCurrent(out double additionalCurrentToShare, out int numberOfFullyChargingStations)
        {
            additionalCurrentToShare = 0;
            double meassuredChargeCurrentTotalForAllStations = 0;
            numberOfFullyChargingStations = 0;
            foreach (DLMStation Station in _Property_Stations.Values)
            {
                //process only managed charging wallboxes
                if (Station.UseInProject && Station.IsCharging)
                {
                    // This total is summed but only the per-station difference feeds the result.
                    meassuredChargeCurrentTotalForAllStations += Station.ChargeCurrentMeassured;

                    if (Station.IsChargeReduced(_Property_ThresholdOffsetForChargeReductionDetection, _Property_ChargeReductionSettleTime * 1000))
                    {
                        //but retrieve the additional current from wallboxes that shows a charge reduction and sum
                        //The additional current is considered by  the wallbox instance in the handler function
                        //- optimizably usage of additional current

                        if (!Station.ChargeCurrentMeassured.Equals(Station.LastChargeCurrentMeassured))
                        {
                            Station.LastChargeCurrentMeassured = Station.ChargeCurrentMeassured;
                            this.PrintMessageToDebugSp("Charge Reduction detected for station " + Station.Name + " (meassured=" + Station.ChargeCurrentMeassured.ToString() + " / total=" + Station.ChargeCurrentTotal.ToString() + ") -> using the difference between meassured and calculated (" + Station.ChargeCurrentSet.ToString() + ") (without aditional current)", false, true);
                        }

                        // Unused current is the assigned current minus what the vehicle actually
                        // draws. A measurement above the assignment lowers the sum.
                        additionalCurrentToShare += Station.ChargeCurrentAssigned - Station.ChargeCurrentMeassured;
                    }
                    else
                    {
                        numberOfFullyChargingStations++;
                    }
                }
            }

        }

        /// <summary>
        /// Gets back the number of currently enabled charging stations
        /// </summary>
        /// <returns></returns>
        private int GetNumberOfChargingStations()
        {
            int numberOfChargingStations = 0;
            foreach (DLMStation Station in _Property_Stations.Values)
            {
                // Unlike the count in the calculation, this one also requires IsEnabled.
                if (Station.UseInProject && Station.IsEnabled && Station.IsCharging)
                {
                    numberOfChargingStations++;
                }
            }
            return numberOfChargingStations;
        }

        /// <summary>
        /// Activates if available one charging station after another 
        /// </summary>
        /// <returns>tru if a new station was activated</returns>
        private bool ActivateNextTemporarryDeactivatedStation()
        {
            DLMStation Station = null;
            //try to get one temporarry deactivated station with the given charge time order
            //gets first the station, that shall charge for the highest time at the moment and if no station was found
            //the the next lower prio etc

            //[EAR-1216] - Adaption of ValetMode

            //byteMaxValue is valet parking / prioritiy
            Station = GetStationWithMinChargeTime(StationFilter.OnlyTemporarryDeactivatedStations, byte.MaxValue);

            if (Station == null)
            {
                Station = GetStationWithMinChargeTime(StationFilter.OnlyTemporarryDeactivatedStations, 0x03);
            }
            if (Station == null)
            {
                Station = GetStationWithMinChargeTime(StationFilter.OnlyTemporarryDeactivatedStations, 0x02);
            }
            if (Station == null)
            {
                Station = GetStationWithMinChargeTime(StationFilter.OnlyTemporarryDeactivatedStations, 0x01);
            }
            if (Station == null)
            {
                Station = GetStationWithMinChargeTime(StationFilter.OnlyTemporarryDeactivatedStations, 0x00);
            }
            
            if (Station != null)
            {
                //clear temporarry disable flag in station
                Station.TemporarryDisabled = false;

                //enable the station 
                StationSetCurrent(Station, this._Property_MinCurrent);
                StationEnable(Station, true);

                //i know, this is a hack, but for iterations of calculation to be much faster
                //the station is get back manualy as charging right now
                Station.IsCharging = true;
            }
            return Station != null;
        }
        
        /// <summary>
        /// Deactivates if available one charging station after another 
        /// => disablestation
        /// </summary>
        /// <returns>true, if a new station was deactivated</returns>
        private bool DeactivateNextChargingStation(bool ignorePriorizedStation)
        {
            DLMStation Station = null;
            //try to get one charging station with the given charge time order
            //gets first the station, that shall charge for the biggest time at the  moment and if no station was found
            //the the next higher prio etc
            Station = GetStationWithMaxChargeTime(StationFilter.OnlyStationsThatAreCharging, 0x00);
            if (Station == null)
            {
                Station = GetStationWithMaxChargeTime(StationFilter.OnlyStationsThatAreCharging, 0x01);
            }
            if (Station == null)
            {
                Station = GetStationWithMaxChargeTime(StationFilter.OnlyStationsThatAreCharging, 0x02);
            }
            if (Station == null)
            {
                Station = GetStationWithMaxChargeTime(StationFilter.OnlyStationsThatAreCharging, 0x03);
            }
            
            //[EAR-1216] - Adaption of ValetMode
            if (ignorePriorizedStation == false)
            {
                if (Station == null)
                {
                    Station = GetStationWithMaxChargeTime(StationFilter.OnlyStationsThatAreCharging, byte.MaxValue);
                }
            }
        
            if (Station != null)
            {
                //set temporarry deactivated
                Station.TemporarryDisabled = true;
                
                //disable the found station
                StationSetCurrent(Station, 0);
                StationEnable(Station, false);
            }
            return Station != null;
        }

        /// <summary>
        /// Gets back the station with the max charge time in the given filter conditions
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="priority">priority to search for</param>
        /// <returns></returns>
        private DLMStation GetStationWithMaxChargeTime(StationFilter filter, byte priority)
        {
            DLMStation Station = null;
            // Starting at int.MinValue lets any matching station qualify. With equal charge times,
            // the first one in list order is kept because the comparison is strict.
            int chargeTime = int.MinValue;

            foreach (DLMStation Channel in _Property_Stations.Values)
            {
                if (Channel.UseInProject)
                {
                    byte chanPrio = Channel.PriorityToUse;
                    //Override the priority if the current priority attribute is set
                    if (Channel.CurrentPriority == true)
                    {
                        // CurrentPriority overrides the stored priority. Such stations only match
                        // a search for 255.
                        chanPrio = byte.MaxValue;
                    }

                    if (priority == chanPrio)
                    {
                        bool StationFound = false;
                        if (filter == StationFilter.OnlyStationsThatAreCharging)
                        {
                            if (Channel.IsCharging)
                            {
                                StationFound = true;
                            }
                        }
                        if (filter == StationFilter.OnlyTemporarryDeactivatedStations)
                        {
                            if (Channel.TemporarryDisabled == true)
                            {
                                StationFound = true;
                            }
                        }

                        if (StationFound)
                        {
                            if (Channel.ChargeTime > chargeTime)
                            {
                                chargeTime = Channel.ChargeTime;
                                Station = Channel;
                            }
                        }
                    }
                }
            }
            return Station;
        }

        /// <summary>
        /// Gets back the station with the min charge time in the given filter conditions
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="priority">priority to search for</param>
        /// <returns></returns>
        private DLMStation GetStationWithMinChargeTime(StationFilter filter, byte priority)
        {
            DLMStation Station = null;
            // Starting at int.MaxValue lets any matching station qualify. With equal charge times,
            // the first one in list order is kept.
            int chargeTime = int.MaxValue;

            foreach (DLMStation Channel in _Property_Stations.Values)
            {
                if (Channel.UseInProject)
                {
                    if (priority == Channel.PriorityToUse)
                    {
                        bool StationFound = false;
                        if (filter == StationFilter.OnlyStationsThatAreCharging)
                        {
                            if (Channel.IsCharging)
                            {
                                StationFound = true;
                            }
                        }
                        if (filter == StationFilter.OnlyTemporarryDeactivatedStations)
                        {
                            if (Channel.TemporarryDisabled == true)
                            {
                                StationFound = true;
                            }
                        }

                        if (StationFound)
                        {
                            if (Channel.ChargeTime < chargeTime)
                            {
                                chargeTime = Channel.ChargeTime;
                                Station = Channel;
                            }
                        }
                    }
                }
            }
            return Station;
        }

        /// <summary>
        /// Enable / disbale the given station
        /// </summary>
        /// <param name="station"></param>
        /// <param name="enable"></param>
        private void StationEnable(DLMStation station, bool enable)
        {
            if (station.UseInProject)
            {
                SharedProperty sp;
                // The Enable shared property is sent only on a state change. The station packet
                // below is sent on every call.
                if (station.IsEnabled != enable)
                {
                    if (enable)
                    {
                        this.PrintMessageToDebugSp("Re-Enable station " + station.Name);
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Disable station " + station.Name);
                    }

                    station.IsEnabled = enable;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpSuffix_Enable"));
                    if (sp != null)
                    {
                        sp.SendValue(enable);
                    }
                }

                DLMStationData Data = new DLMStationData(DLMStationData.DlmDataSender.DLM, "", 0x01);
                Data.Command = DLMStationData.DlmDataCommand.Enable;
                Data.Parameter = enable;
                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpSuffix_Station"));
                if (sp != null)
                {
                    sp.SendValue(Data);
                }
            }
            else
            {
                this.PrintMessageToDebugSp("StationEnable() -> Station " + station.Name + " not enabled for the project.");
            }
        }

        /// <summary>
        /// Set the current for a station
        /// </summary>
        /// <param name="station">Station to set current</param>
        /// <param name="newMaximumChargeCurrent">charge current</param>
        private void StationSetCurrent(DLMStation station, double newMaximumChargeCurrent, bool keepAdditionalCurrent = false)
        {
            if (station.UseInProject)
            {
                double oldMaximumChargeCurrent = station.ChargeCurrentTotal;

                double limitedMaximumChargeCurrent;
                string debugMassageTemp;
                //check differnece to last value
                if (station.ChangeChargeCurrent(newMaximumChargeCurrent, _Property_MinimumCurrentDifferenceBeforeChange, out limitedMaximumChargeCurrent, out debugMassageTemp, keepAdditionalCurrent))
                {
                    // The limited value replaces the requested one, so both outputs send what the
                    // station accepted.
                    newMaximumChargeCurrent = limitedMaximumChargeCurrent;

                    this.PrintMessageToDebugSp("Send new (maximum) charge current to station " + station.Name + " (old / new): " + Math.Round(oldMaximumChargeCurrent, 3).ToString() + " / " + Math.Round(newMaximumChargeCurrent, 3).ToString());
                    if (!String.IsNullOrEmpty(debugMassageTemp))
                    {
                        this.PrintMessageToDebugSp(debugMassageTemp, false, true);
                    }

                    //send current value
                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpSuffix_ChargeCurrentSet"));
                    if (sp != null)
                    {
                        sp.SendValue(newMaximumChargeCurrent);
                    }

                    DLMStationData Data = new DLMStationData(DLMStationData.DlmDataSender.DLM, "", 0x01);
                    Data.Command = DLMStationData.DlmDataCommand.Current;
                    Data.Parameter = newMaximumChargeCurrent;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpSuffix_Station"));
                    if (sp != null)
                    {
                        sp.SendValue(Data);
                    }
                }
                else
                {
                    //[EAR-1057] - Download buffer prolems (EAR-1029)
                    this.PrintMessageToDebugSp(String.Format("Don't send new (maximum) charge current to station {0} as difference is to small (old/new/newLimited): {1}A / {2}A / {3}A", station.Name, Math.Round(oldMaximumChargeCurrent, 3), Math.Round(newMaximumChargeCurrent, 3), Math.Round(limitedMaximumChargeCurrent, 3)), false, true);
                }
            }
            else
            {
                this.PrintMessageToDebugSp("StationSetCurrent() -> Station " + station.Name + " not enabled for the project.");
            }
        }

        /// <summary>
        /// Set the additional current for a station
        /// </summary>
        /// <param name="station">Station to set current</param>
        /// <param name="additionalCurrentPerStation">charge current</param>
        private void StationSetAdditionalCurrent(DLMStation station, double additionalCurrentPerStation)
        {
            if (station.UseInProject)
            {
                //calculate the new set current
                double chargeCurrentSet = station.ChargeCurrentSet + additionalCurrentPerStation;
                //limit the set current to the max available
                if (chargeCurrentSet > MaxAvailableCurrentBackupCorrected)
                {
                    chargeCurrentSet = MaxAvailableCurrentBackupCorrected;
                }

                double oldAdditionalChargeCurrent = station.AdditionalChargeCurrent;

                //check differnece to last value
                if (station.ChangeAdditionalChargeCurrent(additionalCurrentPerStation, _Property_MinimumCurrentDifferenceBeforeChange))
                {
                    this.PrintMessageToDebugSp("Send new (additional) charge current to station " + station.Name + " (old / new): " + oldAdditionalChargeCurrent.ToString() + " / " + additionalCurrentPerStation.ToString(), false, true);

                    // limit the ma charge current 
                    double chargeCurrentTotal = station.ChargeCurrentTotal;
                    // The total sent includes the additional current and is capped at the
                    // station's own MaxCurrent.
                    if (chargeCurrentTotal > station.MaxCurrent)
                    {
                        chargeCurrentTotal = station.MaxCurrent;
                    }

                    //Send new Set Current
                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpSuffix_ChargeCurrentSet"));
                    if (sp != null)
                    {
                        sp.SendValue(chargeCurrentTotal);
                    }

                    //CAMPER-808
                    DLMStationData Data = new DLMStationData(DLMStationData.DlmDataSender.DLM, "", 0x01);
                    Data.Command = DLMStationData.DlmDataCommand.Current;
                    Data.Parameter = chargeCurrentTotal;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpSuffix_Station"));
                    if (sp != null)
                    {
                        sp.SendValue(Data);
                    }
                }
                else
                {
                    this.PrintMessageToDebugSp("Don't send new (maximum) charge current to station " + station.Name + " as difference of the additional current is to small (old/new): " + Math.Round(oldAdditionalChargeCurrent, 3).ToString() + " / " + Math.Round(additionalCurrentPerStation, 3).ToString(), false, true);
                }
            }
            else
            {
                this.PrintMessageToDebugSp("StationSetAdditionalCurrent() -> Station " + station.Name + " not enabled for the project.");
            }
        }

        /// <summary>
        /// overriden => if this flag is enabled the property can be not seen in the property list in eBoxBasic -> class attribute is enabled by default
        /// </summary>
        /// <returns></returns>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Output a string to the standard out and to the trace files
        /// </summary>
        /// <param name="message">message to output</param>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            // Verbose-only messages appear only while DebugVerbose is on. Others are always sent.
            if (verboseOnly == false || Verbose == true)
            {
                string sTemp = message;

                if(_spOutDebug != null)
                {
                    _spOutDebug.SendValue(sTemp);
                }

                // Trace output is written at error level only when requested.
                if (traceLog)
                {
                    SimpleTrace.Error("DLM: " + message);
                }
            }
        }

        /// <summary>
        /// Store the lock of the stations in the runtime values
        /// </summary>
        private void RuntimeValuesStore()
        {
            SerializableIntBoolKeyValuePairList temp = new SerializableIntBoolKeyValuePairList();
            foreach (DLMStation station in _Property_Stations.Values)
            {
                temp.Add(new SerializableKeyValuePairs.SerializableIntBoolKeyValuePair(new KeyValuePair<int,bool>(station.ID, station.IsLocked)));
            }
            // Locks are stored as station ID to lock state pairs.
            base.SetRTValue("LockStates", temp);
        }

        /// <summary>
        /// Load the locks of the stations from the runtime values
        /// And update the stations lock state
        /// </summary>
        private void RuntimeValuesLoad()
        {
            SerializableIntBoolKeyValuePairList temp = new SerializableIntBoolKeyValuePairList();
            temp = (SerializableIntBoolKeyValuePairList)base.GetRTValue("LockStates");
            // Stations without a stored pair keep their lock. Pairs for unknown IDs are ignored.
            if (temp != null)
            {
                foreach (DLMStation station in _Property_Stations.Values)
                {
                    foreach (SerializableKeyValuePairs.SerializableIntBoolKeyValuePair pair in temp)
                    {
                        if (pair.Key.Equals(station.ID))
                        {
                            station.IsLocked = pair.Value;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the map channel name to channel property id
        /// </summary>
        private void FillChannelMap()
        {
            _channelMapNameToId.Clear();
            foreach(DLMStation s in _Property_Stations.Values)
            {
                // With duplicate station names, the first station keeps the name and later ones
                // are never found by name.
                if(!_channelMapNameToId.ContainsKey(s.Name))
                {
                    _channelMapNameToId.Add(s.Name, s.ID.ToString());
                }
            }
        }

        /// <summary>
        /// Updates the shared properties for  the charge current sums over the stations
        /// </summary>
        private void UpdateChargeSumCurrentSps()
        {
            double sumPhase1 = 0, sumPhase2 = 0, sumPhase3 = 0;
            foreach (DLMStation station in _Property_Stations.Values)
            {
                if (station.UseInProject)
                {
                    sumPhase1 += station.ChargeCurrentMeassuredPhase1;
                    sumPhase2 += station.ChargeCurrentMeassuredPhase2;
                    sumPhase3 += station.ChargeCurrentMeassuredPhase3;
                }
            }
            if (Phase1ChargeCurrent != sumPhase1)
            {
                Phase1ChargeCurrent = sumPhase1;
                _spOutChargeCurrentSumPhase1.SendValue(sumPhase1);
            }
            if (Phase2ChargeCurrent != sumPhase2)
            {
                Phase2ChargeCurrent = sumPhase2;
                _spOutChargeCurrentSumPhase2.SendValue(sumPhase2);
            }
            if (Phase3ChargeCurrent != sumPhase3)
            {
                Phase3ChargeCurrent = sumPhase3;
                _spOutChargeCurrentSumPhase3.SendValue(sumPhase3);
            }
        }

        public override Int32 GetComponentLicenseValue()
        {
            int counter = 0;
            foreach (DLMStation device in _Property_Stations.Values)
            {
                if (device.UseInProject== true)
                {
                    counter++;
                }
            }

            // Up to 10 stations used in the project give 2000; more give 3000.
            if (counter<=10)
            {
                return 2000;
            }
            
            return 3000;
        }

        #endregion
    }
}
