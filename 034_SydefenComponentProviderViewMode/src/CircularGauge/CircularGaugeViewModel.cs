/*
 * Holds the settings and live state of a circular gauge: a scale minimum and maximum, five
 * coloured value ranges, a needle colour and value, a unit text, and a style index that picks the
 * start and end angles and one of four visibility flags. Most settings live in the base class's
 * named property store. InitStaticProperties registers them with defaults, and they are read and
 * written through GetValue and SetValue, while the angles, layout mode and style flags are plain
 * fields. Changes come in three ways: through the property setters; through TriggerValue, which
 * routes a property name to a Trigger method that casts the boxed value and reports success; or
 * through DataReceivedFromComponentModel, which takes the needle value from gauge data packets.
 * The range bound setters reject values outside the scale and shift neighbouring bounds, so one
 * assignment can run a chain of other setters.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Property;
using Sydefen.Definitions.TextFormat;


namespace Sydefen.ComponentProvider.ViewModelVisible.CircularGauge
{


    public class CircularGaugeViewModel : SydefenVisibleComponentViewModel
    {
        public CircularGaugeViewModel() : base() { }


        /// <summary>
        /// The field is static, so every gauge instance reads and replaces the same dictionary
        /// through this instance property, and only the instance that assigned it raises the change
        /// notification.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary;
        public Dictionary<string, string> LanguageDictionary
        {
            get { return _LanguageDictionary; }
            set
            {
                _LanguageDictionary = value;
                OnPropertyChanged(nameof(LanguageDictionary));
            }
        }

        /// <summary>
        /// Registers each stored property with its type, flags and default, then applies style 0
        /// and the text and border defaults. The default ranges are 10–50, 50–75 and 75–100, with
        /// ranges 4 and 5 both at 100–100, so those two have zero width until they are moved.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty(nameof(MinValueScale), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 0.0);
            AddProperty(nameof(MaxValueScale), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 100.0);
            AddProperty(nameof(Range1Color), typeof(GraphicInfo), SydefenPropertyFlags.PF_PROPERTY, SydefenBrushes.Green);
            AddProperty(nameof(Range1StartValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 10.0);
            AddProperty(nameof(Range1EndValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 50.0);
            AddProperty(nameof(Range2Color), typeof(GraphicInfo), SydefenPropertyFlags.PF_PROPERTY, SydefenBrushes.Yellow);
            AddProperty(nameof(Range2StartValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 50.0);
            AddProperty(nameof(Range2EndValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 75.0);
            AddProperty(nameof(Range3Color), typeof(GraphicInfo), SydefenPropertyFlags.PF_PROPERTY, SydefenBrushes.Red);
            AddProperty(nameof(Range3StartValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 75.0);
            AddProperty(nameof(Range3EndValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 100.0);
            AddProperty(nameof(Range4Color), typeof(GraphicInfo), SydefenPropertyFlags.PF_PROPERTY, SydefenBrushes.Blue);
            AddProperty(nameof(Range4StartValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 100.0);
            AddProperty(nameof(Range4EndValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 100.0);
            AddProperty(nameof(Range5Color), typeof(GraphicInfo), SydefenPropertyFlags.PF_PROPERTY, SydefenBrushes.Black);
            AddProperty(nameof(Range5StartValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 100.0);
            AddProperty(nameof(Range5EndValue), typeof(double), SydefenPropertyFlags.PF_IMPORTANT_PROPERTY, 100.0);
            AddProperty(nameof(NeedleColor), typeof(GraphicInfo), SydefenPropertyFlags.PF_PROPERTY, SydefenBrushes.Black);
            AddProperty(nameof(NeedleValue), typeof(double), SydefenPropertyFlags.PF_PROPERTY, 0.0);
            AddProperty(nameof(CircularGaugeStyleIndex), typeof(Int32), SydefenPropertyFlags.PF_PROPERTY, 0);
            AddProperty(nameof(Unit), typeof(string), SydefenPropertyFlags.PF_PROPERTY, "");

            // The stored index was just registered as 0, so this gives StartAngle 125, EndAngle
            // 415 and StyleVisibility0 true, which match the fields' initial values.
            SetCircularGaugeStyleIndex(0);

            Initialize();
        }


        /// <summary>
        /// The angles and style flags are fields outside the property store, so they are rebuilt
        /// here from the stored CircularGaugeStyleIndex. Without this call, a gauge whose stored
        /// index is 2 would keep whatever angles were last applied, such as the style 0 angles set
        /// during registration.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            SetCircularGaugeStyleIndex(CircularGaugeStyleIndex);
        }

        /// <summary>
        /// Centres the text and writes CornerRadius and BorderBrush by name; neither name is among
        /// the AddProperty calls of this class.
        /// </summary>
        private void Initialize()
        {
            TextFormat.FontAlignment = System.Windows.TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
        }


        public double MinValueScale
        {
            get
            {
                return (double)GetValue(nameof(MinValueScale));
            }
            set
            {
                // Raising the minimum above Range1StartValue pushes that start up first, and the
                // start's own bound check still sees the old minimum. With the defaults, setting
                // 20 moves range 1 to 20–50 and then stores 20. If the new minimum is above
                // MaxValueScale, the start setter ignores it and only the minimum changes.
                // Lowering the minimum moves no range.
                if (value > Range1StartValue) // Limit setting within bounds
                {
                    Range1StartValue = value;
                }
                SetValue(nameof(MinValueScale), value);
                OnPropertyChanged(nameof(MinValueScale));
            }
        }

        public double MaxValueScale
        {
            get
            {
                return (double)GetValue(nameof(MaxValueScale));
            }
            set
            {
                // Lowering the maximum pulls Range5EndValue down, and that setter pulls the lower
                // bounds after it. With the defaults, setting 60 brings ranges 4 and 5 to 60–60,
                // then Range3End 60, Range3Start 60 and Range2End 60, leaving 50–60 and 60–60.
                if (value < Range5EndValue) // Limit setting within bounds
                {
                    // Range5EndValue's setter compares against the old maximum, so this passes
                    // unless the value is below MinValueScale. In that case the setter returns
                    // without change and only the maximum is stored.
                    Range5EndValue = value;
                }
                SetValue(nameof(MaxValueScale), value);
                OnPropertyChanged(nameof(MaxValueScale));
            }
        }

        /// <summary>
        /// Each colour property stores the GraphicInfo as given and notifies; unlike the bounds,
        /// colours carry no checks.
        /// </summary>
        public GraphicInfo Range1Color
        {
            get
            {
                return (GraphicInfo)GetValue(nameof(Range1Color));
            }
            set
            {
                SetValue(nameof(Range1Color), value);
                OnPropertyChanged(nameof(Range1Color));
            }
        }

        public GraphicInfo Range2Color
        {
            get
            {
                return (GraphicInfo)GetValue(nameof(Range2Color));

            }
            set
            {

                SetValue(nameof(Range2Color), value);
                OnPropertyChanged(nameof(Range2Color));
            }
        }
        public GraphicInfo Range3Color
        {
            get
            {
                return (GraphicInfo)GetValue(nameof(Range3Color));
            }
            set
            {
                SetValue(nameof(Range3Color), value);
                OnPropertyChanged(nameof(Range3Color));
            }
        }
        public GraphicInfo Range4Color
        {
            get
            {
                return (GraphicInfo)GetValue(nameof(Range4Color));
            }
            set
            {

                SetValue(nameof(Range4Color), value);
                OnPropertyChanged(nameof(Range4Color));
            }
        }
        public GraphicInfo Range5Color
        {
            get
            {
                return (GraphicInfo)GetValue(nameof(Range5Color));
            }
            set
            {

                SetValue(nameof(Range5Color), value);
                OnPropertyChanged(nameof(Range5Color));
            }
        }
        /// <summary>
        /// Every range bound follows one pattern. A value outside MinValueScale–MaxValueScale is
        /// ignored with no notification. A move that would cross a neighbouring bound drags that
        /// bound along, and its setter may drag the next one before this value is stored.
        /// Range1StartValue has no earlier neighbour, so it can only push its own end upward.
        /// </summary>
        public double Range1StartValue
        {
            get
            {
                return (double)GetValue(nameof(Range1StartValue));
            }
            set
            {
                // Both limits are inclusive, so a bound exactly equal to the minimum or maximum is
                // accepted.
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                // With the defaults, setting 60 calls Range1EndValue with 60, which raises
                // Range2StartValue from 50 to 60. That leaves range 1 at 60–60 and range 2 at
                // 60–75.
                if (value > Range1EndValue) // Limit setting within bounds
                {
                    Range1EndValue = value;
                }
                SetValue(nameof(Range1StartValue), value);
                OnPropertyChanged(nameof(Range1StartValue));

            }
        }
        /// <summary>
        /// Range 1's end sits between its own start and range 2's start, and it is clamped from
        /// both sides.
        /// </summary>
        public double Range1EndValue
        {
            get
            {
                return (double)GetValue(nameof(Range1EndValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                // An end set below its start drags the start down to the same value, so range 1
                // collapses to a single point instead of inverting.
                if (value < Range1StartValue) // Limit setting within bounds
                {
                    Range1StartValue = value;
                }
                // Raising the end past Range2StartValue pushes range 2's start up, and that setter
                // may in turn push Range2EndValue.
                if (value > Range2StartValue)
                {
                    Range2StartValue = value;
                }
                SetValue(nameof(Range1EndValue), value);
                OnPropertyChanged(nameof(Range1EndValue));
            }
        }
        /// <summary>
        /// A start is compared first with the previous range's end and then with its own end.
        /// </summary>
        public double Range2StartValue
        {
            get
            {
                return (double)GetValue(nameof(Range2StartValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                // With the defaults, setting 40 pulls Range1EndValue from 50 to 40 and leaves
                // Range2EndValue at 75, giving ranges 10–40 and 40–75.
                if (value < Range1EndValue) // Limit setting within bounds
                {
                    Range1EndValue = value;
                }
                if (value > Range2EndValue)
                {
                    Range2EndValue = value;
                }
                SetValue(nameof(Range2StartValue), value);
                OnPropertyChanged(nameof(Range2StartValue));
            }
        }
        /// <summary>
        /// Range 2's end is bounded below by its start and above by range 3's start.
        /// </summary>
        public double Range2EndValue
        {
            get
            {
                return (double)GetValue(nameof(Range2EndValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                // Lowering the end below the start can run two levels back. With the defaults,
                // setting 30 pulls Range2StartValue to 30, which pulls Range1EndValue to 30,
                // leaving ranges 10–30 and 30–30.
                if (value < Range2StartValue) // Limit setting within bounds
                {
                    Range2StartValue = value;
                }
                if (value > Range3StartValue)
                {
                    Range3StartValue = value;
                }
                SetValue(nameof(Range2EndValue), value);
                OnPropertyChanged(nameof(Range2EndValue));
            }
        }
        /// <summary>
        /// Range 3's start uses the same two checks against Range2EndValue and Range3EndValue.
        /// </summary>
        public double Range3StartValue
        {
            get
            {
                return (double)GetValue(nameof(Range3StartValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                // Moving range 3's start below range 2's end drags that end, and possibly range
                // 2's start, down with it.
                if (value < Range2EndValue) // Limit setting within bounds
                {
                    Range2EndValue = value;
                }
                if (value > Range3EndValue)
                {
                    Range3EndValue = value;
                }
                SetValue(nameof(Range3StartValue), value);
                OnPropertyChanged(nameof(Range3StartValue));
            }
        }
        /// <summary>
        /// Range 3's end uses the same two checks against its own start and Range4StartValue.
        /// </summary>
        public double Range3EndValue
        {
            get
            {
                return (double)GetValue(nameof(Range3EndValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                if (value < Range3StartValue) // Limit setting within bounds
                {
                    Range3StartValue = value;
                }
                // With the defaults, Range3EndValue and Range4StartValue are both 100, the
                // maximum, so this push only happens after range 4 has been moved below the
                // maximum.
                if (value > Range4StartValue)
                {
                    Range4StartValue = value;
                }
                SetValue(nameof(Range3EndValue), value);
                OnPropertyChanged(nameof(Range3EndValue));
            }
        }
        /// <summary>
        /// Range 4's start mirrors the range 2 and range 3 starts, against Range3EndValue and
        /// Range4EndValue.
        /// </summary>
        public double Range4StartValue
        {
            get
            {
                return (double)GetValue(nameof(Range4StartValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                if (value < Range3EndValue) // Limit setting within bounds
                {
                    Range3EndValue = value;
                }
                // Range 4 starts at zero width (100–100), so any raise past its end moves the end
                // with it.
                if (value > Range4EndValue)
                {
                    Range4EndValue = value;
                }
                SetValue(nameof(Range4StartValue), value);
                OnPropertyChanged(nameof(Range4StartValue));
            }
        }
        /// <summary>
        /// Range 4's end sits between its own start and Range5StartValue.
        /// </summary>
        public double Range4EndValue
        {
            get
            {
                return (double)GetValue(nameof(Range4EndValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                if (value < Range4StartValue) // Limit setting within bounds
                {
                    Range4StartValue = value;
                }
                // Pushing range 5's start up can in turn push Range5EndValue, the last bound.
                if (value > Range5StartValue)
                {
                    Range5StartValue = value;
                }
                SetValue(nameof(Range4EndValue), value);
                OnPropertyChanged(nameof(Range4EndValue));
            }
        }
        /// <summary>
        /// Range 5's start uses the same two checks against Range4EndValue and Range5EndValue.
        /// </summary>
        public double Range5StartValue
        {
            get
            {
                return (double)GetValue(nameof(Range5StartValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                if (value < Range4EndValue) // Limit setting within bounds
                {
                    Range4EndValue = value;
                }
                if (value > Range5EndValue)
                {
                    Range5EndValue = value;
                }
                SetValue(nameof(Range5StartValue), value);
                OnPropertyChanged(nameof(Range5StartValue));
            }
        }
        /// <summary>
        /// This is the last bound, with no later neighbour to push. MaxValueScale relies on this
        /// setter, pulling starts down, to shift the whole chain when the maximum drops.
        /// </summary>
        public double Range5EndValue
        {
            get
            {
                return (double)GetValue(nameof(Range5EndValue));
            }
            set
            {
                if (value < MinValueScale || value > MaxValueScale) // Ensure within bounds
                {
                    return;
                }

                if (value < Range5StartValue) // Limit setting within bounds
                {
                    Range5StartValue = value;
                }
                SetValue(nameof(Range5EndValue), value);
                OnPropertyChanged(nameof(Range5EndValue));
            }
        }
        /// <summary>
        /// The setter only stores the index. It raises no change notification and does not touch
        /// the angles or style flags, so SetCircularGaugeStyleIndex must follow it, as
        /// TriggerCircularGaugeStyleIndex and AfterLoad do.
        /// </summary>
        public Int32 CircularGaugeStyleIndex
        {
            get
            {
                return (Int32)GetValue(nameof(CircularGaugeStyleIndex));
            }
            set
            {
                SetValue(nameof(CircularGaugeStyleIndex), value);
            }
        }

        /// <summary>
        /// Kept in a field, not registered through AddProperty, so GetValue, SetValue and
        /// TriggerValue do not reach it.
        /// </summary>
        private string _LayoutMode = "BottomToTop";
        public string LayoutMode
        {
            get
            {
                return _LayoutMode;
            }
            set
            {
                _LayoutMode = value;
                OnPropertyChanged(nameof(LayoutMode));
            }
        }
        
        public GraphicInfo NeedleColor
        {
            get
            {
                return (GraphicInfo)GetValue(nameof(NeedleColor));
            }
            set
            {

                SetValue(nameof(NeedleColor), value);
                OnPropertyChanged(nameof(NeedleColor));
            }
        }

        /// <summary>
        /// The needle value is stored as given and not compared with the scale; on a 0–100 scale a
        /// value of 150 is kept as 150.
        /// </summary>
        public double NeedleValue
        {
            get
            {
                return (double)GetValue(nameof(NeedleValue));
            }
            set
            {

                SetValue(nameof(NeedleValue), value);
                OnPropertyChanged(nameof(NeedleValue));
            }
        }

        public string Unit
        {
            get
            {
                return (string)GetValue(nameof(Unit));
            }
            set
            {
                SetValue(nameof(Unit), value);
                OnPropertyChanged(nameof(Unit));
            }
        }
        #region trigger
        /// <summary>
        /// The base class gets the first chance at every name, and this switch runs only when the
        /// base returns false. Names not listed, such as LayoutMode or StartAngle, keep the base
        /// result. ErrorMessage is passed only to the base; the handlers here report failure
        /// through their return value and the trace.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (!bret)
            {
                switch (sInternalPropertyName)
                {
                    case nameof(MinValueScale):
                        bret = TriggerMinValueScale(Value);
                        break;
                    case nameof(MaxValueScale):
                        bret = TriggerMaxValueScale(Value);
                        break;
                    case nameof(Range1Color):
                        bret = TriggerRange1Color(Value);
                        break;
                    case nameof(Range1StartValue):
                        bret = TriggerRange1StartValue(Value);
                        break;
                    case nameof(Range1EndValue):
                        bret = TriggerRange1EndValue(Value);
                        break;
                    case nameof(Range4Color):
                        bret = TriggerRange4Color(Value);
                        break;
                    case nameof(Range4StartValue):
                        bret = TriggerRange4StartValue(Value);
                        break;
                    case nameof(Range4EndValue):
                        bret = TriggerRange4EndValue(Value);
                        break;
                    case nameof(Range2Color):
                        bret = TriggerRange2Color(Value);
                        break;
                    case nameof(Range2StartValue):
                        bret = TriggerRange2StartValue(Value);
                        break;
                    case nameof(Range2EndValue):
                        bret = TriggerRange2EndValue(Value);
                        break;
                    case nameof(Range5Color):
                        bret = TriggerRange5Color(Value);
                        break;
                    case nameof(Range5StartValue):
                        bret = TriggerRange5StartValue(Value);
                        break;
                    case nameof(Range5EndValue):
                        bret = TriggerRange5EndValue(Value);
                        break;
                    case nameof(Range3Color):
                        bret = TriggerRange3Color(Value);
                        break;
                    case nameof(Range3StartValue):
                        bret = TriggerRange3StartValue(Value);
                        break;
                    case nameof(Range3EndValue):
                        bret = TriggerRange3EndValue(Value);
                        break;
                    case nameof(NeedleColor):
                        bret = TriggerNeedleColor(Value);
                        break;

                    case nameof(NeedleValue):
                        bret = TriggerNeedleValue(Value);
                        break;
                    case nameof(CircularGaugeStyleIndex):
                        bret = TriggerCircularGaugeStyleIndex(Value);
                        break;
                    case nameof(Unit):
                        bret = TriggerUnit(Value);
                        break;
                }
            }

            return bret;
        }

        /// <summary>
        /// A cast of null to string succeeds, so null is accepted as the unit and reported as true.
        /// A non-string value throws InvalidCastException, which is traced and gives false.
        /// </summary>
        public bool TriggerUnit(object Value)
        {
            bool bret = false;

            try
            {
                Unit = (string)Value;
                bret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// The cast is an unboxing conversion and needs a boxed double. A boxed int or a null
        /// throws, is traced and gives false. The MinValueScale setter never rejects, so any
        /// successful cast reports true.
        /// </summary>
        public bool TriggerMinValueScale(object Value)
        {
            bool bret = true;

            try
            {
                MinValueScale = (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// As with the minimum, success depends only on the unboxing cast, since the MaxValueScale
        /// setter stores any double.
        /// </summary>
        public bool TriggerMaxValueScale(object Value)
        {
            bool bret = true;

            try
            {
                MaxValueScale = (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// The colour triggers return true once the cast and assignment complete, and false after
        /// tracing any exception.
        /// </summary>
        public bool TriggerRange1Color(object Value)
        {
            bool bret = true;

            try
            {
                Range1Color = (GraphicInfo)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// The bound is read back after assignment because the setter silently ignores a value
        /// outside the scale. On a 0–100 scale, 120 leaves the start at 10 and returns false.
        /// </summary>
        public bool TriggerRange1StartValue(object Value)
        {
            bool bret = false;

            try
            {
                Range1StartValue = (double)Value;
                bret = Range1StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }
         
        /// <summary>
        /// This uses the same read-back check, so an out-of-scale end reports false even though no
        /// exception occurred.
        /// </summary>
        public bool TriggerRange1EndValue(object Value)
        {
            bool bret = false;

            try
            {              
                Range1EndValue = (double)Value;
                bret = Range1EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// Range 4's colour is handled like the other colours.
        /// </summary>
        public bool TriggerRange4Color(object Value)
        {
            bool bret = true;

            try
            {
                Range4Color = (GraphicInfo)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// The initial true is replaced by the read-back comparison, so the result matches the
        /// other start triggers.
        /// </summary>
        public bool TriggerRange4StartValue(object Value)
        {
            bool bret = true;

            try
            {
                Range4StartValue = (double)Value;
                bret = Range4StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                bret = false;
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// There is no read-back here, so this returns true whenever the cast succeeds, including
        /// when the setter ignored a value outside the scale.
        /// </summary>
        public bool TriggerRange4EndValue(object Value)
        {
            bool bret = true;

            try
            {
                Range4EndValue = (double)Value;
            }
            catch (Exception ex)
            {
                bret = false;
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// Range 2's colour is handled like the other colours.
        /// </summary>
        public bool TriggerRange2Color(object Value)
        {
            bool bret = true;

            try
            {
                Range2Color = (GraphicInfo)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// The read-back check catches a value the setter ignored. It also tolerates the cascade,
        /// because neighbouring bounds may move while this bound still equals the requested value.
        /// </summary>
        public bool TriggerRange2StartValue(object Value)
        {
            bool bret = false;

            try
            {
                Range2StartValue = (double)Value;
                bret = Range2StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// Same read-back check as the other end triggers.
        /// </summary>
        public bool TriggerRange2EndValue(object Value)
        {
            bool bret = false;

            try
            {
                Range2EndValue = (double)Value;
                bret = Range2EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// Range 5's colour is handled like the other colours.
        /// </summary>
        public bool TriggerRange5Color(object Value)
        {
            bool bret = true;

            try
            {
                Range5Color = (GraphicInfo)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// Same read-back check as the other start triggers.
        /// </summary>
        public bool TriggerRange5StartValue(object Value)
        {
            bool bret = false;

            try
            {
                Range5StartValue = (double)Value;
                bret = Range5StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// Same read-back check; this is the end that MaxValueScale also moves.
        /// </summary>
        public bool TriggerRange5EndValue(object Value)
        {
            bool bret = false;

            try
            { 
                Range5EndValue = (double)Value;
                bret = Range5EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// Range 3's colour is handled like the other colours.
        /// </summary>
        public bool TriggerRange3Color(object Value)
        {
            bool bret = true;

            try
            {
                Range3Color = (GraphicInfo)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// Same read-back check as the other start triggers.
        /// </summary>
        public bool TriggerRange3StartValue(object Value)
        {
            bool bret = false;

            try
            {
                Range3StartValue = (double)Value;
                bret = Range3StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// Same read-back check as the other end triggers.
        /// </summary>
        public bool TriggerRange3EndValue(object Value)
        {
            bool bret = false;

            try
            {               
                Range3EndValue = (double)Value;
                bret = Range3EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bret;
        }

        /// <summary>
        /// After the property setter stores the cast value and notifies, the boxed Value is written
        /// again under the same name with no further notification.
        /// </summary>
        public bool TriggerNeedleColor(object Value)
        {
            bool bret = true;

            try
            {
                NeedleColor = (GraphicInfo)Value;
                SetValue(nameof(NeedleColor), Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// As with the needle colour, the value is written through the property and then again as
        /// the boxed object, with no range check either time.
        /// </summary>
        public bool TriggerNeedleValue(object Value)
        {
            bool bret = true;

            try
            {
                NeedleValue = (double)Value;
                SetValue(nameof(NeedleValue), Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// The stored index is applied straight away. Any int outside 0–3 is stored as given but
        /// shown with the style 0 angles and flag.
        /// </summary>
        public bool TriggerCircularGaugeStyleIndex(object Value)
        {
            bool bret = true;

            try
            {
                CircularGaugeStyleIndex = (int)Value;
                SetCircularGaugeStyleIndex(CircularGaugeStyleIndex);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bret = false;
            }

            return bret;
        }

        #endregion
        #region stylevisibilities
        /// <summary>
        /// The angle fields hold whole numbers that only SetCircularGaugeStyleIndex changes inside
        /// this class; the initial 125 and 415 match style 0.
        /// </summary>
        private int _StartAngle = 125;
        public int StartAngle
        {
            get
            {
                return _StartAngle;
            }
            set
            {
                _StartAngle = value;
                OnPropertyChanged(nameof(StartAngle));
            }
        }

        private int _EndAngle = 415;
        public int EndAngle
        {
            get
            {
                return _EndAngle;
            }
            set
            {
                _EndAngle = value;
                OnPropertyChanged(nameof(EndAngle));
            }
        }

        #region Gauge styles Visibility

        /// <summary>
        /// Exactly one of the four flags is true after SetStyle runs with 0–3; before any style is
        /// applied, all four start false.
        /// </summary>
        private bool _StyleVisibility0 = false;
        public bool StyleVisibility0
        {
            get
            {
                return _StyleVisibility0;
            }
            set
            {
                _StyleVisibility0 = value;
                OnPropertyChanged(nameof(StyleVisibility0));
            }
        }
        private bool _StyleVisibility1 = false;
        public bool StyleVisibility1
        {
            get
            {
                return _StyleVisibility1;
            }
            set
            {
                _StyleVisibility1 = value;
                OnPropertyChanged(nameof(StyleVisibility1));
            }
        }

        private bool _StyleVisibility2 = false;
        public bool StyleVisibility2
        {
            get
            {
                return _StyleVisibility2;
            }
            set
            {
                _StyleVisibility2 = value;
                OnPropertyChanged(nameof(StyleVisibility2));
            }
        }
        private bool _StyleVisibility3 = false;
        public bool StyleVisibility3
        {
            get
            {
                return _StyleVisibility3;
            }
            set
            {
                _StyleVisibility3 = value;
                OnPropertyChanged(nameof(StyleVisibility3));
            }
        }

        #endregion

        /// <summary>
        /// The angle pairs give these sweeps: style 0 runs 125 to 415 (290), style 1 runs 135 to
        /// 405 (270), style 2 runs 180 to 270 (90), and style 3 runs 180 to 360 (180). The default
        /// branch repeats style 0, so index 7 gives 125–415 and StyleVisibility0 while
        /// CircularGaugeStyleIndex still reads 7.
        /// </summary>
        private void SetCircularGaugeStyleIndex(int index)
        {
            switch (index)
            {
                case 0:
                    StartAngle = 125;
                    EndAngle = 415;
                    SetStyle(0);
                    break;
                case 1:
                    StartAngle = 135;
                    EndAngle = 405;
                    SetStyle(1);
                    break;
                case 2:
                    StartAngle = 180;
                    EndAngle = 270;
                    SetStyle(2);
                    break;
                case 3:
                    StartAngle = 180;
                    EndAngle = 360;
                    SetStyle(3);
                    break;
                default:
                    StartAngle = 125;
                    EndAngle = 415;
                    SetStyle(0);
                    break;
            }
        }

        /// <summary>
        /// All four flags are cleared before one is set, so switching styles never leaves two true.
        /// Each assignment notifies separately, so observers can briefly see all four false. This
        /// is called only with 0–3 here.
        /// </summary>
        private void SetStyle(int index)
        {
            StyleVisibility0 = false;
            StyleVisibility1 = false;
            StyleVisibility2 = false;
            StyleVisibility3 = false;

            switch (index)
            {
                case 0:
                    StyleVisibility0 = true;
                    break;
                case 1:
                    StyleVisibility1 = true;
                    break;
                case 2:
                    StyleVisibility2 = true;
                    break;
                case 3:
                    StyleVisibility3 = true;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The base handles the packet first. Only a GaugeTCDP packet then updates visibility and
        /// the needle, and null or other packet types change nothing here. Exceptions from these
        /// two steps are traced and not rethrown.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            try
            {
                if (value != null && value is GaugeTCDP)
                {
                    SetVisibility(value.Visible);
                    // The packet value goes through the NeedleValue setter, which raises the
                    // change notification but does not clamp it to MinValueScale–MaxValueScale.
                    NeedleValue = ((value as GaugeTCDP).Value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

    }
}
