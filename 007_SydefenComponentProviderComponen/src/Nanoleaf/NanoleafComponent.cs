using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Nanoleaf;
using Sydefen.ComponentUtils.Nanoleaf.ControllerInfoResponse;
using static Sydefen.ComponentUtils.Nanoleaf.Functions;
using Sydefen.Component.Communication.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Nanoleaf;
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.ComponentModel.Facade.MergeListTrimmer;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.Nanoleaf
{
    // The panel of the definitions, not the namespace of the Panel component beside this one.
    using Panel = Sydefen.Definitions.Nanoleaf.Panel;

    public class NanoleafComponent : SydefenComponent
    {
        #region Properties

        public EffectList _Property_Effects
        {
            get => (EffectList) GetValue("Effects");
            set => SetValue("Effects", value);
        }

        public PanelList _Property_Panels
        {
            get => (PanelList) GetValue("Panels");
            set => SetValue("Panels", value);
        }

        public ConnectionConfig _Property_Connection
        {
            get => (ConnectionConfig) GetValue("Connection");
            set => SetValue("Connection", value);
        }

        public int _Property_BlinkInterval
        {
            get => (int) GetValue("BlinkInterval");
            set => SetValue("BlinkInterval", value);
        }

        public bool _Property_DriverOnOff
        {
            get => (bool)GetValue("DriverOnOff");
            set => SetValue("DriverOnOff", value);
        }

        #endregion

        #region Init

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Effects", typeof(EffectList), 0, new EffectList());
            AddProperty("Panels", typeof(PanelList), 0, new PanelList()); 
            AddProperty("Connection", typeof(ConnectionConfig), 0, new ConnectionConfig());
            AddProperty("BlinkInterval", typeof(int), 0, 5);
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new [] {typeof(bool), typeof(DataPointBooleanValue)}, SPHandler_DriverOnOff, null, true, false);

            _spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new [] {typeof(bool), typeof(DataPointBooleanValue)}, SPHandler_DebugVerbose, null, true, false);
            _spInOutBlinkInterval = SharedProperties.AddSharedProperty(GetID, "SpBlinkInterval", typeof(int), new [] {typeof(int)}, SPHandler_BlinkInterval, null, true, false);
            _spOutInfoName = SharedProperties.AddSharedProperty(GetID, "InfoName", typeof(string), null, true);
            _spOutInfoSerial = SharedProperties.AddSharedProperty(GetID, "InfoSerial", typeof(string), null, true);
            _spOutInfoFw = SharedProperties.AddSharedProperty(GetID, "InfoFw", typeof(string), null, true);
            _spOutInfoHw = SharedProperties.AddSharedProperty(GetID, "InfoHw", typeof(string), null, true);
            _spOutInfoModel = SharedProperties.AddSharedProperty(GetID, "InfoModel", typeof(string), null, true);
            _spOutNumberOfPanels = SharedProperties.AddSharedProperty(GetID, "NumberOfPanels", typeof(int), null, true);
            _spOutStateOn = SharedProperties.AddSharedProperty(GetID, "StateOn", typeof(bool), null, true);
            _spOutStateBrightness = SharedProperties.AddSharedProperty(GetID, "StateBrightness", typeof(int), null, true);
            _spOutStateColorMode = SharedProperties.AddSharedProperty(GetID, "StateColorMode", typeof(string), null, true);
            _spOutStateColorTemperature = SharedProperties.AddSharedProperty(GetID, "StateColorTemperature", typeof(int), null, true);
            _spOutStateHue = SharedProperties.AddSharedProperty(GetID, "StateHue", typeof(int), null, true);
            _spOutStateSaturation = SharedProperties.AddSharedProperty(GetID, "StateSaturation", typeof(int), null, true);
            _spOutStateEffect = SharedProperties.AddSharedProperty(GetID, "StateEffect", typeof(string), null, true);
            _spInSetOn = SharedProperties.AddSharedProperty(GetID, "SetOn", new[] {typeof(bool)}, SPHandler_Set, null, true, false);
            _spInSetBrightness = SharedProperties.AddSharedProperty(GetID, "SetBrightness", new[] {typeof(byte)}, SPHandler_Set, null, true, false);
            _spInSetColorTemperature = SharedProperties.AddSharedProperty(GetID, "SetColorTemperature", new[] {typeof(int)}, SPHandler_Set, null, true, false);
            _spInSetHue = SharedProperties.AddSharedProperty(GetID, "SetHue", new[] {typeof(int)}, SPHandler_Set, null, true, false);
            _spInSetSaturation = SharedProperties.AddSharedProperty(GetID, "SetSaturation", new[] {typeof(int)}, SPHandler_Set, null, true, false);

            // Both lists share the same ConnectionConfig instance. Every path that replaces
            // Connection or a list assigns this again.
            _Property_Effects.Connection = _Property_Connection;
            _Property_Panels.Connection = _Property_Connection;
        }

        /// <summary>
        /// Init runs on a worker thread so a slow device does not block startup. The DriverOnOff
        /// and BlinkInterval outputs are sent without waiting for it.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    InitNanoleaf();
                });
            }
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));

            // The runtime interval starts from the stored property here, so changes made at
            // runtime through SpBlinkInterval do not last past a restart.
            BlinkInterval = _Property_BlinkInterval;
            _spInOutBlinkInterval.SendValue(BlinkInterval);
        }

        /// <summary>
        /// Builds the display name of dynamic SPs from their internal name. The suffix checks are
        /// ordered so that the first matching suffix wins. The folder prefix is then replaced in
        /// whatever name resulted. Translation errors are swallowed, which leaves the default name.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                // Set the name for dynamic SP
                if (spName.EndsWith("EffectTrigger"))
                    spinf.DisplayName = TranslateDynSpName(spName, "EffectTrigger", "Nanoleaf.EffectTrigger");
                else if (spName.EndsWith("EffectActive"))
                    spinf.DisplayName = TranslateDynSpName(spName, "EffectActive", "Nanoleaf.EffectActive");
                else if (spName.EndsWith("Red"))
                    spinf.DisplayName = TranslateDynSpName(spName, "Red", "Nanoleaf.Red");
                else if (spName.EndsWith("Green"))
                    spinf.DisplayName = TranslateDynSpName(spName, "Green", "Nanoleaf.Green");
                else if (spName.EndsWith("Blue"))
                    spinf.DisplayName = TranslateDynSpName(spName, "Blue", "Nanoleaf.Blue");
                else if (spName.EndsWith("Blink"))
                    spinf.DisplayName = TranslateDynSpName(spName, "Blink", "Nanoleaf.Blink");

                // Set the name for SPs within a folder
                if (spName.StartsWith("FolderEffects"))
                    spinf.DisplayName = spinf.DisplayName.Replace("FolderEffects", PDRes.GetString("Nanoleaf.FolderEffects"));
                else if (spName.StartsWith("FolderPanels"))
                    spinf.DisplayName = spinf.DisplayName.Replace("FolderPanels", PDRes.GetString("Nanoleaf.FolderPanels"));
            }
            catch (Exception)
            {
            }

            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the translated suffix. For
        /// example, "FolderPanels#P1#Red" becomes "FolderPanels#P1#" followed by the translated
        /// "Nanoleaf.Red". When there is no '#', LastIndexOf returns -1 and Substring throws, so
        /// the raw name is returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string newName;

            try
            {
                int IndexLastHash = spName.LastIndexOf("#", StringComparison.Ordinal);
                newName = spName.Substring(0, IndexLastHash) + "#"; // prepare the property type
                string translation = PDRes.GetString(resKeySuffix);

                if (!string.IsNullOrEmpty(translation))
                    newName = newName + translation;
                else
                    newName = spName;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                newName = spName;
            }


            return newName;
        }

        /// <summary>
        /// CleanUp runs on a worker thread, so the base shutdown can finish before the device
        /// connection is closed.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// Detaches the OnState handler before Close so no late event reaches a component that is
        /// shutting down. A second call finds _nanoleaf null and only logs.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTicks = Environment.TickCount;
            try
            {
                if (_nanoleaf != null)
                {
                    // StopRequested is set here and cleared in InitNanoleaf. No other code shown
                    // reads it.
                    StopRequested = true;
                    _nanoleaf.OnState -= _nanoleaf_OnState;
                    _nanoleaf.Close();
                    _nanoleaf = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - startTicks}ms");
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Registers four SPs per panel and two per effect from the saved lists. The Trim helpers
        /// below keep this same naming when the lists change later.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            FillChannelMap();

            // Effects
            foreach (Effect effect in _Property_Effects.Values)
            {
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectTrigger"), null,
                    new[] {typeof(object)}, SpHandler_EffectTrigger);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectActive"), typeof(bool));
            }

            // Panels
            foreach (Panel panel in _Property_Panels.Values)
            {
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Red"), null, new[] {typeof(byte)}, SpHandler_PanelRed);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Green"), null, new[] {typeof(byte)}, SpHandler_PanelGreen);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blue"), null, new[] {typeof(byte)}, SpHandler_PanelBlue);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blink"), null, new[] {typeof(bool)}, SpHandler_PanelBlink);
            }
        }

        /// <summary>
        /// Connection is assigned to both lists again because the stored lists are loaded
        /// separately from the Connection property.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (Effect channel in _Property_Effects.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                    channel.SPID = sp.SPID;
            }

            DriverActivated = _Property_DriverOnOff;
            _Property_Effects.Connection = _Property_Connection;
            _Property_Panels.Connection = _Property_Connection;

            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // update property from listener
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

        /// <summary>
        /// Component-specific properties are handled only when the base class did not accept the
        /// name.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (ret == false)
            {
                if (sInternalPropertyName == "Effects")
                {
                    ret = TriggerEffectsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Panels")
                {
                    ret = TriggerPanelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    ret = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    ret = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BlinkInterval")
                {
                    ret = TriggerBlinkInterval(value, ref errorMessage);
                }
            }
            return ret;
        }

        #endregion

        #region Properties Handlers

        private bool TriggerBlinkInterval(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_BlinkInterval = (int)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_Connection = (ConnectionConfig)Value;
                _Property_Effects.Connection = _Property_Connection;
                _Property_Panels.Connection = _Property_Connection;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Trim runs against the old _Property_Effects before anything is swapped. This method
        /// never assigns newList to _Property_Effects.
        /// </summary>
        private bool TriggerEffectsChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                EffectList newList = ((EffectList) Value);
                ret = SetDynamicSharedPropertiesEffects(newList);
                _Property_Effects.Connection = _Property_Connection;
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        private bool TriggerPanelsChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                PanelList newList = (PanelList) Value;
                ret = SetDynamicSharedPropertiesPanels(newList);
                _Property_Panels.Connection = _Property_Connection;
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        bool SetDynamicSharedPropertiesEffects(EffectList newList)
        {
            bool ret = true;

            try
            {
                EffectsSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SpHandler_EffectTrigger,
                    newList,
                    _Property_Effects,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        bool SetDynamicSharedPropertiesPanels(PanelList newList)
        {
            bool ret = true;

            try
            {
                PanelsSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SpHandler_PanelRed,
                    SpHandler_PanelGreen,
                    SpHandler_PanelBlue,
                    SpHandler_PanelBlink,
                    newList,
                    _Property_Panels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        #endregion Properties Handlers

        #region Shared Properties

        /// <summary>
        /// Only the runtime interval changes here. The stored BlinkInterval property is not
        /// updated, so SendValuesAfterAllComponentsAreTurnedOn puts the configured value back. The
        /// frame is re-sent so blinking panels pick up the new interval.
        /// </summary>
        void SPHandler_BlinkInterval(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_nanoleaf == null || !DriverActivated)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                BlinkInterval = SydefenValueConverter.ConvertToInt32(value).Value;
                SetStaticColorDelayed();
            }
         }

        void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// All Set SPs share this handler and are told apart by SP name. Each value is clamped to
        /// the range the handler allows before it is sent: brightness 0–100, colour temperature
        /// 1200–6500, hue 0–360, saturation 0–100. For example, a brightness of 150 is sent as 100.
        /// </summary>
        void SPHandler_Set(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_nanoleaf == null || !DriverActivated)
                return;

            // These are defaults. If the value is not the expected kind, type stays State_On and
            // valueToSend stays null. The request is still sent below as long as the raw value is
            // not null.
            StateTypes type = StateTypes.State_On;
            object valueToSend = null;

            if (sharedProperty.Name == "SetOn")
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    type = StateTypes.State_On;
                    valueToSend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name == "SetBrightness")
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    type = StateTypes.State_Brightness;
                    // The value is converted to int before clamping, so fractional input is
                    // rounded by Convert.ToInt32 (banker's rounding, 2.5 becomes 2).
                    valueToSend = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if ((int) valueToSend > 100)
                        valueToSend = 100;
                    if ((int) valueToSend < 0)
                        valueToSend = 0;
                }
            }
            else if (sharedProperty.Name == "SetColorTemperature")
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    type = StateTypes.State_ColorTemperature;
                    valueToSend = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if ((int) valueToSend > 6500)
                        valueToSend = 6500;
                    if ((int) valueToSend < 1200) // 1200
                        valueToSend = 1200;
                }
            }
            else if (sharedProperty.Name == "SetHue")
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    type = StateTypes.State_Hue;
                    valueToSend = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if ((int) valueToSend > 360)
                        valueToSend = 360;
                    if ((int) valueToSend < 0)
                        valueToSend = 0;
                }
            }
            else if (sharedProperty.Name == "SetSaturation")
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    type = StateTypes.State_Saturation;
                    valueToSend = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if ((int) valueToSend > 100)
                        valueToSend = 100;
                    if ((int) valueToSend < 0)
                        valueToSend = 0;
                }
            }

            // execute
            if (value != null)
            {
                // The send runs off the caller's thread. Several quick writes may therefore reach
                // the device in any order.
                Task.Factory.StartNew(() =>
                {
                    string response;
                    string error;
                    System.Net.HttpStatusCode statusCode;
                    if (_nanoleaf.SetState(type, valueToSend, out response, out error, out statusCode))
                    {
                        PrintMessageToDebugSp($"Sucessfully sent command ({type} -> {value}) to the device.", false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp($"Error sending command ({type} -> {value}) to the device: {error} (response was = {response})", true, false);
                    }
                });
            }
        }

        /// <summary>
        /// The SP name is matched by rebuilding the trigger name for each effect. This is a linear
        /// search per trigger. The value written is ignored, and any write selects the effect.
        /// </summary>
        void SpHandler_EffectTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_nanoleaf == null || !DriverActivated)
                return;

            // find channel
            Effect channel = null;
            foreach (Effect effect in _Property_Effects.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectTrigger")))
                {
                    channel = effect;
                    break;
                }

            }

            if (channel == null)
                return;

            // execute
            try
            {
                // The try only catches exceptions thrown while scheduling. Errors inside the task,
                // such as _nanoleaf becoming null, are not caught here.
                Task.Factory.StartNew(() =>
                {
                    string response;
                    string error;
                    System.Net.HttpStatusCode statusCode;
                    if (_nanoleaf.SetEffect(channel.Name, out response, out error, out statusCode))
                    {
                        PrintMessageToDebugSp($"Sucessfully sent effect select command ({channel.Name}) to the device.", false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp($"Error sending  effect select command  ({channel.Name}) to the device: {error} (response was = {response})", true, false);
                    }
                });
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }

        /// <summary>
        /// Stores the red part of the panel and schedules the batched send. The value is clamped to
        /// 0–255 before the byte cast, so 300 becomes 255 instead of wrapping to 44.
        /// </summary>
        void SpHandler_PanelRed(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_nanoleaf == null || !DriverActivated)
                return;

            // find channel
            Panel channel = null;
            foreach (Panel panel in _Property_Panels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Red")))
                {
                    channel = panel;
                    break;
                }

            }

            if (channel == null)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                int tmp = SydefenValueConverter.ConvertToInt32(value).Value;
                if (tmp < 0) tmp = 0;
                if (tmp > 255) tmp = 255;
                channel.Red = (byte)tmp;
                SetStaticColorDelayed();
            }
        }

        void SpHandler_PanelGreen(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_nanoleaf == null || !DriverActivated)
                return;

            // find channel 
            Panel channel = null;
            foreach (Panel panel in _Property_Panels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Green")))
                {
                    channel = panel;
                    break;
                }

            }
            if (channel == null)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                int tmp = SydefenValueConverter.ConvertToInt32(value).Value;
                if (tmp < 0) tmp = 0;
                if (tmp > 255) tmp = 255;
                channel.Green = (byte)tmp;
                SetStaticColorDelayed();
            }
        }

        void SpHandler_PanelBlue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_nanoleaf == null || !DriverActivated)
                return;

            // find channel
            Panel channel = null;
            foreach (Panel panel in _Property_Panels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blue")))
                {
                    channel = panel;
                    break;
                }

            }
            if (channel == null)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                int tmp = SydefenValueConverter.ConvertToInt32(value).Value;
                if (tmp < 0) tmp = 0;
                if (tmp > 255) tmp = 255;
                channel.Blue = (byte)tmp;
                SetStaticColorDelayed();
            }
        }

        /// <summary>
        /// Blink is stored per panel and sent with the component-wide BlinkInterval in the next
        /// batched frame.
        /// </summary>
        void SpHandler_PanelBlink(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_nanoleaf == null || !DriverActivated)
                return;

            // find channel
            Panel channel = null;
            foreach (Panel panel in _Property_Panels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blink")))
                {
                    channel = panel;
                    break;
                }
            }
            if (channel == null)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                channel.Blink = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                SetStaticColorDelayed();
            }
        }

        /// <summary>
        /// delayTimer is one-shot (AutoReset = false, set in InitNanoleaf) with a 100 ms interval.
        /// Several R/G/B/Blink writes that arrive close together are therefore sent as one frame
        /// roughly 100 ms after the first write, not as one request per value. Starting a timer
        /// that is already running does not restart it.
        /// </summary>
        void SetStaticColorDelayed()
        {
            delayTimer.Start();
        }

        void DelayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SetStaticColor();
        }

        /// <summary>
        /// Builds one full frame for all panels and sends it in a single request. This way a change
        /// to one channel still re-sends the colour and blink state of every panel.
        /// </summary>
        void SetStaticColor()
        {
            var colorData = new Dictionary<int, PanelData>();
            foreach (Panel panel in _Property_Panels.Values)
            {
                // Dictionary.Add throws on a duplicate PanelId. Because this runs on the timer
                // thread, two panels with the same id would stop the frame from being sent.
                colorData.Add(panel.PanelId, new PanelData {Red = panel.Red, Green = panel.Green, Blue = panel.Blue, Blink = panel.Blink, BlinkInterval = BlinkInterval});
            }

            // The call captures _nanoleaf when it runs, not when it is scheduled. If CleanUp nulls
            // the field in between, the call throws inside the task.
            Task.Factory.StartNew(() =>
            {
                string response;
                string error;
                System.Net.HttpStatusCode statusCode;
                if (_nanoleaf.SetStaticColor(colorData, out response, out error, out statusCode))
                {
                    PrintMessageToDebugSp("Sucessfully sent set static color command to the device.", false, true);
                }
                else
                {
                    PrintMessageToDebugSp($"Error sending set static color command to the device: {error} (response was = {response})", true, false);
                }
            });
        }

        /// <summary>
        /// Starts or stops the connection only on a real transition. DriverActivated is set right
        /// away, while Init or CleanUp finishes later on a worker thread. This handler does not
        /// write DriverOnOff back to the stored property.
        /// </summary>
        void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newValue && DriverActivated == false)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitNanoleaf();
                    });
                }
                else if (newValue == false && DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                DriverActivated = newValue;
            }
        }

        #endregion Shared Properties

        #region Nanoleaf Communication

        private void InitNanoleaf()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTicks = Environment.TickCount;
            StopRequested = false;
            try
            {
                // A new wrapper is created on every init with the current connection settings. A
                // Connection change therefore only takes effect the next time the driver starts.
                _nanoleaf = new NanoleafWrapper(_Property_Connection);
                _nanoleaf.OnState += _nanoleaf_OnState;
                ControllerInfoResponse info;
                string error;
                // On failure the wrapper stays assigned and its OnState subscription stays active.
                // Later state events can still update the outputs.
                if (_nanoleaf.Init(true, out info, out error))
                {
                    PrintMessageToDebugSp($"Nanoleaf initialized.", false, false);
                    SetControlerInfo(info);
                    _spOutConnectionState?.SendValue(true);
                    // The timer is wired only after a successful Init. The handler is removed
                    // before it is added so that repeated driver on/off cycles do not leave it
                    // attached twice and send the frame twice.
                    delayTimer.AutoReset = false;
                    delayTimer.Elapsed -= DelayTimer_Elapsed;
                    delayTimer.Elapsed += DelayTimer_Elapsed;
                }
                else
                {
                    _spOutConnectionState?.SendValue(false);
                    PrintMessageToDebugSp($"Error initializing Nanoleaf: {error}", true, false);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Error initializing Nanoleaf: {ex.Message}", true, false);
            }
            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - startTicks}ms");
        }

        /// <summary>
        /// Connection state is pushed only when it flips. The field starts as null, so the first
        /// event always sends a value. Device info is refreshed on every event, and
        /// SetControlerInfo suppresses values that have not changed.
        /// </summary>
        private void _nanoleaf_OnState(StateEventArgs Args)
        {
            if (Args.connected.Equals(connected) == false)
            {
                connected = Args.connected;
                _spOutConnectionState?.SendValue(Args.connected);
            }

            SetControlerInfo(Args.info);
        }

        private void SetSpIfValueChanged(SharedProperty sp, object value)
        {
            // only if value changed
            if (ValueChanged(sp.Name, value))
            {
                sp.SendValue(value);
            }
        }

        /// <summary>
        /// Caches the last value per name and reports whether the new value differs. Values are
        /// compared by reference, then Equals, then ToString. For example, a boxed int 50 and a
        /// long 50 count as unchanged because both print "50". A name seen for the first time
        /// always counts as changed. Any exception is swallowed and returns true, so the value is
        /// sent anyway.
        /// </summary>
        public bool ValueChanged(string valueName, object value, bool saveValue = true)
        {
            bool retVal = true;

            try
            {
                if (LastValues.ContainsKey(valueName))
                {
                    // take value as changed if only one value is null
                    if (LastValues[valueName] == null && value != null)
                    {
                        retVal = true;
                    }
                    else if (LastValues[valueName] != null && value == null)
                    {
                        retVal = true;
                    }
                    else if (LastValues[valueName] == null && value == null)
                    {
                        retVal = false;
                    }
                    else if (LastValues[valueName] == value)
                    {
                        retVal = false;
                    }
                    else if (LastValues[valueName].Equals(value))
                    {
                        retVal = false;
                    }
                    else if (LastValues[valueName].ToString().Equals(value.ToString()))
                    {
                        retVal = false;
                    }
                    // With saveValue false the cache is left alone, so the same comparison can be
                    // repeated without recording the value.
                    if (saveValue)
                    {
                        LastValues[valueName] = value;
                    }
                }
                else
                {
                    if (saveValue)
                    {
                        LastValues.Add(valueName, value);
                    }
                }
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// A null info or null State counts as no data. All state outputs are then cleared to null
        /// and every EffectActive SP gets null. The info outputs keep their last values.
        /// </summary>
        void SetControlerInfo(ControllerInfoResponse info)
        {
            if (info != null && info.State != null)
            {
                SetSpIfValueChanged(_spOutInfoFw, info.FirmwareVersion);
                SetSpIfValueChanged(_spOutInfoHw, info.HardwareVersion);
                SetSpIfValueChanged(_spOutInfoSerial, info.SerialNo);
                SetSpIfValueChanged(_spOutInfoName, info.Name);
                SetSpIfValueChanged(_spOutInfoModel, info.Model);
                if (info.PanelLayout != null && info.PanelLayout.Layout != null)
                {
                    SetSpIfValueChanged(_spOutNumberOfPanels, info.PanelLayout.Layout.NumPanels);
                }

                if (info.State != null)
                {
                    // The nullable ?.Value forwards null when the device omits a field. The cache
                    // treats null against a cached value as a change, so the output is cleared.
                    SetSpIfValueChanged(_spOutStateOn, info.State.On?.Value);
                    SetSpIfValueChanged(_spOutStateBrightness, info.State.Brightness?.Value);
                    SetSpIfValueChanged(_spOutStateColorMode, info.State.ColorMode);
                    SetSpIfValueChanged(_spOutStateColorTemperature, info.State.Ct?.Value);
                    SetSpIfValueChanged(_spOutStateHue, info.State.Hue?.Value);
                    SetSpIfValueChanged(_spOutStateSaturation, info.State.Sat?.Value);
                }

                if (info.Effects != null)
                {
                    SetSpIfValueChanged(_spOutStateEffect, info.Effects.Select);

                    // loop through all effects (SP) and update only if value is changed
                    foreach (Effect effect in _Property_Effects.Values)
                    {
                        // The match against the selected effect name is exact and case-sensitive.
                        // The selected flag is tracked per Effect through its own ValueChanged, so
                        // true or false is sent only on a transition.
                        if (effect.Name.Equals(info.Effects.Select))
                        {
                            if (effect.ValueChanged("selected", true))
                            {
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectActive"));
                                sp?.SendValue(true);
                            }
                        }
                        else
                        {
                            if (effect.ValueChanged("selected", false))
                            {
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectActive"));
                                sp?.SendValue(false);
                            }
                        }
                    }
                }
            }
            else
            {
                SetSpIfValueChanged(_spOutStateOn, null);
                SetSpIfValueChanged(_spOutStateBrightness, null);
                SetSpIfValueChanged(_spOutStateColorMode, null);
                SetSpIfValueChanged(_spOutStateColorTemperature, null);
                SetSpIfValueChanged(_spOutStateHue, null);
                SetSpIfValueChanged(_spOutStateSaturation, null);
                SetSpIfValueChanged(_spOutStateEffect, null);

                // loop through all effects (SP) and update only if value is changed
                foreach (Effect effect in _Property_Effects.Values)
                {
                    // These nulls are sent without a change check. The per-effect "selected" cache
                    // is not reset, so when data returns the next transition is judged against the
                    // old flag.
                    SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectActive"));
                    sp?.SendValue(null);
                }
            }
        }

        #endregion Nanoleaf Communication

        #region Debug

        /// <summary>
        /// Messages marked verboseOnly reach the Debug SP only while DebugVerbose is on. Errors go
        /// to the trace log only when traceLog is set.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (verboseOnly == false || Verbose)
            {
                var debugStr = message;
                _spOutDebug?.SendValue(debugStr);
                if (traceLog)
                {
                    SimpleTrace.Error("Nanoleaf: " + message);
                }
            }
        }

        #endregion Debug

        #region Variables

        /// <summary>
        /// This starts as true, but AfterLoad and TurnOn overwrite it from the stored DriverOnOff
        /// before it is used.
        /// </summary>
        private bool DriverActivated = true;

        private bool? _lastResult = null;

        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        private bool StopRequested;

        private NanoleafWrapper _nanoleaf = null;

        private bool Verbose = false;

        /// <summary>
        /// The interval is 100 ms. This is the debounce window for panel colour and blink changes.
        /// </summary>
        Timer delayTimer = new Timer(100);

        private Dictionary<string,List<Effect>> _mapTopicTochannel;

        private Dictionary<SharedPropertyID, Effect> _mapSpIdToChannel;

        #region Shared Properties

        private SharedProperty _spOutDebug = null;
        private SharedProperty _spInVerbose = null;
        private SharedProperty _spInOutDriverOnOff = null;
        private SharedProperty _spOutConnectionState = null;
        private SharedProperty _spInOutBlinkInterval = null;
        private SharedProperty _spOutInfoName = null;
        private SharedProperty _spOutInfoSerial = null;
        private SharedProperty _spOutInfoFw = null;
        private SharedProperty _spOutInfoHw = null;
        private SharedProperty _spOutInfoModel = null;
        private SharedProperty _spOutNumberOfPanels = null;
        private SharedProperty _spOutStateOn = null;
        private SharedProperty _spOutStateBrightness = null;
        private SharedProperty _spOutStateColorMode = null;
        private SharedProperty _spOutStateColorTemperature = null;
        private SharedProperty _spOutStateHue = null;
        private SharedProperty _spOutStateSaturation = null;
        private SharedProperty _spOutStateEffect = null;
        private SharedProperty _spInSetOn = null;
        private SharedProperty _spInSetBrightness = null;
        private SharedProperty _spInSetColorMode = null;
        private SharedProperty _spInSetColorTemperature = null;
        private SharedProperty _spInSetHue = null;
        private SharedProperty _spInSetSaturation = null;
        private SharedProperty _spInSetEffect = null;

        private int BlinkInterval;

        #endregion Shared Properties

        #region Runtime-Values 

        Dictionary<string, object> LastValues = new Dictionary<string, object>();
        bool? connected = null;

        #endregion

        #endregion Variables

        #region Helper

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        #endregion Helper

        #region RuntimeValues

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        #endregion RuntimeValues

        private void FillChannelMap()
        {
        }
    }

#if NANOLEAF_MERGE_LIST_TRIMMER // repeats the trimmers of EffectsSharedPropertyCandidateListTrimmer.cs and PanelsSharedPropertyCandidateListTrimmer.cs (built), written for a list merge API nothing else has
    public static class EffectsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Trims lists of shrared property candidates, which are going to be merged with an existing list of shared property items. After trimming, the input candidate list and the existing list have the same elements.
        /// </summary>
        /// <param name="getComponentIDDelegate">A delegate, which is delivering the ID of the ID of the component</param>
        /// <param name="sharedPropertyCollection">The collection of unmerged SP</param>
        /// <param name="spHandlerTrigger">The trigger SP handler for all SP</param>
        /// <param name="spCandidateList">The list of SP candidates</param>
        /// <param name="spExistingList">The list of existing SPs with the same data type as the candidates (the handler)</param>
        /// <param name="communicationFacade">The communcation facade for E! Components</param>
        public static void Trim(
            GetComponentIDDelegate getComponentIDDelegate,
            SharedPropertyCollection sharedPropertyCollection,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerTrigger,
            EffectList spCandidateList,
            EffectList spExistingList,
            IComponentCommunicationFacade communicationFacade)
        {
            // Only InternalToExternal is used from this exchanger. It writes the new trigger SP's
            // ID back into the candidate Effect, so the effect list points at the SP that was just
            // registered.
            ExchangeListElementTypeSave<Effect> exchange = new EffectsSharedPropertyCandidateListTrimmer.EffectSPExchanger();

            // trim the lists
            MergeListTrimmer.TrimListSave<Effect>(out var existingListCut, out var deletedItems, out var candidateListCut, out var newItems, spExistingList, spCandidateList);

            // remove the old SPs
            foreach (Effect sp in deletedItems.Values)
            {
                sharedPropertyCollection.RemoveSharedProperty(HelperFunctions.GetSpNameFromEffectChannel(sp.Name, "EffectTrigger"));
                sharedPropertyCollection.RemoveSharedProperty(HelperFunctions.GetSpNameFromEffectChannel(sp.Name, "EffectActive"));
            }

            // replace with new ones
            foreach (Effect sp in candidateListCut.Values)
            {
                // Only the trigger SP is re-added for kept or new candidates. The EffectActive SP
                // of a kept effect is the one registered earlier; a new effect gets its
                // EffectActive SP in the loop below.
                BaseSharedProperty resultSp = sharedPropertyCollection.AddSharedProperty(getComponentIDDelegate, HelperFunctions.GetSpNameFromEffectChannel(sp.Name, "EffectTrigger"), null, new[] { typeof(object) }, spHandlerTrigger);
                exchange.InternalToExternal(resultSp.SPID, sp);
            }

            // Add the new ones to the Data Points component
            foreach (Effect effect in newItems.Values)
            {
                sharedPropertyCollection.AddSharedProperty(getComponentIDDelegate, HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectActive"), typeof(bool));

                // This runs after the loop above, so the lookup by internal name finds the trigger
                // SP that was just added. Running it earlier would give a null SP and a
                // NullReferenceException on .SPID.
                communicationFacade.AddLayer0DataPoint(
                    new Guid(getComponentIDDelegate()),
                    HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectTrigger"),
                    new ChannelIdentification(sharedPropertyCollection.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectTrigger")).SPID),
                    LinkDirection.In);
            }

            // Remove deleted ones from the data point component
            foreach (Effect effect in deletedItems.Values)
            {
                // Only the trigger SP was registered as a layer-0 data point, so only that one is
                // deleted. The EffectActive SP was removed above and has no data point entry.
                communicationFacade.DeleteLayer0DataPoint(new Guid(getComponentIDDelegate()), HelperFunctions.GetSpNameFromEffectChannel(effect.Name, "EffectTrigger"));
            }
        }

        #region Member

        private class EffectSPExchanger : ExchangeListElementTypeSave<Effect>
        {
            public override void InternalToExternal(SharedPropertyID ID, Effect inputValue)
            {
                inputValue.SPID = ID;
            }
        }

        #endregion Member
    }

    public static class PanelsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Trims lists of shrared property candidates, which are going to be merged with an existing list of shared property items. After trimming, the input candidate list and the existing list have the same elements.
        /// </summary>
        /// <param name="getComponentIDDelegate">A delegate, which is delivering the ID of the ID of the component</param>
        /// <param name="sharedPropertyCollection">The collection of unmerged SP</param>
        /// <param name="spHandlerTriggerForRed">The trigger SP handler for Red</param>
        /// <param name="spHandlerTriggerForGreen">The trigger SP handler for Green</param>
        /// <param name="spHandlerTriggerForBlue">The trigger SP handler for Blue</param>
        /// <param name="spHandlerTriggerForBlink">The trigger SP handler for Blink</param>
        /// <param name="spCandidateList">The list of SP candidates</param>
        /// <param name="spExistingList">The list of existing SPs with the same data type as the candidates (the handler)</param>
        /// <param name="communicationFacade">The communcation facade for E! Components</param>
        public static void Trim(
            GetComponentIDDelegate getComponentIDDelegate,
            SharedPropertyCollection sharedPropertyCollection,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerTriggerForRed,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerTriggerForGreen,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerTriggerForBlue,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerTriggerForBlink,
            PanelList spCandidateList,
            PanelList spExistingList,
            IComponentCommunicationFacade communicationFacade)
        {
            // The same exchanger runs once for each colour SP, so each call overwrites the panel's
            // SPID. After the loop, the SPID holds the ID of the Blink SP.
            ExchangeListElementTypeSave<Panel> exchange = new PanelsSharedPropertyCandidateListTrimmer.PanelSPExchanger();

            // trim the lists
            MergeListTrimmer.TrimListSave<Panel>(out var existingListCut, out var deletedItems, out var candidateListCut, out var newItems, spExistingList, spCandidateList);

            // remove the old SPs
            foreach (Panel sp in deletedItems.Values)
            {
                sharedPropertyCollection.RemoveSharedProperty(HelperFunctions.GetSpNameFromPanelChannel(sp.Name, "Red"));
                sharedPropertyCollection.RemoveSharedProperty(HelperFunctions.GetSpNameFromPanelChannel(sp.Name, "Green"));
                sharedPropertyCollection.RemoveSharedProperty(HelperFunctions.GetSpNameFromPanelChannel(sp.Name, "Blue"));
                sharedPropertyCollection.RemoveSharedProperty(HelperFunctions.GetSpNameFromPanelChannel(sp.Name, "Blink"));
            }

            // replace with new ones
            foreach (Panel sp in candidateListCut.Values)
            {
                BaseSharedProperty resultSpRed = sharedPropertyCollection.AddSharedProperty(getComponentIDDelegate, HelperFunctions.GetSpNameFromPanelChannel(sp.Name, "Red"), null, new[] { typeof(byte) }, spHandlerTriggerForRed);
                exchange.InternalToExternal(resultSpRed.SPID, sp);

                BaseSharedProperty resultSpGreen = sharedPropertyCollection.AddSharedProperty(getComponentIDDelegate, HelperFunctions.GetSpNameFromPanelChannel(sp.Name, "Green"), null, new[] { typeof(byte) }, spHandlerTriggerForGreen);
                exchange.InternalToExternal(resultSpGreen.SPID, sp);

                BaseSharedProperty resultSpBlue = sharedPropertyCollection.AddSharedProperty(getComponentIDDelegate, HelperFunctions.GetSpNameFromPanelChannel(sp.Name, "Blue"), null, new[] { typeof(byte) }, spHandlerTriggerForBlue);
                exchange.InternalToExternal(resultSpBlue.SPID, sp);

                BaseSharedProperty resultSpBlink = sharedPropertyCollection.AddSharedProperty(getComponentIDDelegate, HelperFunctions.GetSpNameFromPanelChannel(sp.Name, "Blink"), null, new[] { typeof(bool) }, spHandlerTriggerForBlink);
                exchange.InternalToExternal(resultSpBlink.SPID, sp);
            }

            // Add the new ones to the Data Points component
            foreach (Panel panel in newItems.Values)
            {
                // All four panel SPs are registered as inbound data points. This block must come
                // after the SPs are added above, or the name lookup returns null.
                communicationFacade.AddLayer0DataPoint(
                    new Guid(getComponentIDDelegate()),
                    HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Red"),
                    new ChannelIdentification(sharedPropertyCollection.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Red")).SPID),
                    LinkDirection.In);

                communicationFacade.AddLayer0DataPoint(
                    new Guid(getComponentIDDelegate()),
                    HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Green"),
                    new ChannelIdentification(sharedPropertyCollection.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Green")).SPID),
                    LinkDirection.In);

                communicationFacade.AddLayer0DataPoint(
                    new Guid(getComponentIDDelegate()),
                    HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blue"),
                    new ChannelIdentification(sharedPropertyCollection.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blue")).SPID),
                    LinkDirection.In);

                communicationFacade.AddLayer0DataPoint(
                    new Guid(getComponentIDDelegate()),
                    HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blink"),
                    new ChannelIdentification(sharedPropertyCollection.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blink")).SPID),
                    LinkDirection.In);
            }

            // Remove deleted ones from the data point component
            foreach (Panel panel in deletedItems.Values)
            {
                // Each deleted panel removes all four data points, which mirrors the four added
                // per new panel.
                communicationFacade.DeleteLayer0DataPoint(new Guid(getComponentIDDelegate()), HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Red"));
                communicationFacade.DeleteLayer0DataPoint(new Guid(getComponentIDDelegate()), HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Green"));
                communicationFacade.DeleteLayer0DataPoint(new Guid(getComponentIDDelegate()), HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blue"));
                communicationFacade.DeleteLayer0DataPoint(new Guid(getComponentIDDelegate()), HelperFunctions.GetSpNameFromPanelChannel(panel.Name, "Blink"));
            }
        }

        #region Member

        private class PanelSPExchanger : ExchangeListElementTypeSave<Panel>
        {
            public override void InternalToExternal(SharedPropertyID ID, Panel inputValue)
            {
                inputValue.SPID = ID;
            }
        }

        #endregion Member
    }
#endif
}
