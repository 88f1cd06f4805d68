/*
 * Scales each incoming number by a factor and finds which of five inclusive value ranges it falls
 * in. It then drives five boolean outputs so that exactly one is true, or none when no range
 * matches. ValueReceived is the entry point: it stores the scaled value and calls UpdateOutputs,
 * which gets the range from GetIntervallFromValue and hands it to RefreshOutputs; then it pushes
 * the value to the view. The scale limits and range bounds are stored properties whose setters
 * keep them ordered by pushing neighbouring bounds. The Trigger methods route named configuration
 * changes into those setters, and a command from the view can set the outputs directly without any
 * value.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions.Interfaces;
using Sydefen.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Resources;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.LinearGauge;

namespace Sydefen.ComponentProvider.Components.CircularGauge
{
    /// <summary>
    /// Range bounds are read through the properties each time a value arrives, so a changed bound
    /// takes effect with the next received value; changing a bound does not recompute the outputs
    /// by itself.
    /// </summary>
    public class CircularGaugeComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Scaled value from the last successful ValueReceived; it stays 0 until the first value
        /// arrives, and GetActualValue reports it to clients.
        /// </summary>
        private double _LastReceivedValue;
        private SharedProperty _SPWertFloat;
        /// <summary>
        /// Boolean outputs, one per range; every update sends all five so that a true from an
        /// earlier range is cleared.
        /// </summary>
        private SharedProperty _SPOutInterval1;
        private SharedProperty _SPOutInterval2;
        private SharedProperty _SPOutInterval3;
        private SharedProperty _SPOutInterval4;
        private SharedProperty _SPOutInterval5;

        public CircularGaugeComponent()
        {
            this.HasTextColorSp = true;
           
        }

        #region Properties

        /// <summary>
        /// Multiplier applied to every received value before the range lookup; its default of 1.0
        /// lets values pass unchanged. For example, a raw 40 with Factor 2 is classified as 80.
        /// </summary>
        public double _Property_Factor
        {
            get { return (double)GetValue("Factor"); }
            set { SetValue("Factor", value); }
        }
        /// <summary>
        /// Raising the lower scale limit above Range1StartValue first drags that bound up to the
        /// new limit, so the first range never starts below the scale. With the default 10, setting
        /// 20 moves Range1StartValue to 20, which may in turn push Range1EndValue, before the limit
        /// is stored.
        /// </summary>
        public double MinValueScale
        {
            get { return (double)GetValue("MinValueScale"); }
            set
            {
                if (value > this.Range1StartValue)
                {
                    this.Range1StartValue = value;
                }

                SetValue("MinValueScale", value);
            }
        }
        /// <summary>
        /// Lowering the upper limit below Range3EndValue first pulls that bound down to the new
        /// limit, and only then stores the limit.
        /// </summary>
        public double MaxValueScale
        {
            get { return (double)GetValue("MaxValueScale"); }
            set 
            {
                if (value < this.Range3EndValue)
                {
                    this.Range3EndValue = value;
                }
                SetValue("MaxValueScale", value); 
            }
        }
        /// <summary>
        /// Each range bound setter drops values outside MinValueScale..MaxValueScale without
        /// notice, then shifts adjacent bounds through their own setters so the bounds stay in
        /// non-decreasing order, and only then stores the value.
        /// </summary>
        public double Range1StartValue
        {
            get { return (double)GetValue("Range1StartValue"); }
            set {
                // An out-of-scale value returns without storing anything; the read-back Trigger
                // methods detect this by comparing the stored bound with the request.
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                // A start above the current end moves the end up with it, which leaves a
                // zero-width range rather than an inverted one.
                if (value > this.Range1EndValue)
                {
                    this.Range1EndValue = value;
                }

                SetValue("Range1StartValue", value); 
            }
        }
        public double Range1EndValue
        {
            get { return (double)GetValue("Range1EndValue"); }
            set {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                // Moving the end below this range's start drags the start down to it.
                if (value < this.Range1StartValue)
                {
                    this.Range1StartValue = value;
                }

                // With defaults, setting 80 here pushes Range2StartValue to 80, which pushes
                // Range2EndValue to 80 and then Range3StartValue to 80. The ranges become 10–80,
                // 80–80 and 80–100.
                if (value > this.Range2StartValue)
                {
                    this.Range2StartValue = value;
                }
                
                SetValue("Range1EndValue", value); 
            }
        }
        public double Range2StartValue
        {
            get { return (double)GetValue("Range2StartValue"); }
            set {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                // With defaults, setting 40 here first pulls Range1EndValue down to 40, so the
                // ranges become 10–40 and 40–75.
                if (value < this.Range1EndValue)
                {
                    this.Range1EndValue = value;
                }

                if (value > this.Range2EndValue)
                {
                    this.Range2EndValue = value;
                }

                SetValue("Range2StartValue", value);
            }
        }
        public double Range2EndValue
        {
            get { return (double)GetValue("Range2EndValue"); }
            set {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                if (value < this.Range2StartValue)
                {
                    this.Range2StartValue = value;
                }


                if (value > this.Range3StartValue)
                {
                    this.Range3StartValue = value;
                }

                SetValue("Range2EndValue", value);
            }
        }
        public double Range3StartValue
        {
            get { return (double)GetValue("Range3StartValue"); }
            set {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                if (value < this.Range2EndValue)
                {
                    this.Range2EndValue = value;
                }

                if (value > this.Range3EndValue)
                {
                    this.Range3EndValue = value;
                }
                SetValue("Range3StartValue", value);
            }
        }
        public double Range3EndValue
        {
            get { return (double)GetValue("Range3EndValue"); }
            set
            {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                if (value < this.Range3StartValue)
                {
                    this.Range3StartValue = value;
                }

                // Moving this end past Range4StartValue pushes that start up, and the push
                // continues into range 4's end if needed.
                if (value > this.Range4StartValue)
                {
                    this.Range4StartValue = value;
                }
                SetValue("Range3EndValue", value);
            }
        }
        public double Range4StartValue
        {
            get { return (double)GetValue("Range4StartValue"); }
            set
            {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                // With defaults, setting 90 here first pulls Range3EndValue down to 90, giving
                // range 3 as 75–90 and range 4 as 90–100.
                if (value < this.Range3EndValue)
                {
                    this.Range3EndValue = value;
                }

                if (value > this.Range4EndValue)
                {
                    this.Range4EndValue = value;
                }
                SetValue("Range4StartValue", value);
            }
        }
        public double Range4EndValue
        {
            get { return (double)GetValue("Range4EndValue"); }
            set
            {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                if (value < this.Range4StartValue)
                {
                    this.Range4StartValue = value;
                }

                if (value > this.Range5StartValue)
                {
                    this.Range5StartValue = value;
                }

                SetValue("Range4EndValue", value);
            }
        }
        public double Range5StartValue
        {
            get { return (double)GetValue("Range5StartValue"); }
            set
            {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                if (value < this.Range4EndValue)
                {
                    this.Range4EndValue = value;
                }

                if (value > this.Range5EndValue)
                {
                    this.Range5EndValue = value;
                }
                SetValue("Range5StartValue", value);
            }
        }
        public double Range5EndValue
        {
            get { return (double)GetValue("Range5EndValue"); }
            set
            {
                if (value < this.MinValueScale || value > this.MaxValueScale)
                {
                    return;
                }

                // As the last bound, this setter can only drag its own start down; there is
                // nothing above it to push.
                if (value < this.Range5StartValue)
                {
                    this.Range5StartValue = value;
                }
                SetValue("Range5EndValue", value);
            }
        }

        #endregion

        /// <summary>
        /// The names registered here must match the strings used in the getters, setters and
        /// TriggerValue cases. The defaults give a 0–100 scale with ranges 10–50, 50–75 and 75–100,
        /// while ranges 4 and 5 both start and end at 100.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            
            AddProperty("Factor", typeof(double), PropertyAttributes.DataMode.SydefenM_Datapoint, 1.0);
            AddProperty("MinValueScale", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 0.0);
            AddProperty("MaxValueScale", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 100.0);
            AddProperty("Range1StartValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 10.0);
            AddProperty("Range1EndValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 50.0);
            AddProperty("Range2StartValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 50.0);
            AddProperty("Range2EndValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 75.0);
            AddProperty("Range3StartValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 75.0);
            AddProperty("Range3EndValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 100.0);
            AddProperty("Range4StartValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 100.0);
            AddProperty("Range4EndValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 100.0);
            AddProperty("Range5StartValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 100.0);
            AddProperty("Range5EndValue", typeof(double), PropertyAttributes.DataMode.SydefenM_Formatted, 100.0);

            // The single input accepts int, double, float or DataPointValue, and ValueReceived
            // normalises all of them through SydefenValueConverter.
            _SPWertFloat = SharedProperties.AddSharedProperty(
                GetID,
                "Value",
                new Type[] { typeof(int), typeof(double), typeof(float), typeof(DataPointValue) },
                ValueReceived,
                null);

            // These five bool outputs are written only by RefreshOutputs and
            // CommandReceivedFromViewModel.
            _SPOutInterval1 = SharedProperties.AddSharedProperty(
                                            GetID,
                                            "Interval1",
                                            typeof(bool),
                                            null);
            _SPOutInterval2 = SharedProperties.AddSharedProperty(
                                            GetID,
                                            "Interval2",
                                            typeof(bool),
                                            null);
            _SPOutInterval3 = SharedProperties.AddSharedProperty(
                                            GetID,
                                            "Interval3",
                                            typeof(bool),
                                            null);
            _SPOutInterval4 = SharedProperties.AddSharedProperty(
                                            GetID,
                                            "Interval4",
                                            typeof(bool),
                                            null);
            _SPOutInterval5= SharedProperties.AddSharedProperty(
                                            GetID,
                                            "Interval5",
                                            typeof(bool),
                                            null);
        }

        /// <summary>
        /// If the conversion throws, _LastReceivedValue is never assigned, so the old value and the
        /// outputs stay as they were and only the error is logged.
        /// </summary>
        private void ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // A received int 40 with Factor 2.5 becomes 100.0, which the default ranges put in
                // range 3 (75–100), because range 3 is tested before range 4.
                _LastReceivedValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) * _Property_Factor;

                UpdateOutputs(_LastReceivedValue);

                // The view is still updated if sending an output failed, because RefreshOutputs
                // catches its own exceptions.
                SendDataToViewModel(_LastReceivedValue);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void UpdateOutputs(double value)
        {
            IntervalType Interval = GetIntervallFromValue(value);

            RefreshOutputs(Interval);
        }

        /// <summary>
        /// Every branch sends all five outputs, so a matched range gives exactly one true and None
        /// gives all false. An exception from one send skips the remaining sends and is logged only
        /// as a debug error.
        /// </summary>
        private void RefreshOutputs(IntervalType intervalType)
        {
            try
            {
                switch (intervalType)
                {
                    case IntervalType.IntervalType1:
                        _SPOutInterval1.SendValue(true);
                        _SPOutInterval2.SendValue(false);
                        _SPOutInterval3.SendValue(false);
                        _SPOutInterval4.SendValue(false);
                        _SPOutInterval5.SendValue(false);

                        break;

                    case IntervalType.IntervalType2:
                        _SPOutInterval1.SendValue(false);
                        _SPOutInterval2.SendValue(true);
                        _SPOutInterval3.SendValue(false);
                        _SPOutInterval4.SendValue(false);
                        _SPOutInterval5.SendValue(false);

                        break;

                    case IntervalType.IntervalType3:
                        _SPOutInterval1.SendValue(false);
                        _SPOutInterval2.SendValue(false);
                        _SPOutInterval3.SendValue(true);
                        _SPOutInterval4.SendValue(false);
                        _SPOutInterval5.SendValue(false);

                        break;

                    case IntervalType.IntervalType4:
                        _SPOutInterval1.SendValue(false);
                        _SPOutInterval2.SendValue(false);
                        _SPOutInterval3.SendValue(false);
                        _SPOutInterval4.SendValue(true);
                        _SPOutInterval5.SendValue(false);

                        break;

                    case IntervalType.IntervalType5:
                        _SPOutInterval1.SendValue(false);
                        _SPOutInterval2.SendValue(false);
                        _SPOutInterval3.SendValue(false);
                        _SPOutInterval4.SendValue(false);
                        _SPOutInterval5.SendValue(true);

                        break;

                    default:
                        _SPOutInterval1.SendValue(false);
                        _SPOutInterval2.SendValue(false);
                        _SPOutInterval3.SendValue(false);
                        _SPOutInterval4.SendValue(false);
                        _SPOutInterval5.SendValue(false);

                        break;
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }            
        }

        /// <summary>
        /// Ranges are tested in order 1 to 5 with both ends inclusive, so a value on a shared
        /// boundary goes to the lower-numbered range: with defaults, 50 is range 1 and 75 is range
        /// 2. Values outside every range, such as 5 or 120 with defaults, yield None, and so does
        /// NaN because every comparison with it is false.
        /// </summary>
        private IntervalType GetIntervallFromValue(double value)
        {

            IntervalType _IntervalType = IntervalType.None;

            if(value >= Range1StartValue && value <= Range1EndValue)
            {
                _IntervalType = IntervalType.IntervalType1;
            }
            else
            if (value >= Range2StartValue && value <= Range2EndValue)
            {
                _IntervalType = IntervalType.IntervalType2;
            }
            else
            if (value >= Range3StartValue && value <= Range3EndValue)
            {
                _IntervalType = IntervalType.IntervalType3;
            }
            else
            if (value >= Range4StartValue && value <= Range4EndValue)
            {
                _IntervalType = IntervalType.IntervalType4;
            }
            else 
            if (value >= Range5StartValue && value <= Range5EndValue)
            {
                _IntervalType = IntervalType.IntervalType5;
            }

            return _IntervalType;
        }

        /// <summary>
        /// Sends the caluclated data to the viewmodel
        /// </summary>
        private void SendDataToViewModel(double Value)
        {
            // Unlike the packet from GetActualValue, this live packet carries only the component
            // ID and the value, without visibility.
            GaugeTCDP PacketToSend = new GaugeTCDP(this.ID);
            
            PacketToSend.Value = Value;

            SendDataToView(PacketToSend);
        }

        /// <summary>
        /// These lifecycle overrides only call the base class.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
        }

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

        /// <summary>
        /// Gives a client a snapshot of the visibility and the last scaled value, which is 0 before
        /// any input arrives; ClientId plays no part in building it.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            GaugeTCDP PacketToSend = new GaugeTCDP(this.ID);
            
            SetVisibility(PacketToSend);
            
            PacketToSend.Value = _LastReceivedValue;
            
            return PacketToSend;
        }

        /// <summary>
        /// Lets the view set the interval outputs directly without changing _LastReceivedValue; the
        /// next received value recomputes them and overwrites them.
        /// </summary>
        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            if (value != null)
            {
                try
                {
                    // The type must match exactly, so a packet of a subclass of
                    // GaugeIntervalCommandPacket is ignored here.
                    if (value.GetType() == typeof(GaugeIntervalCommandPacket))
                    {
                        GaugeIntervalCommandPacket gIntervallCommandPacket = (GaugeIntervalCommandPacket)value;

                        // Uses the same one-hot pattern as RefreshOutputs, only sent in a
                        // different order; None and any other interval clear all five outputs.
                        switch (gIntervallCommandPacket.Interval)
                        {
                            case IntervalType.IntervalType1:
                                _SPOutInterval1.SendValue(true);
                                _SPOutInterval4.SendValue(false);
                                _SPOutInterval2.SendValue(false);
                                _SPOutInterval5.SendValue(false);
                                _SPOutInterval3.SendValue(false);
                                break;


                            case IntervalType.IntervalType4:
                                _SPOutInterval1.SendValue(false);
                                _SPOutInterval4.SendValue(true);
                                _SPOutInterval2.SendValue(false);
                                _SPOutInterval5.SendValue(false);
                                _SPOutInterval3.SendValue(false);
                                break;


                            case IntervalType.IntervalType2:
                                _SPOutInterval1.SendValue(false);
                                _SPOutInterval4.SendValue(false);
                                _SPOutInterval2.SendValue(true);
                                _SPOutInterval5.SendValue(false);
                                _SPOutInterval3.SendValue(false);
                                break;


                            case IntervalType.IntervalType5:
                                _SPOutInterval1.SendValue(false);
                                _SPOutInterval4.SendValue(false);
                                _SPOutInterval2.SendValue(false);
                                _SPOutInterval5.SendValue(true);
                                _SPOutInterval3.SendValue(false);
                                break;


                            case IntervalType.IntervalType3:
                                _SPOutInterval1.SendValue(false);
                                _SPOutInterval4.SendValue(false);
                                _SPOutInterval2.SendValue(false);
                                _SPOutInterval5.SendValue(false);
                                _SPOutInterval3.SendValue(true);
                                break;

                            case IntervalType.None:
                            default:
                                _SPOutInterval1.SendValue(false);
                                _SPOutInterval4.SendValue(false);
                                _SPOutInterval2.SendValue(false);
                                _SPOutInterval5.SendValue(false);
                                _SPOutInterval3.SendValue(false);
                                break;

                        }
   
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }



        #region Trigger

        /// <summary>
        /// The base class is asked first, and only a name it does not handle is matched here; an
        /// unmatched name returns the base result unchanged.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string errorMessage)
        {
            bool bTriggerd = base.TriggerValue(sInternalPropertyName, Value, ref errorMessage);

            if (bTriggerd == false)
            {
                switch (sInternalPropertyName)
                {

                    case "Factor":
                        // Factor accepts any numeric type through the converter, whereas the
                        // handlers below need a boxed double.
                        _Property_Factor = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(Value));
                        bTriggerd = true;
                        break;
                    case "MinValueScale":
                        bTriggerd = TriggerMinValueScale(Value);
                        break;
                    case "MaxValueScale":
                        bTriggerd = TriggerMaxValueScale(Value);
                        break;
                    case "Range1StartValue":
                        bTriggerd = TriggerRange1StartValue(Value);
                        break;
                    case "Range1EndValue":
                        bTriggerd = TriggerRange1EndValue(Value);
                        break;
                    case "Range4StartValue":
                        bTriggerd = TriggerRange4StartValue(Value);
                        break;
                    case "Range4EndValue":
                        bTriggerd = TriggerRange4EndValue(Value);
                        break;
                    case "Range2StartValue":
                        bTriggerd = TriggerRange2StartValue(Value);
                        break;
                    case "Range2EndValue":
                        bTriggerd = TriggerRange2EndValue(Value);
                        break;
                    case "Range5StartValue":
                        bTriggerd = TriggerRange5StartValue(Value);
                        break;
                    case "Range5EndValue":
                        bTriggerd = TriggerRange5EndValue(Value);
                        break;
                    case "Range3StartValue":
                        bTriggerd = TriggerRange3StartValue(Value);
                        break;
                    case "Range3EndValue":
                        bTriggerd = TriggerRange3EndValue(Value);
                        break;


                }
            }

            return bTriggerd;
        }

        /// <summary>
        /// Value must be a boxed double: a boxed int or float fails the unboxing cast, and a null
        /// fails with a NullReferenceException; either is logged and gives false. Any double gives
        /// true.
        /// </summary>
        public bool TriggerMinValueScale(object Value)
        {
            bool retVal = true;

            try
            {
                MinValueScale = (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Follows the same cast rule as TriggerMinValueScale, so true means only that the cast
        /// succeeded.
        /// </summary>
        public bool TriggerMaxValueScale(object Value)
        {
            bool retVal = true;

            try
            {
                MaxValueScale = (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Reports true only when the bound reads back equal to the request. With a 0–100 scale,
        /// 150 is dropped by the setter, so this returns false; a non-double Value is logged and
        /// also returns false.
        /// </summary>
        public bool TriggerRange1StartValue(object Value)
        {
            bool retVal = false;

            try
            {
                Range1StartValue = (double)Value;
                retVal = Range1StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        public bool TriggerRange1EndValue(object Value)
        {
            bool retVal = false;

            try
            {
                Range1EndValue = (double)Value;
                retVal = Range1EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// retVal starts as true, but the read-back check overwrites it, so the result follows the
        /// same rule as TriggerRange1StartValue.
        /// </summary>
        public bool TriggerRange4StartValue(object Value)
        {
            bool retVal = true;

            try
            {
                Range4StartValue = (double)Value;
                retVal = Range4StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// True here means only that the cast worked, because the stored bound is not read back; a
        /// value the setter dropped as out of scale still returns true.
        /// </summary>
        public bool TriggerRange4EndValue(object Value)
        {
            bool retVal = true;

            try
            {
                Range4EndValue = (double)Value;
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        public bool TriggerRange2StartValue(object Value)
        {
            bool retVal = false;

            try
            {
                Range2StartValue = (double)Value;
                retVal = Range2StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        public bool TriggerRange2EndValue(object Value)
        {
            bool retVal = false;

            try
            {
                Range2EndValue = (double)Value;
                retVal = Range2EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        public bool TriggerRange5StartValue(object Value)
        {
            bool retVal = false;

            try
            {
                Range5StartValue = (double)Value;
                retVal = Range5StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Follows the read-back rule of TriggerRange1StartValue.
        /// </summary>
        public bool TriggerRange5EndValue(object Value)
        {
            bool retVal = false;

            try
            {
                Range5EndValue = (double)Value;
                retVal = Range5EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        public bool TriggerRange3StartValue(object Value)
        {
            bool retVal = false;

            try
            {
                Range3StartValue = (double)Value;
                retVal = Range3StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }

        public bool TriggerRange3EndValue(object Value)
        {
            bool retVal = false;

            try
            {
                Range3EndValue = (double)Value;
                retVal = Range3EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return retVal;
        }


        #endregion

    }
}
