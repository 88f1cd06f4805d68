/*
 * Drives a text display that shows one of three configurable texts and font colors, chosen by an
 * On, Off or Undefined switch state. Texts, colors and a factor are registered as component
 * properties with defaults, and edits to them come in through TriggerValue, which hands each name
 * the base class did not handle to a matching handler. A handler stores the new value and
 * refreshes the visible text or color only when the current state is the one it belongs to. Data
 * packets set visibility, an optional font color, the state and a deserialized received value,
 * then SetStatusText applies the texts and colors for that state. The Background* properties feed
 * FontColor, while the actual background is made transparent at initialization.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using System.Windows;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Utils.AssemblyTools;
using System.IO;
using Sydefen.Definitions.Serialization;
using System.Xml.Serialization;

namespace Sydefen.ComponentProvider.ViewModelVisible.SwitchText
{
    /// <summary>
    /// View model for the switch-text component, which keeps the current state and the text and
    /// color derived from it.
    /// </summary>
    public class SwitchTextViewModel : SydefenVisibleComponentViewModel, ISwitchTextViewModel
    {
        private string _StatusText = string.Empty;
        private GraphicInfo _FontColor;
        /// <summary>
        /// Read directly by the trigger handlers and SetStatusText to decide whether a changed text
        /// or color is visible right now.
        /// </summary>
        private SwitchTextState _SwitchTextState;

        public GraphicInfo FontColor
        {
            get { return _FontColor; }
            set
            {
                _FontColor = value;
                OnPropertyChanged("FontColor");
            }
        }

        public SwitchTextState SwitchTextState
        {
            get { return _SwitchTextState; }
            set
            {
                _SwitchTextState = value;
                OnPropertyChanged("SwitchTextState");
            }
        }

        /// <summary>
        /// Holds the object rebuilt from the last packet's surrogate, or null when the packet
        /// carried none.
        /// </summary>
        private object _ValueReceived;

        public SwitchTextViewModel()
        {

        }

        public override void InitCommands()
        {
            base.InitCommands();
        }

        /// <summary>
        /// Registers the component properties with their defaults and then applies the initial
        /// display state.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Despite the Background names, these three colors end up in FontColor through
            // SetStatusText and the trigger handlers, by default yellow for On, royal blue for Off
            // and black for Undefined.
            AddProperty("BackgroundOn", typeof(GraphicInfo), 0, SydefenBrushes.Yellow);
            AddProperty("BackgroundOff", typeof(GraphicInfo), 0, SydefenBrushes.RoyalBlue);
            AddProperty("BackgroundUndefined", typeof(GraphicInfo), 0, SydefenBrushes.Black);
            AddProperty("TextOff", typeof(string), 0, "Off ##0");
            AddProperty("TextOn", typeof(string), 0, "On ##0");
            AddProperty("TextUndefined", typeof(string), 0, "Undef ##0");
            AddProperty("Factor", typeof(double), 0, 1.0);

            // Initialize reads TextUndefined and BackgroundUndefined through GetValue, so it has
            // to run after the AddProperty calls above.
            Initialize();
        }

        private void Initialize()
        {
            BackgroundBrush = SydefenBrushes.Transparent;
            TextFormat.FontAlignment = TextAlignment.Center;
            TextFormat.FontAlignment = TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
            // The component starts out showing the Undefined text and color until a packet sets a
            // state.
            StatusText = TextUndefined;
            FontColor = (GraphicInfo)GetValue("BackgroundUndefined");
        }

        /// <summary>
        /// After loading, only the text is reset to TextUndefined; the state and FontColor keep
        /// their current values.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            StatusText = TextUndefined;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #region SydefenProperties

        public double Factor
        {
            get { return (double)GetValue("Factor"); }
            set
            {
                SetValue("Factor", value);
                OnPropertyChanged("Factor");
            }
        }

        public string TextUndefined
        {
            get { return (string)GetValue("TextUndefined"); }
            set
            {
                SetValue("TextUndefined", value);
                OnPropertyChanged("TextUndefined");
            }
        }

        public string TextOn
        {
            get { return (string)GetValue("TextOn"); }
            set
            {
                SetValue("TextOn", value);
                OnPropertyChanged("TextOn");
            }
        }

        public string TextOff
        {
            get { return (string)GetValue("TextOff"); }
            set
            {
                SetValue("TextOff", value);
            }
        }

        #endregion SydefenProperties

        public object ValueReceived
        {
            get { return _ValueReceived; }
            set
            {
                _ValueReceived = value;
                OnPropertyChanged("ValueReceived");
            }
        }

        public string StatusText
        {
            get { return _StatusText; }
            set
            {
                _StatusText = value;
                OnPropertyChanged("StatusText");
            }
        }

        /// <summary>
        /// The base class gets the first chance at every property name. Only when it returns false
        /// are the names below tried, and a name that matches none of them returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bOk = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (!bOk)
            {
                switch (sInternalPropertyName)
                {
                    case "TextUndefined":
                        bOk = TriggerTextUndefined(Value, ref ErrorMessage);
                        break;
                    case "TextOn":
                        bOk = TriggerTextOn(Value, ref ErrorMessage);
                        break;
                    case "TextOff":
                        bOk = TriggerTextOff(Value, ref ErrorMessage);
                        break;
                    case "Factor":
                        bOk = TriggerFactor(Value, ref ErrorMessage);
                        break;
                    case "BackgroundOn":
                        bOk = TriggerBackgroundOn(Value, ref ErrorMessage);
                        break;
                    case "BackgroundOff":
                        bOk = TriggerBackgroundOff(Value, ref ErrorMessage);
                        break;
                    case "BackgroundUndefined":
                        bOk = TriggerBackgroundUndefined(Value, ref ErrorMessage);
                        break;
                }
            }
            return bOk;
        }

        /// <summary>
        /// Stores the On color and applies it at once if the state is On. If Value is not a
        /// GraphicInfo, the cast throws after SetValue has already stored it, and the handler logs
        /// the error, sets ErrorMessage and returns false.
        /// </summary>
        public bool TriggerBackgroundOn(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                SetValue("BackgroundOn", Value);
                if (_SwitchTextState == SwitchTextState.On)
                {
                    FontColor = (GraphicInfo)Value;
                }
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bOk;
        }

        /// <summary>
        /// Same pattern as TriggerBackgroundOn, for the Off state.
        /// </summary>
        public bool TriggerBackgroundOff(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                SetValue("BackgroundOff", Value);
                if (_SwitchTextState == SwitchTextState.Off)
                {
                    FontColor = (GraphicInfo)Value;
                }
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bOk;
        }

        /// <summary>
        /// Same pattern as TriggerBackgroundOn, for the Undefined state.
        /// </summary>
        public bool TriggerBackgroundUndefined(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                SetValue("BackgroundUndefined", Value);
                if (_SwitchTextState == SwitchTextState.Undefined)
                {
                    FontColor = (GraphicInfo)Value;
                }
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bOk;
        }

        /// <summary>
        /// A value that is not a string becomes null through the as cast and does not throw. On
        /// failure, ErrorMessage is left unchanged and only the trace gets the exception.
        /// </summary>
        private bool TriggerTextUndefined(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // SetStatusText rereads TextUndefined, so the property must be stored before the
                // refresh.
                TextUndefined = Value as string;
                if (_SwitchTextState == SwitchTextState.Undefined) SetStatusText();
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bOk;
        }

        private bool TriggerTextOn(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                TextOn = Value as string;
                if (_SwitchTextState == SwitchTextState.On) SetStatusText();
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bOk;
        }

        private bool TriggerTextOff(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                TextOff = Value as string;
                if (_SwitchTextState == SwitchTextState.Off) SetStatusText();
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bOk;
        }

        private bool TriggerFactor(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                Factor = Convert.ToDouble(Value);
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bOk;
        }

        /// <summary>
        /// The base handler runs first for every packet. After that, this method acts only on
        /// SwitchTextTCDP packets, and any exception is logged and swallowed.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                if (value is SwitchTextTCDP)
                {
                    SwitchTextTCDP dp = value as SwitchTextTCDP;
                    if (dp != null)
                    {
                        SetVisibility(dp.Visible);
                        // The color is applied before the state. For On and Off, SetStatusText
                        // then overwrites FontColor with the state's color, and for Undefined it
                        // does so unless FontColorWasSetBySp is true.
                        if (!string.IsNullOrEmpty(value.FontColorCode))
                        {
                            SetTextColorFromString(value.FontColorCode);
                        }
                        SwitchTextState = dp.State;
                        // If this conversion throws, SwitchTextState has already changed but
                        // SetStatusText is skipped, so text and color stay as they were.
                        ValueReceived = GetObjectFromObjectSurrogate(dp.ValueReceived);
                        SetStatusText();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds a typed object from a type name plus string value and returns null for a null
        /// surrogate. DateTime values arrive as OLE Automation dates parsed with the invariant
        /// culture. TimeSpan values arrive as tick counts, so "600000000" gives 60 seconds. Every
        /// other type is read back with XmlSerializer.
        /// </summary>
        private object GetObjectFromObjectSurrogate(ObjectSurrogate val)
        {
            object ret = null;

            if (val != null)
            {
                // The type name alone may not resolve, so the name of the assembly that contains
                // it is appended to form an assembly-qualified name.
                string strAssemblyValueReceived = AssemblyFunctions.GetAssemblyNameContainingType(val.Type);
                // If the type cannot be resolved, typ is null and the FullName access below
                // throws, which DataReceivedFromComponentModel catches and logs.
                Type typ = Type.GetType(val.Type + "," + strAssemblyValueReceived);
                if (typ.FullName == typeof(System.DateTime).FullName)
                {
                    ret = DateTime.FromOADate(Convert.ToDouble(val.Value, System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (typ.FullName == typeof(System.TimeSpan).FullName)
                {
                    // Unlike the DateTime branch, this conversion uses the current culture.
                    long spanlong = Convert.ToInt64(val.Value);
                    ret = new TimeSpan(spanlong);
                }
                else
                {
                    XmlSerializer s = XmlSerializerProvider.Singleton.GetSerializer(typ);
                    StringReader reader = new StringReader(val.Value);
                    ret = s.Deserialize(reader);
                }
            }
            return ret;
        }

        /// <summary>
        /// Read only in the Undefined branch of SetStatusText, where it keeps a color applied from
        /// a packet's FontColorCode from being replaced by BackgroundUndefined.
        /// </summary>
        public bool FontColorWasSetBySp { get; set; }

        /// <summary>
        /// Maps the current state to its text and color. With the defaults, On gives "On ##0" in
        /// yellow. Each branch also raises a TextFormat change. A state outside the three cases
        /// leaves strText empty, so StatusText becomes empty and FontColor is not touched.
        /// </summary>
        private void SetStatusText()
        {
            string strText = string.Empty;

            switch (_SwitchTextState)
            {
                case SwitchTextState.Undefined:
                    strText = TextUndefined;
                    if(!FontColorWasSetBySp)
                        FontColor = (GraphicInfo)GetValue("BackgroundUndefined");
                    OnPropertyChanged("TextFormat");
                    break;

                case SwitchTextState.Off:
                    strText = TextOff;
                    FontColor = (GraphicInfo)GetValue("BackgroundOff");
                    OnPropertyChanged("TextFormat");
                    break;

                case SwitchTextState.On:
                    strText = TextOn;
                    FontColor = (GraphicInfo)GetValue("BackgroundOn");
                    OnPropertyChanged("TextFormat");
                    break;
            }
            StatusText = strText;
        }
    }
}
