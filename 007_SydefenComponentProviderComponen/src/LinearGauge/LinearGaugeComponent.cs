/*
 * Maps an incoming number onto one of five configurable ranges of a linear scale, sets five
 * boolean outputs to show which range holds it, and sends the scaled number to the view. The
 * number arrives through the shared property registered in InitStaticProperties. ValueReceived
 * multiplies it by Factor, GetIntervallFromValue classifies it and RefreshOutputs publishes the
 * result, while _LastReceivedValue keeps it for GetActualValue. The scale limits and ten range
 * bounds live in the component's keyed property store, and their setters move neighbouring bounds
 * so the ranges stay ordered. TriggerValue routes configuration changes by name to those setters,
 * and a view command can force the outputs to a chosen interval without any value.
 */
using Sydefen.Component.Communication.GenericCommunicationPreparator;
using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Definitions.Communication.CommandCommunication;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.DelayCommands;
using Sydefen.Definitions;
using Sydefen.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Extensions;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Manager.Communication.Facade;
using Sydefen.Resources.Communication;
using Sydefen.Resources.ComponentModel;
using Sydefen.Resources.Component;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Data;
using System;
using System.Windows.Forms;
using Sydefen.Definitions.LinearGauge;

namespace Sydefen.ComponentProvider.Components.LinearGauge
{
    public class LinearGaugeComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Last input after multiplication by Factor; it stays 0 until the first value arrives and
        /// is what GetActualValue reports.
        /// </summary>
        private double _LastReceivedValue;
        /// <summary>
        /// Input shared property whose handler is ValueReceived; it accepts int, double, float and
        /// DataPointValue.
        /// </summary>
        private SharedProperty _SPInWertFloat;
        /// <summary>
        /// Boolean outputs for intervals 1 to 5, written only by RefreshOutputs, which sets at most
        /// one of them true.
        /// </summary>
        private SharedProperty _SPOutInterval1;
        private SharedProperty _SPOutInterval2;
        private SharedProperty _SPOutInterval3;
        private SharedProperty _SPOutInterval4;
        private SharedProperty _SPOutInterval5;

        /// <summary>
        /// Lower scale limit. When raised above Range1StartValue, that bound is moved up first,
        /// while the old minimum is still stored, so the range setter's bounds check compares
        /// against the old minimum; the new minimum is stored afterwards.
        /// </summary>
        public double MinValueScale
        {
            get
            {
                return (double)GetValue("MinValueScale");
            }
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
        /// Upper scale limit. Lowering it below Range5EndValue pulls that bound down first, which
        /// can pull earlier bounds down through the range setters in turn, and only then is the new
        /// maximum stored.
        /// </summary>
        public double MaxValueScale
        {
            get
            {
                return (double)GetValue("MaxValueScale");
            }
            set
            {
                if (value < this.Range5EndValue) 
                { 
                    this.Range5EndValue = value; 
                }
                SetValue("MaxValueScale", value);
            }
        }
        /// <summary>
        /// The range setters keep Start1 ≤ End1 ≤ Start2 ≤ … ≤ End5 inside the scale: each ignores
        /// a value outside MinValueScale..MaxValueScale, calls its neighbours' setters to move any
        /// bound the new value would cross, and stores its own value last, so the neighbours'
        /// checks still see its old value.
        /// </summary>
        public double Range1StartValue 
        {
            get
            {
                return (double)GetValue("Range1StartValue");
            }
            set
            {
                // Out-of-scale values are dropped without an error; the Trigger methods detect
                // this by reading the property back.
                if (value < MinValueScale || value > MaxValueScale) { return; }

                // The first range has no predecessor, so only its own end can be pushed up from
                // here.
                if (value > this.Range1EndValue)
                {
                    this.Range1EndValue = value;
                }

                SetValue("Range1StartValue", value);
            }                   
        }
        public double Range1EndValue 
        {
            get
            {
                return (double)GetValue("Range1EndValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

                if (value < this.Range1StartValue)
                {
                    this.Range1StartValue = value;
                }

                // Cascades can run through several ranges: with the defaults (1: 0–50, 2: 50–75,
                // 3: 75–100), setting this to 80 pushes Range2StartValue to 80, which pushes
                // Range2EndValue to 80, which pushes Range3StartValue to 80, giving 1: 0–80, 2:
                // 80–80, 3: 80–100.
                if (value > this.Range2StartValue)
                {
                    this.Range2StartValue = value;
                }

                SetValue("Range1EndValue", value);
            }        
        }
        public double Range2StartValue 
        {
            get
            {
                return (double)GetValue("Range2StartValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

                // Moving a start down drags the previous end with it: with the defaults, setting
                // Range2StartValue to 40 sets Range1EndValue to 40, giving 1: 0–40 and 2: 40–75.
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
            get
            {
                return (double)GetValue("Range2EndValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

                if (value < this.Range2StartValue)
                {
                    this.Range2StartValue = value;
                }

                // Pushing the next start up can carry on into range 3's end and beyond through the
                // same setters.
                if (value > this.Range3StartValue)
                {
                    this.Range3StartValue = value;
                }

                SetValue("Range2EndValue", value);
            }        
        }
        public double Range3StartValue 
        {
            get
            {
                return (double)GetValue("Range3StartValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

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
            get
            {
                return (double)GetValue("Range3EndValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

                if (value < this.Range3StartValue)
                {
                    this.Range3StartValue = value;
                }

                if (value > this.Range4StartValue)
                {
                    this.Range4StartValue = value;
                }

                SetValue("Range3EndValue", value);
            }        
        }
        public double Range4StartValue 
        {
            get
            {
                return (double)GetValue("Range4StartValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

                // Pulling the previous end down can carry on into Range3StartValue and earlier
                // bounds.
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
            get
            {
                return (double)GetValue("Range4EndValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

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
            get
            {
                return (double)GetValue("Range5StartValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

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
        /// <summary>
        /// The last range has no successor, so only its start can be pulled down; MaxValueScale is
        /// changed only by its own setter, never from here.
        /// </summary>
        public double Range5EndValue
        {
            get
            {
                return (double)GetValue("Range5EndValue");
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) { return; }

                if (value < this.Range5StartValue)
                {
                    this.Range5StartValue = value;
                }

                SetValue("Range5EndValue", value);
            }         
        }


        public LinearGaugeComponent() : base()
        {
            HasTextColorSp = true; // Must be set
        }

        // Properties, since SetValue method is protected
        public double _Property_Factor
        {
            // Hidden multiplier applied to every received value in ValueReceived; the default of
            // 1.0 leaves values unchanged.
            get
            {
                return (double)GetValue("Factor");
            }

            set
            {
                this.SetValue("Factor", value);
            }
        }

        /// <summary>
        /// Registers the keyed settings that the properties above read and write, with type, config
        /// attribute and default; the names must match the strings used in GetValue, SetValue and
        /// TriggerValue, and the getters' casts need the stored values to be doubles.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();


                AddProperty("Factor",
              typeof(double), (ushort)Constants.ConfigAttributes.Hidden, 1.0);

            AddProperty("MinValueScale",          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 0.0);
            AddProperty("MaxValueScale",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 100.0);

            // Default ranges are 1: 0–50, 2: 50–75, 3: 75–100, with 4 and 5 both the single point
            // 100; since GetIntervallFromValue tests range 3 first, a value of 100 reports
            // Interval3 and intervals 4 and 5 are not reached until the bounds change.
            AddProperty("Range1StartValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 0.0);
            AddProperty("Range1EndValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 50.0);
            AddProperty("Range2StartValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 50.0);
            AddProperty("Range2EndValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 75.0);
            AddProperty("Range3StartValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 75.0);
            AddProperty("Range3EndValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 100.0);
            AddProperty("Range4StartValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 100.0);
            AddProperty("Range4EndValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 100.0);
            AddProperty("Range5StartValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 100.0);
            AddProperty("Range5EndValue",
          typeof(double), (ushort)Constants.ConfigAttributes.Advanced, 100.0);

            _SPInWertFloat = this.SharedProperties.AddSharedProperty(GetID,
                "Wertanzeige",
                new Type[] { typeof(int), typeof(double), typeof(float), typeof(DataPointValue) },
                this.ValueReceived, null, true, true);

            // One boolean output per interval, in the same order as the ranges.
            _SPOutInterval1 = this.SharedProperties.AddSharedProperty(GetID,
              "Interval 1", typeof(bool), null, true);
            _SPOutInterval2 = this.SharedProperties.AddSharedProperty(GetID,
              "Interval 2", typeof(bool), null, true);
            _SPOutInterval3 = this.SharedProperties.AddSharedProperty(GetID,
              "Interval 3", typeof(bool), null, true);
            _SPOutInterval4 = this.SharedProperties.AddSharedProperty(GetID,
              "Interval 4", typeof(bool), null, true);
            _SPOutInterval5 = this.SharedProperties.AddSharedProperty(GetID,
              "Interval 5", typeof(bool), null, true);
        }
        
        /// <summary>
        /// Runs the base handling first, then acts only on a packet whose exact runtime type is
        /// GaugeIntervalCommandPacket, since a subclass fails the type equality. The packet's
        /// interval is published directly, with no range lookup, and _LastReceivedValue is left
        /// unchanged.
        /// </summary>
        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            if (value != null)
            {
                try
                {
                    if (value.GetType() == typeof(GaugeIntervalCommandPacket))
                    {
                        GaugeIntervalCommandPacket gaugeIntervalCommandPacket = (GaugeIntervalCommandPacket)value;
                        RefreshOutputs(gaugeIntervalCommandPacket.Interval);
                    }
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// Classifies a scaled value against the current range bounds and publishes the result to
        /// the five outputs.
        /// </summary>
        private void UpdateOutputs(double value)
        {
            IntervalType intervalType = GetIntervallFromValue(value);
            RefreshOutputs(intervalType);
        }

        /// <summary>
        /// All five outputs are sent every time so the previously active one is cleared. Interval1
        /// to Interval5 make exactly one output true, while Undefined or any other enum value makes
        /// all false. If a send throws, the error is traced and the outputs after it in that case
        /// are not sent.
        /// </summary>
        private void RefreshOutputs(IntervalType intervalType)
        {
            try
            {
                switch (intervalType)
                {
                    case IntervalType.Interval1:
                        this._SPOutInterval1.SendValue(true);
                        this._SPOutInterval2.SendValue(false);
                        this._SPOutInterval3.SendValue(false);
                        this._SPOutInterval4.SendValue(false);
                        this._SPOutInterval5.SendValue(false);
                        break;
                    case IntervalType.Interval2:
                        this._SPOutInterval1.SendValue(false);
                        this._SPOutInterval2.SendValue(true);
                        this._SPOutInterval3.SendValue(false);
                        this._SPOutInterval4.SendValue(false);
                        this._SPOutInterval5.SendValue(false);
                        break;
                    case IntervalType.Interval3:
                        this._SPOutInterval1.SendValue(false);
                        this._SPOutInterval2.SendValue(false);
                        this._SPOutInterval3.SendValue(true);
                        this._SPOutInterval4.SendValue(false);
                        this._SPOutInterval5.SendValue(false);
                        break;
                    case IntervalType.Interval4:
                        this._SPOutInterval1.SendValue(false);
                        this._SPOutInterval2.SendValue(false);
                        this._SPOutInterval3.SendValue(false);
                        this._SPOutInterval4.SendValue(true);
                        this._SPOutInterval5.SendValue(false);
                        break;
                    case IntervalType.Interval5:
                        this._SPOutInterval1.SendValue(false);
                        this._SPOutInterval2.SendValue(false);
                        this._SPOutInterval3.SendValue(false);
                        this._SPOutInterval4.SendValue(false);
                        this._SPOutInterval5.SendValue(true);
                        break;
                    case IntervalType.Undefined:
                    default:
                        this._SPOutInterval1.SendValue(false);
                        this._SPOutInterval2.SendValue(false);
                        this._SPOutInterval3.SendValue(false);
                        this._SPOutInterval4.SendValue(false);
                        this._SPOutInterval5.SendValue(false);
                        break;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Tests ranges 1 to 5 in order with inclusive bounds and returns the first match, so a
        /// value on a shared boundary goes to the lower-numbered range: with the defaults, 50 gives
        /// Interval1 and 75 gives Interval2. Values outside every range, such as −5 or 120, give
        /// Undefined, and so does NaN, because every comparison with it is false.
        /// </summary>
        private IntervalType GetIntervallFromValue(double value)
        {
            IntervalType intervalType = IntervalType.Undefined;
            if (value >= this.Range1StartValue && value <= this.Range1EndValue)
            {
                intervalType = IntervalType.Interval1;
            }
            else if (value >= this.Range2StartValue && value <= this.Range2EndValue)
            {
                intervalType = IntervalType.Interval2;
            }
            else if (value >= this.Range3StartValue && value <= this.Range3EndValue)
            {
                intervalType = IntervalType.Interval3;
            }
            else if (value >= this.Range4StartValue && value <= this.Range4EndValue)
            {
                intervalType = IntervalType.Interval4;
            }
            else if (value >= this.Range5StartValue && value <= this.Range5EndValue)
            {
                intervalType = IntervalType.Interval5;
            }
            return intervalType;
        }

        /// <summary>
        /// Converts the input to double, applies Factor, then updates the outputs before the view.
        /// For example, a raw 12 with Factor 2.5 becomes 30, which falls in range 1 under the
        /// defaults. If the conversion throws, the error is traced and the last value, outputs and
        /// view all stay as they were.
        /// </summary>
        private void ValueReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                this._LastReceivedValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) * this._Property_Factor;
                UpdateOutputs(_LastReceivedValue);
                SendDataToViewModel(this._LastReceivedValue);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }
        /// <summary>
        /// Wraps the value in a GaugeTCDP addressed by this component's ID and sends it to the
        /// view.
        /// </summary>
        private void SendDataToViewModel(double Value)
        {
            GaugeTCDP TCDP = new GaugeTCDP(this.ID);
            TCDP.Value = Value;
            this.SendDataToView(TCDP);
        }

        /// <summary>
        /// This and the lifecycle overrides below only forward to the base class; the gauge adds no
        /// steps at load, initialisation or power changes.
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
        /// Builds a snapshot with the visibility and the last scaled value; before any input
        /// arrives the value is 0.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            GaugeTCDP value = new GaugeTCDP(this.ID);
            this.SetVisibility(value);
            value.Value = this._LastReceivedValue;
            return value;
        }

        #region Trigger
        /// <summary>
        /// Lets the base class handle its own settings first, and matches names here only when it
        /// returns false; an unknown name leaves the result false. Factor accepts any numeric type
        /// through the converter, whereas the scale and range names go to Trigger methods that need
        /// Value to be a boxed double.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, Object Value, ref string errorMessage)
        {
            bool bResult = base.TriggerValue(sInternalPropertyName,  Value,  ref errorMessage);
            if (bResult == false) // If we did not already set it
            {
                switch(sInternalPropertyName)
                {
                    case "Factor":                            
                        this._Property_Factor = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(Value));
                        bResult = true;
                        break;
                    case "MinValueScale":
                        bResult = TriggerMinValueScale(Value);
                        break;
                    case "MaxValueScale":
                        bResult = TriggerMaxValueScale(Value);
                        break;
                    case "Range1StartValue":
                        bResult = TriggerRange1StartValue(Value);
                        break;
                    case "Range1EndValue":
                        bResult = TriggerRange1EndValue(Value);
                        break;
                    case "Range2StartValue":
                        bResult = TriggerRange2StartValue(Value);
                        break;
                    case "Range2EndValue":
                        bResult = TriggerRange2EndValue(Value);
                        break;
                    case "Range3StartValue":
                        bResult = TriggerRange3StartValue(Value);
                        break;
                    case "Range3EndValue":
                        bResult = TriggerRange3EndValue(Value);
                        break;
                    case "Range4StartValue":
                        bResult = TriggerRange4StartValue(Value);
                        break;
                    case "Range4EndValue":
                        bResult = TriggerRange4EndValue(Value);
                        break;
                    case "Range5StartValue":
                        bResult = TriggerRange5StartValue(Value);
                        break;
                    case "Range5EndValue":
                        bResult = TriggerRange5EndValue(Value);
                        break;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Returns true whenever Value unboxes as a double, because the scale setters never reject
        /// a value; a boxed int or any other type throws InvalidCastException, which is traced and
        /// gives false.
        /// </summary>
        public bool TriggerMinValueScale(object Value)
        {
            bool bResult = false;
            try
            {
                this.MinValueScale = (double)Value;
                bResult = true;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }

        public bool TriggerMaxValueScale(object Value)
        {
            bool bResult = false;
            try
            {
                this.MaxValueScale = (double)Value;
                bResult = true;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        /// <summary>
        /// Reads the bound back after setting it, so the result is false when the setter dropped a
        /// value outside the scale; a true result can come with neighbouring bounds moved by the
        /// cascade.
        /// </summary>
        public bool TriggerRange1StartValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range1StartValue = (double)Value;
                bResult = bResult = Range1StartValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        public bool TriggerRange1EndValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range1EndValue = (double)Value;
                bResult = Range1EndValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        public bool TriggerRange2StartValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range2StartValue = (double)Value;
                bResult = Range2StartValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        /// <summary>
        /// Same read-back check as the other range triggers; the (double) cast needs a boxed
        /// double, and any other type is traced and reported as false.
        /// </summary>
        public bool TriggerRange2EndValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range2EndValue = (double)Value;
                bResult = Range2EndValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        public bool TriggerRange3StartValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range3StartValue = (double)Value;
                bResult = Range3StartValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        public bool TriggerRange3EndValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range3EndValue = (double)Value;
                bResult = Range3EndValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        /// <summary>
        /// A value below Range3EndValue succeeds here but also lowers that bound and, through it,
        /// possibly earlier ones.
        /// </summary>
        public bool TriggerRange4StartValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range4StartValue = (double)Value;
                bResult = bResult = Range4StartValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        public bool TriggerRange4EndValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range4EndValue = (double)Value;
                bResult = Range4EndValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        public bool TriggerRange5StartValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range5StartValue = (double)Value;
                bResult = bResult = Range5StartValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        
        /// <summary>
        /// Last range trigger; a value above MaxValueScale is dropped by the setter and reported as
        /// false.
        /// </summary>
        public bool TriggerRange5EndValue(object Value)
        {
            bool bResult = false;
            try
            {
                this.Range5EndValue = (double)Value;
                bResult = Range5EndValue == (double)Value;
            }
            catch (Exception exc)
             {
                SimpleTrace.Error(exc.ToString());
            }
            return bResult;
        }
        #endregion
    }
}
