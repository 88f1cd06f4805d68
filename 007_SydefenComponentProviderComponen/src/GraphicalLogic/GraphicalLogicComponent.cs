/*
 * Runs a graphical logic engine (SydefenSELDATRO.Access) inside a component and links it to shared
 * properties. The layout in the "LogicData" property defines inputs, outputs and timers, and
 * InitDynamicProperties creates one shared property per input and output plus three per timer.
 * Values received on inputs are converted and pushed into the engine. The engine reports changed
 * outputs through CalculationStepPerformed, which converts them back and sends them on the
 * matching output shared properties. Input, output and engine-pull lookups match by the SPIDs that
 * AfterLoad copies into the layout's InOutInfo entries. Timer values live in _TimerRuntimeValues,
 * keyed by timer shared property name, and are saved under "TimerRuntimeValues" in the connected
 * config store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;

using SELDATRO.RuntimeEngine;

using Sydefen.Definitions.DataPoint;

using Sydefen.Definitions.GraphicalLogic;

using Sydefen.Utils.ConfigDBManager;


namespace Sydefen.ComponentProvider.Components.GraphicalLogic
{
    /// <summary>
    /// Gets runtime callbacks, engine value requests and config store access through its three
    /// interfaces. Every property change that affects the engine first stops it, then sets the
    /// engine type, layout and timers again, and restarts it only while StartRuntime is true.
    /// </summary>
    public class GraphicalLogicComponent : SydefenComponent, IRuntimeCallback, IRequestValue, IDataConfigAccess
    {
        /// <summary>
        /// Single engine instance for the component's lifetime. Dispose stops it and then drops the
        /// reference.
        /// </summary>
        private SydefenSELDATRO.Access SELDATROAccess = new SydefenSELDATRO.Access();
   
        /// <summary>
        /// Stored under the key "LogicData", so TriggerValue reacts to that name and not to the
        /// property name.
        /// </summary>
        public Sydefen.Definitions.GraphicalLogic.SELDATROData SELDATROData
        {
            get { return (Sydefen.Definitions.GraphicalLogic.SELDATROData)base.GetValue("LogicData"); }
            set { base.SetValue("LogicData", value); }
        }

        /// <summary>
        /// Milliseconds between engine calculation steps. The default is 500, and
        /// TriggerCalculationIntervalChanged raises any value below 10 to 10. StartSELDATRORuntime
        /// converts it to TimeSpan ticks.
        /// </summary>
        public int CalculationInterval
        {
            get { return (int)base.GetValue("CalculationInterval"); }
            set { base.SetValue("CalculationInterval", value); }
        }

        public bool CyclicCalculation
        {
            get { return (bool)base.GetValue("CyclicCalculation"); }
            set { base.SetValue("CyclicCalculation", value); }
        }

        /// <summary>
        /// Backed by the "LogicRuntimeOn" key. It decides whether TurnOn and the change handlers
        /// start the engine, and SPInputReceived ignores inputs while it is false.
        /// </summary>
        public bool StartRuntime
        {
            get { return (bool)base.GetValue("LogicRuntimeOn"); }
            set { base.SetValue("LogicRuntimeOn", value); }
        }

        /// <summary>
        /// Holds the plain password in memory. Only PwdCrypted carries the encrypted form.
        /// </summary>
        public Sydefen.Definitions.Multiconverter.AuthPwd Pwd
        {
            get { return (Sydefen.Definitions.Multiconverter.AuthPwd)base.GetValue("Pwd"); }
            set { base.SetValue("Pwd", value); }
        }

        public string PwdCrypted
        {
            get { return (string)base.GetValue("PwdCrypted"); }
            set { base.SetValue("PwdCrypted", value); }
        }

        public bool SortAutomatically
        {
            get { return (bool)base.GetValue("SortAutomatically"); }
            set { base.SetValue("SortAutomatically", value); }
        }

        #region IRuntimeCallback Member

        public void RuntimeStopped()
        {            
        }

        public void RuntimeStarted()
        {
        }

        #endregion

        #region IRequestValue Member

        /// <summary>
        /// The engine pulls the current value of an input by its ID. If no input has that ID, the
        /// result is the initial Value(false). A matching input with no shared property or no last
        /// value gets the default Value for its DataType. Otherwise the shared property's LastValue
        /// is converted to engine form and then to the input's DataType. Exceptions are logged, and
        /// whatever ret held at that moment is returned.
        /// </summary>
        public Value RequestValueFor(ulong ulID)
        {
            Value ret = new Value(false);
            try
            {
                // The requested ID and each input ID are both cast to int before they are
                // compared.
                int id = (int)ulID;
                foreach (InOutInfo IOInfo in SELDATROData.Inputs)
                {
                    if (id == (int)IOInfo.ID)
                    {
                        ret = Value.CreateDefault(IOInfo.DataType);
                        SharedProperty sp = base.SharedProperties.GetSharedProperty(IOInfo.SPID);
                        if ((sp != null) && (sp.LastValue != null))
                        {
                            Value SELDATROValue = GraphicalLogicConverters.ConvertValueFromSydefen(sp.LastValue);
                            Value ConvertedSELDATROValue = GraphicalLogicConverters.ConvertToType(SELDATROValue, IOInfo.DataType);
                            ret = ConvertedSELDATROValue;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// SL maps output IDs (UInt64 keys) to Signal values. Only signals flagged IsNew are
        /// forwarded. For each one, the output with that ID is looked up and its value is sent on
        /// the output's shared property. Signals whose ID has no output entry or no shared property
        /// are skipped without a message. One exception ends processing of the rest of the list.
        /// </summary>
        public void CalculationStepPerformed(System.Collections.SortedList SL)
        {
            try
            {
                bool DebugOn = base.DebugFlag;
                // Reads the layout property once into a local so that every signal in the loop
                // uses the same layout object.
                SELDATROData MySELDATROData = SELDATROData;

                if (DebugOn)
                    SimpleTrace.Verbose("SELDATRO." + base.Name + " CalculationStepPerformed ThreadID: " + AppDomain.GetCurrentThreadId().ToString());

                foreach (System.Collections.DictionaryEntry de in SL)
                {
                    Signal s = (Signal)de.Value;

                    if (s.IsNew)
                    {
                        UInt64 OutputID = (UInt64)de.Key;
                        SharedProperty OutputSharedProperty = null;

                        foreach (InOutInfo IOInfo in MySELDATROData.Outputs)
                        {
                            if (IOInfo.ID == OutputID)
                            {
                                OutputSharedProperty = base.SharedProperties.GetSharedProperty(IOInfo.SPID);
                                break;
                            }                            
                        }

                        if (OutputSharedProperty != null)
                        {
                            DataPointValue value = GraphicalLogicConverters.ConvertValueFromSELDATRO(s.Value);

                            if (DebugOn)
                            {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("SELDATRO: Sending value from component: '" + base.Name);
                                sb.Append("' on output: '" + OutputSharedProperty.Name);
                                sb.Append("' value: '");
                                sb.Append(value.ToString() + "'");
                                SimpleTrace.Verbose(sb.ToString());
                            }

                            OutputSharedProperty.SendValue(value);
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
        /// Registers every persisted property with its default: a new empty layout, a 500 ms
        /// interval, non-cyclic mode, runtime off, automatic sorting on, an empty password object
        /// and an empty encrypted string. The defaults must exist before the getters below are
        /// used, because each getter casts base.GetValue.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            base.AddProperty("LogicData", typeof(Sydefen.Definitions.GraphicalLogic.SELDATROData), (UInt16)0, new Sydefen.Definitions.GraphicalLogic.SELDATROData());
            base.AddProperty("CalculationInterval", typeof(int), (UInt16)0, 500);
            base.AddProperty("CyclicCalculation", typeof(bool), (UInt16)0, (bool)false);
            base.AddProperty("LogicRuntimeOn", typeof(bool), (UInt16)0, (bool)false);
            base.AddProperty("SortAutomatically", typeof(bool), (UInt16)0, (bool)true);
            base.AddProperty("Pwd", typeof(Sydefen.Definitions.Multiconverter.AuthPwd), (UInt16)0, new Sydefen.Definitions.Multiconverter.AuthPwd());
            base.AddProperty("PwdCrypted", typeof(string), (UInt16)0, "");
            // Fills the in-memory password from the encrypted string right after registration.
            // AfterLoad decrypts again with the layout's key once loaded values are present.
            Pwd.Pwd = Sydefen.Definitions.Crypto.DecryptStringAES(PwdCrypted, "<AES_KEY_PLACEHOLDER>", null);
            Init();
        }

        /// <summary>
        /// Copies the sort flag into the layout. Any exception is swallowed without logging.
        /// </summary>
        private void Init()
        {
            try
            {
                SELDATROData.SortAutomatic = SortAutomatically;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds shared properties from the layout. Inputs are wired to SPInputReceived, outputs
        /// get no receive handler, and each timer gets three inputs (On, Off, Pulse), all handled
        /// by SPTimerInputReceived. SPTimerInputReceived recovers the timer ID and delay type by
        /// parsing these generated names, so the name format from CreateTimerInputSPName and the
        /// parser in GetTimerInfosFromName must stay in step.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (InOutInfo IOInfo in SELDATROData.Inputs)
            {
                base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), IOInfo.Name, IOInfo.GetTypeSending(), IOInfo.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPInputReceived), null, false, true);
            }

            foreach (InOutInfo IOInfo in SELDATROData.Outputs)
            {
                base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), IOInfo.Name, IOInfo.GetTypeSending(), IOInfo.GetTypeReceiving(), null, null, false, false);
            }

            foreach (TimerElementDescription TimerElementDescr in SELDATROData.Timer)
            {
                string sName = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "On");
                base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), sName, TimerElementDescr.GetTypeSending(), TimerElementDescr.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPTimerInputReceived), null, false, true);

                sName = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "Off");
                base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), sName, TimerElementDescr.GetTypeSending(), TimerElementDescr.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPTimerInputReceived), null, false, true);

                sName = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "Pulse");
                base.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), sName, TimerElementDescr.GetTypeSending(), TimerElementDescr.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPTimerInputReceived), null, false, true);
            }
        }

        /// <summary>
        /// Runs after persisted values are loaded. It decrypts the password with the layout's own
        /// key and hands it and the sort flag to the layout. It then links each input and output to
        /// its shared property by matching IOInfo.Name against the internal name. Entries with no
        /// matching shared property keep their previous SPID.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // A null result from decryption is turned into an empty password so SELDATROData.Pwd is
            // never set to null here.
            Pwd.Pwd = Sydefen.Definitions.Crypto.DecryptStringAES(PwdCrypted, SELDATROData.GetKey()) ?? string.Empty;
            SELDATROData.Pwd = Pwd.Pwd;
            SELDATROData.SortAutomatic = SortAutomatically;

            foreach (InOutInfo IOInfo in SELDATROData.Inputs)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(IOInfo.Name);

                if (sp != null)
                    IOInfo.SPID = sp.SPID;
            }

            foreach (InOutInfo IOInfo in SELDATROData.Outputs)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(IOInfo.Name);

                if (sp != null)
                    IOInfo.SPID = sp.SPID;
            }
        }

        /// <summary>
        /// The base class is disposed first and the engine is stopped after it. The engine
        /// reference is then set to null, so this instance is not used again.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SELDATROAccess.StopRuntime();
            SELDATROAccess = null;
        }

        /// <summary>
        /// Prepares and optionally starts the engine. It registers the backup-path handler and both
        /// callbacks, loads the layout in non-editor mode and restores timer values. It then picks
        /// Cyclic with Sorted false, or Automatic with Sorted true. Any failure is logged together
        /// with the formula text, and the component stays on.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            try
            {
                SELDATROData.OnGetProjectInfo += SELDATROData_OnGetProjectInfo;
                SELDATROAccess.RuntimeCallback = this;
                SELDATROAccess.RequestValueCallback = this;

                // The layout is loaded before the timers are restored, because the restore reads
                // and writes engine timers by TimerID.
                SELDATROAccess.SetLayout(SELDATROData.Formula, false);

                RestoreRuntimeValuesFromStore();

                if (CyclicCalculation)
                {
                    SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic;
                    SELDATROData.Sorted = false;
                }
                else
                {
                    SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Automatic;
                    SELDATROData.Sorted = true;
                }
              
                if (DebugFlag == true) SELDATROAccess.EnableLogging(true);

                if (StartRuntime == true)
                {
                    StartSELDATRORuntime();
                    // Only in cyclic mode are the last received input values pushed into the
                    // freshly started engine.
                    if (SELDATROAccess.EngineType == SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic)
                        SetSELDATRORuntimeValues();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info(SELDATROData.Formula);
                string sError = "Fehler während der Initialisierung der Komponente: " + base.Name + " " + ex.ToString();
                SimpleTrace.Error(sError); 
            }
        }

        public override void TurnOff()
        {
            base.TurnOff();
            SELDATROAccess.StopRuntime();
        }

        /// <summary>
        /// Properties handled by the base class come first. Only when the base returns false is the
        /// name checked against this component's own properties. Unknown names return the base's
        /// false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!bResult)
            {
                switch (sInternalPropertyName)
                {
                    case "LogicData":
                        bResult = TriggerLogicChanged(value, ref errorMessage); break;
                    case "CalculationInterval":
                        bResult = TriggerCalculationIntervalChanged(value, ref errorMessage); break;
                    case "CyclicCalculation":
                        bResult = TriggerCyclicCalculationChanged(value, ref errorMessage); break;
                    case "LogicRuntimeOn":
                        bResult = TriggerStartStopRuntimeChanged(value, ref errorMessage); break;
                    case "SortAutomatically":
                        bResult = TriggerSortAutomatically(value, ref errorMessage); break;
                    case "Pwd":
                        bResult = TriggerPwd(value, ref errorMessage); break;
                    default: break;
                }
            }

            return bResult;
        }
        /// <summary>
        /// Casting a null or non-bool value throws, so the handler returns false with the exception
        /// message in errMsg.
        /// </summary>
        public bool TriggerSortAutomatically(object value, ref string errMsg)
        {
            bool bResult = true;
            try
            {
                SortAutomatically = (bool)value;
                SELDATROData.SortAutomatic = SortAutomatically;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errMsg = ex.Message;
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Applies a new password to the layout and to the in-memory Pwd, and stores it encrypted
        /// with the layout's key.
        /// </summary>
        public bool TriggerPwd(object Value, ref string errMsg)
        {
            bool bResult = true;
            try
            {
                Sydefen.Definitions.Multiconverter.AuthPwd pwd = Value as Sydefen.Definitions.Multiconverter.AuthPwd;
                if (pwd != null)
                {
                    SELDATROData.Pwd = pwd.Pwd;
                    Pwd.Pwd = pwd.Pwd;
                    // The plain password is kept in memory and in SELDATROData, while only the
                    // encrypted form is written to PwdCrypted. A value that is not an AuthPwd is
                    // ignored and still reports success.
                    PwdCrypted = Sydefen.Definitions.Crypto.EncryptStringAES(pwd.Pwd, SELDATROData.GetKey());
                }                
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errMsg = ex.Message;
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Replaces the logic layout. The engine is stopped first. The trimmers then receive the
        /// new and current input, output and timer lists together with the shared properties and
        /// the two receive handlers. Only the new Formula is copied into the current layout object.
        /// Null or non-layout values set ErrorMessage and return false. An exception is logged but
        /// leaves ErrorMessage unchanged and also returns false.
        /// </summary>
        public bool TriggerLogicChanged(object value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                if (value != null)
                {
                    SELDATROData data = value as SELDATROData;

                    if (data != null)
                    {
                        SELDATROAccess.StopRuntime();
                        SharedPropertyCandidateListTrimmer.Trim(GetID, SPInputReceived, null, SharedProperties, data.Inputs, SELDATROData.Inputs, ComponentCommunicationFacade.Singleton);
                        SharedPropertyCandidateListTrimmer.Trim(GetID, null, null, SharedProperties, data.Outputs, SELDATROData.Outputs, ComponentCommunicationFacade.Singleton);
                        GraphicalLogicComponentTimerSharedPropertyCandidateListTrimmer.Trim(GetID, SPTimerInputReceived, null, SharedProperties, data.Timer, SELDATROData.Timer, ComponentCommunicationFacade.Singleton);
                       
                        SELDATROData.Formula = data.Formula;    
              
                        if (CyclicCalculation)
                        {
                            SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic;
                            SELDATROData.Sorted = false;
                        }
                        else
                        {
                            SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Automatic;
                            SELDATROData.Sorted = true;
                        }
                         
                        // The editor flag is passed so the engine loads the layout in the same
                        // mode as the running application.
                        SELDATROAccess.SetLayout(SELDATROData.Formula, AppFunctions.IsEditor());

                        // Reads the timer values of the new layout back from the engine and saves
                        // them. The timer values stored for the old layout are replaced rather
                        // than applied to the new one.
                        GetSELDATRORuntimeElementValues(SELDATROAccess);
                        ConfigValues_Save();
                                                                    
                        // The restart happens only after the layout and timer values are in place.
                        if (StartRuntime == true)
                        {
                            StartSELDATRORuntime();
                            if (SELDATROAccess.EngineType == SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic)
                                SetSELDATRORuntimeValues();
                        }

                        bResult = true;
                    }
                    else
                    {
                        ErrorMessage = "Input value is null or not of type SELDATROData.";
                        SimpleTrace.Error(ErrorMessage);
                    }
                }
                else
                {
                    ErrorMessage = "Input value is null.";
                    SimpleTrace.Error(ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Sets the calculation interval and restarts the engine with it. For example, 5 is stored
        /// as 10 and 250 is stored as 250. A null value changes nothing and still returns true, and
        /// a non-int value throws and returns false. The engine is always stopped. Only while
        /// StartRuntime is true is it configured again, given the stored timer values and started
        /// with the new interval.
        /// </summary>
        public bool TriggerCalculationIntervalChanged(object value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                if (value != null)
                {
                    if ((int)value < 10)
                        CalculationInterval = 10;
                    else
                        CalculationInterval = (int)value;

                    SELDATROAccess.StopRuntime();

                    if (StartRuntime == true)
                    {
                        if (CyclicCalculation)
                        {
                            SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic;
                            SELDATROData.Sorted = false;
                        }
                        else
                        {
                            SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Automatic;
                            SELDATROData.Sorted = true;
                        }
                      
                        SELDATROAccess.SetLayout(SELDATROData.Formula, AppFunctions.IsEditor());
                        SetSELDATRORuntimeElementValues(SELDATROAccess);
                        StartSELDATRORuntime();

                        if (SELDATROAccess.EngineType == SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic)
                        {
                            SetSELDATRORuntimeValues();
                        }
                    }
                }

                bResult = true;

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Switches between cyclic and automatic calculation. The engine type and Sorted flag are
        /// updated even when the runtime is off, so a later start uses them. The layout and stored
        /// timers are applied and the engine restarted only while StartRuntime is true. A null
        /// value is a no-op that returns true.
        /// </summary>
        public bool TriggerCyclicCalculationChanged(object value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                if (value != null)
                {
                    CyclicCalculation = (bool)value;

                    SELDATROAccess.StopRuntime();

                    if (CyclicCalculation)
                    {
                        SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic;
                        SELDATROData.Sorted = false;
                    }
                    else
                    {
                        SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Automatic;
                        SELDATROData.Sorted = true;
                    }

                    if (StartRuntime == true)
                    {
                        SELDATROAccess.SetLayout(SELDATROData.Formula, AppFunctions.IsEditor());
                        SetSELDATRORuntimeElementValues(SELDATROAccess);
                        StartSELDATRORuntime();

                        if (SELDATROAccess.EngineType == SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic)
                        {
                            SetSELDATRORuntimeValues();
                        }
                    }
                }
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }

            return bResult;
        }

        /// <summary>
        /// Starts the engine for true and stops it for false. A null value is a no-op that returns
        /// true.
        /// </summary>
        public bool TriggerStartStopRuntimeChanged(object value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                if (value != null)
                {
                    if ((bool)value == true)
                    {
                        if (CyclicCalculation)
                        {
                            SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic;
                            SELDATROData.Sorted = false;
                        }
                        else
                        {
                            SELDATROAccess.EngineType = SydefenSELDATRO.Access.RuntimeEngineTypes.Automatic;
                            SELDATROData.Sorted = true;
                        }
                        SELDATROAccess.SetLayout(SELDATROData.Formula, AppFunctions.IsEditor());
                        SetSELDATRORuntimeElementValues(SELDATROAccess);
                        // StartRuntime records whether the start succeeded rather than the
                        // requested value. An empty formula or a start exception therefore leaves
                        // the runtime flag false.
                        StartRuntime = StartSELDATRORuntime();

                        if (SELDATROAccess.EngineType == SydefenSELDATRO.Access.RuntimeEngineTypes.Cyclic)
                        {
                            SetSELDATRORuntimeValues();
                        }
                    }
                    else
                    {
                        SELDATROAccess.StopRuntime();
                        StartRuntime = (bool)value;
                    }
                }

                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Forwards a received input value to the engine. It is ignored when the value is null or
        /// the runtime flag is off. The shared property is matched to an input by SPID, and the
        /// value is converted to engine form and then to the input's DataType before being
        /// triggered under the input's ID. Only the first matching input is used.
        /// </summary>
        public void SPInputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                bool DebugOn = base.DebugFlag;

                if (DebugOn)
                {
                    SimpleTrace.Verbose("SELDATRO." + base.Name + " SPInputReceived ThreadID: " + AppDomain.GetCurrentThreadId().ToString());
                    SimpleTrace.Verbose("SELDATRO: InputReceived component: " + base.Name + " on input: " + sharedProperty.Name + " Value: " + (value == null ? "null" : value.ToString()));
                }

                if ((value != null) && (StartRuntime))
                {
                    foreach (InOutInfo IOInfo in SELDATROData.Inputs)
                    {
                        if (sharedProperty.SPID == IOInfo.SPID)
                        {
                            Value SELDATROValue = GraphicalLogicConverters.ConvertValueFromSydefen(value);
                            Value ConvertedSELDATROValue = GraphicalLogicConverters.ConvertToType(SELDATROValue, IOInfo.DataType);

                            if (DebugOn)
                            {
                                SimpleTrace.Verbose("SELDATRO: Trigger value component: " + base.Name + " on input: " + sharedProperty.Name);
                            }

                            SELDATROAccess.TriggerValue(IOInfo.ID, ConvertedSELDATROValue);        
                            break;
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
        /// Handles a new value on one of a timer's On, Off or Pulse inputs. The timer ID and delay
        /// type come from the shared property's name. Values from 0 to 86400 inclusive are stored
        /// under that name, saved to the config store and set on the engine. Other values, for
        /// example 90000 or -1, are only logged as a warning.
        /// </summary>
        public void SPTimerInputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                int value_time = 0;
                UInt64 TimerID = 0;
                TimerDelayType delayType = GetTimerInfosFromName(sharedProperty.Name, out TimerID);
                
                try
                {
                    // Convert.ToInt32 turns null into 0. A value that cannot be converted is
                    // logged and leaves value_time at 0, and that 0 then passes the range check
                    // and is applied.
                    value_time = Convert.ToInt32(value);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
              
                if ((value_time >= 0) && (value_time <= 86400))
                {            
                    _TimerRuntimeValues[sharedProperty.Name] = value_time;
                    ConfigValues_Save();
                    SELDATROAccess.SetTimerValue(TimerID, value_time, delayType);
                }
                else
                {
                    SimpleTrace.Warning("Negative value receieved. Graphical Logic: " + base.Name);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }        
        }

        /// <summary>
        /// Supplies the location for the engine's edit backups: the system temp folder and a base
        /// file name built from "SELDATRO_", the component name and "_EditBackup_".
        /// </summary>
        private void SELDATROData_OnGetProjectInfo(ref string sProjectPath, ref string sBaseFileName)
        {
            sProjectPath = System.IO.Path.GetTempPath();
            sBaseFileName = "SELDATRO_" + base.Name + "_EditBackup_";
        }
                
        /// <summary>
        /// Writes stored timer values into the layout graphic rather than into the running engine.
        /// Only delay types that have an entry in _TimerRuntimeValues are written.
        /// </summary>
        private void SetSELDATRORuntimeEditorElementValues(SydefenSELDATRO.Access acc)
        {
            foreach (TimerElementDescription TimerElementDescr in SELDATROData.Timer)
            {
                string sSPNameOn = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "On");
                string sSPNameOff = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "Off");
                string sSPNamePulse = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "Pulse");

                if (_TimerRuntimeValues.ContainsKey(sSPNameOn))
                    acc.SetTimerValueInLayoutGraphic(TimerElementDescr.TimerID, Convert.ToInt32(_TimerRuntimeValues[sSPNameOn]), TimerDelayType.On);

                if (_TimerRuntimeValues.ContainsKey(sSPNameOff))
                    acc.SetTimerValueInLayoutGraphic(TimerElementDescr.TimerID, Convert.ToInt32(_TimerRuntimeValues[sSPNameOff]), TimerDelayType.Off);

                if (_TimerRuntimeValues.ContainsKey(sSPNamePulse))
                    acc.SetTimerValueInLayoutGraphic(TimerElementDescr.TimerID, Convert.ToInt32(_TimerRuntimeValues[sSPNamePulse]), TimerDelayType.Pulse);
            }
        }
        
        /// <summary>
        /// Pushes stored timer values into the engine, one call per delay type that has a stored
        /// entry. The long values go through Convert.ToInt32, which throws on values outside the
        /// int range.
        /// </summary>
        private void SetSELDATRORuntimeElementValues(SydefenSELDATRO.Access acc)
        {
            foreach (TimerElementDescription TimerElementDescr in SELDATROData.Timer)
            {
                string sSPNameOn = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "On");
                string sSPNameOff = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "Off");
                string sSPNamePulse = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "Pulse");

                if (_TimerRuntimeValues.ContainsKey(sSPNameOn))
                    acc.SetTimerValue(TimerElementDescr.TimerID, Convert.ToInt32(_TimerRuntimeValues[sSPNameOn]), TimerDelayType.On);

                if (_TimerRuntimeValues.ContainsKey(sSPNameOff))
                    acc.SetTimerValue(TimerElementDescr.TimerID, Convert.ToInt32(_TimerRuntimeValues[sSPNameOff]), TimerDelayType.Off);
                
                if (_TimerRuntimeValues.ContainsKey(sSPNamePulse))
                    acc.SetTimerValue(TimerElementDescr.TimerID, Convert.ToInt32(_TimerRuntimeValues[sSPNamePulse]), TimerDelayType.Pulse);
            }
        }

        /// <summary>
        /// Reads all three delay values of every timer from the engine into _TimerRuntimeValues.
        /// Existing entries under the same names are overwritten, and entries for timers no longer
        /// in the layout are kept.
        /// </summary>
        private void GetSELDATRORuntimeElementValues(SydefenSELDATRO.Access acc)
        {
            foreach (TimerElementDescription TimerElementDescr in SELDATROData.Timer)
            {
                string sSPNameOn = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "On");
                string sSPNameOff = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "Off");
                string sSPNamePulse = GraphicalLogicTimerUtils.CreateTimerInputSPName(TimerElementDescr, "Pulse");        
        
                _TimerRuntimeValues[sSPNameOn] = (long)acc.GetTimerValue(TimerElementDescr.TimerID, TimerDelayType.On);
                _TimerRuntimeValues[sSPNameOff] = (long)acc.GetTimerValue(TimerElementDescr.TimerID, TimerDelayType.Off);
                _TimerRuntimeValues[sSPNamePulse] = (long)acc.GetTimerValue(TimerElementDescr.TimerID, TimerDelayType.Pulse);
            }
        }

        /// <summary>
        /// Replays each input shared property's last value into the engine as if it had just been
        /// received. Inputs without a shared property or a last value are skipped. An exception
        /// stops the remaining inputs and is logged.
        /// </summary>
        private void SetSELDATRORuntimeValues()
        {
            try
            {
                SharedProperty SP = null;
   
                foreach (InOutInfo IOInfo in SELDATROData.Inputs)
                {
                    SP = base.SharedProperties.GetSharedProperty(IOInfo.SPID);

                    if ((SP != null) && (SP.LastValue != null))
                    {
                        Value SELDATROValue = GraphicalLogicConverters.ConvertValueFromSydefen(SP.LastValue);
                        Value ConvertedSELDATROValue = GraphicalLogicConverters.ConvertToType(SELDATROValue, IOInfo.DataType);
                        SELDATROAccess.TriggerValue(IOInfo.ID, ConvertedSELDATROValue);                        
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            } 
        }

        /// <summary>
        /// Starts the engine only when the layout has a non-empty formula. For example, a
        /// CalculationInterval of 500 becomes 500 × TimeSpan.TicksPerMillisecond = 5,000,000 ticks.
        /// It returns true only if StartRuntime did not throw. Start errors are logged, not
        /// rethrown.
        /// </summary>
        private bool StartSELDATRORuntime()
        {
            bool bResult = false;
            if ((SELDATROData.Formula != null) && (SELDATROData.Formula != ""))
            {
                try
                {
                    SELDATROAccess.StartRuntime(new TimeSpan(CalculationInterval * TimeSpan.TicksPerMillisecond), AppFunctions.IsEditor());
                    bResult = true;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Couldnt start SELDATRO Engine: " + ex.ToString());
                }
            }

            return bResult;
        }

        /// <summary>
        /// Loads timer values from the config store. If any were found, they are pushed into the
        /// engine. Otherwise, for example on a first start, the layout's own timer values are read
        /// from the engine and saved so later starts find them.
        /// </summary>
        private void RestoreRuntimeValuesFromStore()
        {
            ConfigValues_Load();

            if (_TimerRuntimeValues.Count != 0)
                SetSELDATRORuntimeElementValues(SELDATROAccess);
            else
            {
                GetSELDATRORuntimeElementValues(SELDATROAccess);
                ConfigValues_Save();
            }
        }

        /// <summary>
        /// Replaces the dictionary only when the store returns a non-null list. A failed cast or a
        /// missing store is logged and leaves the dictionary unchanged. A duplicate key makes Add
        /// throw after the Clear, which leaves the dictionary partly filled.
        /// </summary>
        private void ConfigValues_Load()
        {
            try
            {
                SerializableStringLongKeyValuePairList Values = new SerializableStringLongKeyValuePairList();
                Values = (SerializableStringLongKeyValuePairList)ConfigValuesLoad("TimerRuntimeValues") ;

                if (Values != null)
                {
                    _TimerRuntimeValues.Clear();

                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair skvp in Values)
                    {
                        _TimerRuntimeValues.Add(skvp.Key, skvp.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }    

            }

        /// <summary>
        /// Saves a snapshot of all timer values as one list. ConfigValuesStore skips the write when
        /// no store is connected.
        /// </summary>
        private void ConfigValues_Save()
        {
            SerializableStringLongKeyValuePairList Values = new SerializableStringLongKeyValuePairList();
            foreach (KeyValuePair<string, long> kvp in _TimerRuntimeValues)
            {
                Values.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair(kvp));
            }
            ConfigValuesStore("TimerRuntimeValues", Values);
        }

        /// <summary>
        /// Splits a timer shared property name from the right. The text after the last '_' is the
        /// timer ID, and the part before the next '_' to the left is the delay type. For example, a
        /// name ending in "_Pulse_7" gives Pulse and ID 7. An unknown delay text leaves the enum's
        /// default value. A name without '_' gives ID 0. A non-numeric ID is logged and gives ID 0,
        /// while the delay type already parsed is kept.
        /// </summary>
        private TimerDelayType GetTimerInfosFromName(string sName, out UInt64 ulTimerID)
        {
            TimerDelayType ret = new TimerDelayType();

            try
            {
                //Es wird angenommen, dass in dem string noch nach dem letzten '_' noch eine TimerID ist
                int nIndex = sName.LastIndexOf('_');
                if (nIndex != -1)
                {
                    string sTimerID = sName.Substring(nIndex + 1, sName.Length - nIndex - 1);
                    string sWithoutTimerID = sName.Substring(0, nIndex);

                    //die delay infos am ende des strings
                    nIndex = sWithoutTimerID.LastIndexOf('_');
                    string sDelayTypeInfo = sWithoutTimerID.Substring(nIndex + 1, sWithoutTimerID.Length - nIndex - 1);

                    switch (sDelayTypeInfo)
                    {
                        case "On": ret = TimerDelayType.On; break;
                        case "Off": ret = TimerDelayType.Off; break;
                        case "Pulse": ret = TimerDelayType.Pulse; break;
                        default: break;
                    }

                    ulTimerID = Convert.ToUInt64(sTimerID);
                }
                else
                {
                    ulTimerID = 0;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ulTimerID = 0;
            }
            return ret;
        }

        #region IDataConfigAccess Members

        /// <summary>
        /// Timer values keyed by the generated timer shared property name. The dictionary is filled
        /// from the store, from the engine or from received timer inputs.
        /// </summary>
        private Dictionary<string, long> _TimerRuntimeValues = new Dictionary<string, long>();

        /// <summary>
        /// Keeps the config store given by the host. DisconnectFromRTConfigDataStore clears it
        /// again.
        /// </summary>
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
        {
            _RTConfigValues = CDbAM;
        }
        private ConfigDbAccessManager _RTConfigValues = null;

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Reads a named value stored for this component's AutoIncrementID. It is called directly
        /// on _RTConfigValues, and ConfigValues_Load catches any exception it raises.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID ,sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null) _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Reports the one config store entry this component uses, "TimerRuntimeValues".
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList sl = new StringList();
            sl.Add("TimerRuntimeValues");
            return sl;
        }

        #endregion
    }
}
