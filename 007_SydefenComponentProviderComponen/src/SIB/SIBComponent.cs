/*
 * Exposes a serial device driven through SIBWrapper as a Sydefen component with configuration
 * properties for the port, activation and delays, and a fixed grid of numbered shared properties
 * for outputs, inputs, release, block, monitor and group points. Writes to those properties arrive
 * in the SPHandler methods, which read the device number from the trailing digits of the property
 * name and call the wrapper with the configured delays, but only while _Connected is true. Wrapper
 * events flow the other way: the reported number is formatted back into a property name and the
 * new state is sent on it. Startup runs TurnOn and then SendValuesAfterAllComponentsAreTurnedOn,
 * which calls InitSIB to create the wrapper, open the port and start a 10-second timer that
 * reopens the port while disconnected. CleanUp undoes this in the order: stop timer, close port,
 * destroy wrapper.
 */
using System;
using System.Text;
using System.Threading;
using System.Timers;
using System.IO.Ports;
using System.Windows.Forms;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.SIB;
using Sydefen.DataPackets;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Component.Definitions.Communication.DataPointList;

//-----------------------------------------------------------------------------
namespace Sydefen.ComponentProvider.Components.SIB
{
    //-----------------------------------------------------------------------------
    public class SIBComponent : SydefenComponent
    {
        /// <summary>
        /// Current wrapper instance. It is null before InitSIB and after DestroySIB, and a new one
        /// replaces it on every InitSIB.
        /// </summary>
        private SIBWrapper                  _SIB;
        /// <summary>
        /// Reconnect timer. It exists only between StartConnectionCheckTimer and
        /// StopConnectionCheckTimer.
        /// </summary>
        private System.Timers.Timer         _CyclicCheckAndReconnectTimer;
        /// <summary>
        /// Gates every outgoing device command. It is set by the wrapper's connection event and by
        /// CloseConnection, and it is overwritten with the return value of each successful wrapper
        /// command. A command that returns false therefore marks the link as down until the timer
        /// reopens it.
        /// </summary>
        private bool                        _Connected;
        /// <summary>
        /// Volatile because it is written on the caller's thread and read inside the timer's
        /// Elapsed handler on a thread-pool thread. While true, the handler does not re-arm the
        /// timer.
        /// </summary>
        private volatile bool               _StopConnectionTimerRequested=false;
        /// <summary>
        /// True only while an Elapsed tick is executing, so that StopConnectionCheckTimer can wait
        /// for the tick to finish before disposing the timer.
        /// </summary>
        private volatile bool               _ConnectionCheckTimerRunning=false;
        /// <summary>
        /// Whether the driver is meant to run. TurnOn sets it from Active, TriggerActivate resets
        /// it, and SPHandler_DriverOnOff acts only when a new value differs from it.
        /// </summary>
        private bool                        _DriverOn = true;
        //Eingaenge
        private SharedProperty              _SPInOutDriverOnOff;
        //Ausgaenge
        private SharedProperty              _SPOutDebug;
        /// <summary>
        /// Receives a plain bool on connect and disconnect, and a DataPointBooleanValue(false) when
        /// the driver is off.
        /// </summary>
        private SharedProperty              _SPOutConectionState;
        //Ein- und Ausgaenge
        private SharedProperty              _SPInReleaseAllOutputs;
        /// <summary>
        /// These inputs act on any boolean write, whether true or false. Each handler checks only
        /// that the value is boolean, so the value is a trigger and not a setting.
        /// </summary>
        private SharedProperty              _SPInReleaseAllGroups;
        private SharedProperty              _SPInUpdateOutputs;
        private SharedProperty              _SPInUpdateInputs;
        private SharedProperty              _SPInUpdateGroups;
        private SharedProperty              _SPInSetTime;
        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------
        public bool _Property_Active
        {
            // Each accessor reads or writes the component's property store by key. The key must
            // match the name given to AddProperty in InitStaticProperties and the case in
            // TriggerValue. The getter's cast throws if the stored value has a different type.
            get { return (bool)GetValue("Active"); }
            set { SetValue("Active", value); }
        }

        public string _Property_ComPort
        {
            get { return (string)GetValue("ComPort"); }
            set { SetValue("ComPort", value); }
        }

        /// <summary>
        /// Delay1 through Delay5 are passed in this order to every switch and release command on
        /// the wrapper.
        /// </summary>
        public int _Property_Delay1
        {
            get { return (int)GetValue("Delay1"); }
            set { SetValue("Delay1", value); }
        }

        public int _Property_Delay2
        {
            get { return (int)GetValue("Delay2"); }
            set { SetValue("Delay2", value); }
        }

        public int _Property_Delay3
        {
            get { return (int)GetValue("Delay3"); }
            set { SetValue("Delay3", value); }
        }

        public int _Property_Delay4
        {
            get { return (int)GetValue("Delay4"); }
            set { SetValue("Delay4", value); }
        }

        public int _Property_Delay5
        {
            get { return (int)GetValue("Delay5"); }
            set { SetValue("Delay5", value); }
        }

        /// <summary>
        /// DelayStandard is used in place of the five delays for the update and set-time commands.
        /// </summary>
        public int _Property_DelayStandard
        {
            get { return (int)GetValue("DelayStandard"); }
            set { SetValue("DelayStandard", value); }
        }

        //-----------------------------------------------------------------------------
        public override void InitStaticProperties()
        {
            // The base properties are registered before the component's own, and the numbered
            // points are created last, in CreateRemainingSharedProperties.
            base.InitStaticProperties();

            //Parameter
            AddProperty("ComPort", typeof(string), 0, "");
            // ComPort defaults to an empty string. OpenConnection turns "" into a port number with
            // Convert.ToInt16, which throws a FormatException that OpenConnection traces. A port
            // must therefore be set before any connection can open.
            AddProperty("Active", typeof(bool), 0, false);
            // All six delays default to 100.
            AddProperty("Delay1", typeof(int), 0, 100);
            AddProperty("Delay2", typeof(int), 0, 100);
            AddProperty("Delay3", typeof(int), 0, 100);
            AddProperty("Delay4", typeof(int), 0, 100);
            AddProperty("Delay5", typeof(int), 0, 100);
            AddProperty("DelayStandard", typeof(int), 0, 100);

            //Ausgänge
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null);
            // Debug carries error texts from failed wrapper calls. ConnectionState mirrors
            // _Connected. Neither has a handler, so they are only written by this component.
            _SPOutConectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null);

            //Eingänge
            _SPInReleaseAllOutputs = SharedProperties.AddSharedProperty(GetID, "ReleaseAllOutputs", new Type[] { typeof(bool) }, SPHandler_ReleaseAllOutputs, null);
            _SPInReleaseAllGroups = SharedProperties.AddSharedProperty(GetID, "ReleaseAllGroups", new Type[] { typeof(bool) }, SPHandler_ReleaseAllGroups, null);
            _SPInUpdateOutputs = SharedProperties.AddSharedProperty(GetID, "UpdateOutputs", new Type[] { typeof(bool) }, SPHandler_UpdateOutputs, null);
            _SPInUpdateInputs = SharedProperties.AddSharedProperty(GetID, "UpdateInputs", new Type[] { typeof(bool) }, SPHandler_UpdateInputs, null);
            _SPInUpdateGroups = SharedProperties.AddSharedProperty(GetID, "UpdateGroups", new Type[] { typeof(bool) }, SPHandler_UpdateGroups, null);
            _SPInSetTime = SharedProperties.AddSharedProperty(GetID, "SetTime", new Type[] { typeof(bool) }, SPHandler_SetTime, null);
            // DriverOnOff accepts a bool or a DataPointBooleanValue. It is both an input and an
            // output: SendValuesAfterAllComponentsAreTurnedOn publishes the current _DriverOn on
            // it.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null);

            // Creates the numbered points after the fixed ones.
            CreateRemainingSharedProperties();
        }

        /// <summary>
        /// Creates the numbered points: 252 slots (1 to 252) formatted with three digits for
        /// output-related kinds, and 99 slots (1 to 99) formatted with two digits for group-related
        /// kinds. Because the digits have a fixed width, ExtractDeviceID and TranslateDynSPName can
        /// recover the number from the last 3 or 2 characters of a name.
        /// </summary>
        private void CreateRemainingSharedProperties()
        {
            //Konfigurierte Ausgaenge
            for (int cnt = 1; cnt < 253; cnt++)
            {
                // For example, cnt 7 gives "007", which is appended to each base name.
                string num = String.Format("{0:d3}", cnt);

                // Output points route boolean writes to SPHandler_OutputReceived, which sends a
                // switch command to the device with the same number.
                string spName = HelperFunctions.GetSPBaseName(SPType.Output) + num; 
                SharedProperty newSP = SharedProperties.AddSharedProperty(GetID, spName, typeof(object), new Type[] { typeof(bool) }, SPHandler_OutputReceived, null);

                spName = HelperFunctions.GetSPBaseName(SPType.Input) + num; 
                // A kind whose base name is empty is not created, so no point of that kind exists
                // for any number.
                if (spName != "")
                {
                    newSP = SharedProperties.AddSharedProperty(GetID, spName, typeof(object), new Type[] { typeof(bool) }, SPHandler_InputReceived, null);
                }

                spName = HelperFunctions.GetSPBaseName(SPType.ReleaseOutput) + num;
                if (spName != "")
                {
                    // Release points are given no value type, only a handler, so they act as
                    // write-only triggers.
                    newSP = SharedProperties.AddSharedProperty(GetID, spName, null, new Type[] { typeof(bool) }, SPHandler_ReleaseOutputReceived, null);
                }

                spName = HelperFunctions.GetSPBaseName(SPType.BlockOutput) + num;
                if (spName != "")
                {
                    // Block points have no handler. They are written only by this component, from
                    // wrapper events and from the switch and release methods.
                    newSP = SharedProperties.AddSharedProperty(GetID, spName, typeof(bool), null);
                }

                spName = HelperFunctions.GetSPBaseName(SPType.Monitor) + num;
                if (spName != "")
                {
                    // Monitor points are filled only by _SIB_OnMonitorMessageReceived.
                    newSP = SharedProperties.AddSharedProperty(GetID, spName, typeof(bool), null);
                }
            }

            //Konfigurierte Gruppen
            for (int cnt = 1; cnt < 100; cnt++)
            {
                // Groups use two digits: cnt 5 gives "05".
                string num = String.Format("{0:d2}", cnt);

                string spName = HelperFunctions.GetSPBaseName(SPType.Group) + num;
                if (spName != "")
                {
                    // Group writes go to SPHandler_GroupReceived, which sends a group switch
                    // command.
                    SharedProperty newSP = SharedProperties.AddSharedProperty(GetID, spName, typeof(object), new Type[] { typeof(bool) }, SPHandler_GroupReceived, null);
                }

                spName = HelperFunctions.GetSPBaseName(SPType.ReleaseGroup) + num;
                if (spName != "")
                {
                    // Release-group points are write-only triggers handled by
                    // SPHandler_ReleaseGroupReceived.
                    SharedProperty newSP = SharedProperties.AddSharedProperty(GetID, spName, null, new Type[] { typeof(bool) }, SPHandler_ReleaseGroupReceived, null);
                }

                spName = HelperFunctions.GetSPBaseName(SPType.BlockGroup) + num;
                if (spName != "")
                {
                    SharedProperty newSP = SharedProperties.AddSharedProperty(GetID, spName, typeof(bool), null);
                }
            }
        }


        /// <summary>
        /// Builds a display name from two resource strings joined by '#', followed by a space and
        /// the last numCount characters of spName. For a name ending in "042" with numCount 3, the
        /// result ends in " 042". The name must have at least numCount characters, or Substring
        /// throws.
        /// </summary>
        private string TranslateDynSPName(string spName, byte numCount, string resKeyFolder, string resKeyITem)
        {
            return PDRes.GetString(resKeyFolder) + "#" + PDRes.GetString(resKeyITem) + " " + spName.Substring(spName.Length - numCount);
        }

        /// <summary>
        /// Sets a localized display name for the numbered points only. Other names, an empty name
        /// and a null spinf leave everything unchanged.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);

            // The first matching prefix wins. If one base name were a prefix of another, the check
            // that comes first in this chain would claim both.
            if (spName.StartsWith(HelperFunctions.GetSPBaseName(SPType.Output)))
            {
                // Output-related kinds take 3 trailing digits, matching the {0:d3} format used
                // when they were created. Group kinds below take 2.
                spinf.DisplayName = TranslateDynSPName(spName, 3, "SIB.OutputsFolderName", "SIB.OutputsBaseName");
            }
            else if (spName.StartsWith(HelperFunctions.GetSPBaseName(SPType.Input)))
            {
                spinf.DisplayName = TranslateDynSPName(spName, 3, "SIB.InputsFolderName", "SIB.InputsBaseName");
            }
            else if (spName.StartsWith(HelperFunctions.GetSPBaseName(SPType.ReleaseOutput)))
            {
                spinf.DisplayName = TranslateDynSPName(spName, 3, "SIB.ReleaseOutputsFolderName", "SIB.ReleaseOutputsBaseName");
            }
            else if (spName.StartsWith(HelperFunctions.GetSPBaseName(SPType.BlockOutput)))
            {
                spinf.DisplayName = TranslateDynSPName(spName, 3, "SIB.BlockOutputsFolderName", "SIB.BlockOutputsBaseName");
            }
            else if (spName.StartsWith(HelperFunctions.GetSPBaseName(SPType.Monitor)))
            {
                spinf.DisplayName = TranslateDynSPName(spName, 3, "SIB.MonitorFolderName", "SIB.MonitorBaseName");
            }
            else if (spName.StartsWith(HelperFunctions.GetSPBaseName(SPType.Group)))
            {
                spinf.DisplayName = TranslateDynSPName(spName, 2, "SIB.GroupFolderName", "SIB.GroupBaseName");
            }
            else if (spName.StartsWith(HelperFunctions.GetSPBaseName(SPType.ReleaseGroup)))
            {
                spinf.DisplayName = TranslateDynSPName(spName, 2, "SIB.ReleaseGroupFolderName", "SIB.ReleaseGroupBaseName");
            }
            else if (spName.StartsWith(HelperFunctions.GetSPBaseName(SPType.BlockGroup)))
            {
                spinf.DisplayName = TranslateDynSPName(spName, 2, "SIB.BlockGroupFolderName", "SIB.BlockGroupBaseName");
            }

            // Copies the computed name back onto the live property, but only when it exists and a
            // name was produced.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }
        
        //-----------------------------------------------------------------------------
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles its own properties first. Only names it rejects reach this
            // switch, and an unknown name still returns false.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!ret)
            {
                switch (sInternalPropertyName)
                {
                    case "Active":
                        ret = TriggerActivate(value, ref errorMessage);
                        break;
                    case "ComPort":
                        ret = TriggerComPort(value, ref errorMessage);
                        break;
                    case "Delay1":
                        ret = TriggerDelay1(value, ref errorMessage);
                        break;
                    case "Delay2":
                        ret = TriggerDelay2(value, ref errorMessage);
                        break;
                    case "Delay3":
                        ret = TriggerDelay3(value, ref errorMessage);
                        break;
                    case "Delay4":
                        ret = TriggerDelay4(value, ref errorMessage);
                        break;
                    case "Delay5":
                        ret = TriggerDelay5(value, ref errorMessage);
                        break;
                    case "DelayStandard":
                        ret = TriggerDelayStandard(value, ref errorMessage);
                        break;
                }
            }

            return ret;
        }

        //-----------------------------------------------------------------------------
        public override void AfterLoad()
        {
            base.AfterLoad();
        }

        //-----------------------------------------------------------------------------
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // Runs once every component is on, so the driver starts only after the properties it
            // sends to can be received.
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverOn)
            {
                // InitSIB opens the port and starts reconnect attempts. With the driver off, only
                // a disconnected state is published.
                InitSIB();
            }
            else
            {
                _SPOutConectionState.SendValue(new DataPointBooleanValue(false));
            }

            // Publishes the driver state on both paths, so DriverOnOff shows the value set by
            // TurnOn.
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
        }

        //-----------------------------------------------------------------------------
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        //-----------------------------------------------------------------------------
        public override void TurnOn()
        {
            // TurnOn must run before SendValuesAfterAllComponentsAreTurnedOn, because that method
            // decides from _DriverOn whether to start the driver.
            base.TurnOn();
            //Treiber entsprechend der statischen Property initialisieren (gilt aber nur für Client Installation (Wenn Server im Simulationsmodus, dann wird DriverOn nicht entsprechend der statischen Property initialisiert])
            _DriverOn = _Property_Active;
        }

        //-----------------------------------------------------------------------------
        public override void SimulationOff()
        {
            // Stops the timer and the port before the base class leaves simulation.
            CleanUp();
            base.SimulationOff();
        }

        //-----------------------------------------------------------------------------
        public override void Dispose()
        {
            // Releases the timer and the wrapper before the base class disposes.
            CleanUp();
            base.Dispose();
        }

        //-----------------------------------------------------------------------------
        private void CleanUp()
        {
           // The timer is stopped first so that a tick cannot reopen the port between
           // CloseConnection and DestroySIB. Exceptions are traced and not rethrown. The elapsed
           // time is logged as the difference of two TickCount readings.
           Sydefen.Definitions.SimpleTrace.Info("Component CleanUp started: " + this.Name);
           int t = System.Environment.TickCount;
           try
           {
                StopConnectionCheckTimer();
                CloseConnection();
                DestroySIB();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }
          Sydefen.Definitions.SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, System.Environment.TickCount - t));
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The connection datapoint information is built by SIBConnectionComponentInfoCreator
            // for this component and the given list.
            return SIBConnectionComponentInfoCreator.Create(this, lst);
        }

        //-----------------------------------------------------------------------------
        //-- SIB-Funktionen ---------------------------------------------------------
        //-----------------------------------------------------------------------------
        private void CreateNewSIB()
        {
            // Any previous wrapper is unhooked and stopped first, so two instances never raise
            // events into this component at the same time.
            DestroySIB();

            _SIB = new SIBWrapper();

            // Handlers are attached before OpenConnection calls Start, so state changes raised
            // from the first moment of the connection are received.
            _SIB.OnSIBConnectionStateChange += _SIB_OnSIBConnectionStateChange;

            _SIB.OnMonitorMessageReceived += _SIB_OnMonitorMessageReceived;

            _SIB.OnGroupStateChanged += _SIB_OnGroupStateChanged;
            _SIB.OnInputStateChanged += _SIB_OnInputStateChanged;
            _SIB.OnOutputStateChanged += _SIB_OnOutputStateChanged;
            _SIB.OnOutputReleased += _SIB_OnOutputReleased;
            _SIB.OnGroupReleased += _SIB_OnGroupReleased;
        }

        //-----------------------------------------------------------------------------
        private void DestroySIB()
        {
            // Does nothing when no wrapper exists, so CleanUp and CreateNewSIB can call it
            // repeatedly.
            if (_SIB != null)
            {
                _SIB.OnSIBConnectionStateChange -= _SIB_OnSIBConnectionStateChange;

                _SIB.OnMonitorMessageReceived -= _SIB_OnMonitorMessageReceived;

                _SIB.OnGroupStateChanged -= _SIB_OnGroupStateChanged;
                _SIB.OnInputStateChanged -= _SIB_OnInputStateChanged;
                _SIB.OnOutputStateChanged -= _SIB_OnOutputStateChanged;
                _SIB.OnOutputReleased -= _SIB_OnOutputReleased;
                _SIB.OnGroupReleased -= _SIB_OnGroupReleased;

                // Stop runs after the handlers are removed, so events raised while stopping no
                // longer reach the component.
                _SIB.Stop();

                _SIB = null;
            }
        }

        //-----------------------------------------------------------------------------
        private void InitSIB()
        {
            // Trace Information
            Sydefen.Definitions.SimpleTrace.Info("Component Init started: " + this.Name);
            // The start time is kept for the duration trace at the end.
            int t = Environment.TickCount;

            try
            {
                // Reports disconnected before the new wrapper tries to connect. The connection
                // event sets the state to true later.
                _SPOutConectionState.SendValue(false);

                CreateNewSIB();

                if (_SIB != null)
                {
                    // OpenConnection catches its own errors, so the timer starts even after a
                    // failed open. It then retries every 10 seconds while _Connected is false.
                    OpenConnection();

                    StartConnectionCheckTimer();
                }
            }
            catch (Exception e)
            {
                // Trace Information
                Sydefen.Definitions.SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + e.Message);
            }

            // Trace Information
            Sydefen.Definitions.SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - t));
        }

        //-----------------------------------------------------------------------------
        void _SIB_OnGroupReleased(int number)
        {
            // A released group clears its block point. Number 3 gives "03", which matches the
            // two-digit group names.
            string groupnum = String.Format("{0:d2}", number);

            string spName = HelperFunctions.GetSPBaseName(SPType.BlockGroup) + groupnum;
            if (spName != "")
            {
                ExecuteTrigger(spName, false);
            }
        }

        //-----------------------------------------------------------------------------
        void _SIB_OnOutputReleased(int number)
        {
            // A released output clears its block point, using the three-digit format of the output
            // names.
            string outputnum = String.Format("{0:d3}", number);

            string spName = HelperFunctions.GetSPBaseName(SPType.BlockOutput) + outputnum;
            if (spName != "")
            {
                ExecuteTrigger(spName, false);
            }
        }

        //-----------------------------------------------------------------------------
        void _SIB_OnOutputStateChanged(int number, SIBWrapper.SwitchStates newState)
        {
            // Block state and output state are both derived from one event.
            bool onOff = true;

            string outputnum = String.Format("{0:d3}", number);

            string spName = HelperFunctions.GetSPBaseName(SPType.BlockOutput) + outputnum;
            // The block point is true when either blocked bit is set in newState, whether the
            // blocked state is on or off.
            if ((newState & (SIBWrapper.SwitchStates.OnBlocked | SIBWrapper.SwitchStates.OffBlocked)) > 0)
            {
                onOff = true;
            }
            else
            {
                onOff = false;
            }
            if (spName != "")
            {
                ExecuteTrigger(spName, onOff);
            }

            // The output point gets the on/off value from SIBWrapper.ShowSwitchStateAsOn,
            // independent of the block bits.
            spName = HelperFunctions.GetSPBaseName(SPType.Output) + outputnum;
            if (spName != "")
            {
                ExecuteTrigger(spName, SIBWrapper.ShowSwitchStateAsOn(newState));
            }

        }

        //-----------------------------------------------------------------------------
        void _SIB_OnInputStateChanged(int number, SIBWrapper.SwitchStates newState)
        {
            string num = String.Format("{0:d3}", number);

            string spName = HelperFunctions.GetSPBaseName(SPType.Input) + num;
            // There is no empty-name check here. ExecuteTrigger sends nothing when no property
            // with that name is found.
            ExecuteTriggerFromSerialRead(spName, SIBWrapper.ShowSwitchStateAsOn(newState));
        }

        //-----------------------------------------------------------------------------
        void _SIB_OnGroupStateChanged(int number, SIBWrapper.SwitchStates newState)
        {
            // Works like the output handler, but on two-digit group names, and sends through
            // ExecuteTriggerFromSerialRead.
            bool onOff;

            string groupnum = String.Format("{0:d2}", number);

            string spName = HelperFunctions.GetSPBaseName(SPType.BlockGroup) + groupnum;
            if ((newState & (SIBWrapper.SwitchStates.OnBlocked | SIBWrapper.SwitchStates.OffBlocked)) > 0)
            {
                onOff = true;
            }
            else
            {
                onOff = false;
            }
            if (spName != "")
            {
                ExecuteTriggerFromSerialRead(spName, onOff);
            }

            spName = HelperFunctions.GetSPBaseName(SPType.Group) + groupnum;
            if (spName != "")
            {
                ExecuteTriggerFromSerialRead(spName, SIBWrapper.ShowSwitchStateAsOn(newState));
            }

        }

        //-----------------------------------------------------------------------------
        void _SIB_OnMonitorMessageReceived(byte addr, bool on)
        {
           // The address is a byte, so values from 0 to 255 can arrive. Monitor points were
           // created only for 1 to 252, so other addresses find no property.
           string num = String.Format("{0:d3}", addr);

            string spName = HelperFunctions.GetSPBaseName(SPType.Monitor) + num;
            if (spName != "")
            {
                ExecuteTriggerFromSerialRead(spName, on);
            }

        }

        //-----------------------------------------------------------------------------
        void _SIB_OnSIBConnectionStateChange(bool connection)
        {
            // Called by the wrapper. It updates the flag that gates commands and the timer's
            // reconnect decision, then publishes the flag.
            _Connected = connection;
            _SPOutConectionState.SendValue(_Connected);
        }

        //-----------------------------------------------------------------------------
        private void StartConnectionCheckTimer()
        {
            // An existing timer is torn down through StopConnectionCheckTimer, which waits for a
            // tick that is still running.
            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionCheckTimer();
            }

            // The flag is cleared after the old timer is stopped, which sets it, so the new timer
            // re-arms after each tick.
            _StopConnectionTimerRequested = false;

            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            // 10000 ms between checks. Because each tick stops the timer and restarts it at the
            // end, the gap is measured from the end of the previous tick.
            _CyclicCheckAndReconnectTimer.Interval = 10000;
            _CyclicCheckAndReconnectTimer.Elapsed += new ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
            _CyclicCheckAndReconnectTimer.Start();
        }

        //-----------------------------------------------------------------------------
        private void StopConnectionCheckTimer()
        {
            // Set before waiting, so a tick finishing now sees the request and does not restart
            // the timer.
            _StopConnectionTimerRequested = true;

            if (_CyclicCheckAndReconnectTimer != null)
            {
                int ticks = Environment.TickCount;

                // Polls every 10 ms for at most 5000 ms for a running tick to finish. After the
                // timeout, the timer is disposed anyway.
                while (_ConnectionCheckTimerRunning && !TimeFunctions.IsTimeoutEllapsed(ticks, 5000))
                {
                    Thread.Sleep(10);
                }

                // Unsubscribe, stop and dispose, then clear the field so StartConnectionCheckTimer
                // and later calls see no timer.
                _CyclicCheckAndReconnectTimer.Elapsed -= new ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        //-----------------------------------------------------------------------------
        private void OpenConnection()
        {
            try
            {
                if (_SIB != null)
                {
                    // Closes first so that Start works on a stopped port. The port number is
                    // ComPort with "COM" removed, so "COM5" gives 5. Any non-numeric remainder
                    // throws and is traced below.
                    CloseConnection();

                    //Port öffnen
                    _SIB.PortNumber = Convert.ToInt16(_Property_ComPort.Replace("COM", ""));
                    _SIB.Start();
                }
            }
            catch (Exception e)
            {
                // Only traced. _Connected stays false after CloseConnection, so the next timer
                // tick tries again.
                Sydefen.Definitions.SimpleTrace.Error("SIB Connection Error: " + e.Message);
            }
        }

        //-----------------------------------------------------------------------------
        private void CloseConnection()
        {
            // Port schliessen
            if (_SIB != null)
            {
                // Stops the wrapper but keeps it, so OpenConnection can call Start on the same
                // instance.
                _SIB.Stop();
            }

            // Always reports disconnected. The property check avoids a null reference before
            // InitStaticProperties has created the output.
            _Connected = false;
            if (_SPOutConectionState != null)
            {
                _SPOutConectionState.SendValue(_Connected);
            }
        }

        //--------------------------------------------------------------------------------------
        void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping the timer at the start of the tick keeps ticks from overlapping while
            // OpenConnection runs. The running flag lets StopConnectionCheckTimer wait for this
            // tick to finish.
            _ConnectionCheckTimerRunning = true;
            _CyclicCheckAndReconnectTimer.Stop();

            // Reopens only when the flag says disconnected. An open link is not probed here.
            if (!_Connected)
            {
                OpenConnection();
            }

            // Re-arms unless a stop was requested while this tick was running.
            if (!_StopConnectionTimerRequested)
            {
                _CyclicCheckAndReconnectTimer.Start();
            }

            _ConnectionCheckTimerRunning = false;
        }

        /********************************************************************/
        private void ExecuteTrigger(string spName, bool value)
        {
            // Sends value on the named property. A name with no registered property, including one
            // built from an empty base name, is ignored.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                sp.SendValue(value);
            }
        }

        /********************************************************************/
        private void ExecuteTriggerFromSerialRead(string InterfaceName, bool Value)
        {
            // Forwards to ExecuteTrigger unchanged. Device-originated events use this entry point.
            ExecuteTrigger(InterfaceName, Value);
        }


        // Eingang ReleaseAllOutputs
        private void SPHandler_ReleaseAllOutputs(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            int num;

            // Acts only on a boolean value and only while connected. The release result becomes
            // the new connection flag. On an exception, the flag is left as it was and the error
            // goes to trace and Debug.
            if (value != null && SydefenValueChecker.IsBoolean(value) && _Connected)
            {
                try
                {
                    _Connected = _SIB.releaseAllOutput(_Property_Delay1, _Property_Delay2, _Property_Delay3, _Property_Delay4, _Property_Delay5);
                }
                catch (Exception e)
                {
                    string Error = "releaseAllOutput Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }

                // Every output block point from 001 to 252 is cleared after the release attempt,
                // even when the call threw.
                for (num = 1; num < 253; num++)
                {
                    // Gibt es für diesen Wert einen konfigurierten Ausgang?
                    string devnum = String.Format("{0:d3}", num);
                    string spName = HelperFunctions.GetSPBaseName(SPType.BlockOutput) + devnum; 
                    if (spName != "")
                    {
                        ExecuteTrigger(spName, false);
                    }
                }
            }
        }

        // Eingang ReleaseAllGroups
        private void SPHandler_ReleaseAllGroups(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            int num;

            // Same flow as ReleaseAllOutputs, for groups 01 to 99.
            if (value != null && SydefenValueChecker.IsBoolean(value) && _Connected)
            {
                try
                {
                    _Connected = _SIB.releaseAllGroups(_Property_Delay1, _Property_Delay2, _Property_Delay3, _Property_Delay4, _Property_Delay5);
                }
                catch (Exception e)
                {
                    string Error = "releaseAllGroups Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }

                for (num = 1; num < 100; num++)
                {
                    // Gibt es für diesen Wert eine konfigurierte Gruppe?
                    string devnum = String.Format("{0:d2}", num);
                    string spName = HelperFunctions.GetSPBaseName(SPType.BlockGroup) + devnum;
                    if (spName != "")
                    {
                        ExecuteTrigger(spName, false);
                    }
                }
            }
        }

        // Eingang UpdateOutputs
        private void SPHandler_UpdateOutputs(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Asks the device for the current output states using DelayStandard. A false result
            // marks the link as down, and the reconnect timer then reopens the port.
            if (value != null && SydefenValueChecker.IsBoolean(value) && _Connected)
            {
                try
                {
                    _Connected = _SIB.updateOutputStates(_Property_DelayStandard);
                }
                catch (Exception e)
                {
                    string Error = "updateOutputStates Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }
            }
        }

        // Eingang UpdateInputs
        private void SPHandler_UpdateInputs(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same pattern for the input states.
            if (value != null && SydefenValueChecker.IsBoolean(value) && _Connected)
            {
                try
                {
                    _Connected = _SIB.updateInputStates(_Property_DelayStandard);
                }
                catch (Exception e)
                {
                    string Error = "updateInputStates Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }
            }
        }

        // Eingang UpdateGroups
        private void SPHandler_UpdateGroups(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same pattern for the group states.
            if (value != null && SydefenValueChecker.IsBoolean(value) && _Connected)
            {
                try
                {
                    _Connected = _SIB.updateGroupStates(_Property_DelayStandard);
                }
                catch (Exception e)
                {
                    string Error = "updateGroupStates Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }
            }
        }

        // Eingang SetTime
        private void SPHandler_SetTime(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            // A boolean value sends the local clock. A DataPointTimeValue sends its own time. Only
            // hour and minute are sent, and both fit in a byte (0–23, 0–59). Other value types are
            // ignored.
            if (value != null)
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    DateTime time = DateTime.Now;

                    if (_Connected)
                    {
                        try
                        {
                            _Connected = _SIB.setUhrzeit((byte)time.Hour, (byte)time.Minute, _Property_DelayStandard);
                        }
                        catch (Exception e)
                        {
                            string Error = "setUhrzeit Error: " + e.Message;
                            Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                            _SPOutDebug.SendValue(Error);
                        }
                    }
                }
                else if (value is DataPointTimeValue)
                {
                    DateTime time = ((DataPointTimeValue)value).GetTime();

                    if (_Connected)
                    {
                        try
                        {
                            _Connected = _SIB.setUhrzeit((byte)time.Hour, (byte)time.Minute, _Property_DelayStandard);
                        }
                        catch (Exception e)
                        {
                            string Error = "setUhrzeit Error: " + e.Message;
                            Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                            _SPOutDebug.SendValue(Error);
                        }
                    }
                }

            }
        }

        // Ausgang OutputXXX
        private void SPHandler_OutputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The device number comes from the last three characters of the property name: a name
            // ending in "017" gives 17. Both true and false are sent as a switch command.
            byte id = 0;

            if (value != null && SydefenValueChecker.IsBoolean(value))
            {
                id = ExtractDeviceID(sharedProperty.Name, 3);
                SwitchOutput(id, SydefenValueConverter.ConvertToBooleanDotNetType(value));
            }
        }

        // Ausgang InputXXX
        private void SPHandler_InputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same as outputs, but sends an input switch command for the parsed number.
            byte id = 0;

            if (value != null && SydefenValueChecker.IsBoolean(value))
            {
                id = ExtractDeviceID(sharedProperty.Name, 3);
                SwitchInput(id, SydefenValueConverter.ConvertToBooleanDotNetType(value));
            }
        }

        // Ausgang ReleaseOutputXXX
        private void SPHandler_ReleaseOutputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Any boolean value triggers a release for the parsed output number.
            byte id = 0;

            if (value != null && SydefenValueChecker.IsBoolean(value))
            {
                id = ExtractDeviceID(sharedProperty.Name, 3);
                ReleaseOutput(id);
            }
        }

        /// <summary>
        /// Acts only on a change. Off to on runs InitSIB. On to off publishes disconnected and runs
        /// CleanUp. Writing the current state again does nothing. Non-boolean values are ignored,
        /// and exceptions are traced.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool driverOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (driverOn && !_DriverOn)
                    {
                        InitSIB();
                    }
                    else if (!driverOn && _DriverOn)
                    {
                        _SPOutConectionState.SendValue(new DataPointBooleanValue(false));

                        CleanUp();
                    }

                    // Updated after the transition, so the comparison above always uses the
                    // previous state.
                    _DriverOn = driverOn;
                }
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error("SIB SPHandler_DriverOnOff() Exception: " + e.Message);
            }
        }
        
        

        // Ausgang GroupXX
        private void SPHandler_GroupReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The group number comes from the last two characters, so a name ending in "05" gives
            // 5.
            byte id = 0;

            if (value != null && SydefenValueChecker.IsBoolean(value))
            {
                id = ExtractDeviceID(sharedProperty.Name, 2);
                SwitchGroup(id, SydefenValueConverter.ConvertToBooleanDotNetType(value));
            }
        }

        // Ausgang ReleaseGroupXX
        private void SPHandler_ReleaseGroupReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Any boolean value releases the parsed group.
            byte id = 0;

            if (value != null && SydefenValueChecker.IsBoolean(value))
            {
                id = ExtractDeviceID(sharedProperty.Name, 2);
                ReleaseGroup(id);
            }
        }

        //--- Property Trigger ---------------------------------------------------------------

        public bool TriggerDelay1(object Value, ref string ErrorMessage)
        {
            // The cast succeeds only for a boxed int. Any other type, such as a long or a string,
            // throws InvalidCastException, which is caught. The method then returns false with the
            // message. The same pattern is used in each trigger below.
            bool result = false;
            try
            {
                _Property_Delay1 = (int)Value;
                result = true;
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        public bool TriggerDelay2(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Delay2 = (int)Value;
                result = true;
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        public bool TriggerDelay3(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Delay3 = (int)Value;
                result = true;
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        public bool TriggerDelay4(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Delay4 = (int)Value;
                result = true;
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        public bool TriggerDelay5(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Delay5 = (int)Value;
                result = true;
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        public bool TriggerDelayStandard(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_DelayStandard = (int)Value;
                result = true;
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        public bool TriggerComPort(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // Only stores the port name. The open connection keeps its port until
                // OpenConnection runs again, either from the timer while disconnected or from
                // InitSIB.
                _Property_ComPort = (string)Value;
                result = true;
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Stores Active and copies it into _DriverOn without starting or stopping the driver. A
        /// later DriverOnOff write acts only if its value differs from the copied one.
        /// </summary>
        public bool TriggerActivate(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Active = (bool)Value;
                _DriverOn = _Property_Active;

                result = true;
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        //--- internals ----------------------------------------------------------------

        private byte ExtractDeviceID(string DeviceName, int Digits)
        {
            // Takes the last Digits characters and converts them to a byte: "…042" gives 42. A
            // name that is empty or shorter than Digits, text that is not a number, or a value
            // above 255 yields 1.
            if (DeviceName != String.Empty && DeviceName.Length >= Digits)
            {
                byte retval = 1;
                string numPart = DeviceName.Substring(DeviceName.Length - Digits, Digits);

                // versuchen Geräteadresse zu lesen
                try
                {
                    retval = Convert.ToByte(numPart);
                }
                catch (Exception) { }

                return retval;
            }
            else
                return 1;
        }

        // Ausgang ändern

        private void SwitchOutput(byte device, bool on)
        {
            // Sends nothing while disconnected. Otherwise it marks the output's block point true
            // before sending, so the block state is set even if the command then fails.
            if (_Connected)
            {
                string num = String.Format("{0:d3}", device);
                string spName = HelperFunctions.GetSPBaseName(SPType.BlockOutput) + num; 
                if (spName != "")
                {
                    ExecuteTrigger(spName, true);
                }
                try
                {
                    // The command's result replaces the connection flag. On an exception, the flag
                    // is unchanged and the message goes to trace and Debug.
                    _Connected = _SIB.switchOutput(device, on,
                        _Property_Delay1,
                        _Property_Delay2,
                        _Property_Delay3,
                        _Property_Delay4,
                        _Property_Delay5);
                }
                catch (Exception e)
                {
                    string Error = "switchOutput Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }
            }
        }

        // Eingang ändern
        private void SwitchInput(byte device, bool on)
        {
            // Input commands have no block point, so only the command is sent.
            if (_Connected)
            {
                try
                {
                    _Connected = _SIB.switchInput(device, on,
                        _Property_Delay1,
                        _Property_Delay2,
                        _Property_Delay3,
                        _Property_Delay4,
                        _Property_Delay5);
                }
                catch (Exception e)
                {
                    string Error = "switchInput Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }
            }
        }

        // Gruppe ändern
        private void SwitchGroup(byte device, bool on)
        {
            // Same as SwitchOutput, using the two-digit group block point and the group command.
            if (_Connected)
            {
                string num = String.Format("{0:d2}", device);
                string spName = HelperFunctions.GetSPBaseName(SPType.BlockGroup) + num;
                if (spName != "")
                {
                    ExecuteTrigger(spName, true);
                }
                try
                {
                    _Connected = _SIB.switchGroup(device, on,
                        _Property_Delay1,
                        _Property_Delay2,
                        _Property_Delay3,
                        _Property_Delay4,
                        _Property_Delay5);
                }
                catch (Exception e)
                {
                    string Error = "switchGroup Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }
            }
        }

        // Gruppe freigeben
        private void ReleaseGroup(byte device)
        {
            // Clears the group's block point before sending the release.
            if (_Connected)
            {
                string num = String.Format("{0:d2}", device);
                string spName = HelperFunctions.GetSPBaseName(SPType.BlockGroup) + num;
                if (spName != "")
                {
                    ExecuteTrigger(spName, false);
                }
                try
                {
                    _Connected = _SIB.releaseGroup(device,
                        _Property_Delay1,
                        _Property_Delay2,
                        _Property_Delay3,
                        _Property_Delay4,
                        _Property_Delay5);
                }
                catch (Exception e)
                {
                    string Error = "releaseGroup Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }
            }
        }

        // Sperrausgang freigeben
        private void ReleaseOutput(byte device)
        {
            // Clears the output's block point before sending the release.
            if (_Connected)
            {
                string num = String.Format("{0:d3}", device);
                string spName = HelperFunctions.GetSPBaseName(SPType.BlockOutput) + num;
                if (spName != "")
                {
                    ExecuteTrigger(spName, false);
                }
                try
                {
                    _Connected = _SIB.releaseOutput(device,
                        _Property_Delay1,
                        _Property_Delay2,
                        _Property_Delay3,
                        _Property_Delay4,
                        _Property_Delay5);
                }
                catch (Exception e)
                {
                    string Error = "releaseOutput Error: " + e.Message;
                    Sydefen.Definitions.SimpleTrace.Error("SIB - " + Error);
                    _SPOutDebug.SendValue(Error);
                }
            }
        }

        // Treiber

        public override bool IsConnection()
        {
            // Marks this component as a connection component for the host.
            return true;
        }


    }
}
