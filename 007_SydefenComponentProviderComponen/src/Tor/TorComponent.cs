/*
 * Forwards values from one shared property to another only while a gate reads open, with optional
 * debouncing and an optional reverse direction. The SpInKey property sets _TorOpen, and
 * IsOffActive inverts how that flag is read. Each value handler passes a received value to the
 * opposite property when the gate reads open and either the debounce timeout check passes or the
 * value differs from the last one forwarded. Both handlers share _LastTorValueIn and timeStamp.
 * SetSPs creates or reconfigures SpValueI_In and SpValueII_Out to match IsBidirectional; it runs
 * at static and dynamic initialization and whenever IsBidirectional is changed through
 * TriggerValue.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;

namespace Sydefen.ComponentProvider.Components.Tor
{
    public class TorComponent : SydefenComponent
    {
        /// <summary>
        /// The three settings are stored through GetValue/SetValue under their names and cast on
        /// read. The getters rely on AddProperty in InitStaticProperties having registered them
        /// with defaults.
        /// </summary>
        public bool IsBidirectional { get { return (bool)GetValue("IsBidirectional"); } set { SetValue("IsBidirectional", value); } }
        public bool IsOffActive { get { return (bool)GetValue("IsOffActive"); } set { SetValue("IsOffActive", value); } }
        public int DebounceDelay { get { return (int)GetValue("DebounceDelay"); } set { SetValue("DebounceDelay", value); } }

        private SharedProperty _SpValueI_In;
        private SharedProperty _SpValueII_Out;

        /// <summary>
        /// _LastTorValueIn and timeStamp are shared by both forwarding handlers, so the debounce
        /// state applies across both directions rather than to each separately.
        /// </summary>
        private object _LastTorValueIn;
        private int timeStamp;
        /// <summary>
        /// Stays false until SpInKey delivers a value. With IsOffActive false, nothing is forwarded
        /// before that.
        /// </summary>
        private bool _TorOpen;


        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // These properties are registered before SetSPs runs because SetSPs reads
            // IsBidirectional, whose default here is true.
            AddProperty("IsBidirectional", typeof(bool), (UInt16)0, true);
            AddProperty("IsOffActive", typeof(bool), (UInt16)0, false);
            AddProperty("DebounceDelay", typeof(int), (UInt16)0, 100);

            // SpInKey accepts only bool values and is handled by SpInKeyReceivedHandler, which
            // updates _TorOpen.
            SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SpInKey", new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpInKeyReceivedHandler), null, true, true);

            SetSPs();
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            SetSPs();
        }

        public void SpValueI_In_ReceivedHandler(object value, DateTime TimeStamp, SharedProperty sp)
        {
            try
            {
                // With IsOffActive true the key is inverted, so values pass while the key is
                // false.
                bool IsDoorOpen = IsOffActive ? !_TorOpen : _TorOpen;
                if (IsDoorOpen)
                {
                    // Im Falle des aktivierten Entprellens wird geprüft, ob die Entprellzeit abgelaufen ist oder der zu sendende Wert geändert wurde.
                    if (TimeFunctions.IsTimeoutEllapsed(timeStamp, DebounceDelay) || ValueChanged(_LastTorValueIn, value))
                    {
                        // The last value and the Environment.TickCount milliseconds are stored
                        // before sending. A later identical value is then held back until the
                        // timeout check on this timeStamp passes.
                        _LastTorValueIn = value;
                        timeStamp = Environment.TickCount;

                        _SpValueII_Out.SendValue(value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks or from sending is written to the trace and not
                // rethrown.
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Two nulls count as unchanged and exactly one null as changed; otherwise object.Equals
        /// decides. For example, a boxed 5 followed by another boxed 5 is unchanged, so the repeat
        /// passes only on the timeout check.
        /// </summary>
        private bool ValueChanged(object oldValue, object newValue)
        {
            bool Changed = false;

            if ((oldValue == null && newValue != null) || (oldValue != null && newValue == null))
            {
                Changed = true;
            }
            else if (oldValue != null && newValue != null)
            {
                Changed = !oldValue.Equals(newValue);
            }

            return Changed;
        }

        /// <summary>
        /// Reverse direction, registered by SetSPs only in bidirectional mode: a value received on
        /// SpValueII_Out is sent to SpValueI_In. Because it reuses the same last value and
        /// timestamp, an unchanged value echoed back before the timeout check passes is dropped.
        /// </summary>
        public void SpValueII_Out_RecievedHandler(object value, DateTime TimeStamp, SharedProperty sp)
        {
            try
            {
                bool IsDoorOpen = IsOffActive ? !_TorOpen : _TorOpen;
                if (IsDoorOpen)
                {
                    // Im Falle des aktivierten Entprellens wird geprüft, ob die Entprellzeit abgelaufen ist oder der zu sendende Wert geändert wurde.
                    if (TimeFunctions.IsTimeoutEllapsed(timeStamp, DebounceDelay) || ValueChanged(_LastTorValueIn, value))
                    {
                        _LastTorValueIn = value;
                        timeStamp = Environment.TickCount;

                        _SpValueI_In.SendValue(value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void SpInKeyReceivedHandler(object value, DateTime TimeStamp, SharedProperty sp)
        {
            try
            {
                // A failed conversion is caught and logged, and _TorOpen keeps its previous value.
                _TorOpen = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// For other property names the base result is kept. For the three settings, the specific
        /// handler's result replaces it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool res = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (sInternalPropertyName.Equals("IsBidirectional")) { res = TriggerIsBidirectional(value, ref errorMessage); }
            else if (sInternalPropertyName.Equals("IsOffActive")) { res = TriggerIsOffActive(value, ref errorMessage); }
            else if (sInternalPropertyName.Equals("DebounceDelay")) { res = TriggerDebounceDelay(value, ref errorMessage); }

            return res;
        }

        private bool TriggerDebounceDelay(object value, ref string errMsg)
        {
            bool bRes = true;

            try
            {
                // ConvertToInt32 returns a nullable, and a null result makes .Value throw. That
                // exception is caught, so errMsg is set, false is returned and DebounceDelay keeps
                // its old value.
                Int32? DebounceDelay = SydefenValueConverter.ConvertToInt32(value);
                this.DebounceDelay = DebounceDelay.Value;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                bRes = false;
            }

            return bRes;
        }

        private bool TriggerIsOffActive(object value, ref string errMsg)
        {
            bool bRes = true;

            try
            {
                bool IsOffActive = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                this.IsOffActive = IsOffActive;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                bRes = false;
            }

            return bRes;
        }

        private bool TriggerIsBidirectional(object value, ref string errMsg)
        {
            bool bRes = true;

            try
            {
                bool IsBidirectional = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                this.IsBidirectional = IsBidirectional;
                // Rebuilds the shared properties right away so the change of direction takes
                // effect.
                SetSPs();
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Each property is looked up by internal name first and added only when missing, so
        /// repeated calls reuse the existing properties instead of adding new ones.
        /// </summary>
        private void SetSPs()
        {
            try
            {
                // Bidirectional: both properties get a receive handler and object as their sending
                // type. An existing property that lacks either direction is reconfigured to have
                // both.
                if (IsBidirectional)
                {
                    _SpValueI_In = SharedProperties.GetSharedPropertyByInternalName("SpValueI_In");
                    if (_SpValueI_In == null)
                    {
                        _SpValueI_In = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SpValueI_In", typeof(object), new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpValueI_In_ReceivedHandler), null, true, false);
                    }
                    else if (!_SpValueI_In.IsReceiving() || !_SpValueI_In.IsSending())
                    {
                        _SpValueI_In.TypeSending = typeof(object);
                        _SpValueI_In.ReceivedValueDelegateInstance = new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpValueI_In_ReceivedHandler);
                    }
                    _SpValueII_Out = GetSharedPropertyByInternalName("SpValueII_Out");
                    if (_SpValueII_Out == null)
                    {
                        _SpValueII_Out = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SpValueII_Out", typeof(object), new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpValueII_Out_RecievedHandler), null, true, false);
                    }
                    else if (!_SpValueII_Out.IsReceiving() || !_SpValueII_Out.IsSending())
                    {
                        _SpValueII_Out.TypeReceiving = new Type[] { typeof(object) };
                        _SpValueII_Out.ReceivedValueDelegateInstance = new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpValueII_Out_RecievedHandler);
                    }
                }
                else
                {
                    // Unidirectional: SpValueI_In only receives and SpValueII_Out only sends, so
                    // existing properties are stripped of the direction they do not need.
                    _SpValueI_In = GetSharedPropertyByInternalName("SpValueI_In");
                    if (_SpValueI_In == null)
                    {
                        _SpValueI_In = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SpValueI_In", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SpValueI_In_ReceivedHandler), null, true, false);
                    }
                    else if (_SpValueI_In.IsReceiving() && _SpValueI_In.IsReceiving())
                    {
                        _SpValueI_In.TypeSending = null;
                    }
                    _SpValueII_Out = GetSharedPropertyByInternalName("SpValueII_Out");
                    if (_SpValueII_Out == null)
                    {
                        _SpValueII_Out = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SpValueII_Out", typeof(object), null, true);
                    }
                    else if (_SpValueII_Out.IsReceiving() && _SpValueII_Out.IsSending())
                    {
                        _SpValueII_Out.TypeReceiving = null;
                        _SpValueII_Out.ReceivedValueDelegateInstance = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while configuring are traced and swallowed, which can leave one or both
                // fields as they were before the call.
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
