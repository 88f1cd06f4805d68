/*
 * Drives a pie chart view from two kinds of state: configuration values kept in the base class's
 * named property store through GetValue/SetValue, and plain fields that raise OnPropertyChanged
 * for the view. InitStaticProperties registers each stored value with a default and then copies
 * them into the bindable fields. AfterLoad repeats that copy and rebuilds the color palette from
 * the configured channels. TriggerValue routes a change of one stored value to a handler that
 * writes the store and, where there is one, its bindable mirror, reporting failure through a bool
 * and an error message. Incoming data packets replace the chart points in place.
 */
using DevExpress.Xpf.Charts;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.DataPackets.SimplePieChart;
using Sydefen.Definitions;
using Sydefen.Definitions.Colors;
using Sydefen.Definitions.SimplePieChart;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;


namespace Sydefen.ComponentProvider.ViewModelVisible.SimplePieChart
{
    /// <summary>
    /// Several settings exist twice: a name ending in Property reads and writes the store, and the
    /// same name without the suffix is a field with change notification. A change must reach both,
    /// which the Trigger handlers and InitProperties do by writing the store first and copying it
    /// across.
    /// </summary>
    public class SimplePieChartViewModel : SydefenVisibleComponentViewModel
    {
        #region Viemodel properties  
        /// <summary>
        /// Stored under the name "PieChartChannels" and read back with a cast. Assigning it does
        /// not refresh CustomPalette by itself; TriggerPieChartChannels and AfterLoad call
        /// SetColorPalette for that.
        /// </summary>
        public SimplePieChartChannelList PieChartChannels
        {
            get { return (SimplePieChartChannelList)GetValue("PieChartChannels"); }
            set { SetValue("PieChartChannels", (SimplePieChartChannelList)value); }
        }

        /// <summary>
        /// Created once and never replaced; DataReceivedFromComponentModel clears and refills this
        /// same instance, so anything holding a reference to it sees every new packet's points.
        /// </summary>
        ChannelStates _Points = new ChannelStates();
        public ChannelStates Points { get { return _Points; } }

        /// <summary>
        /// Filled by SetColorPalette with one color per channel, in the order
        /// PieChartChannels.Values enumerates them. The setter swaps the collection without raising
        /// OnPropertyChanged.
        /// </summary>
        ObservableCollection<Color> _CustomPalette = new ObservableCollection<Color>();
        public ObservableCollection<Color> CustomPalette { get { return _CustomPalette; } set { _CustomPalette = value; } }

        /// <summary>
        /// Unlike PieChartChannels, the setter both writes the store and raises OnPropertyChanged,
        /// so no separate bindable mirror is needed.
        /// </summary>
        public string Title { get { return (string)GetValue("Title"); } set { SetValue("Title", (string)value); OnPropertyChanged("Title"); } }
        #endregion

        #region Set by trigger properties 
        /// <summary>
        /// Starts at None and is changed only by SetAnimationMode, which maps the stored
        /// AnimationEnabled flag onto a chart animation mode.
        /// </summary>
        ChartAnimationMode _AnimationMode = ChartAnimationMode.None;
        public ChartAnimationMode AnimationMode
        {
            get
            {
                return _AnimationMode;
            }

            set
            {
                _AnimationMode = value;
                OnPropertyChanged("AnimationMode");
            }
        }

        /// <summary>
        /// Initial values of these mirrors hold only until InitProperties copies the stored values
        /// over them during InitStaticProperties.
        /// </summary>
        bool _SeriesLabelVisible = true;
        public bool SeriesLabelVisible
        {
            get { return _SeriesLabelVisible; }
            set { _SeriesLabelVisible = value; OnPropertyChanged("SeriesLabelVisible"); }
        }
        bool _LegendVisible = true;
        public bool LegendVisible
        {
            get { return _LegendVisible; }
            set { _LegendVisible = value; OnPropertyChanged("LegendVisible"); }
        }

        string _TitleBottom = string.Empty;
        public string TitleBottom
        {
            get { return _TitleBottom; }
            set { _TitleBottom = value; OnPropertyChanged("TitleBottom"); }
        }

        bool _ThemeingOnOff = true;
        public bool ThemeingOnOff
        {
            get { return _ThemeingOnOff; }
            set { _ThemeingOnOff = value; OnPropertyChanged("ThemeingOnOff"); }
        }

        /// <summary>
        /// The stored defaults registered in InitStaticProperties differ from this initial pattern,
        /// so after InitProperties this field holds "Prefix {A}: {V:0.000} Postfix" unless a stored
        /// value replaces it.
        /// </summary>
        string _LegendPointTextPattern = "{}{A}: {V:P0}";
        public string LegendPointTextPattern
        {
            get { return _LegendPointTextPattern; }
            set { _LegendPointTextPattern = value; OnPropertyChanged("LegendPointTextPattern"); }
        }
        
        string _SeriesLableTextPattern = "{}{A}: {V:P0}";
        public string SeriesLableTextPattern
        {
            get { return _SeriesLableTextPattern; }
            set { _SeriesLableTextPattern = value; OnPropertyChanged("SeriesLableTextPattern"); }
        }




        string _ToolTipTextPattern = "{}{A}: {V:P0}";
        public string ToolTipTextPattern
        {
            get { return _ToolTipTextPattern; }
            set { _ToolTipTextPattern = value; OnPropertyChanged("ToolTipTextPattern"); }
        }
        #endregion

        #region Propertygridproperties

        /// <summary>
        /// Store-backed counterpart of SeriesLabelVisible; writing it alone does not change the
        /// mirror until InitProperties or TriggerSeriesLabelVisibleProperty copies it across.
        /// </summary>
        public bool SeriesLabelVisibleProperty
        {
            get { return (bool)GetValue("SeriesLabelVisibleProperty"); }
            set { SetValue("SeriesLabelVisibleProperty", (bool)value); }
        }

        public bool LegendVisibleProperty
        {
            get { return (bool)GetValue("LegendVisibleProperty"); }
            set { SetValue("LegendVisibleProperty", (bool)value); }
        }

        /// <summary>
        /// Legt fest, ob die Animation verwendet wird, die das Eingezeichnen der einzelnen Datenpunkte zeigt.
        /// </summary>
        public bool AnimationEnabled
        {
            get { return (bool)GetValue("AnimationEnabled"); }
            set { SetValue("AnimationEnabled", (bool)value); }
        }

        /// <summary>
        /// Legt fest ob eine Animation ausgeführt wird, wenn ein Segment angeklickt wird.
        /// </summary>
        public bool ClickAnimationEnabled
        {
            get { return (bool)GetValue("ClickAnimationEnabled"); }
            set { SetValue("ClickAnimationEnabled", (bool)value); }
        }

        /// <summary>
        /// Mirror of ClickAnimationEnabled, set by SetClickAnimation and
        /// TriggerClickAnimationEnabled. Its setter raises no OnPropertyChanged, so a bound view is
        /// not notified when it changes.
        /// </summary>
        bool _ClickAnimation = true;
        public bool ClickAnimation
        {
            get { return _ClickAnimation; }
            set { _ClickAnimation = value; }
        }


        public string TitleBottomProperty
        {
            get { return (string)GetValue("TitleBottomProperty"); }
            set { SetValue("TitleBottomProperty", (string)value); }
        }

        public string LegendPointTextPatternProperty
        {
            get { return (string)GetValue("LegendPointTextPatternProperty"); }
            set { SetValue("LegendPointTextPatternProperty", (string)value); }
        }

        public string SeriesLableTextPatternProperty
        {
            get { return (string)GetValue("SeriesLableTextPatternProperty"); }
            set { SetValue("SeriesLableTextPatternProperty", (string)value); }
        }




        public string ToolTipTextPatternProperty
        {
            get { return (string)GetValue("ToolTipTextPatternProperty"); }
            set { SetValue("ToolTipTextPatternProperty", (string)value); }
        }


        public bool ThemeingOnOffProperty
        {
            get { return (bool)GetValue("ThemeingOnOffProperty"); }
            set { SetValue("ThemeingOnOffProperty", (bool)value); }
        }

        /// <summary>
        /// The color and font values have no mirror field; each setter writes the store and raises
        /// OnPropertyChanged itself.
        /// </summary>
        public ColorInfo SeriesLabelFontColor
        { 
            get { return (ColorInfo)GetValue("SeriesLabelFontColor"); }
            set { SetValue("SeriesLabelFontColor", (ColorInfo)value); OnPropertyChanged("SeriesLabelFontColor"); }
        }

        /// <summary>
        /// Stored as uint (registered with 12U) but exposed as double. Convert.ToUInt32 rounds to
        /// the nearest integer with halves going to even, so 12.4 is stored as 12, 12.5 as 12 and
        /// 13.5 as 14. A value that rounds below zero throws OverflowException.
        /// </summary>
        public double SeriesLabelFontSize
        { 
            get { return Convert.ToDouble(GetValue("SeriesLabelFontSize")); }
            set { SetValue("SeriesLabelFontSize",Convert.ToUInt32(value)); OnPropertyChanged("SeriesLabelFontSize"); }
        }

        public ColorInfo LegendBackground
        { 
            get { return (ColorInfo)GetValue("LegendBackground"); }
            set { SetValue("LegendBackground", (ColorInfo)value); OnPropertyChanged("LegendBackground"); }
        }

        public ColorInfo LegendForeground
        { 
            get { return (ColorInfo)GetValue("LegendForeground"); }
            set { SetValue("LegendForeground", (ColorInfo)value); OnPropertyChanged("LegendForeground"); }
        }
        #endregion




        /// <summary>
        /// Die Schriftgröße für den Titel der unten im Coponent drunter steht.
        /// </summary>
        public double TitleSmallSize => TextFormat.FontSize - 8;

        /// <summary>
        /// Base registration runs first, then this class's values are registered. InitProperties
        /// reads through GetValue, so it has to come after the AddProperty calls; called earlier,
        /// its reads would find none of these names.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Each call gives the name, the type, a number and the default. The name strings must
            // match those used by the getters, the setters and the TriggerValue switch.
            AddProperty("Title", typeof(string), 0, string.Empty);
            // The channel list starts empty, so a fresh component gets an empty palette from
            // SetColorPalette.
            AddProperty("PieChartChannels", typeof(SimplePieChartChannelList), 520, new SimplePieChartChannelList());
            AddProperty("AnimationEnabled", typeof(bool), 0, false);
            AddProperty("ClickAnimationEnabled", typeof(bool), 0, true);
            AddProperty("SeriesLabelVisibleProperty", typeof(bool), 0, true);
            AddProperty("LegendVisibleProperty", typeof(bool), 0, true);
            AddProperty("TitleBottomProperty", typeof(string), 0, string.Empty);
            // These three pattern defaults are what the mirror fields show after InitProperties,
            // replacing their field initialisers.
            AddProperty("LegendPointTextPatternProperty", typeof(string), 0, "Prefix {A}: {V:0.000} Postfix");
            AddProperty("SeriesLableTextPatternProperty", typeof(string), 0, "{A}: {VP:P0}");
            AddProperty("ToolTipTextPatternProperty", typeof(string), 0, "({A}) : {V:##.##}");
            AddProperty("ThemeingOnOffProperty", typeof(bool), 0, true);

            AddProperty("SeriesLabelFontColor", typeof(ColorInfo), 0, new ColorInfo(255, 0, 0, 0));
            // Registered as uint; SeriesLabelFontSize and TriggerSeriesLabelFontSize convert to
            // and from this type.
            AddProperty("SeriesLabelFontSize", typeof(uint), 0, 12U);

            AddProperty("LegendBackground", typeof(ColorInfo), 0, new ColorInfo(255, 255, 255, 255));
            AddProperty("LegendForeground", typeof(ColorInfo), 0, new ColorInfo(255, 0, 0, 0));

            InitProperties();
        }


        /// <summary>
        /// Copies the stored values into the mirror fields, each assignment raising
        /// OnPropertyChanged. Everything sits in one try block, so if any read or cast throws, the
        /// fields after it keep their previous values and the error is only logged.
        /// </summary>
        void InitProperties()
        {
            try
            {
                // The two animation flags go through helpers instead of a plain copy because
                // AnimationMode is an enum derived from a bool.
                SetAnimationMode();
                SetClickAnimation();

                SeriesLabelVisible = SeriesLabelVisibleProperty;
                LegendVisible = LegendVisibleProperty;
                TitleBottom = TitleBottomProperty;
                LegendPointTextPattern = LegendPointTextPatternProperty;
                SeriesLableTextPattern = SeriesLableTextPatternProperty;
                ToolTipTextPattern = ToolTipTextPatternProperty;
                ThemeingOnOff = ThemeingOnOffProperty;
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors ClickAnimationEnabled into ClickAnimation: true gives true, false gives false.
        /// </summary>
        void SetClickAnimation()
        {
            if (ClickAnimationEnabled)
            {
                ClickAnimation = true;
            }
            else
            {
                ClickAnimation = false;
            }
        }

        /// <summary>
        /// AnimationEnabled true gives ChartAnimationMode.OnDataChanged, false gives
        /// ChartAnimationMode.None. Callers must write the flag before calling this, since it reads
        /// the flag back from the store.
        /// </summary>
        void SetAnimationMode()
        {
            if (AnimationEnabled)
            {
                AnimationMode = ChartAnimationMode.OnDataChanged;
            }
            else
            {
                AnimationMode = ChartAnimationMode.None;
            }
        }

        /// <summary>
        /// Re-runs InitProperties so the mirror fields reflect the stored values as they stand
        /// after base.AfterLoad. It then rebuilds the palette from the current channel list.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            InitProperties();
            SetColorPalette();
        }

        /// <summary>
        /// Base handling runs first. Only a SimplePieChartTCDP packet changes the points; any other
        /// packet leaves them as they are.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            try
            {
                if (value is SimplePieChartTCDP p)
                {
                    // Points are rebuilt, not merged: each accepted packet clears the collection
                    // and adds one ChannelState per entry of p.ChannelStates, in the packet's
                    // order. A packet with no entries leaves Points empty. If the loop throws, the
                    // points added so far stay and the error is logged.
                    Points.Clear();

                    foreach (var ps in p.ChannelStates)
                    {
                        Points.Add(new ChannelState() { Channel = ps.Key, Value = ps.Value });
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Rebuilds CustomPalette from PieChartChannels, taking each channel's ChannelColor. Called
        /// from AfterLoad and TriggerPieChartChannels.
        /// </summary>
        void SetColorPalette()
        {
            try
            {
                // Clearing first keeps repeated calls from appending duplicates; three channels
                // give exactly three colors on every call. If enumeration throws, the palette is
                // left empty or partly filled and the error is logged.
                CustomPalette.Clear();
                foreach (SimplePieChartChannel channel in PieChartChannels.Values)
                {

                    CustomPalette.Add(channel.ChannelColor);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// For the names listed here, the base result is discarded and replaced by the handler's
        /// result. Any other name returns the base result unchanged. On failure a handler returns
        /// false and puts the exception message into ErrorMessage.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            switch (sInternalPropertyName)
            {

                case "Title":
                    ret = TriggerTitel(Value, ref ErrorMessage);
                    break;

                case "PieChartChannels":
                    ret = TriggerPieChartChannels(Value, ref ErrorMessage);
                    break;

                case "AnimationEnabled":
                    ret = TriggerAnimationEnabled(Value, ref ErrorMessage);
                    break;

                case "ClickAnimationEnabled":
                    ret = TriggerClickAnimationEnabled(Value, ref ErrorMessage);
                    break;

                case "SeriesLabelVisibleProperty":
                    ret = TriggerSeriesLabelVisibleProperty(Value, ref ErrorMessage);
                    break;

                case "LegendVisibleProperty":
                    ret = TriggerLegendVisibleProperty(Value, ref ErrorMessage);
                    break;

                case "TitleBottomProperty":
                    ret = TriggerTitleBottomProperty(Value, ref ErrorMessage);
                    break;

                case "LegendPointTextPatternProperty":
                    ret = TriggerLegendPointTextPatternProperty(Value, ref ErrorMessage);
                    break;

                case "SeriesLableTextPatternProperty":
                    ret = TriggerSeriesLableTextPatternProperty(Value, ref ErrorMessage);
                    break;

                case "ToolTipTextPatternProperty":
                    ret = TriggerToolTipTextPatternProperty(Value, ref ErrorMessage);
                    break;

                case "ThemeingOnOffProperty":
                    ret = TriggerThemeingOnOffProperty(Value, ref ErrorMessage);
                    break;

                case "SeriesLabelFontColor":
                    ret = TriggerSeriesLabelFontColor(Value, ref ErrorMessage);
                    break;

                case "SeriesLabelFontSize":
                    ret = TriggerSeriesLabelFontSize(Value, ref ErrorMessage); ;
                    break;

                case "LegendForeground":
                    ret = TriggerLegendForeground(Value, ref ErrorMessage);
                    break;

                case "LegendBackground":
                    ret = TriggerLegendBackground(Value, ref ErrorMessage); ;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// A value that fails the ColorInfo cast sends control to the catch, which returns false,
        /// passes the message back through errMsg and logs the full exception. The handlers below
        /// follow the same pattern.
        /// </summary>
        private bool TriggerLegendBackground(object value, ref string errMsg)
        {
            bool ret = true;

            try
            {
                LegendBackground = (ColorInfo)value;
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        private bool TriggerLegendForeground(object value, ref string errMsg)
        {
            bool ret = true;

            try
            {
                LegendForeground = (ColorInfo)value;
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        private bool TriggerSeriesLabelFontSize(object value, ref string errMsg)
        {
            bool ret = true;

            try
            {
                // Unboxing accepts only a boxed uint: a boxed int 14 throws InvalidCastException
                // and the handler returns false. A boxed uint 14 passes and becomes 14.0 through
                // the conversions on the next line.
                uint size = (uint)value;
                SeriesLabelFontSize = Convert.ToDouble(Convert.ToUInt32(value));
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        private bool TriggerSeriesLabelFontColor(object value, ref string errMsg)
        {
            bool ret = true;

            try
            {
                SeriesLabelFontColor = (ColorInfo)value;
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// The flag is written to the store first and then read back into ThemeingOnOff, so the
        /// mirror always shows what the store holds. The three boolean handlers below work the same
        /// way.
        /// </summary>
        private bool TriggerThemeingOnOffProperty(object value, ref string errMsg)
        {
            bool ret = true;

            try
            {
                bool b = (bool)value;
                ThemeingOnOffProperty = b;
                ThemeingOnOff = ThemeingOnOffProperty;
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// ClickAnimation is set straight from the stored flag instead of through
        /// SetClickAnimation; both give the same value.
        /// </summary>
        private bool TriggerClickAnimationEnabled(object value, ref string errMsg)
        {
            bool ret = true;

            try
            {
                bool b = (bool)value;
                ClickAnimationEnabled = b;
                ClickAnimation = ClickAnimationEnabled;
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        private bool TriggerSeriesLabelVisibleProperty(object value, ref string errMsg)
        {
            bool ret = true;

            try
            {
                bool b = (bool)value;
                SeriesLabelVisibleProperty = b;
                SeriesLabelVisible = SeriesLabelVisibleProperty;
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        private bool TriggerLegendVisibleProperty(object value, ref string errMsg)
        {
            bool ret = true;

            try
            {
                bool b = (bool)value;
                LegendVisibleProperty = b;
                LegendVisible = LegendVisibleProperty;
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Only a string is applied. A null or any other type is ignored and the handler still
        /// returns true, leaving both store and mirror unchanged. The other text handlers and
        /// TriggerTitel behave the same way.
        /// </summary>
        private bool TriggerTitleBottomProperty(object value, ref string errMsg)
        {
            bool ret = true;
            try
            {
                if (value is string s)
                {
                    TitleBottomProperty = s;
                    TitleBottom = s;
                }
            }
            catch(Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error (ex.ToString());
            }
            return ret;
        }

        private bool TriggerLegendPointTextPatternProperty(object value, ref string errMsg)
        {
            bool ret = true;
            try
            {
                if (value is string s)
                {
                    LegendPointTextPatternProperty = s;
                    LegendPointTextPattern = s;
                }
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
            return ret;
        }

        private bool TriggerSeriesLableTextPatternProperty(object value, ref string errMsg)
        {
            bool ret = true;
            try
            {
                if (value is string s)
                {
                    SeriesLableTextPatternProperty = s;
                    SeriesLableTextPattern = s;
                }
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
            return ret;
        }

        private bool TriggerToolTipTextPatternProperty(object value, ref string errMsg)
        {
            bool ret = true;
            try
            {
                if (value is string s)
                {
                    ToolTipTextPatternProperty = s;
                    ToolTipTextPattern = s;
                }
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// The flag is stored before SetAnimationMode runs because that method reads
        /// AnimationEnabled back from the store. Swapping the two lines would derive the mode from
        /// the old flag.
        /// </summary>
        private bool TriggerAnimationEnabled(object value, ref string errMsg)
        {
            bool ret = true;
            try
            {
                AnimationEnabled = (bool)value;
                SetAnimationMode();
            }
            catch (Exception ex)
            {
                ret = false;
                errMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Title has no mirror field; its setter writes the store and notifies in one step.
        /// </summary>
        private bool TriggerTitel(object value, ref string ErrMsg)
        {
            bool b = true;
            try
            {
                if (value is string s)
                {
                    Title = s;
                }
            }
            catch (Exception ex)
            {
                b = false;
                ErrMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
            return b;
        }

        /// <summary>
        /// The as conversion yields null instead of throwing for a value of another type.
        /// SetColorPalette catches and logs its own failures, so in those cases this method returns
        /// true.
        /// </summary>
        private bool TriggerPieChartChannels(object value, ref string ErrMessage)
        {
            bool b = true;
            try
            {
                SimplePieChartChannelList channelList = value as SimplePieChartChannelList;
                PieChartChannels = channelList;
                // Must follow the assignment, because the palette is read from PieChartChannels;
                // run earlier, it would rebuild the colors from the previous list.
                SetColorPalette();
            }
            catch (Exception ex)
            {
                b = false;
                ErrMessage = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
            return b;
        }
    }
}
