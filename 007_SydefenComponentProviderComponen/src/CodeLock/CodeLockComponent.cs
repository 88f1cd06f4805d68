using System;
using System.Collections.Generic;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.CodeLock;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.CodeLock
{
    /// <summary>
    /// Keypad lock: a PIN entered on the view opens every output whose code it matches (its data
    /// point gets the unlocked value, and the locked value again after the output's auto-lock
    /// delay) and sends AccessGrantedValue on SpOutAccessDenied; a PIN that matches no output
    /// sends AccessDeniedValue there. Code is the master PIN that lets the view change the
    /// outputs' codes.
    /// </summary>
    public class CodeLockComponent : SydefenVisibleComponent
    {
        // The key the view model encrypts the codes with on their way between view and component.
        private const string SharedKey = "YOUR_SHARED_KEY";

        private readonly object _Lock = new object();
        private readonly Dictionary<string, Timer> _AutoLockTimers = new Dictionary<string, Timer>();
        private SharedProperty _SpOutAccessDenied;

        #region Properties
        public CodeLockOutputList _Property_Outputs { get => (CodeLockOutputList)GetValue("CodeLockOutputs"); set => SetValue("CodeLockOutputs", value); }
        public bool _Property_AccessGrantedValue { get => (bool)GetValue("AccessGrantedValue"); set => SetValue("AccessGrantedValue", value); }
        public bool _Property_AccessDeniedValue { get => (bool)GetValue("AccessDeniedValue"); set => SetValue("AccessDeniedValue", value); }
        public string _Property_Code { get => (string)GetValue("Code"); set => SetValue("Code", value); }
        #endregion

        #region Init
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("CodeLockOutputs", typeof(CodeLockOutputList), new CodeLockOutputList());
            AddProperty("AccessGrantedValue", typeof(bool), false);
            AddProperty("AccessDeniedValue", typeof(bool), true);
            AddProperty("Code", typeof(string), string.Empty);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            _SpOutAccessDenied = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpOutAccessDenied", typeof(bool));
            foreach (CodeLockOutput output in _Property_Outputs)
            {
                SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), output.Name, typeof(DataPointValue));
            }
        }

        public override void SendConfigurationAfterAllComponentsAreTurnedOn()
        {
            base.SendConfigurationAfterAllComponentsAreTurnedOn();
            SendDataToView(CreateOutputListPacket());
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            return CreateOutputListPacket();
        }

        public override void TurnOff()
        {
            lock (_Lock)
            {
                foreach (Timer t in _AutoLockTimers.Values)
                {
                    t.Dispose();
                }
                _AutoLockTimers.Clear();
            }
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!result)
            {
                try
                {
                    switch (sInternalPropertyName)
                    {
                        case "CodeLockOutputs":
                            OutputsChanged((CodeLockOutputList)value);
                            result = true;
                            break;
                        case "AccessGrantedValue":
                        case "AccessDeniedValue":
                            SetValue(sInternalPropertyName, Convert.ToBoolean(value));
                            result = true;
                            break;
                        case "Code":
                            SetValue(sInternalPropertyName, (string)value);
                            result = true;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    SimpleTrace.Error(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// A new output list: the data points of dropped outputs leave the net, new ones are added.
        /// </summary>
        private void OutputsChanged(CodeLockOutputList outputs)
        {
            foreach (CodeLockOutput old in _Property_Outputs)
            {
                if (!outputs.Exists(o => o.Name == old.Name))
                {
                    SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(old.Name);
                    if (sp != null)
                    {
                        CommunicationFacade.DeleteSPFromNet(sp);
                        SharedProperties.RemoveSharedProperty(sp);
                    }
                }
            }
            foreach (CodeLockOutput output in outputs)
            {
                SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), output.Name, typeof(DataPointValue));
            }
            _Property_Outputs = outputs;
            SendDataToView(CreateOutputListPacket());
        }
        #endregion

        #region From the views
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);
            try
            {
                if (value is CodeLockPINTCDP)
                {
                    PinEntered(((CodeLockPINTCDP)value).Pin);
                }
                else if (value is CodeLockOutputListTCDP)
                {
                    CodesChanged((CodeLockOutputListTCDP)value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void PinEntered(string pin)
        {
            if (!string.IsNullOrEmpty(_Property_Code) && _Property_Code == pin)
            {
                SendCommandToView(new CodeLockMasterPinEnteredCommandPacket { ID = ID });
            }

            bool granted = false;
            if (!string.IsNullOrEmpty(pin))
            {
                foreach (CodeLockOutput output in _Property_Outputs)
                {
                    if (output.Code == pin)
                    {
                        granted = true;
                        Unlock(output);
                    }
                }
            }
            if (_SpOutAccessDenied != null)
            {
                _SpOutAccessDenied.SendValue(granted ? _Property_AccessGrantedValue : _Property_AccessDeniedValue);
            }
        }

        /// <summary>
        /// Sends the unlocked value; the locked value follows after AutoLockDelay seconds (none
        /// when the delay is 0). A value the editor left unset is sent as a one-bit on/off value.
        /// </summary>
        private void Unlock(CodeLockOutput output)
        {
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(output.Name);
            if (sp == null)
            {
                return;
            }
            sp.SendValue(output.UnlockedValue ?? new DataPointValue(new byte[] { 1 }));
            if (output.AutoLockDelay > 0)
            {
                lock (_Lock)
                {
                    Timer old;
                    if (_AutoLockTimers.TryGetValue(output.Name, out old))
                    {
                        old.Dispose();
                    }
                    _AutoLockTimers[output.Name] = new Timer(state => sp.SendValue(output.LockedValue ?? new DataPointValue(new byte[] { 0 })), null, output.AutoLockDelay * 1000, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// New codes from the view's PIN change form, by output name.
        /// </summary>
        private void CodesChanged(CodeLockOutputListTCDP packet)
        {
            CodeLockOutputList outputs = _Property_Outputs;
            foreach (CodeLockOutputPacket p in packet.Data)
            {
                foreach (CodeLockOutput output in outputs)
                {
                    if (output.Name == p.Name)
                    {
                        output.Code = Crypto.DecryptStringAES(p.Code, SharedKey);
                    }
                }
            }
            _Property_Outputs = outputs;
            SendDataToView(CreateOutputListPacket());
        }
        #endregion

        private CodeLockOutputListTCDP CreateOutputListPacket()
        {
            CodeLockOutputListTCDP packet = new CodeLockOutputListTCDP(ID);
            SetVisibility(packet);
            packet.MasterPin = Crypto.EncryptStringAES(_Property_Code, SharedKey);
            foreach (CodeLockOutput output in _Property_Outputs)
            {
                packet.Data.Add(new CodeLockOutputPacket { Name = output.Name, Code = Crypto.EncryptStringAES(output.Code, SharedKey), LockedValue = output.LockedValue, UnlockedValue = output.UnlockedValue, AutoLockDelay = output.AutoLockDelay });
            }
            return packet;
        }
    }
}
