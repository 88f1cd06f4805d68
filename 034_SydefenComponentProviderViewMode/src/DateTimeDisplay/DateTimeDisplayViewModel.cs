/*
 * Shows the current time converted to a chosen time zone and written with a configurable pattern.
 * InitStaticProperties registers the format, zone number and zone surrogate with their defaults,
 * then Initialize sets up a one-second timer. Outside the designer, each timer tick calls
 * UpdateDisplay, which writes DateTimeText, the bound output. TurnOn and TurnOff start and stop
 * that timer, and Dispose stops and unhooks it. TriggerValue sends property changes that the base
 * class does not handle to the matching setter.
 */
using System;
using System.Web;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using Sydefen.Definitions;
using Sydefen.Definitions.App;
using Sydefen.Definitions.Sql;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;

namespace Sydefen.ComponentProvider.ViewModelVisible.DateTimeDisplay
{
    public class DateTimeDisplayViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// The getter casts the stored "FormatString" entry, so it assumes that entry holds a
        /// string.
        /// </summary>
        public string _Property_FormatString
        {
            get
            {
                return (string)GetValue("FormatString");
            }
            set
            {
                SetValue("FormatString", value);
            }
        }

        /// <summary>
        /// UpdateDisplay converts with TimeZoneSurrogate.Tzi, not with this number. Setting it
        /// through TriggerValue only forces an immediate redraw.
        /// </summary>
        public int _Property_TimeZone
        {
            get
            {
                return (int)GetValue("TimeZone");
            }
            set
            {
                SetValue("TimeZone", value);
            }
        }
        DispatcherTimer _timer = new DispatcherTimer();
        DateTime CurrentDateTime = DateTime.Now;
        string DigitFormatString = "00";

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            base.AddProperty("FormatString", typeof(string), UInt16.MinValue, "dd.MM.yyyy HH:mm:ss");
            base.AddProperty("TimeZone", typeof(int), UInt16.MinValue, 1);
            // The default surrogate is built from the machine's local zone id, so a new component
            // shows local time.
            base.AddProperty("TimeZoneSurrogate", typeof(TimeZoneInfoSurrogate), UInt16.MinValue, TimeZoneInfoSurrogate.Create(TimeZoneInfo.Local.Id));
            BackgroundBrush = Sydefen.Definitions.Graphic.SydefenBrushes.Transparent;
            Initialize();
        }

        private void Initialize()
        {
            // A one-second interval lets the seconds in the default pattern update on every tick.
            _timer.Interval = new TimeSpan(0, 0, 1);
            TextFormat.FontAlignment = TextAlignment.Center;
            // In the designer the tick handler is never attached and CornerRadius is not set, so
            // the text stays empty there.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject())) return;
            _timer.Tick += new EventHandler(_timer_Tick);
            TextFormat.FontAlignment = TextAlignment.Center;
            SetValue("CornerRadius", 10);
        }

        public override void DataReceivedFromComponentModel(Sydefen.DataPackets.SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            // Visibility follows each incoming packet's Visible flag, applied after the base class
            // has processed the packet.
            SetVisibility(value.Visible);
        }

        public TimeZoneInfoSurrogate TimeZoneSurrogate
        {
            get
            {
                return (TimeZoneInfoSurrogate)GetValue("TimeZoneSurrogate");
            }
            set
            {
                SetValue("TimeZoneSurrogate", value);
            }
        }

        private string _DateTimeText = "";

        public string DateTimeText
        {
            get { return _DateTimeText; }
            // The change notification is raised even when the text is unchanged, so the binding
            // refreshes on every tick.
            set { _DateTimeText = value; OnPropertyChanged("DateTimeText"); }
        }


        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base class handles a name first. Only names it does not handle reach the switch,
            // so a base property with the same name takes precedence.
            bool FoundItInBaseClass = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            try
            {
                if (!FoundItInBaseClass)
                {
                    switch (sInternalPropertyName)
                    {
                        case "FormatString":
                            // No redraw happens here, so a new pattern appears on the next tick,
                            // up to one second later.
                            _Property_FormatString = (string)Value;
                            FoundItInBaseClass = true;
                            break;
                        case "TimeZone":
                            // A value that is not a boxed int throws InvalidCastException. The
                            // catch below traces it, returns the text in ErrorMessage, and leaves
                            // the result false.
                            _Property_TimeZone = (int)Value;
                            UpdateDisplay();
                            FoundItInBaseClass = true;
                            break;
                        case "TimeZoneSurrogate":
                            FoundItInBaseClass = TriggerTimeZoneInfoSurrogate(Value, ref ErrorMessage);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The flag returned is whatever it was when the exception was thrown.
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return FoundItInBaseClass;
        }

        /// <summary>
        /// A null value keeps the current zone but still counts as handled. A TimeZoneInfo or a
        /// surrogate (the property's own type, as an undo gives it back) sets the zone. Any failure,
        /// such as a value of another type, is traced and reported as not handled.
        /// </summary>
        private bool TriggerTimeZoneInfoSurrogate(object Value, ref string ErrorMessage)
        {
            bool FoundItInBaseClass = false;
            try
            {
                if (Value != null)
                {
                    // The zone is written into the surrogate object already stored in the
                    // property, rather than storing a new surrogate.
                    TimeZoneSurrogate.Tzi = Value is TimeZoneInfoSurrogate ? ((TimeZoneInfoSurrogate)Value).Tzi : (TimeZoneInfo)Value;
                }
                FoundItInBaseClass = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return FoundItInBaseClass;
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            // Now is local time, and ConvertTime moves it into the target zone. For example, 12:00
            // in a UTC+1 zone shows as 21:00 for a UTC+10 zone.
            DateTime dt = System.DateTime.Now;
            try
            {
                // A missing zone falls back to the local zone and is stored, so later ticks skip
                // this step.
                if (TimeZoneSurrogate.Tzi == null)
                {
                    TimeZoneSurrogate.Tzi = TimeZoneInfo.Local;
                }
                DateTimeText = TimeZoneInfo.ConvertTime(dt, TimeZoneSurrogate.Tzi).ToString(_Property_FormatString);
            }
            catch (Exception ex)
            {
                // An invalid format pattern, for example, is only traced, and DateTimeText keeps
                // its previous text.
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // The clock refreshes only between TurnOn and TurnOff. While it is off, the last text
            // stays on screen.
            _timer.Start();
        }

        public override void TurnOff()
        {
            base.TurnOff();
            _timer.Stop();
        }

        public override void Dispose()
        {
            base.Dispose();
            _timer.Stop();
            // Removing a new delegate still detaches the handler, because removal matches on
            // target and method. Because _timer is then null, TurnOn or TurnOff must not be called
            // after Dispose.
            _timer.Tick -= new EventHandler(_timer_Tick);
            _timer = null;
        }

    }
}
