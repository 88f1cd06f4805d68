/*
 * Holds the settings of a linear gauge: a scale from minimum to maximum, five coloured ranges
 * inside that scale, a marker value and colour, a unit and a layout direction. Each value is
 * stored by name through the base SetValue and GetValue, after being registered with its default
 * in InitStaticProperties. Named changes arrive through TriggerValue, which casts the object and
 * assigns it through the typed setter, so the range rules still apply. Live marker values come
 * from component packets in DataReceivedFromComponentModel. The layout enum is mirrored into the
 * LayoutMode string whenever it is set and again after loading.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.LinearGauge;
using Sydefen.DataPackets;
using System.Windows;
using Sydefen.Definitions;
using Sydefen.ComponentModel;
using Sydefen.Utils;
using System.Windows.Controls;
using System.ComponentModel;



namespace Sydefen.ComponentProvider.ViewModelVisible.LinearGauge
{
    public class LinearGaugeViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// This field is static, so every gauge instance shares one dictionary. Setting it through
        /// any instance replaces it for all of them, but only that instance raises the
        /// LanguageDictionary notification.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary = null;
        public Dictionary<string, string> LanguageDictionary { get { return _LanguageDictionary; } set { _LanguageDictionary = value; OnPropertyChanged("LanguageDictionary"); } }
        #region Base - Eigenschaften

        /// <summary>
        /// Sicherstellung das alle Propertys intern initialisiert werden (Name ist vorgeschrieben)
        /// </summary>
        public override void InitStaticProperties()
        {
            // Aufruf vom Base damit Basiselemente zugewiesen werden
            base.InitStaticProperties();

            // alle Propertys/Elemente die beim Start benötigt werden implementieren (Reihenfolge entscheidend)
            //  -> this.AddProperty(sPropName, typeof(DatentypVonProperty), EGUEigenschaft.xxx, inititalValue);



            this.AddProperty("MinValueScale", typeof(double), 512, 0d);
            this.AddProperty("MaxValueScale", typeof(double), 512, 100d);
            // Each range is registered as a colour followed by its start and end. The defaults lay
            // ranges 1 to 3 end to end over 0 to 50, 50 to 75 and 75 to 100. Ranges 4 and 5 both
            // start and end at 100, so they cover no span.
            this.AddProperty("Range1Color", typeof(GraphicInfo), 0, SydefenBrushes.Green);

            this.AddProperty("Range1StartValue", typeof(double), 512, 0d);
            this.AddProperty("Range1EndValue", typeof(double), 512, 50d);
            this.AddProperty("Range2Color", typeof(GraphicInfo), 0, SydefenBrushes.Yellow);

            this.AddProperty("Range2StartValue", typeof(double), 512, 50d);
            this.AddProperty("Range2EndValue", typeof(double), 512, 75d);
            this.AddProperty("Range3Color", typeof(GraphicInfo), 0, SydefenBrushes.Red);

            this.AddProperty("Range3StartValue", typeof(double), 512, 75d);
            this.AddProperty("Range3EndValue", typeof(double), 512, 100d);
            this.AddProperty("Range4Color", typeof(GraphicInfo), 0, SydefenBrushes.Blue);

            this.AddProperty("Range4StartValue", typeof(double), 512, 100d);
            this.AddProperty("Range4EndValue", typeof(double), 512, 100d);
            this.AddProperty("Range5Color", typeof(GraphicInfo), 0, SydefenBrushes.Black);
            this.AddProperty("Range5StartValue", typeof(double), 512, 100d);

            this.AddProperty("Range5EndValue", typeof(double), 512, 100d);
            this.AddProperty("MarkerColor", typeof(GraphicInfo), 0, SydefenBrushes.Black);
            // The marker starts at 0, the default scale minimum, and is later driven by component
            // packets.
            this.AddProperty("MarkerValue", typeof(double), 0, 0d);
            // BottomToTop matches the initial LayoutMode string, so the enum and the string agree
            // even before AfterLoad runs.
            this.AddProperty("LinearGaugeLayoutMode", typeof(LinearGaugeLayoutModeEnum), 0, LinearGaugeLayoutModeEnum.BottomToTop);

            this.AddProperty("Unit", typeof(string), 0, "");

            // Initialize runs after the base registration and the additions above. CornerRadius
            // and BorderBrush are not added in this class, so writing them relies on the base
            // having registered those names.
            Initialize();
        }
        #region Initialize/AfterLoad
        /// <summary>
        /// Replaces base appearance defaults for this gauge with centred text, a corner radius of
        /// 10 and a white border.
        /// </summary>
        private void Initialize()
        {
            this.TextFormat.FontAlignment = TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
        }


        /// <summary>
        /// ist der funcke für die Instanzierung im ComponentsBuilder.
        /// Alle Dinge die Vorbereiten für initialisierungen der Oberfläche müssen hier stattfinden.
        /// Aufgerufen nachdem Loadxml aufgerufen wurde
        /// </summary>
        public override void AfterLoad()
        {
            // Base loading runs first, so the loaded layout enum is in place before it is mirrored
            // below.
            base.AfterLoad();
            // LayoutMode is a plain field that is not stored by name. After loading it must
            // therefore be derived again from the loaded enum, or it would keep its BottomToTop
            // start value.
            SetLinearGaugeLayoutMode(this.LinearGaugeLayoutMode);
        }


        #endregion Initialize
        #region Low Level Gettr/Settr 

        /// <summary>
        /// Raising the minimum above Range1StartValue pushes the first range start up to the new
        /// minimum. This happens before the minimum itself is stored. Lowering the minimum moves no
        /// range. Example: with Range1StartValue 0, setting 10 moves the start to 10, while setting
        /// -10 leaves it at 0.
        /// </summary>
        public double MinValueScale
        {
            set
            {
                if (value > Range1StartValue)
                {
                    Range1StartValue = value;
                }
                SetValue("MinValueScale", value);
                OnPropertyChanged("MinValueScale");
            }
            get { return (double)GetValue("MinValueScale"); }
        }
        /// <summary>
        /// Lowering the maximum below Range5EndValue pulls that end down before the new maximum is
        /// stored. Raising the maximum moves no range.
        /// </summary>
        public double MaxValueScale
        {
            set
            {
                if (value < Range5EndValue)
                {
                    Range5EndValue = value;
                }
                SetValue("MaxValueScale", value);
                OnPropertyChanged("MaxValueScale");
            }
            get { return (double)GetValue("MaxValueScale"); }
        }
        /// <summary>
        /// A value outside MinValueScale to MaxValueScale is dropped without storing or notifying.
        /// The Trigger methods detect this by reading the property back. A start moved past
        /// Range1EndValue drags that end along with it.
        /// </summary>
        public double Range1StartValue
        {
            set
            {
                // With the default scale of 0 to 100, assigning 120 or -5 returns here and
                // Range1StartValue keeps its old value.
                if (value < MinValueScale || value > MaxValueScale)
                    return;
                if (value > Range1EndValue)
                {
                    Range1EndValue = value;
                }
                SetValue("Range1StartValue", value);
                OnPropertyChanged("Range1StartValue");
            }
            get { return (double)GetValue("Range1StartValue"); }
        }
        /// <summary>
        /// The boundaries form a chain from Range1StartValue up to Range5EndValue. Each setter
        /// pushes the neighbour below it, if that neighbour is greater, and the neighbour above it,
        /// if that neighbour is smaller, to the new value before storing it. For this end, the
        /// neighbours are Range1StartValue and Range2StartValue.
        /// </summary>
        public double Range1EndValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;
                if (value < Range1StartValue)
                {
                    Range1StartValue = value;
                }
                if (value > Range2StartValue)
                {
                    Range2StartValue = value;
                }
                SetValue("Range1EndValue", value);
                OnPropertyChanged("Range1EndValue");
            }
            get { return (double)GetValue("Range1EndValue"); }
        }
        /// <summary>
        /// The neighbours here are Range1EndValue below and Range2EndValue above. Adjacent ranges
        /// may share a boundary value, as the defaults 50 and 50 show.
        /// </summary>
        public double Range2StartValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;
                if (value < Range1EndValue)
                {
                    Range1EndValue = value;
                }
                if (value > Range2EndValue)
                {
                    Range2EndValue = value;
                }
                SetValue("Range2StartValue", value);
                OnPropertyChanged("Range2StartValue");
            }
            get { return (double)GetValue("Range2StartValue"); }
        }
        /// <summary>
        /// The neighbours are Range2StartValue below and Range3StartValue above.
        /// </summary>
        public double Range2EndValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;

                if (value < Range2StartValue)
                {
                    Range2StartValue = value;
                }
                if (value > Range3StartValue)
                {
                    Range3StartValue = value;
                }
                SetValue("Range2EndValue", value);
                OnPropertyChanged("Range2EndValue");
            }
            get { return (double)GetValue("Range2EndValue"); }
        }
        /// <summary>
        /// The neighbours are Range2EndValue below and Range3EndValue above.
        /// </summary>
        public double Range3StartValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;

                if (value < Range2EndValue)
                {
                    Range2EndValue = value;
                }
                if (value > Range3EndValue)
                {
                    Range3EndValue = value;
                }
                SetValue("Range3StartValue", value);
                OnPropertyChanged("Range3StartValue");
            }
            get { return (double)GetValue("Range3StartValue"); }
        }
        /// <summary>
        /// The neighbours are Range3StartValue below and Range4StartValue above.
        /// </summary>
        public double Range3EndValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;

                if (value < Range3StartValue)
                {
                    Range3StartValue = value;
                }
                if (value > Range4StartValue)
                {
                    Range4StartValue = value;
                }
                SetValue("Range3EndValue", value);
                OnPropertyChanged("Range3EndValue");
            }
            get { return (double)GetValue("Range3EndValue"); }
        }
        /// <summary>
        /// The neighbours are Range3EndValue below and Range4EndValue above.
        /// </summary>
        public double Range4StartValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;

                if (value < Range3EndValue)
                {
                    Range3EndValue = value;
                }
                if (value > Range4EndValue)
                {
                    Range4EndValue = value;
                }
                SetValue("Range4StartValue", value);
                OnPropertyChanged("Range4StartValue");
            }
            get { return (double)GetValue("Range4StartValue"); }
        }
        /// <summary>
        /// The neighbours are Range4StartValue below and Range5StartValue above.
        /// </summary>
        public double Range4EndValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;

                if (value < Range4StartValue)
                {
                    Range4StartValue = value;
                }
                if (value > Range5StartValue)
                {
                    Range5StartValue = value;
                }
                SetValue("Range4EndValue", value);
                OnPropertyChanged("Range4EndValue");
            }
            get { return (double)GetValue("Range4EndValue"); }
        }
        /// <summary>
        /// The neighbours are Range4EndValue below and Range5EndValue above.
        /// </summary>
        public double Range5StartValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;
                if (value < Range4EndValue)
                {
                    Range4EndValue = value;
                }
                if (value > Range5EndValue)
                {
                    Range5EndValue = value;
                }
                SetValue("Range5StartValue", value);
                OnPropertyChanged("Range5StartValue");
            }
            get { return (double)GetValue("Range5StartValue"); }
        }
        /// <summary>
        /// This is the last boundary, so only the start below it is pushed. Its upper limit is
        /// MaxValueScale itself, which the bounds check already enforces.
        /// </summary>
        public double Range5EndValue
        {
            set
            {
                if (value < MinValueScale || value > MaxValueScale)
                    return;
                if (value < Range5StartValue)
                {
                    Range5StartValue = value;
                }
                SetValue("Range5EndValue", value);
                OnPropertyChanged("Range5EndValue");
            }
            get { return (double)GetValue("Range5EndValue"); }
        }
        /// <summary>
        /// Colours follow no ordering rules. They are stored and announced exactly as given.
        /// </summary>
        public GraphicInfo Range1Color
        {
            set { SetValue("Range1Color", value); OnPropertyChanged("Range1Color"); }
            get { return (GraphicInfo)GetValue("Range1Color"); }
        }
        public GraphicInfo Range2Color
        {
            set { SetValue("Range2Color", value); OnPropertyChanged("Range2Color"); }
            get { return (GraphicInfo)GetValue("Range2Color"); }
        }
        public GraphicInfo Range3Color
        {
            set { SetValue("Range3Color", value); OnPropertyChanged("Range3Color"); }
            get { return (GraphicInfo)GetValue("Range3Color"); }
        }
        public GraphicInfo Range4Color
        {
            set { SetValue("Range4Color", value); OnPropertyChanged("Range4Color"); }
            get { return (GraphicInfo)GetValue("Range4Color"); }
        }
        public GraphicInfo Range5Color
        {
            set { SetValue("Range5Color", value); OnPropertyChanged("Range5Color"); }
            get { return (GraphicInfo)GetValue("Range5Color"); }
        }
        public GraphicInfo MarkerColor
        {
            set { SetValue("MarkerColor", value); OnPropertyChanged("MarkerColor"); }
            get { return (GraphicInfo)GetValue("MarkerColor"); }
        }
        /// <summary>
        /// The unit text is stored as given, with no check on its content.
        /// </summary>
        public string Unit
        {
            set { SetValue("Unit", value); OnPropertyChanged("Unit"); }
            get { return (string)GetValue("Unit"); }
        }
        #endregion Low Level Gettr/Settr


        #region Value
        /// <summary>
        /// The marker is not clamped to the scale or to any range. Any double is stored and
        /// announced.
        /// </summary>
        public double MarkerValue
        {
            set
            {
                SetValue("MarkerValue", value);
                OnPropertyChanged("MarkerValue");
            }
            get
            {
                // The stored value is written to the debug trace on every read, so each binding
                // refresh adds a trace line.
                object d = GetValue("MarkerValue");
                SimpleTrace.DebugError(d.ToString());
                return (double)GetValue("MarkerValue");
            }
        }

        #endregion
        #region LinearGauge
        /// <summary>
        /// This setter raises no notification for LinearGaugeLayoutMode itself. Views see the
        /// change through LayoutMode, which SetLinearGaugeLayoutMode assigns and announces.
        /// </summary>
        public LinearGaugeLayoutModeEnum LinearGaugeLayoutMode
        {
            set { SetValue("LinearGaugeLayoutMode", value); SetLinearGaugeLayoutMode(value); }
            get { return (LinearGaugeLayoutModeEnum)GetValue("LinearGaugeLayoutMode"); }
        }

        /// <summary>
        /// This text mirror of the layout enum lives only in this field, not in the named property
        /// set. It is rebuilt from the enum whenever the enum is set and in AfterLoad.
        /// </summary>
        private string _LayoutMode = "BottomToTop";
        public string LayoutMode
        {
            set { _LayoutMode = value; OnPropertyChanged("LayoutMode"); }
            get { return _LayoutMode; }
        }
        #endregion
        #endregion Base - Eigenschaften

        #region  Trigger
        /// <summary>
        /// The base gets the first chance at the property name. Only when the base reports false is
        /// the name matched against this gauge's own properties. An unknown name matches no case,
        /// so the false from the base is returned.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            var result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (result == false)
            {

                switch (sInternalPropertyName)
                {
                    case "MinValueScale":
                        result = TriggerMinValueScale(Value);
                        break;
                    case "MaxValueScale":
                        result = TriggerMaxValueScale(Value);
                        break;
                    case "Range1Color":
                        result = TriggerRange1Color(Value);
                        break;
                    case "Range1StartValue":
                        result = TriggerRange1StartValue(Value);
                        break;
                    case "Range1EndValue":
                        result = TriggerRange1EndValue(Value);
                        break;
                    case "Range2Color":
                        result = TriggerRange2Color(Value);
                        break;
                    case "Range2StartValue":
                        result = TriggerRange2StartValue(Value);
                        break;
                    case "Range2EndValue":
                        result = TriggerRange2EndValue(Value);
                        break;
                    case "Range3Color":
                        result = TriggerRange3Color(Value);
                        break;
                    case "Range3StartValue":
                        result = TriggerRange3StartValue(Value);
                        break;
                    case "Range3EndValue":
                        result = TriggerRange3EndValue(Value);
                        break;
                    case "Range4Color":
                        result = TriggerRange4Color(Value);
                        break;
                    case "Range4StartValue":
                        result = TriggerRange4StartValue(Value);
                        break;
                    case "Range4EndValue":
                        result = TriggerRange4EndValue(Value);
                        break;
                    case "Range5Color":
                        result = TriggerRange5Color(Value);
                        break;
                    case "Range5StartValue":
                        result = TriggerRange5StartValue(Value);
                        break;
                    case "Range5EndValue":
                        result = TriggerRange5EndValue(Value);
                        break;
                    case "MarkerColor":
                        result = TriggerMarkerColor(Value);
                        break;
                    case "MarkerValue":
                        result = TriggerMarkerValue(Value);
                        break;
                    case "LinearGaugeLayoutMode":
                        result = TriggerLinearGaugeLayoutMode(Value);
                        break;
                    case "Unit":
                        result = TriggerUnit(Value);
                        break;



                }
            }
            return result;
        }
        /// <summary>
        /// A Value that is not a string throws InvalidCastException, which is logged and reported
        /// as false. A null Value casts to a null string and is accepted.
        /// </summary>
        public bool TriggerUnit(object Value)
        {
            bool Retval = false;
            try
            {
                Unit = (string)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// Unboxing with (double) needs a boxed double exactly. A boxed int such as 5 throws
        /// InvalidCastException, and null throws NullReferenceException. Both are caught, logged
        /// and reported as false.
        /// </summary>
        public bool TriggerMinValueScale(object Value)
        {
            bool Retval = false;
            try
            {
                MinValueScale = (double)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// This returns true whenever the cast succeeds, including when the new maximum pulled
        /// Range5EndValue down with it.
        /// </summary>
        public bool TriggerMaxValueScale(object Value)
        {
            bool Retval = false;
            try
            {
                MaxValueScale = (double)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// A Value of another type throws InvalidCastException, which is logged and reported as
        /// false.
        /// </summary>
        public bool TriggerRange1Color(object Value)
        {
            bool Retval = false;
            try
            {
                Range1Color = (GraphicInfo)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// Success is judged by reading the property back, because the setter silently ignores
        /// values outside the scale. Example: with a scale of 0 to 100 and Value 120 boxed as a
        /// double, the setter returns early, Range1StartValue stays 0, and 0 == 120 gives false.
        /// </summary>
        public bool TriggerRange1StartValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range1StartValue = (double)Value;
                Retval = Range1StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// This uses the same read-back check, so the result is false when the requested end lies
        /// outside the scale.
        /// </summary>
        public bool TriggerRange1EndValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range1EndValue = (double)Value;
                Retval = Range1EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange2Color(object Value)
        {
            bool Retval = false;
            try
            {
                Range2Color = (GraphicInfo)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// This is the read-back check again: true only if Range2StartValue now equals the
        /// requested double.
        /// </summary>
        public bool TriggerRange2StartValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range2StartValue = (double)Value;
                Retval = Range2StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange2EndValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range2EndValue = (double)Value;
                Retval = Range2EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange3Color(object Value)
        {
            bool Retval = false;
            try
            {
                Range3Color = (GraphicInfo)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange3StartValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range3StartValue = (double)Value;
                Retval = Range3StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange3EndValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range3EndValue = (double)Value;
                Retval = Range3EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange4Color(object Value)
        {
            bool Retval = false;
            try
            {
                Range4Color = (GraphicInfo)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// The read-back check also catches a start that was rejected because it lies outside
        /// MinValueScale to MaxValueScale.
        /// </summary>
        public bool TriggerRange4StartValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range4StartValue = (double)Value;
                Retval = Range4StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange4EndValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range4EndValue = (double)Value;
                Retval = Range4EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange5Color(object Value)
        {
            bool Retval = false;
            try
            {
                Range5Color = (GraphicInfo)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange5StartValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range5StartValue = (double)Value;
                Retval = Range5StartValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerRange5EndValue(object Value)
        {
            bool Retval = false;
            try
            {
                Range5EndValue = (double)Value;
                Retval = Range5EndValue == (double)Value;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// There is no read-back here, because the marker setter stores any double. Only a failed
        /// cast gives false.
        /// </summary>
        public bool TriggerMarkerValue(object Value)
        {
            bool Retval = false;
            try
            {
                MarkerValue = (double)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        public bool TriggerMarkerColor(object Value)
        {
            bool Retval = false;
            try
            {
                MarkerColor = (GraphicInfo)Value;
                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        /// <summary>
        /// A cast that succeeds with a value matching no named direction still returns true.
        /// SetLinearGaugeLayoutMode then falls back to BottomToTop for LayoutMode.
        /// </summary>
        public bool TriggerLinearGaugeLayoutMode(object Value)
        {
            bool Retval = false;
            try
            {
                LinearGaugeLayoutMode = (LinearGaugeLayoutModeEnum)Value;
                SetLinearGaugeLayoutMode(LinearGaugeLayoutMode);

                Retval = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Retval;
        }
        #endregion
        #region utils

        /// <summary>
        /// Maps each direction to the string of the same spelling. That string is what LayoutMode
        /// carries to the view.
        /// </summary>
        private void SetLinearGaugeLayoutMode(LinearGaugeLayoutModeEnum index)
        {
            switch (index)
            {
                case LinearGaugeLayoutModeEnum.BottomToTop:
                    LayoutMode = "BottomToTop";
                    break;
                case LinearGaugeLayoutModeEnum.TopToBottom:
                    LayoutMode = "TopToBottom";
                    break;
                case LinearGaugeLayoutModeEnum.LeftToRight:
                    LayoutMode = "LeftToRight";
                    break;
                case LinearGaugeLayoutModeEnum.RightToLeft:
                    LayoutMode = "RightToLeft";
                    break;
                // Any other enum value gives BottomToTop, the same text that LayoutMode starts
                // with.
                default:
                    LayoutMode = "BottomToTop";
                    break;
            }
        }

        #endregion utils
        #region Empfangen der Daten von Component & Trigger-/Defaultwerte 
        /// <summary>
        /// Hier werden Daten von der Component (andere DLL/Projekt) empfangen. Erm.glicht die Kommunikation zwischen Modell und anderer DLL/Projekt.
        /// Methode wird in thread aufgerufen
        /// </summary>
        /// <param name="value"></param>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            // Base handling runs first. This override then reacts only to GaugeTCDP packets.
            base.DataReceivedFromComponentModel(value);
            try
            {
                // A null packet, or one of any other type, changes nothing in this gauge.
                if (value != null && (value is GaugeTCDP))
                {
                    // Visibility and marker come from the same packet. The marker goes through its
                    // setter, so MarkerValue change notification is raised.
                    SetVisibility(value.Visible);
                    MarkerValue = (((GaugeTCDP)value)).Value;
                }
            }

            catch (Exception e)
            {
                // Errors from the cast or the setters are logged and not rethrown, so the caller
                // continues with the next packet.
                SimpleTrace.Error(e.ToString());
            }

        }
        #endregion
        #region interface

        private void SendIntervalToComponent(IntervalType interval)
        {


        }
        #endregion interface
    }
}
