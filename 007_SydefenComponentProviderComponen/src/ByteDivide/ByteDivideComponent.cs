/*
 * Splits each byte received on ByteWert into eight boolean outputs Bit0 to Bit7, with bit i sent
 * through _Outputs[i]. OrderType either sends every bit in one pass or sends the clear bits and
 * the set bits in two passes, in either order, with an optional Delay in milliseconds between the
 * passes. With OnlyChanges set, a bit is sent after the first byte only when it differs from the
 * same bit of LastValue. Each byte is handled on a task chained to the one before, so bytes are
 * processed one at a time in arrival order, and TriggerValue lets the three settings change at
 * runtime.
 */
namespace Sydefen.ComponentProvider.Components.ByteDivide
{
    using Sydefen.Component.Definitions;
    using Sydefen.Definitions.ByteDivide;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Utils.Conversion;
    using Sydefen.Definitions;
    using System.Threading.Tasks;
    using System.Threading;

    public class ByteDivideComponent : SydefenComponent
    {
        #region CCP-Read-Only-Properties
        #endregion
        #region CCP-Properties
        public bool _Property_OnlyChanges
        {
            get { return (bool)GetValue("OnlyChanges"); }
            set { SetValue("OnlyChanges", value); }
        }
        public int _Property_Delay
        {
            get { return (int)GetValue("Delay"); }
            set { SetValue("Delay", value); }
        }
        public OrderType _Property_OrderType
        {
            get { return (OrderType)GetValue("OrderType"); }
            set { SetValue("OrderType", value); }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Null until the first byte is processed, so BitChanged then treats every bit as changed;
        /// each task writes it at its end.
        /// </summary>
        private byte? LastValue;

        private readonly object _PendingLock = new object();
        /// <summary>
        /// Starts as an empty task so the first ContinueWith has something to chain onto;
        /// _PendingLock makes reading and replacing it one step when bytes arrive on several
        /// threads.
        /// </summary>
        private Task _Pending = Task.Factory.StartNew(() => { });

        /// <summary>
        /// The index equals the bit position; InitStaticProperties fills all eight entries.
        /// </summary>
        protected SharedProperty[] _Outputs = new SharedProperty[8];
        private SharedProperty _SPByteWert;

        #endregion

        public ByteDivideComponent() : base() { }
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("OrderType", typeof(OrderType), PropertyGroupNrDefault, OrderType.OneShot);
            AddProperty("Delay", typeof(int), PropertyGroupNrDefault, 0);
            AddProperty("OnlyChanges", typeof(bool), PropertyGroupNrDefault, false);

            _SPByteWert = SharedProperties.AddSharedProperty(GetID, "ByteWert", new[] { typeof(byte) }, SPByteValueReceived);

            _Outputs[7] = SharedProperties.AddSharedProperty(GetID, "Bit7", typeof(bool), true);
            _Outputs[6] = SharedProperties.AddSharedProperty(GetID, "Bit6", typeof(bool), true);
            _Outputs[5] = SharedProperties.AddSharedProperty(GetID, "Bit5", typeof(bool), true);
            _Outputs[4] = SharedProperties.AddSharedProperty(GetID, "Bit4", typeof(bool), true);
            _Outputs[3] = SharedProperties.AddSharedProperty(GetID, "Bit3", typeof(bool), true);
            _Outputs[2] = SharedProperties.AddSharedProperty(GetID, "Bit2", typeof(bool), true);
            _Outputs[1] = SharedProperties.AddSharedProperty(GetID, "Bit1", typeof(bool), true);
            _Outputs[0] = SharedProperties.AddSharedProperty(GetID, "Bit0", typeof(bool), true);
        }
        public SharedProperty[] Outputs
        {
            get { return _Outputs; }
        }
        #region CCP-Events
        #endregion
        #region SPChanged
        /// <summary>
        /// The work runs on a thread-pool task so that the optional Delay sleep does not block the
        /// caller. Each task continues the previous one, so bytes are processed one after another
        /// in arrival order when they read and write LastValue.
        /// </summary>
        private void SPByteValueReceived(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            lock (_PendingLock) _Pending = _Pending.ContinueWith(t =>
            {
                try
                {
                    // Convert.ToByte throws for non-numeric values or values outside 0 to 255, and
                    // the empty catch then skips every output for that value.
                    byte b = System.Convert.ToByte(value);
                    if (_Property_OrderType == OrderType.OneShot)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            // E.g. 0x05 after 0x04 sends only Bit0 = true, since bits 1 to 7 are
                            // equal.
                            if (_Property_OnlyChanges && !BitChanged(b, LastValue, i))
                                continue;

                            // Shift binds tighter than &, so this is (b >> i) & 1; e.g. b = 6
                            // (00000110) and i = 1 give 3 & 1 = 1, so Bit1 gets true.
                            _Outputs[i].SendValue((b >> i & 1) > 0);
                        }
                    }
                    else if (_Property_OrderType == OrderType.WithFalseFirst)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            bool on = (b >> i & 1) > 0;

                            if (on)
                                continue;

                            if (_Property_OnlyChanges && !BitChanged(b, LastValue, i))
                                continue;

                            _Outputs[i].SendValue(false);
                        }
                        if (_Property_Delay > 0)
                            Thread.Sleep(_Property_Delay);

                        for (int i = 0; i < 8; i++)
                        {
                            bool on = (b >> i & 1) > 0;
                            if (!on)
                                continue;


                            if (_Property_OnlyChanges && !BitChanged(b, LastValue, i))
                                continue;

                            _Outputs[i].SendValue(true);
                        }
                    }
                    else if (_Property_OrderType == OrderType.WithTrueFirst)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            bool on = (b >> i & 1) > 0;

                            if (!on)
                                continue;

                            if (_Property_OnlyChanges && !BitChanged(b, LastValue, i))
                                continue;

                            _Outputs[i].SendValue(true);
                        }
                        if (_Property_Delay > 0)
                            Thread.Sleep(_Property_Delay);

                        for (int i = 0; i < 8; i++)
                        {
                            bool on = (b >> i & 1) > 0;
                            if (on)
                                continue;

                            if (_Property_OnlyChanges && !BitChanged(b, LastValue, i))
                                continue;

                            _Outputs[i].SendValue(false);
                        }
                    }
                }
                catch { }

                LastValue = System.Convert.ToByte(value);
            });
        }

        /// <summary>
        /// With no previous byte every bit counts as changed; e.g. new 0x05 against old 0x04 gives
        /// true for bit 0 (1 against 0) and false for bit 2 (both 1).
        /// </summary>
        private bool BitChanged(byte newByte, byte? oldByte, int bitPosition)
        {
            if (!oldByte.HasValue)
                return true;

            bool newBit = (newByte >> bitPosition & 1) > 0;
            bool oldBit = (oldByte >> bitPosition & 1) > 0 ? true : false;

            return newBit != oldBit;
        }
        #endregion


        #region CCP-Calculation
        #endregion


        public override void AfterLoad()
        {
            base.AfterLoad();
        }
        #region CCP-Turn
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }
        public override void TurnOn()
        {
            base.TurnOn();
        }
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
        }
        public override void TurnOff()
        {
            base.TurnOff();
        }
        #endregion
        #region CCP-Methods
        private void SortProperties()
        {
        }
        #endregion

        public SharedProperty SPByteWert => _SPByteWert;

        /// <summary>
        /// Base first; a non-boolean OnlyChanges or non-numeric Delay is ignored yet still returns
        /// true, while OrderType is unboxed directly, so a wrong type is caught and false returned,
        /// and an unknown name returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retValue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
                
            if (retValue == false)
            {
                try
                {
                    switch (sInternalPropertyName)
                    {
                        case "OnlyChanges":
                            if (SydefenValueChecker.IsBoolean(value))
                                _Property_OnlyChanges = SydefenValueConverter.ConvertToBoolean(value).Value;
                            return true;
                        case "Delay":
                            if (SydefenValueChecker.IsNumeric(value))
                                _Property_Delay = SydefenValueConverter.ConvertToInt32(value).Value;
                            return true;
                        case "OrderType":
                            _Property_OrderType = (OrderType)value;
                            return true;
                    }
                }
                catch
                {
                    retValue = false;
                }
            }

            return retValue;
        }
    }
}
