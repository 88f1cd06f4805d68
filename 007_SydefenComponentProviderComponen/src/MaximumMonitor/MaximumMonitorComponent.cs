using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading;
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Funktionale_Geraete.Komponenten.MaximumWaechter;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MaximumMonitor;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentProvider.Components.MaximumMonitor
{
    /// <summary>
    /// Also implements IDataConfigAccess, so the host can attach a ConfigDbAccessManager through
    /// which DevicesParameters and OutputLineChannels are loaded and stored under this component's
    /// AutoIncrementID.
    /// </summary>
    public class MaximumMonitorComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Holds the active setpoint as one of the exact strings "Max 1" to "Max 4".
        /// Update_Sollwert switches on these strings, so any other text leaves current_sollwert
        /// unchanged.
        /// </summary>
        private string _aktiver_Sollwert = "Max 1";
        private bool _IgnoreDirectActivation_OneShot;
        private bool _IgnoreDirectDeactivation_OneShot;
        /// <summary>
        /// Flipped on every life-check tick, so the Lifecheck output alternates between true and
        /// false once per second.
        /// </summary>
        private bool _LastReceivedImpulsWasTrue = true;
        /// <summary>
        /// Starts at MinValue so that the first external sync impulse is never held back by the
        /// messpause lockout in SpHandler_SynchronizationImpulseReceived.
        /// </summary>
        private DateTime _LastReceivedSynchronImpulse = DateTime.MinValue;
        /// <summary>
        /// The four _notbetrieb_aktive_* flags record why emergency mode is being held: the
        /// external emergency input, a missing sync impulse, missing meter impulses and a double
        /// setpoint bridge. Messperiode_Start leaves emergency mode only when all four are false,
        /// and AlarmQuittieren clears the editor alarm for each flag that is false.
        /// </summary>
        private bool _notbetrieb_aktive_eingang;
        private bool _notbetrieb_aktive_syn;
        private bool _notbetrieb_aktive_arbeit;
        private bool _notbetrieb_aktive_bruecke;
        /// <summary>
        /// Serialises SendDataToEditorComponent, which is reached from timer threads and
        /// shared-property handlers alike, so only one caller at a time builds, sends and logs an
        /// editor message.
        /// </summary>
        private Object _Lock = new Object();
        /// <summary>
        /// Guards the setpoint-overflow alarm so that it is raised once per period; AlarmQuittieren
        /// resets the flag at the next period start.
        /// </summary>
        private bool _sollwertueberschreitung;
        /// <summary>
        /// Set in TurnOn and cleared at the end of UpdateState, so only the first UpdateState after
        /// TurnOn restarts the sync-loss timer and forces emergency mode.
        /// </summary>
        private bool _IsInitialized;
        private DateTime _TimeOfLastEnergyImpulse = DateTime.Now;
        /// <summary>
        /// These System.Timers timers raise Elapsed on thread-pool threads, so their handlers can
        /// run at the same time as shared-property handlers. They are created in InitTimer and get
        /// their intervals in UpdateState and TurnOn.
        /// </summary>
        private Timer NiedertarifzeitUmschaltung;
        private Timer Timer_EnergieImpulse_ausfall;
        private Timer Timer_Synchronimpulse_ausfall;
        private Timer Timer_Messperiodendauer;
        private Timer Timer_Messpause;
        private Timer Timer_Life_check;

        /// <summary>
        /// Replies sent after an import requested on SPInSettingsByEmail; each carries whether the
        /// device settings or the output lines were applied.
        /// </summary>
        private SharedProperty _SPOutSettingsByEmailApplied;
        private SharedProperty _SPOutOuputLinesByEmailApplied;
        /// <summary>
        /// Two-way setpoint, hysteresis and interval properties. Received values update
        /// DevicesParameters, and SendParameterSettingsToNet publishes the current values once
        /// start-up is complete.
        /// </summary>
        private SharedProperty _SPInOutSetMax1Value;
        private SharedProperty _SPInOutSetMax2Value;
        private SharedProperty _SPInOutSetMax3Value;
        private SharedProperty _SPInOutSetMax4Value;
        private SharedProperty _SPInOutSetHysterese;
        private SharedProperty _SPInOutSetCalculationInterval;
        /// <summary>
        /// Numbers the event-log lines. AfterLoad restores it from the runtime value
        /// LoggingRowCounter, and LogAlarm writes it back after every line, so numbering continues
        /// from the stored counter.
        /// </summary>
        private uint _RowNumber;

        /// <summary>
        /// Reading returns the stored flag and clears it at the same time, so a flag that is set is
        /// seen by a single reader only.
        /// </summary>
        private bool IgnoreDirectActivation_OneShot
        {
            get
            {
                bool bDerived = _IgnoreDirectActivation_OneShot;
                _IgnoreDirectActivation_OneShot = false;
                return bDerived;
            }
        }

        private bool IgnoreDirectDeactivation_OneShot
        {
            get
            {
                bool bDerived = _IgnoreDirectDeactivation_OneShot;
                _IgnoreDirectDeactivation_OneShot = false;
                return bDerived;
            }
        }


        /// <summary>
        /// Handles returned by AddSharedProperty in InitStaticProperties; the output handles are
        /// used to send values.
        /// </summary>
        private SharedProperty _SharedPropertySynInput { get; set; }
        private SharedProperty _SharedPropertyWorkingInput { get; set; }
        private SharedProperty _SharedPropertyEmergencyOperation { get; set; }
        private SharedProperty _SharedPropertyWarningOutput { get; set; }
        private SharedProperty _SharedPropertyMAX_2 { get; set; }
        private SharedProperty _SharedPropertyMAX_3 { get; set; }
        private SharedProperty _SharedPropertyMAX_4 { get; set; }
        private SharedProperty _SharedPropertyNewsOutput { get; set; }
        private SharedProperty _SharedPropertyMaxWaechter { get; set; }
        private SharedProperty _SharedPropertyLifeCheck { get; set; }
        private SharedProperty _SharedPropertyMomLeistung { get; set; }
        private SharedProperty _SharedPropertyVerLeistung { get; set; }
        private SharedProperty _SharedPropertyTrendLeistung { get; set; }
        private SharedProperty _SharedPropertyPeriodenLeistung { get; set; }
        private SharedProperty _SharedPropertyKumulierteLeistung { get; set; }
        /// <summary>
        /// Writes the event log. TurnOn sets its file, and its Active flag follows
        /// DevicesParameters.extenden_logging in AfterLoad and TriggerDevicesParameters.
        /// </summary>
        private FileFixedSizeLogger _Logger = new FileFixedSizeLogger();


        /// <summary>
        /// Created in TurnOn. It receives the device parameters and the output controller, and its
        /// five events drive the warning contact, the alarms and the measured-value outputs.
        /// </summary>
        private TrendleistungsBerechnung _Leistungsberechnung;
        private AusgangsController _OutputController;
        /// <summary>
        /// Record which external setpoint bridge is active. Life_check_Event treats any two of them
        /// being true at once as a double bridge.
        /// </summary>
        private bool Max_2;
        private bool Max_3;
        private bool Max_4;

        /// <summary>
        /// Set once a double-bridge alarm has been sent, so that the one-second life check does not
        /// resend it on every tick. It is cleared when fewer than two bridges are active.
        /// </summary>
        private bool _LockEditorUpdateInLifeCheckEvent;
        public MaximumMonitorComponent()
        {
        }

        /// <summary>
        /// Kept in the component property store under the name DevicesParameters. AfterLoad and
        /// TurnOn replace it with the stored configuration when the store returns one.
        /// </summary>
        public GeraeteparameterEditorDaten DevicesParameters
        {
            get { return (GeraeteparameterEditorDaten) GetValue("DevicesParameters"); }
            set { SetValue("DevicesParameters", value); }
        }


        /// <summary>
        /// The Values of this list are the OutputLine entries. InitDynamicProperties gives each
        /// entry its own shared property plus _BlockOutput and _EmergencyMode companions.
        /// </summary>
        public OutputLineList OutputLineChannels
        {
            get { return (OutputLineList) GetValue("OutputLineChannels"); }
            set { SetValue("OutputLineChannels", value); }
        }

        #region EditorString

        /// <summary>
        /// German default texts for the event log. InitResStrings passes each of them by ref to
        /// ResXHelper.GetString to replace it from the resource manager, which is why these fields
        /// are not readonly.
        /// </summary>
        private string EDITOR_MELDUNG_AUSFALL_ZAEHLERIMPULSE = "Ausfall Zählerimpulse";
        private string EDITOR_MELDUNG_AUSFALL_SYNCHRONIMPULS = "Ausfall Synchronimpuls";
        private string EDITOR_MELDUNG_DOPPELTE_TARIFBRÜCKE = "Doppelte Tarifbrücke";
        private string EDITOR_MELDUNG_EXTERNES_EREIGNIS = "Externes Ereignis";
        private string EDITOR_MELDUNG_SOLLWERTÜBERSCHREITUNG = "Sollwertüberschreitung";
        private string EDITOR_MELDUNG_TRENDLEISTUNGSUEBERSCHREITUNG = "Trendleistungsüberschreitung";
        private string EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AN = "Zählerüberwachung an";
        private string EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AUS = "Zählerüberwachung aus";
        private string EDITOR_MELDUNG_MAXIMUMVORWARNUNG_AK = "MaximumVorwarnung aktiviert";
        private string EDITOR_MELDUNG_MAXIMUMVORWARNUNG_DAK = "MaximumVorwarnung deaktiviert";
        private string EDITOR_MELDUNG_MESSPERIODE_START = "Messperiode start";
        private string EDITOR_MELDUNG_MESSPERIODE_STOP = "Messperiode stop";
        private string EDITOR_MELDUNG_AUSGANG = "Ausgang";
        private string EDITOR_MELDUNG_HAND = "in Handbetrieb";
        private string EDITOR_MELDUNG_ZUGESCHALTET = "zugeschaltet";
        private string EDITOR_MELDUNG_ABGESCHALTET = "abgeschaltet";
        private string EDITOR_MELDUNG_SOLLWERTQUELLE = "Sollwertquelle";

        #endregion

        #region Komponenten Name 

        #endregion

        #region Komponenten - Schnittstellen



        /// <summary>
        /// Registers the two persistent properties and all fixed shared properties. Resource
        /// strings are loaded first, so the log texts are in place before any handler can write to
        /// the log.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            InitResStrings();

            AddProperty("OutputLineChannels", typeof(OutputLineList), AccessMask.Default | AccessMask.Declaration, new OutputLineList());
            AddProperty("DevicesParameters", typeof(GeraeteparameterEditorDaten), AccessMask.Default, new GeraeteparameterEditorDaten());
            // Erstelle Konfigzeilen Information

            SharedProperties.AddSharedProperty(GetID,
                                               "Zaehlereingang",
                                               new Type[] {typeof (bool), typeof (DataPointValue)},
                                               new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(
                                                   SpHandler_EnergyImpulseReceived), null, true, false);

            // The meter input Zaehlereingang above keeps no handle because it is only read through
            // SpHandler_EnergyImpulseReceived. Notbetrieb is both an input and an output: received
            // values go to SpHandler_NotbetriebReceived, and Notbetrieb() sends true on it.
            _SharedPropertyEmergencyOperation = SharedProperties.AddSharedProperty(GetID,
                                                                                   "Notbetrieb",
                                                                                   typeof(bool),
                                                                                   new Type[] { typeof(bool), typeof(DataPointValue)},
                                                                                   SpHandler_NotbetriebReceived,
                                                                                   null,
                                                                                   true,
                                                                                   false);

            _SharedPropertyWarningOutput = SharedProperties.AddSharedProperty(GetID,
                                                                              "Maximumvorwarnkontakt",
                                                                              typeof (bool), null,
                                                                              true);

            _SharedPropertyNewsOutput = SharedProperties.AddSharedProperty(GetID,
                                                                           "Nachrichtenausgang", typeof (string),
                                                                           null, true);

            _SharedPropertyLifeCheck = SharedProperties.AddSharedProperty(GetID,
                                                                          "Lifecheck",
                                                                          typeof (bool), null, true);

            _SharedPropertyMomLeistung = SharedProperties.AddSharedProperty(GetID,
                                                                            "MomLeistung", typeof (double),
                                                                            null, true);

            _SharedPropertyVerLeistung = SharedProperties.AddSharedProperty(GetID,
                                                                            "VerLeistung",
                                                                            typeof (double), null, true);

            _SharedPropertyTrendLeistung = SharedProperties.AddSharedProperty(GetID,
                                                                              "TrendLeistung",
                                                                              typeof (double), null, true);

            _SharedPropertyPeriodenLeistung = SharedProperties.AddSharedProperty(GetID,
                                                                                 "PeriodenLeistung",
                                                                                 typeof (double), null, true);


            // Carries MaxWaechterData in both directions. Editor commands arrive in
            // SpHandler_DataReceivedFromEditor, and SendDataToEditorComponent sends every status
            // update on this property.
            _SharedPropertyMaxWaechter = SharedProperties.AddSharedProperty(GetID,
                                                                            "MaxWaechter",
                                                                            typeof (MaxWaechterData),
                                                                            new Type[] {typeof (MaxWaechterData)},
                                                                            new SharedProperty.
                                                                                ReceivedValueFromCommunicationFrameworkDelegate
                                                                                (SpHandler_DataReceivedFromEditor),
                                                                            null, true, false);

            _SharedPropertyMAX_2 = SharedProperties.AddSharedProperty(GetID, "Max2Sollwertumschaltung",
                                                                      new Type[] {typeof (bool), typeof (DataPointValue)},
                                                                      new SharedProperty.
                                                                          ReceivedValueFromCommunicationFrameworkDelegate
                                                                          (SpHandler_Max_2_umschaltung_Received), null,
                                                                      true, false);

            _SharedPropertyMAX_3 = SharedProperties.AddSharedProperty(GetID, "Max3Sollwertumschaltung",
                                                                      new Type[] {typeof (bool), typeof (DataPointValue)},
                                                                      new SharedProperty.
                                                                          ReceivedValueFromCommunicationFrameworkDelegate
                                                                          (SpHandler_Max_3_umschaltung_Received), null,
                                                                      true, false);

            _SharedPropertyMAX_4 = SharedProperties.AddSharedProperty(GetID, "Max4Sollwertumschaltung",
                                                                      new Type[] {typeof (bool), typeof (DataPointValue)},
                                                                      new SharedProperty.
                                                                          ReceivedValueFromCommunicationFrameworkDelegate
                                                                          (SpHandler_Max_4_umschaltung_Received), null,
                                                                      true, false);

            _SharedPropertySynInput = SharedProperties.AddSharedProperty(GetID,
                                                                         "Synchronimpulse",
                                                                         new Type[] {typeof (bool), typeof (DataPointValue)},
                                                                         new SharedProperty.
                                                                             ReceivedValueFromCommunicationFrameworkDelegate
                                                                             (SpHandler_SynchronizationImpulseReceived),
                                                                         null, true, false);

            _SharedPropertyKumulierteLeistung = SharedProperties.AddSharedProperty(GetID,
                                                                                   "KumulierteLeistung",
                                                                                   typeof (double), null, true);
            // Receives a semicolon-separated list of file names. Recognised names are imported
            // from the solution folder, and the result of each import is reported on one of the
            // two Applied outputs.
            SharedProperties.AddSharedProperty(GetID,"SPInSettingsByEmail", new Type[] {typeof (string)},SPHandler_SettingsByEmail,null,true,false);
            _SPOutSettingsByEmailApplied = SharedProperties.AddSharedProperty(GetID, "SPOutSettingsByEmailApplied", typeof (bool), null, true);
            _SPOutOuputLinesByEmailApplied = SharedProperties.AddSharedProperty(GetID, "SPOutOuputLinesByEmailApplied", typeof (bool), null, true);

            // Each of these properties accepts Int32 or DataPointValue input and is also sent with
            // the current value at start-up, so that the net and the component hold the same
            // numbers.
            _SPInOutSetMax1Value = SharedProperties.AddSharedProperty(GetID, "SPInOutSetMax1Value", typeof (Int32), new Type[] {typeof (Int32), typeof (DataPointValue)},SPInOutSetMax1Value_ReceivedHandler,null,true,false);
            _SPInOutSetMax2Value = SharedProperties.AddSharedProperty(GetID, "SPInOutSetMax2Value", typeof (Int32), new Type[] {typeof (Int32), typeof (DataPointValue)}, SPInOutSetMax2Value_ReceivedHandler, null, true, false);
            _SPInOutSetMax3Value = SharedProperties.AddSharedProperty(GetID, "SPInOutSetMax3Value", typeof (Int32), new Type[] {typeof (Int32), typeof (DataPointValue)}, SPInOutSetMax3Value_ReceivedHandler, null, true, false);
            _SPInOutSetMax4Value = SharedProperties.AddSharedProperty(GetID, "SPInOutSetMax4Value", typeof (Int32), new Type[] {typeof (Int32), typeof (DataPointValue)}, SPInOutSetMax4Value_ReceivedHandler, null, true, false);
            _SPInOutSetHysterese = SharedProperties.AddSharedProperty(GetID, "SPInOutSetHysterese", typeof (Int32), new Type[] {typeof (Int32), typeof (DataPointValue)}, SPInOutSetHysterese_ReceivedHandler, null, true, false);
            _SPInOutSetCalculationInterval = SharedProperties.AddSharedProperty(GetID, "SPInOutSetCalculationInterval", typeof (Int32), new Type[] {typeof (Int32), typeof (DataPointValue)}, SPInOutSetCalculationInterval_ReceivedHandler, null, true, false);

        }

        /// <summary>
        /// Loads the output lines from the configuration store first, because the shared properties
        /// created here are named after them. A line named X gets the properties X, X_BlockOutput
        /// and X_EmergencyMode.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            OutputLineChannelDefinitionsLoad();

            foreach (OutputLine ol in OutputLineChannels.Values)
            {
                SharedProperties.AddSharedProperty(GetID, ol.Name, ol.GetTypeSending(), ol.GetTypeReceiving(), null, null, false, false);

                // GetOutputLineNameFromAdditionalChannel strips this suffix again by cutting at
                // the last underscore, which is how both companion handlers find the line they
                // belong to.
                string blockOutputName = ol.GetName() + "_BlockOutput";
                SharedProperties.AddSharedProperty(GetID, blockOutputName, null, new Type[] {typeof (bool)}, SpHandler_BlockOutput, null, false, false);

                string emergencyModeName = ol.GetName() + "_EmergencyMode";
                SharedProperties.AddSharedProperty(GetID, emergencyModeName, null, new Type[] {typeof (bool)}, SpHandler_EmergencyMode, null, false, false);
            }
        }

        /// <summary>
        /// Writes the current output lines to the configuration store. Errors are only traced, so
        /// callers carry on whether or not the write succeeded.
        /// </summary>
        private void OutputLineChannelDefinitionsStore()
        {
           
            try
            {
                ConfigValuesStore("OutputLineChannels", OutputLineChannels);
            }
            catch (Exception ex)
            {
               SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Replaces OutputLineChannels only when the store returns a value. A null result keeps the
        /// empty default list registered in InitStaticProperties.
        /// </summary>
        private void OutputLineChannelDefinitionsLoad()
        {
            var y = ConfigValuesLoad("OutputLineChannels"); 
            if (y != null)
            {
                OutputLineChannels = (OutputLineList)y;
            }

        }

        /// <summary>
        /// Runs when the output controller switches an output. The component takes a clone of the
        /// controller's Ausgangsstufen as its own line list, so the stored state matches what was
        /// switched, then tells the editor which property changed and sends the value on that
        /// shared property.
        /// </summary>
        private void _OutputController_OnSendSpValue(SharedPropertyID spID, object value)
        {
            OutputLineChannels.Clear();
            OutputLineChannels = null;
            OutputLineChannels = (OutputLineList)_OutputController.Ausgangsstufen.Clone();
            var sp = SharedProperties.GetSharedProperty(spID);
            var mwd = new MaximumMonitorSpSwitchData();
            mwd.SPID = spID;
            mwd.SpName = sp.Name;
            mwd.value = value;

            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiControlAdapterShares, mwd);

            SpSendValue(spID, value);
            
        }

        /// <summary>
        /// Example: "MaxMonitorDeviceSettingsExport.xml;MaxMonitorChannelExport.xml" first applies
        /// the device settings and then the output lines, and each reply is sent right after its
        /// import. Other names are ignored. A value that is not a string leaves message null, so
        /// Split throws and the exception is only traced.
        /// </summary>
        public void SPHandler_SettingsByEmail(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                string message = value as string;
                bool verarbeitet = false;

              

                String[] tempArray = message.Split(';');
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                    if (tempArray[i].Equals("MaxMonitorDeviceSettingsExport.xml"))
                    {
                        verarbeitet = ApplyDeviceSettings(tempArray[i]);
                        _SPOutSettingsByEmailApplied.SendValue(verarbeitet);
                    }
                    else if (tempArray[i].Equals("MaxMonitorChannelExport.xml"))
                    {
                        verarbeitet = ApplyOutputLines(tempArray[i]);
                        _SPOutOuputLinesByEmailApplied.SendValue(verarbeitet);
                    }
                    
                    
                    }

            }
            catch (Exception ex)
            {
                
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Reads an OutputLineList serialised in the solution folder and applies it through the
        /// same path the editor uses. The method returns false when the file is missing, does not
        /// deserialise to an OutputLineList, or the import throws. The file is renamed only on
        /// success, so a file that failed to import stays under its original name.
        /// </summary>
        private bool ApplyOutputLines(string fileName)
        {
            bool bApplySuccess = false;
            try
            {
                var path = System.IO.Path.Combine(SolutionPath, fileName);
                if (System.IO.File.Exists(path))
                {
                    var res = SerializationFunctions.DeserializeObjectFromFile(path, typeof(OutputLineList));
                    var oll = res as OutputLineList;
                    if (oll != null)
                    {
                        var error = string.Empty;
                        bApplySuccess = TriggerOutputLineChannelsValue(oll, ref error);
                        if (bApplySuccess)
                        {
                            //datei in Bearbeitet umbenennen
                            RenameFileAppendDate(path);
                            
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                bApplySuccess = false;
                SimpleTrace.Error(ex.ToString());
            }
            return bApplySuccess;
        }

        /// <summary>
        /// Works like ApplyOutputLines but for GeraeteparameterEditorDaten.
        /// TriggerDevicesParameters copies the imported values into DevicesParameters and stores
        /// them.
        /// </summary>
        private bool ApplyDeviceSettings(string fileName)
        {
            bool bApplySuccess = false;
            try
            {
                var path = System.IO.Path.Combine(SolutionPath, fileName);
                if (System.IO.File.Exists(path))
                {
                    var res = SerializationFunctions.DeserializeObjectFromFile(path, typeof (GeraeteparameterEditorDaten));

                    var deviceSettings = res as GeraeteparameterEditorDaten;

                   
                    if (deviceSettings != null)
                    {
                        var sError = string.Empty;
                        bApplySuccess = TriggerDevicesParameters(deviceSettings, ref sError);
                        if (bApplySuccess)
                        {
                            //datei in Bearbeitet umbenennen
                            RenameFileAppendDate(path);
                        }


                    }

                }

            }
            catch (Exception ex)
            {
                bApplySuccess = false;
                SimpleTrace.Error(ex.ToString());
            }
            return bApplySuccess;
        }


        /// <summary>
        /// Appends the year and a two-digit month and day to the full file name, extension
        /// included, so name.xml becomes name.xml_ followed by YYYYMMDD. File.Move throws when the
        /// target already exists, so a second import of the same name on the same day ends in the
        /// caller's catch, which reports false.
        /// </summary>
        private void RenameFileAppendDate(string path)
        {
            var fileName = System.IO.Path.GetFileName(path);
            fileName = string.Format("{0}_{1}{2}{3}", fileName, DateTime.Now.Year, DateTime.Now.Month.ToString("D2"), DateTime.Now.Day.ToString("D2"));
            
            var path2 = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), fileName);
            System.Threading.Thread.Sleep(50);
            System.IO.File.Move(path, path2);

        }



        /// <summary>
        /// Sollwert Max 1 empfangen 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        public void SPInOutSetMax1Value_ReceivedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Any value the converter can turn into a number is accepted; a null result means
                // the input was not numeric and is ignored. The new setpoint is not written to the
                // configuration store here, and current_sollwert picks it up only when
                // Update_Sollwert next runs.
                var v = SydefenValueConverter.ConvertToNumericDotNetType(value);
                  
                if (v != null)
                {
                    DevicesParameters.sollwert_max_1 = Convert.ToDecimal(v);
                    Update_GeraeteParameter();
                    
                }

               
                
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sollwert Max 2 empfangen
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        public void SPInOutSetMax2Value_ReceivedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            try
            {
                // Same flow as the Max 1 handler, for sollwert_max_2.
                var v = SydefenValueConverter.ConvertToNumericDotNetType(value);

                if (v != null)
                {
                    DevicesParameters.sollwert_max_2 = Convert.ToDecimal(v);
                    Update_GeraeteParameter();
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sollwert Max 3 empfangen
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        public void SPInOutSetMax3Value_ReceivedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Same flow as the Max 1 handler, for sollwert_max_3.
                var v = SydefenValueConverter.ConvertToNumericDotNetType(value);

                if (v != null)
                {
                    DevicesParameters.sollwert_max_3 = Convert.ToDecimal(v);
                    Update_GeraeteParameter();
                }



            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sollwert Max 4 empfangen
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        public void SPInOutSetMax4Value_ReceivedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Same flow as the Max 1 handler, for sollwert_max_4.
                var v = SydefenValueConverter.ConvertToNumericDotNetType(value);

                if (v != null)
                {
                    DevicesParameters.sollwert_max_4 = Convert.ToDecimal(v);
                    Update_GeraeteParameter();
                }

                
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }


        }

        /// <summary>
        /// Hysterese empfangen
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        public void SPInOutSetHysterese_ReceivedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Unlike the setpoint handlers, this calls Convert.ToInt32 directly. A value that
                // is not numeric or not IConvertible throws and is only traced, and a fractional
                // double is rounded to the nearest even integer, so 2.5 becomes 2.
                var v = Convert.ToInt32(value);
                DevicesParameters.CalculationHysteresis  = v;
                Update_GeraeteParameter();
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Berechnungsinterval empfangen
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        public void SPInOutSetCalculationInterval_ReceivedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Same conversion rules as the hysteresis handler. The new interval reaches the
                // calculation as CalculationPeriod only when Messperiode_Start next runs.
                var v = Convert.ToInt32(value);
                DevicesParameters.berechnungsintervall = v;
                Update_GeraeteParameter();
                
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }

        }

        #endregion

        #region Eingangskanäle

        /// <summary>
        /// Dispatches editor commands. EdiControlAdapterShares forwards a value to a shared
        /// property by its internal name and echoes it back. EdiMaximumSourceSwitch changes the
        /// active setpoint. EdiOutputBlockOutput sets an output's manual block state, stores the
        /// lines, echoes the change and logs it. Other commands and payloads of another type are
        /// ignored.
        /// </summary>
        public void SpHandler_DataReceivedFromEditor(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (value == null)
                {
                    return;
                }

                if (!(value is MaxWaechterData))
                {
                    return;
                }

                MaxWaechterData mwd = (MaxWaechterData) value;

                if (mwd.Command == MaxWaechterDataCommandType.EdiControlAdapterShares)
                {
                    var sp = SharedProperties.GetSharedPropertyByInternalName(mwd.SPName);
                    if (sp != null)
                    {
                        SpSendValue(sp.SPID, mwd.spValue);
                    }

                    // The echo goes back over MaxWaechter so the editor shows the value that was
                    // applied.
                    var msssd = new MaximumMonitorSpSwitchData();
                    msssd.SpName = mwd.SPName;
                    msssd.SPID = sp.SPID;
                    msssd.value = mwd.spValue;
                    SendDataToEditorComponent(MaxWaechterDataCommandType.EdiControlAdapterShares,msssd);


                }
                else if (mwd.Command == MaxWaechterDataCommandType.EdiMaximumSourceSwitch)
                {
                    // MAX_Source must be exactly "Max1" to "Max4" here, without the space that
                    // _aktiver_Sollwert uses; any other text does nothing. All four switch methods
                    // act only when niedertarifumschaltung_EVU_Kontakt is set.
                    switch (mwd.MAX_Source)
                    {
                        case "Max1":
                            Max1Umschaltung();
                            break;

                        case "Max2":
                            Max2Umschaltung(true);
                            break;

                        case "Max3":
                            Max3Umschaltung(true);
                            break;

                        case "Max4":
                            Max4Umschaltung(true);
                            break;
                        
                    }
                }
                else if (mwd.Command == MaxWaechterDataCommandType.EdiOutputBlockOutput)
                {
                    var sp2 = SharedProperties.GetSharedPropertyByInternalName(mwd.SPName);
                    // The (bool) unboxing throws if spValue is not a boolean, and the exception is
                    // then traced. WriteLogging below logs the editor's request, while
                    // SendDataToEditorComponent above also logs the echoed state.
                    SetOutputBlockOutState(sp2.SPID, (bool)mwd.spValue);
                    var msssd = new MaximumMonitorSpSwitchData();
                    msssd.SpName = sp2.Name;
                    msssd.value = (bool) mwd.spValue;
                    msssd.SPID = sp2.SPID;

                    SendDataToEditorComponent(MaxWaechterDataCommandType.EdiOutputBlockOutput, msssd);
                    WriteLogging(mwd);
                }
               
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }
        }


        //Energieimpulse
        public void SpHandler_EnergyImpulseReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only a value the converter reports as true counts as an impulse. Each one restarts
            // the meter-loss watchdog and clears the missing-impulse cause before the calculation
            // is fed.
            bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            if (val)
            {
                //nur melden bei true Impulsen ,da  Impulserzeugung ja meist nur mit true arbeiten. Die meißten Komponenten überspringen false Werte.
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiSetTimerEnergyImpulseTrue, true); 
                
              
                TriggerZaehlerUeberwachungOnDemand();
                _notbetrieb_aktive_arbeit = false;
                // The meter modes are checked in order, so if several flags are set only the first
                // applies. zaehler_impuls counts one impulse, zaehler_leistung takes the value as
                // momentary power, and zaehler_arbeit passes it on as a received reading.
                if (DevicesParameters.zaehler_impuls)
                {
                    _Leistungsberechnung.impulsanz++;
                }
                else if (DevicesParameters.zaehler_leistung)
                {
                    //Convertierung ist hier insoweit sinnvoll, damit bei Eingang 
                    //von DataPointValue oder anderen auch wert benutzt wird, nicht nur bool Werte.
                    if (value == null)
                    {
                        // Returning here also skips the closing false message to the editor.
                        return;
                    }

                    var momentanLeistung = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    _Leistungsberechnung.MomentanLeistung = momentanLeistung;
                }
                else if (DevicesParameters.zaehler_arbeit)
                {
                    var emangenerWert = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    _Leistungsberechnung.EmpangenerWert = emangenerWert;
                }
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiSetTimerEnergyImpulseTrue, false);

            }
        }



        /// <summary>
        /// Handles an X_EmergencyMode property: strips the suffix to find line X, looks up its
        /// shared property and sets that line's EmergencyMode flag, which decides whether
        /// Notbetrieb switches the line off. Unlike the block state, this change is neither stored
        /// nor sent to the editor.
        /// </summary>
        public void SpHandler_EmergencyMode(object value, DateTime timeStamp, SharedProperty sharedProperty)
        {
            try
            {
                bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                var olName = this.GetOutputLineNameFromAdditionalChannel(sharedProperty.Name);
                if (olName.Length > 0)
                {
                    var sp = SharedProperties.GetSharedPropertyByInternalName(olName);
                    if (sp != null)
                    {
                        // Hinweis, direktes Setting der Property (daher nicht als Sp-Event Handling)
                        SetOutputEmergencyMode(sp.SPID, val);
                    }
                }
            
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Uses the same lookup as SpHandler_EmergencyMode. The block state is stored with the
        /// lines and echoed to the editor, whose log entry reports the output as switched in or off
        /// by hand.
        /// </summary>
        public void SpHandler_BlockOutput(object value, DateTime timeStamp, SharedProperty sharedProperty)
        {

            try
            {
                bool blockOutState = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                var olName = this.GetOutputLineNameFromAdditionalChannel(sharedProperty.Name);
                if (olName.Length > 0)
                {
                    var sp = SharedProperties.GetSharedPropertyByInternalName(olName);
                    if (sp != null)
                    {
                        // Hinweis, direktes Setting der Property (daher nicht als Sp-Event Handling)
                        SetOutputBlockOutState(sp.SPID, blockOutState, true);


                        var msssd = new MaximumMonitorSpSwitchData();
                        msssd.SpName = sp.Name;
                        msssd.value = blockOutState;
                        msssd.SPID = sp.SPID;
                        SendDataToEditorComponent(MaxWaechterDataCommandType.EdiOutputBlockOutput, msssd);
                     

                    }
                }

            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }


        }


        public void SpHandler_NotbetriebReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Reacts to edges only. A true received while _notbetrieb_aktive_eingang is false
            // enters emergency mode and raises the alarm, repeated true values do nothing, and
            // false only clears the flag so the next period start can leave emergency mode.
            // Notbetrieb(false) does not drive the Notbetrieb output, so the received value is not
            // sent back out.
            var notbetrieb = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            if (notbetrieb)
            {
                if (!_notbetrieb_aktive_eingang)
                {
                    Notbetrieb(false);
                    SendDataToEditorComponent(MaxWaechterDataCommandType.EdiEmergencyModeExtern,true);
                    SendEventInformationString(InvisibleRes.MAXWAECHTER_EXTERNALEVENT_EMERGENCYOPERATION_MSG);
                    _notbetrieb_aktive_eingang = true;
                }
            }
            else
            {
                _notbetrieb_aktive_eingang = false;
            }
        }


        #region Mat-Adapter

        public void SpHandler_Max_2_umschaltung_Received(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Each bridge input passes its boolean straight to the matching switch method: true
            // selects that setpoint and false returns to Max 1.
            bool enable = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            Max2Umschaltung(enable);
        }


       

        public void SpHandler_Max_3_umschaltung_Received(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool enable = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            Max3Umschaltung(enable);
        }


       

        public void SpHandler_Max_4_umschaltung_Received(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool enable = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            Max4Umschaltung(enable);
        }

        #endregion

        //Synchronisation
        public void SpHandler_SynchronizationImpulseReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Any received value, true or false, clears the missing-sync cause. An impulse is
            // accepted only when external sync is configured, when more than messpause seconds
            // have passed since the last accepted one, and when its level matches sync_kontakt,
            // where the string "True" means a true level. Example: with messpause 10, a second
            // impulse 5 s after the first is ignored.
            var val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            _notbetrieb_aktive_syn = false;

            if (DevicesParameters.sync_extern &&
                DateTime.Now > _LastReceivedSynchronImpulse.AddSeconds(DevicesParameters.messpause))
            {
                bool sync_kontakt = DevicesParameters.sync_kontakt.Equals("True");
                if (sync_kontakt == val)
                {
                    // An accepted impulse ends the period and starts the one-shot pause timer;
                    // Messpause_ende_Event then starts the next period and re-arms the sync-loss
                    // timer.
                    _LastReceivedSynchronImpulse = DateTime.Now;
                    Messperiode_Stop();
                    Timer_Messpause.Start();
                    SendDataToEditorComponent(MaxWaechterDataCommandType.EdiExternSyncImpuls, true);
                    SendEventInformationString(InvisibleRes.MAXWAECHTER_SYNCIMPULSE_RECEIVED_MSG);
                }
            }
        }

        #endregion

        #region Methoden 

        public override void AfterLoad()
        {
            base.AfterLoad();
            try
            {
                // Convert.ToUInt32 of a null runtime value gives 0, so a new component starts
                // numbering log lines at 0.
                _RowNumber = Convert.ToUInt32(GetRTValue("LoggingRowCounter"));

                // Binds each line to the SPID of the shared property created for it in
                // InitDynamicProperties. SpSendValue and SetOutputBlockOutState find lines by this
                // ID.
                foreach (OutputLine ol in OutputLineChannels.Values)
                {
                    var sp = SharedProperties.GetSharedPropertyByInternalName(ol.Name);

                    if (sp != null)
                    {
                        ol.SPID = sp.SPID;
                    }
                }


                // The stored parameters replace the defaults as a clone here, while TurnOn later
                // assigns the stored object directly.
                var geraeteparameterEditorDaten = (GeraeteparameterEditorDaten)ConfigValuesLoad("DevicesParameters");
                if(geraeteparameterEditorDaten != null)
                {
                    DevicesParameters = (GeraeteparameterEditorDaten)geraeteparameterEditorDaten.Clone();
                }


                _Logger.Active = DevicesParameters.extenden_logging;
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }

        }

        #region LifeCycle

        public override void TurnOn()
        {
            base.TurnOn();
            try
            {
                // The log file name needs Name and AutoIncrementID, so it is set here rather than
                // at construction.
                _Logger.LogFile = GetLogFileName();

                

                var storedParameters = ConfigValuesLoad("DevicesParameters") as GeraeteparameterEditorDaten;
                if (storedParameters != null)
                {
                    DevicesParameters = storedParameters;
                }

                // The controller must exist before InitLeistungsberechnung, which hands it to the
                // calculation. The timers come last, and UpdateState later sets their intervals.
                InitOutputController();
                InitLeistungsberechnung();
                InitTimer();

                _IsInitialized = true;
                // The life-check timer starts running here with a one-second interval, before
                // SendValuesAfterAllComponentsAreTurnedOn starts it again. Any exception above
                // leaves the later steps undone and is only traced.
                Timer_Life_check.AutoReset = true;
                Timer_Life_check.Enabled = true;
                Timer_Life_check.Interval = 1000.0;
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void SimulationOff()
        {
            // Ends the running period, stops every timer and then stores the output lines, so that
            // block and emergency flags are written to the configuration store.
            Messperiode_Stop();
            Timer_Messperiodendauer.Stop();
            NiedertarifzeitUmschaltung.Stop();
            Timer_EnergieImpulse_ausfall.Stop();
            Timer_Messpause.Stop();
            Timer_Synchronimpulse_ausfall.Stop();
            Timer_Life_check.Stop();
            OutputLineChannelDefinitionsStore();
            base.SimulationOff();
        }

        public override void Dispose()
        {
            // Unhooks each event handler before disposing its source. This needs TurnOn to have
            // created the controller, the timers and the calculation.
            _OutputController.OnSendSpValue -= _OutputController_OnSendSpValue;

            Timer_EnergieImpulse_ausfall.Elapsed -= Energieimpuls_ausfall_Event;
            Timer_EnergieImpulse_ausfall.Dispose();

            Timer_Messperiodendauer.Elapsed -= Messperioden_ende_Event;
            Timer_Messperiodendauer.Dispose();

            Timer_Messpause.Elapsed -= Messpause_ende_Event;
            Timer_Messpause.Dispose();

            Timer_Synchronimpulse_ausfall.Elapsed -= Synchronimpuls_ausfall_Event;
            Timer_Synchronimpulse_ausfall.Dispose();

            _Leistungsberechnung.Maxvorwarnung_abschalten -= Maxvorwarnung_Abschalten_Event;
            _Leistungsberechnung.MaxVorwarnung_zuschalten -= Maxvorwarnung_Zuschalten_Event;
            _Leistungsberechnung.Sollwertueberschreitung -= Sollwertueberschreitung_Event;
            _Leistungsberechnung.Trendueberschreitung -= Trendueberschreitung_Event;
            _Leistungsberechnung.Maxwaechter_Data -= Data_Editor_Event;
            _Leistungsberechnung.Dispose();
            _Leistungsberechnung = null;

            Timer_Life_check.Elapsed -= Life_check_Event;
            Timer_Life_check.Dispose();

            NiedertarifzeitUmschaltung.Elapsed -= NiedertarifzeitumschaltungEvent;
            NiedertarifzeitUmschaltung.Dispose();

            if (_OutputController != null)
            {
                _OutputController.Dispose();
                _OutputController = null;
            }
           
            DevicesParameters = null;
            // OutputChannels ist nur ein Clone
            OutputLineChannels.Clear();
            OutputLineChannels = null;
            base.Dispose();
        }

        #endregion

        private void SendDataToEditorComponent(MaxWaechterDataCommandType command, object data)
        {
            // Builds one MaxWaechterData per call. The command decides which field the payload
            // fills, and the payload must match its cast: EdiCalculationValues needs a
            // MaximumMonitorCalculationValues, while EdiControlAdapterShares and
            // EdiOutputBlockOutput need a MaximumMonitorSpSwitchData, otherwise the cast throws.
            // Commands without a branch, such as EdiStartPeriod, are sent with only the command
            // set.
            lock (_Lock)
            {
                var mwd = new MaxWaechterData();
                mwd.Command = command;
                if (command == MaxWaechterDataCommandType.EdiSetDeviceSettings)
                {
                    mwd.settings = (GeraeteparameterEditorDaten) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiSetOutputList)
                {
                    mwd.outputlist = (OutputLineList) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiEmergencyModeExtern)
                {
                    mwd.Alarm = (bool) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiExternSyncImpuls)
                {
                    mwd.EVU_Syncron = (bool) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiAlarmSyncImpuls)
                {
                    mwd.Alarm = (bool) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiAlarmLossEnergyImpuls)
                {
                    mwd.Alarm = (bool) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiAlarmDoubleRateBridge)
                {
                    mwd.Alarm = (bool) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiAlarmEmergencyModeExtern)
                {
                    mwd.Alarm = (bool) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiAlarmTrend)
                {
                    mwd.Trend = (bool) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiSetTimerEnergyImpulseTrue)
                {
                    mwd.Zaehler = (bool) data;
                }
               
                else if (command == MaxWaechterDataCommandType.EdiMaximumSourceSwitch)
                {
                    mwd.MAX_Source = (string) data;
                }
                else if (command == MaxWaechterDataCommandType.EdiCalculationValues)
                {
                    mwd.display_mom = ((MaximumMonitorCalculationValues)data).Mom_Leistung;
                    mwd.display_kum = ((MaximumMonitorCalculationValues)data).Kum_Leistung;
                    mwd.display_trend = ((MaximumMonitorCalculationValues)data).Trend_Leistung;
                    mwd.display_VerfPeriode = ((MaximumMonitorCalculationValues)data).dVerfPeriode;
                }
                else if (command == MaxWaechterDataCommandType.EdiControlAdapterShares)
                {
                    mwd.SPID = ((MaximumMonitorSpSwitchData) data).SPID;
                    mwd.SPName = ((MaximumMonitorSpSwitchData) data).SpName;
                    mwd.spValue = ((MaximumMonitorSpSwitchData) data).value;
                }
                else if (command == MaxWaechterDataCommandType.EventList)
                {
                    mwd.LogString = data as string;
                    
                }
                else if (command == MaxWaechterDataCommandType.EdiOutputBlockOutput)
                {
                    mwd.SPID = ((MaximumMonitorSpSwitchData)data).SPID;
                    mwd.SPName = ((MaximumMonitorSpSwitchData)data).SpName;                    
                    mwd.spValue = ((MaximumMonitorSpSwitchData)data).value;
                   

                }
                
                // Each message is both sent to the editor and passed to WriteLogging while the
                // lock is held.
                _SharedPropertyMaxWaechter.SendValue(mwd);
                WriteLogging(mwd);
            }
        }

        private void WriteLogging(MaxWaechterData mwd)
        {
            // Alarm commands log only when their flag is true, so clearing an alarm writes
            // nothing. Commands that map to no text, such as the impulse marker, write nothing
            // either.
            string eintrag = string.Empty;

            switch (mwd.Command)
            {
                case MaxWaechterDataCommandType.EdiAlarmLossEnergyImpuls:
                    if (mwd.Alarm)
                    {
                        eintrag = EDITOR_MELDUNG_AUSFALL_ZAEHLERIMPULSE;
                    }
                    break;
                case MaxWaechterDataCommandType.EdiAlarmSyncImpuls:
                    if (mwd.Alarm)
                    {
                        eintrag = EDITOR_MELDUNG_AUSFALL_SYNCHRONIMPULS;
                    }
                    break;
                case MaxWaechterDataCommandType.EdiAlarmDoubleRateBridge:
                    if (mwd.Alarm)
                    {
                        eintrag = EDITOR_MELDUNG_DOPPELTE_TARIFBRÜCKE;
                    }
                    break;
                case MaxWaechterDataCommandType.EdiEmergencyModeExtern:
                    if (mwd.Alarm)
                    {
                        eintrag = EDITOR_MELDUNG_EXTERNES_EREIGNIS;
                    }
                    break;
                case MaxWaechterDataCommandType.EdiAlarmEmergencyModeExtern:
                    // Sollwertueberschreitung_Event raises this command, so it logs the
                    // setpoint-overflow text.
                    if (mwd.Alarm)
                    {
                        eintrag = EDITOR_MELDUNG_SOLLWERTÜBERSCHREITUNG;
                    }
                    break;
                case MaxWaechterDataCommandType.EdiAlarmTrend:
                    if (mwd.Trend)
                    {
                        eintrag = EDITOR_MELDUNG_TRENDLEISTUNGSUEBERSCHREITUNG;
                    }
                    break;
                case MaxWaechterDataCommandType.EdiActiviateLifeCheck:
                    eintrag = EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AN;
                    break;
                case MaxWaechterDataCommandType.EdiDeaktiviateLifeCheck:
                    eintrag = EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AUS;
                    break;
                case MaxWaechterDataCommandType.EdiActiviateMaxWarn:
                    eintrag = EDITOR_MELDUNG_MAXIMUMVORWARNUNG_AK;
                    break;
                case MaxWaechterDataCommandType.EdiDeaktiviateMaxWarn:
                    eintrag = EDITOR_MELDUNG_MAXIMUMVORWARNUNG_DAK;
                    break;
                case MaxWaechterDataCommandType.EdiStartPeriod:
                    eintrag = EDITOR_MELDUNG_MESSPERIODE_START;
                    break;
                case MaxWaechterDataCommandType.EdiStopPeriod:
                    eintrag = EDITOR_MELDUNG_MESSPERIODE_STOP;
                    break;
                case MaxWaechterDataCommandType.EdiOutputBlockOutput:
                    // Example with the default texts: output Pump switched in by hand logs
                    // "Ausgang Pump in Handbetrieb zugeschaltet".
                    eintrag = EDITOR_MELDUNG_AUSGANG + " " + mwd.SPName + " " + EDITOR_MELDUNG_HAND +" "  + (((bool)mwd.spValue) ? EDITOR_MELDUNG_ZUGESCHALTET : EDITOR_MELDUNG_ABGESCHALTET);
                    break;
                case MaxWaechterDataCommandType.EdiCalculationValues:
                    // Example: values 12.34, 15, 40 and 100 give "ML 12.3 kW;TL 15.0 kW;VL 40.0
                    // kW;PL 100.0 kW". VL carries the cumulative value and PL the clamped
                    // available power.
                    var sb = new StringBuilder();
                    sb.Append("ML " + SkaliereLeistungswert(mwd.display_mom));
                    sb.Append(";");
                    sb.Append("TL " + SkaliereLeistungswert(mwd.display_trend));
                    sb.Append(";");
                    sb.Append("VL " + SkaliereLeistungswert(mwd.display_kum));
                    sb.Append(";");
                    sb.Append("PL " + SkaliereLeistungswert(mwd.display_VerfPeriode));
                    eintrag = sb.ToString();
                    break;
                case MaxWaechterDataCommandType.EdiMaximumSourceSwitch:
                    eintrag = EDITOR_MELDUNG_SOLLWERTQUELLE + " " + mwd.MAX_Source;
                    break;
                case MaxWaechterDataCommandType.EdiSetTimerEnergyImpulseTrue:
                    break;
                case MaxWaechterDataCommandType.EdiSetTimerEnergyImpulseFalse:
                    break;
                case MaxWaechterDataCommandType.EdiExternSyncImpuls:
                    break;
                case MaxWaechterDataCommandType.EdiSetTimerPeriodEnd:
                    break;
                case MaxWaechterDataCommandType.EdiTariffOrActivationSwitch:
                    break;
                case MaxWaechterDataCommandType.EdiActiviateNiederTarifSwitching:
                    break;
                case MaxWaechterDataCommandType.EdiDeaktiviateNiederTarifSwitching:
                    break;
            }

            if (!string.IsNullOrEmpty(eintrag))
            {
                LogAlarm(eintrag);
            }
        }

        private void InitResStrings()
        {
            // Each log text is looked up by its field name in the component's resource set from
            // ResUtil.GetAssembly(). The trend-overflow and monitoring-off texts are not looked up
            // and keep their defaults.
            ResourceManager res_mng =
                new ResourceManager("Sydefen.Resources.Sydefen.Components.MaximumWaechter", ResUtil.GetAssembly());
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_AUSFALL_ZAEHLERIMPULSE", ref EDITOR_MELDUNG_AUSFALL_ZAEHLERIMPULSE);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_AUSFALL_SYNCHRONIMPULS",
                                 ref EDITOR_MELDUNG_AUSFALL_SYNCHRONIMPULS);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_DOPPELTE_TARIFBRÜCKE",
                                 ref EDITOR_MELDUNG_DOPPELTE_TARIFBRÜCKE);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_EXTERNES_EREIGNIS", ref EDITOR_MELDUNG_EXTERNES_EREIGNIS);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_SOLLWERTÜBERSCHREITUNG",
                                 ref EDITOR_MELDUNG_SOLLWERTÜBERSCHREITUNG);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AN", ref EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AN);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_MAXIMUMVORWARNUNG_AK", ref EDITOR_MELDUNG_MAXIMUMVORWARNUNG_AK);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_MAXIMUMVORWARNUNG_DAK",
                                 ref EDITOR_MELDUNG_MAXIMUMVORWARNUNG_DAK);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_MESSPERIODE_START", ref EDITOR_MELDUNG_MESSPERIODE_START);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_MESSPERIODE_STOP", ref EDITOR_MELDUNG_MESSPERIODE_STOP);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_AUSGANG", ref EDITOR_MELDUNG_AUSGANG ); 
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_HAND", ref EDITOR_MELDUNG_HAND);
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_ZUGESCHALTET", ref EDITOR_MELDUNG_ZUGESCHALTET); 
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_ABGESCHALTET", ref EDITOR_MELDUNG_ABGESCHALTET); 
            ResXHelper.GetString(res_mng, "EDITOR_MELDUNG_SOLLWERTQUELLE", ref EDITOR_MELDUNG_SOLLWERTQUELLE); 
    
        }

        private void SendEventInformationString(string info)
        {
            // Prefixes the text with the current local time, formatted by DateTime.ToString in the
            // current culture.
            _SharedPropertyNewsOutput.SendValue(DateTime.Now + " --> " + info);
        }

        /// <summary>
        /// Setzt die Ergenblattwerte nach dem Booten.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // Runs once all components are on. It hands the current lines and parameters to the
            // controller and calculation, pushes the settings, lines and setpoint values to the
            // editor and net, and starts the life check. With external sync it marks the sync
            // cause active, so emergency mode holds until an impulse arrives, and UpdateState then
            // applies everything.
            base.SendValuesAfterAllComponentsAreTurnedOn();
            _OutputController.Ausgangsstufen = OutputLineChannels;
            _Leistungsberechnung.Geraeteparameter = DevicesParameters;

            DevicesParameters.Parent = this;
            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiSetDeviceSettings, DevicesParameters);
            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiSetOutputList, OutputLineChannels);
            SendEventInformationString("Start");
            SendParameterSettingsToNet();

            Timer_Life_check.Start();

            if (DevicesParameters.sync_extern)
            {
                _notbetrieb_aktive_syn = true;
            }

            UpdateState();
        }


        private void SendParameterSettingsToNet()
        {
            try
            {
                // Convert.ToInt32 on the decimal setpoints rounds to the nearest integer, with
                // ties going to the even number, so 1500.5 is sent as 1500. The hysteresis is sent
                // as stored.
                _SPInOutSetMax1Value.SendValue(Convert.ToInt32(DevicesParameters.sollwert_max_1));
                _SPInOutSetMax2Value.SendValue(Convert.ToInt32(DevicesParameters.sollwert_max_2));
                _SPInOutSetMax3Value.SendValue(Convert.ToInt32(DevicesParameters.sollwert_max_3));
                _SPInOutSetMax4Value.SendValue(Convert.ToInt32(DevicesParameters.sollwert_max_4));
                _SPInOutSetHysterese.SendValue(DevicesParameters.CalculationHysteresis);
                _SPInOutSetCalculationInterval.SendValue(Convert.ToInt32(DevicesParameters.berechnungsintervall));
                
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // wir müssen noch für die Ausgangsblöcke_BlockOutput und _EmergencyMode zusätzliche Anzeigenamen generieren
            if (string.IsNullOrEmpty(spName) || spinf == null) return;
            
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName); 

            string strDisplayNameSuffix = "";
            if (spName.EndsWith("_BlockOutput")) // Blockschaltung
            {
                strDisplayNameSuffix = PDRes.GetString("MaximumMonitor.SpSuffixBlockOutput");

                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_BlockOutput")) + (string.IsNullOrEmpty(strDisplayNameSuffix)? "" : strDisplayNameSuffix);
            }    
          if (spName.EndsWith("_EmergencyMode")) // Notbetrieb
            {
                strDisplayNameSuffix = PDRes.GetString("MaximumMonitor.SpSuffixEmergenyMode");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_EmergencyMode")) + (string.IsNullOrEmpty(strDisplayNameSuffix)? "" : strDisplayNameSuffix);
            }

            // mehr Info in den SP aufnehmen
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
             
            }
        }

        

        #region TriggerValue

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance at the property. Only when it reports failure
            // are the two component properties tried, and an unknown name sets the error message
            // and returns false.
            bool bSuccess = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bSuccess)
            {
                switch (sInternalPropertyName)
                {
                    case "OutputLineChannels":
                        bSuccess = TriggerOutputLineChannelsValue(value, ref errorMessage);
                        break;

                    case "DevicesParameters":
                        bSuccess = TriggerDevicesParameters(value, ref errorMessage);
                        break;

                    default:
                        bSuccess = false;
                        errorMessage = "MaximumMonitorComponent - Unknown Property";
                        break;
                }
            }

            return bSuccess;
        }




        private bool TriggerDevicesParameters(object value, ref string ErrorMessage)
        {
            bool bSuccess = true;
            try
            {
                // A value of another type is ignored and still reports success. Values are copied
                // into the existing DevicesParameters instance instead of replacing it, and then
                // the logger flag and the configuration store are updated.
                GeraeteparameterEditorDaten newComponentValue = value as GeraeteparameterEditorDaten;

                if(newComponentValue != null)
                {
                    DevicesParameters.CopyFrom(newComponentValue);

                    _Logger.Active = DevicesParameters.extenden_logging;
                    ConfigValuesStore("DevicesParameters", DevicesParameters);
                }

            }
            catch (Exception ex)
            {
                
                SimpleTrace.Error(ex.ToString());
                bSuccess = false;
            }

            return bSuccess;
        }

     

        private bool TriggerOutputLineChannelsValue(object Value, ref string ErrorMessage)
        {
            bool bSuccess = true;
            try
            {
                // Passes the new list, the current list, both companion handlers and the
                // component's shared properties to MaximumMonitorSharedPropertyTrimmer.Trim, then
                // stores OutputLineChannels. A non-null Value of another type throws at the cast,
                // and the method returns false.
                MaximumMonitorSharedPropertyTrimmer.Trim(GetID,
                                                                null,
                                                                null,
                                                                SpHandler_EmergencyMode,
                                                                SpHandler_BlockOutput,
                                                                SharedProperties,
                                                                (OutputLineList)Value,
                                                                OutputLineChannels,
                                                                ComponentCommunicationFacade.Singleton);

                ConfigValuesStore("OutputLineChannels", OutputLineChannels);
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
                bSuccess = false;
            }

            return bSuccess;
        }



     



        #endregion

        #region Timerbehandlung

        /// <summary>
        /// Verantwortlich für das Timeout, in der Zählerimpulse ausbleiben.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void Energieimpuls_ausfall_Event(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Fires after zaehlerueberwachung_zeitspanne seconds with no meter impulse. It alarms
            // only inside the daily window from von to bis, compared by time of day, so a window
            // such as 22:00 to 06:00 that crosses midnight never matches. The flag makes it alarm
            // once until the next impulse clears it.
            DateTime now = System.DateTime.Now;

            if (now.TimeOfDay >= DevicesParameters.zaehlerueberwachung_von.TimeOfDay)
            {
                if (now.TimeOfDay <= DevicesParameters.zaehlerueberwachung_bis.TimeOfDay)
                {
                    if (!_notbetrieb_aktive_arbeit)
                    {
                        _notbetrieb_aktive_arbeit = true;
                        Notbetrieb(true);
                        SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmLossEnergyImpuls, true);
                        SendEventInformationString(InvisibleRes.MAXWAECHTER_COUNTER_IMPULSE_LOSS_MSG);
                    }
                }
            }
        }

        /// <summary>
        /// Verantwortlich für den ausbleiben des Synchronimpuls
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void Synchronimpuls_ausfall_Event(Object source, System.Timers.ElapsedEventArgs e)
        {
            // This timer repeats. Unlike the meter-loss handler there is no guard flag here, so
            // each elapse sends the alarm and news text again, while Notbetrieb itself acts only
            // on the first call.
            _notbetrieb_aktive_syn = true;
            Notbetrieb(true);
            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmSyncImpuls, true);
            SendEventInformationString(InvisibleRes.MAXWAECHTER_SYNCHRONISATION_IMPULSE_LOSS_MSG);
        }

        public void Messperioden_ende_Event(Object source, System.Timers.ElapsedEventArgs e)
        {
            // With internal sync, each elapsed period ends the current measuring period and starts
            // the next one straight away without a pause. With external sync the impulse handler
            // does this instead.
            if (DevicesParameters.sync_intern == true)
            {
                Messperiode_Stop();
                Messperiode_Start();
            }
        }

        public void Life_check_Event(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Any pair of the three bridge flags counts as a double bridge.
            if ((Max_2 && Max_3) || (Max_2 && Max_4) || (Max_3 && Max_4))
            {
                if (!_LockEditorUpdateInLifeCheckEvent)
                {
                    //Sonst wird hier 1 mal pro Sec ständig der Zeitstempel aktualisiert. 
                    //Nach einem Resetzyklus wieder enablen.
                    SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmDoubleRateBridge, true);
                    SendEventInformationString(InvisibleRes.MAXWAECHTER_DOUBLE_RATE_BRIDGE_MSG);

                    _LockEditorUpdateInLifeCheckEvent = true;
                }
               
            }
            else
            {
                // Clearing the bridge cause here lets the next period start leave emergency mode
                // once the double bridge has gone.
                _notbetrieb_aktive_bruecke = false;
                _LockEditorUpdateInLifeCheckEvent = false;
            }

            // Toggling gives a receiver the sequence true, false, true and so on at one change per
            // second while the component runs.
            if (_LastReceivedImpulsWasTrue)
            {
                _SharedPropertyLifeCheck.SendValue(true);
                _LastReceivedImpulsWasTrue = false;
            }
            else
            {
                _SharedPropertyLifeCheck.SendValue(false);
                _LastReceivedImpulsWasTrue = true;
            }

        }

        public void Messpause_ende_Event(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Runs once per accepted impulse, since Timer_Messpause has AutoReset set to false.
            // Restarting the sync-loss timer gives the next impulse a full interval to arrive.
            Timer_Synchronimpulse_ausfall.Stop();
            Messperiode_Start();
            Timer_Synchronimpulse_ausfall.Start();
        }

        /// <summary>
        /// Überwacht die Umschaltung zwischen Niedertarif und Hochtarifzeit (MAX1 und MAX2)
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void NiedertarifzeitumschaltungEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Polled every 30 s. The matching window runs up to 30 s after each boundary, so one
            // tick normally lands in it. Example: with von 22:00:00, a tick at 22:00:12 is 12 s
            // past the boundary and selects Max 2; the same test against bis selects Max 1.
            if (DevicesParameters.niedertarifumschaltung_Zeitraum)
            {
                DateTime now = System.DateTime.Now;

                if(IsValueInVicinityOf(now.TimeOfDay, DevicesParameters.niedertarifzeit_von.TimeOfDay, 30))
                {
                    SetMax2AsDefaultSollwert(); //Niedertarifzeit beginnt 
                }
                if (IsValueInVicinityOf(now.TimeOfDay, DevicesParameters.niedertarifzeit_bis.TimeOfDay, 30))
                {
                    SetMax1AsDefaultSollwert(); // Niedertarifzeit endet
                }

            }
        }

        #endregion

        #region Triggerbehandlung

        public void Maxvorwarnung_Abschalten_Event(Object source, SchaltEvent e)
        {
            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiDeaktiviateMaxWarn, null);

            // kontakt_bei_abwurf sets the contact level, compared without regard to case. With
            // "True" the output goes true when the warning switches on and false when it switches
            // off; with "False" both are inverted; any other text drives false in both cases.
            if (DevicesParameters.kontakt_bei_abwurf.ToLower().Equals("False".ToLower()))
            {
                _SharedPropertyWarningOutput.SendValue(true);
            }
            else
            {
                _SharedPropertyWarningOutput.SendValue(false);
            }
        }

        public void Maxvorwarnung_Zuschalten_Event(Object source, SchaltEvent e)
        {
            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiActiviateMaxWarn, null);


            // Mirrors Maxvorwarnung_Abschalten_Event: "True" drives the contact true when the
            // warning switches on.
            if (DevicesParameters.kontakt_bei_abwurf.ToLower().Equals("True".ToLower()))
            {
                _SharedPropertyWarningOutput.SendValue(true );
            }
            else
            {
                _SharedPropertyWarningOutput.SendValue(false );
            }
        }

        public void Sollwertueberschreitung_Event(Object source, SchaltEvent e)
        {
            // Raises the overflow alarm once per period unless alarms for overflow are turned off.
            // AlarmQuittieren at the next period start clears the guard flag.
            if (!DevicesParameters.keine_alarm_meldung_bei_sollwertueberschreitung)
            {
                if (!_sollwertueberschreitung)
                {
                    SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmEmergencyModeExtern, true);
                    SendEventInformationString(InvisibleRes.MAXWAECHTER_SETPOINT_VALUE_OVERFLOW_MSG);
                    _sollwertueberschreitung = true;
                }
            }
        }

        public void Data_Editor_Event(Object source, DataEvent e)
        {
            // Limits the reported available power to 2.5 times the period power before sending all
            // values to the editor and outputs. Example: period 100 and available 300 give 250,
            // while available 200 stays 200.
            double dVerfPeriode = e.Verfuegbare_Leistung;
            double dSchaltVQoutient = 2.5;
            
            if (e.Verfuegbare_Leistung > (dSchaltVQoutient*e.Perioden_Leistung))
            {
                dVerfPeriode = dSchaltVQoutient*e.Perioden_Leistung;
            }

            var mcv = new MaximumMonitorCalculationValues();
            mcv.Mom_Leistung = e.Mom_Leistung;
            mcv.Kum_Leistung = e.KumulierteLeistung;
            mcv.Trend_Leistung = e.Trend_Leistung;
            mcv.dVerfPeriode = dVerfPeriode;
            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiCalculationValues , mcv);
            
            _SharedPropertyMomLeistung.SendValue(e.Mom_Leistung );
            _SharedPropertyVerLeistung.SendValue(dVerfPeriode );
            _SharedPropertyTrendLeistung.SendValue(e.Trend_Leistung );
            _SharedPropertyPeriodenLeistung.SendValue(e.Perioden_Leistung );
            _SharedPropertyKumulierteLeistung.SendValue(e.KumulierteLeistung );
        }

        public void Trendueberschreitung_Event(Object source, TrendEvent e)
        {
            // Forwards the trend state. Only a true state produces a log line.
            if (e.Ueberschreitung)
            {
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmTrend, true);
            }
            else
            {
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmTrend, false);
            }
        }

        #endregion

        #region Methodenaufrufe

        private void TriggerZaehlerUeberwachungOnDemand()
        {
            // Restarting the timer on each impulse turns it into a watchdog that elapses only
            // after a full interval with no impulse.
            if (!DevicesParameters.zaehlerueberwachung_deaktiviert)
            {
                Timer_EnergieImpulse_ausfall.Stop();
                Timer_EnergieImpulse_ausfall.Start();
            }
        }

        public void UpdateState()
        {
            // Applies the current parameters to the setpoint and the timers. With the tariff
            // window enabled, Max 2 is chosen when now is at or after von or at or before bis,
            // otherwise Max 1. Example: with von 22:00 and bis 06:00, Max 2 is chosen at 23:00 and
            // at 05:00, and Max 1 at 12:00.
            Update_Sollwert();

            if (DevicesParameters.niedertarifumschaltung_Zeitraum)
            {
                NiedertarifzeitUmschaltung.Stop();//Wegen Tarifzeit
                DateTime now = System.DateTime.Now;
               
                if (now.TimeOfDay >= DevicesParameters.niedertarifzeit_von.TimeOfDay ||
                    now.TimeOfDay<= DevicesParameters.niedertarifzeit_bis.TimeOfDay)
                {
                    SetMax2AsDefaultSollwert(); //Niedertarifzeit 
                }
                else
                {
                    SetMax1AsDefaultSollwert();
                }
                NiedertarifzeitUmschaltung.Start();
            }
            else
            {
                SetMax1AsDefaultSollwert();
                NiedertarifzeitUmschaltung.Stop();
            }

            // Example: periodendauer 15 min and messpause 10 s give (900000 + 10000) / 10 + 900000
            // + 10000 = 1001000 ms, so sync loss is reported after one period plus pause plus a
            // tenth of that. A Timer interval must be positive, so a zero period together with a
            // zero pause throws here.
            Timer_Synchronimpulse_ausfall.Interval = (((((double) DevicesParameters.periodendauer)*60)*1000) +
                                                     ((double) DevicesParameters.messpause*1000))/10 + ((((double) DevicesParameters.periodendauer)*60)*1000) + ((double) DevicesParameters.messpause*1000);
            
            if (_IsInitialized)
            {
                //Waechter ist initialisiert
                Timer_Synchronimpulse_ausfall.Stop();
                Timer_Synchronimpulse_ausfall.Start();
                // On the first call after TurnOn, emergency mode is entered until a period start
                // finds no active cause.
                Notbetrieb(true);
            }

            if (!DevicesParameters.zaehlerueberwachung_deaktiviert)
            {
                // A span of zero skips setting and starting the timer here, but each impulse still
                // starts it through TriggerZaehlerUeberwachungOnDemand with whatever interval it
                // already has.
                if (DevicesParameters.zaehlerueberwachung_zeitspanne > 0)
                {
                    Timer_EnergieImpulse_ausfall.Stop();
                    Timer_EnergieImpulse_ausfall.Interval = ((double) DevicesParameters.zaehlerueberwachung_zeitspanne*
                                                             1000);
                    Timer_EnergieImpulse_ausfall.Start();
                }
            }
            else
            {
                Timer_EnergieImpulse_ausfall.Stop();
                _notbetrieb_aktive_arbeit = false;
            }

            // Intervals are set only for positive values, so a zero keeps the interval the timer
            // already has.
            if (DevicesParameters.periodendauer > 0)
            {
                Timer_Messperiodendauer.Interval = ((((double) DevicesParameters.periodendauer)*60)*1000);
            }

            if (DevicesParameters.messpause > 0)
            {
                Timer_Messpause.Interval = (((double) DevicesParameters.messpause)*1000);
            }



            

            // Internal sync starts a fresh period and disarms sync-loss monitoring. External sync
            // arms that monitoring and stops the period until an impulse arrives.
            if (DevicesParameters.sync_intern)
            {
                Messperiode_Stop();
                Messperiode_Start();

                Timer_Synchronimpulse_ausfall.Stop();
                _notbetrieb_aktive_syn = false;
            }
            else
            {
                Timer_Synchronimpulse_ausfall.Start();
                Messperiode_Stop();
            }
            _IsInitialized = false;
        }

        private void Update_Sollwert()
        {
            try
            {
                // Copies the setpoint named by _aktiver_Sollwert into current_sollwert, passes the
                // parameters to the calculation and reports the source, which the log records as,
                // for example, "Sollwertquelle Max 2".
                switch (_aktiver_Sollwert)
                {
                    case "Max 1":
                        DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_1;
                        break;
                    case "Max 2":
                        DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_2;
                        break;
                    case "Max 3":
                        DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_3;
                        break;
                    case "Max 4":
                        DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_4;
                        break;
                }
                _Leistungsberechnung.Geraeteparameter = DevicesParameters;
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiMaximumSourceSwitch, _aktiver_Sollwert);
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }
        }

        private void Update_GeraeteParameter()
        {
            _Leistungsberechnung.Geraeteparameter = DevicesParameters;
            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiSetDeviceSettings, DevicesParameters);
        }

        private void SetMax1AsDefaultSollwert()
        {
            // Selects Max 1; UpdateState uses it outside the low-tariff window or when no window
            // is set, and the tariff poll uses it when the window ends.
            DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_1;
            _aktiver_Sollwert = "Max 1";

            Update_Sollwert();
        }

        private void SetMax2AsDefaultSollwert()
        {
            DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_2;
            _aktiver_Sollwert = "Max 2";
            Update_Sollwert();
        }

        private void Notbetrieb(bool bFireOutput)
        {
            // Enters emergency mode once: while the calculation's notbetrieb flag is set, further
            // calls do nothing. bFireOutput decides whether the Notbetrieb output is driven true,
            // and the path triggered by the external input passes false.
            if (!_Leistungsberechnung.notbetrieb) //setze nur einmalig den Notbetrieb
            {
                if (bFireOutput)
                {
                    _SharedPropertyEmergencyOperation.SendValue(true);
                }
                _Leistungsberechnung.notbetrieb = true;

                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiActiviateEmergencyMode, null);

                //Notbetrieb Ausgangskanäle aus Zählung nehmen, und schalten
                foreach (OutputLine ol in OutputLineChannels.Values)
                {
                    // Each line with EmergencyMode is marked as switched off and gets its
                    // switch-off level: true when SwitchOffImpulsIs is the string "True", false
                    // otherwise. The updated list then goes to the controller and the editor.
                    if (ol.EmergencyMode)
                    {
                        ol.CutIn = false;
                        ol.SwitchedOff = true;
                        if (ol.SwitchOffImpulsIs.Equals("True"))
                        {
                            SpSendValue(ol.GetSPID(), true);
                        }
                        else
                        {
                            SpSendValue(ol.GetSPID(), false);
                        }
                    }
                }

                _OutputController.Ausgangsstufen = OutputLineChannels;
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiSetOutputList, OutputLineChannels);
            }
        }

        private void SpSendValue(SharedPropertyID spID, object value)
        {
            // Sends only when the ID is set, the value is not null and the property exists, so a
            // line whose SPID was never bound in AfterLoad is passed over.
            if (!spID.IsEmpty() && value != null)
            {
                SharedProperty sp = SharedProperties.GetSharedProperty(spID);
                if (sp != null)
                {
                    sp.SendValue(value);
                }
            }
        }

        private void Messperiode_Start()
        {
            // Starts a period: the calculation gets the interval, and under internal sync the
            // period timer restarts. If none of the four causes is still set, the emergency output
            // is driven false and the alarms are acknowledged before the calculation starts.
            _Leistungsberechnung.CalculationPeriod = Convert.ToInt32(DevicesParameters.berechnungsintervall);
            if (DevicesParameters.sync_intern)
            {
                Timer_Messperiodendauer.Stop();
                Timer_Messperiodendauer.Start();
            }

            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiStartPeriod, null);

            if (!_notbetrieb_aktive_eingang &&
                !_notbetrieb_aktive_syn &&
                !_notbetrieb_aktive_arbeit &&
                !_notbetrieb_aktive_bruecke)
            {
                _Leistungsberechnung.notbetrieb = false;   
                _SharedPropertyEmergencyOperation.SendValue(false);
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiDeaktiviateEmergencyMode,null);
                AlarmQuittieren();
            }
            _Leistungsberechnung.Start();
        }

        private void AlarmQuittieren()
        {
            // Sends a cleared state for each cause that is no longer active. The meter-loss alarm
            // is cleared only in impulse mode, and the overflow alarm only if it was raised, which
            // also resets its once-per-period guard.
            if (!_notbetrieb_aktive_eingang)
            {
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiEmergencyModeExtern, false);
            }
            if (!_notbetrieb_aktive_syn)
            {
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmSyncImpuls, false);
            }
            if (!_notbetrieb_aktive_arbeit)
            {
                if (DevicesParameters.zaehler_impuls)
                {
                    SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmLossEnergyImpuls, false);
                }
            }
            if (!_notbetrieb_aktive_bruecke)
            {
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmDoubleRateBridge, false);
            }
            if (_sollwertueberschreitung)
            {
                SendDataToEditorComponent(MaxWaechterDataCommandType.EdiAlarmEmergencyModeExtern, false);
                _sollwertueberschreitung = false;
            }
        }

        private void Messperiode_Stop()
        {
            // Under internal sync the period timer is stopped so it cannot end the next period
            // early; the calculation stops in both modes.
            if (DevicesParameters.sync_intern)
            {
                Timer_Messperiodendauer.Stop();
            }
            _Leistungsberechnung.Stop();

            SendDataToEditorComponent(MaxWaechterDataCommandType.EdiStopPeriod, null);
        }

        #endregion

        /// <summary>
        /// prüft ob 2 Werte in einem gewissen Rahmen
        /// in der nähe befinden. In der Näher ist definiert als:
        /// tsBoundary liegt vor tsNow der Nähe bis zur Grenze nSeconds hinter tsNow
        /// 
        /// Die Zeitpunkle sind über das TimeOfDay Zeitformat übergeben und beschreiben den Zeitpunkt 
        /// am Tag.
        /// </summary>
        /// <param name="tsNow">Zeitpunkt jetzt</param>
        /// <param name="tsBoundary">Pfalzgrenze</param>
        /// <param name="nSeconds">Rahmen</param>
        /// <returns></returns>
        private bool IsValueInVicinityOf(TimeSpan tsNow, TimeSpan tsBoundary, int nSeconds)
        {
            // Returns true only when now is strictly after the boundary and less than nSeconds
            // after it. Example with boundary 22:00:00: 22:00:12 gives 12 and true, 21:59:50 gives
            // -10 and false, and 22:00:30 gives 30 and false.
            var nTotalSecondsDiff = tsNow.TotalSeconds - tsBoundary.TotalSeconds;

           var bValueIsInVicinityOf = nTotalSecondsDiff > 0;
            if(bValueIsInVicinityOf)
            {
                bValueIsInVicinityOf = nTotalSecondsDiff < nSeconds;
            }
            return bValueIsInVicinityOf;

        }

        private string GetLogFileName()
        {
            // Builds the solution path, a backslash, EventList_, the component name, an
            // underscore, AutoIncrementID and .log, so that each instance gets its own file.
            // Example: name MW and ID 7 give EventList_MW_7.log. Without a solution path only the
            // file name is used.
            var sb = new StringBuilder();
            if (GetSolutionPath() != null)
            {
                sb.Append(GetSolutionPath());
                sb.Append("\\");
            }
            sb.Append("EventList_");
            sb.Append(Name);
            sb.Append("_");
            sb.Append(AutoIncrementID.ToString());
            sb.Append(".log");
            return sb.ToString();
        }

        private void LogAlarm(string value)
        {
            try
            {
                // Writes the row number, local time and text separated by double tabs. The counter
                // advances and is saved only when WriteLine did not throw.
                _Logger.WriteLine(_RowNumber.ToString() + "\t\t" + DateTime.Now + "\t\t" + value);
                _RowNumber++;
                SetRTValue("LoggingRowCounter", _RowNumber);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
       
        #region Signalumschaltung

        private void Max1Umschaltung()
        {


            // Acts only when the utility contact switches setpoints. Selecting Max 1 clears all
            // three bridge flags.
            if (DevicesParameters.niedertarifumschaltung_EVU_Kontakt == true)
            {
                DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_1;
                _aktiver_Sollwert = "Max 1";
                Update_Sollwert();


                Max_2 = false;
                Max_3 = false;
                Max_4 = false;
            }
        }

        private void Max2Umschaltung(bool bVal)
        {

            if (DevicesParameters.niedertarifumschaltung_EVU_Kontakt == true)
            {
                // true selects Max 2. If Max 3 or Max 4 was still active, that is a double bridge:
                // the bridge cause is marked and emergency mode entered before Max 2 takes over.
                // false returns to Max 1 and clears only Max_2.
                if (bVal == true)
                {
                    if (Max_3|| Max_4)
                    {
                        _notbetrieb_aktive_bruecke = true;
                        Notbetrieb(true);
                    }
                    Max_2 = true;
                    Max_3 = false;
                    Max_4 = false;
                    DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_2;
                    _aktiver_Sollwert = "Max 2";
                    Update_Sollwert();
                }
                else
                {
                    DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_1;
                    _aktiver_Sollwert = "Max 1";
                    Update_Sollwert();
                    Max_2 = false;
                }
            }
        }


        private void Max3Umschaltung(bool bVal)
        {

            if (DevicesParameters.niedertarifumschaltung_EVU_Kontakt == true)
            {
                // Same rules as Max2Umschaltung, with Max 3 as the setpoint and Max 2 or Max 4 as
                // the conflicting bridges.
                if (bVal == true)
                {
                    if (Max_2 || Max_4)
                    {
                        _notbetrieb_aktive_bruecke = true;
                        Notbetrieb(true);
                    }
                    Max_3 = true;
                    Max_2 = false;
                    Max_4 = false;
                    DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_3;
                    _aktiver_Sollwert = "Max 3";
                    Update_Sollwert();
                }
                else
                {
                    DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_1;
                    _aktiver_Sollwert = "Max 1";
                    Update_Sollwert();
                    Max_3 = false;
                }
            }
        }


        private void Max4Umschaltung(bool bVal)
        {

            if (DevicesParameters.niedertarifumschaltung_EVU_Kontakt == true)
            {
                // Same rules as Max2Umschaltung, with Max 4 as the setpoint and Max 2 or Max 3 as
                // the conflicting bridges.
                if (bVal == true)
                {
                    if (Max_2 || Max_3)
                    {
                        _notbetrieb_aktive_bruecke = true;
                        Notbetrieb(true);
                    }
                    Max_4 = true;
                    Max_2 = false;
                    Max_3 = false;
                    DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_4;
                    _aktiver_Sollwert = "Max 4";
                    Update_Sollwert();
                }
                else
                {
                    DevicesParameters.current_sollwert = DevicesParameters.sollwert_max_1;
                    _aktiver_Sollwert = "Max 1";
                    Update_Sollwert();
                    Max_4 = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Bei willkürlichem Setzen der Output, also nicht von der Komponentenlogik gesetzt.
        /// </summary>
        /// <param name="SPID"></param>
        /// <param name="BlockOutState"></param>
        private void SetOutputBlockOutState(SharedPropertyID SPID, bool BlockOutState, bool bFromSp = false)
        {
            // Finds the line by its bound SPID. An unknown ID changes no line, but the list is
            // still handed to the controller and stored.
            var elem = OutputLineChannels.Values.FirstOrDefault(x => x.SPID == SPID);
            if (elem != null) elem.BlockOutput = BlockOutState;
            _OutputController.Ausgangsstufen = OutputLineChannels;
            OutputLineChannelDefinitionsStore();
        }

        private void SetOutputEmergencyMode(SharedPropertyID SPID, bool EmergencyMode)
        {
            // Unlike SetOutputBlockOutState, this does not write the lines to the configuration
            // store.
            var elem = OutputLineChannels.Values.FirstOrDefault(x => x.SPID == SPID);
            if (elem != null) elem.EmergencyMode = EmergencyMode;
            _OutputController.Ausgangsstufen = OutputLineChannels;
        }

        private string SkaliereLeistungswert(double wert)
        {
            string skalieretWert;

            try
            {
                // "#.0" gives one decimal: 1234.56 becomes "1234.6", and 0 becomes ".0" because #
                // drops a lone leading zero.
                skalieretWert = wert.ToString("#.0");
            }
            catch (FormatException)
            {
                skalieretWert = wert.ToString();
            }
           
            // Both branches append kW. NaN passes neither comparison and gets no unit.
            if (wert < 1000)
            {
                skalieretWert += " kW";
            }
            else if(wert >= 1000)
            {
                skalieretWert += " kW";
            }
            return skalieretWert;
        }


        #region Component Settings

        private void InitOutputController()
        {
            // The controller starts with the current line list. OnSendSpValue is routed to
            // _OutputController_OnSendSpValue, which copies the controller's lines back into
            // OutputLineChannels.
            _OutputController = new AusgangsController();
            _OutputController.Ausgangsstufen = OutputLineChannels;

            _OutputController.OnSendSpValue += _OutputController_OnSendSpValue;
        }

        private void InitLeistungsberechnung()
        {
            // Subscribes the five calculation events; Dispose removes the same five.
            _Leistungsberechnung = new TrendleistungsBerechnung();
            _Leistungsberechnung.Geraeteparameter = DevicesParameters;
            _Leistungsberechnung.OutputController = _OutputController;

            _Leistungsberechnung.Maxvorwarnung_abschalten += Maxvorwarnung_Abschalten_Event;
            _Leistungsberechnung.MaxVorwarnung_zuschalten += Maxvorwarnung_Zuschalten_Event;
            _Leistungsberechnung.Sollwertueberschreitung += Sollwertueberschreitung_Event;
            _Leistungsberechnung.Trendueberschreitung += Trendueberschreitung_Event;
            _Leistungsberechnung.Maxwaechter_Data += Data_Editor_Event;
        }

        private void InitTimer()
        {
            // Creates the timers without starting them. Only the pause timer is one-shot; the
            // others keep the default AutoReset and repeat. Intervals other than the 30 s tariff
            // poll are set in UpdateState and TurnOn.
            Timer_EnergieImpulse_ausfall = new Timer();
            Timer_EnergieImpulse_ausfall.Elapsed += Energieimpuls_ausfall_Event;

            Timer_Messperiodendauer = new Timer();
            Timer_Messperiodendauer.Elapsed += Messperioden_ende_Event;

            Timer_Messpause = new Timer();
            Timer_Messpause.AutoReset = false;
            Timer_Messpause.Elapsed += Messpause_ende_Event;

            Timer_Synchronimpulse_ausfall = new Timer();
            Timer_Synchronimpulse_ausfall.Elapsed += Synchronimpuls_ausfall_Event;

            Timer_Life_check = new Timer();
            Timer_Life_check.Elapsed += Life_check_Event;

            //Timeoutevent Niedertarif <-> Hochtarif
            NiedertarifzeitUmschaltung = new Timer();
            NiedertarifzeitUmschaltung.Interval = 30000;
            NiedertarifzeitUmschaltung.Elapsed += NiedertarifzeitumschaltungEvent;
        }

        #region verschoben WIP

        private string GetOutputLineNameFromAdditionalChannel(string AdditionalChannelName)
        {
            string name_of_output = string.Empty;
            try
            {
                // Returns the text before the last underscore, so "Pump_1_BlockOutput" gives
                // "Pump_1". Without an underscore it returns an empty string, which the callers
                // treat as no match.
                var index = AdditionalChannelName.LastIndexOf('_');
                if (index != -1)
                {
                    name_of_output = AdditionalChannelName.Remove(index);
                }
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }

            return name_of_output;

        }

        #endregion


        #endregion

        #endregion

        #region Implementation of IDataConfigAccess
        /// <summary>
        /// Set and cleared by the host. ConfigValuesLoad needs a connected store, while
        /// ConfigValuesStore does nothing when none is connected.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues;
                
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
	    {
            _RTConfigValues = CDbAM;
	    }

	    public void DisconnectFromRTConfigDataStore()
	    {
            _RTConfigValues = null;
	    }
    	
        public object ConfigValuesLoad(string sName)
	    {
            // Values are keyed by this component's AutoIncrementID together with the property
            // name.
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
	    }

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

        public StringList GetPropertyNames()
        {
            var lst = new StringList();
            lst.Add("OutputLineChannels");
            return lst;
        }

        #endregion

        public override int GetComponentLicenseValue()
        {
            return 500;
        }
    }
}
