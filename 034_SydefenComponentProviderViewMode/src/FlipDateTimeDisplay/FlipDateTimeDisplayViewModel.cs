/*
 * Drives a flip-style clock and calendar from a one-second DispatcherTimer. Each field keeps a 1
 * string holding the text on display and a 2 string holding freshly computed text. On each tick,
 * setValues fills the 2 strings from the time in the configured zone. For every field whose
 * strings differ, it publishes a FlipValues pair of old and new text and copies 2 into 1.
 * InitStaticProperties registers the settings and calls Initialize, which seeds both strings and
 * attaches the tick handler. TurnOn and TurnOff start and stop the timer, and TriggerValue routes
 * setting changes to helpers that log failures.
 */
using System;
using System.Windows.Threading;
using System.ComponentModel;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.FlipDateTimeDisplay;
using Sydefen.Definitions;
using Sydefen.DataPackets;
using Sydefen.ComponentModel;
using System.Globalization;
using System.Windows;

namespace Sydefen.ComponentProvider.ViewModelVisible.FlipDateTimeDisplay
	{
	public class FlipDateTimeDisplayViewModel : SydefenVisibleComponentViewModel
		{
		/// <summary>
		/// Ticks on the dispatcher thread, so setValues can set bound properties directly;
		/// Initialize sets its interval and handler, and it runs only between TurnOn and TurnOff.
		/// </summary>
		private DispatcherTimer _timer = new DispatcherTimer();

		/// <summary>
		/// Starts as local DateTime.Now, not converted to the configured zone; Initialize seeds
		/// from this value, and the first tick replaces it with the zone-converted time.
		/// </summary>
		private DateTime CurrentDateTime = DateTime.Now;

        /// <summary>
        /// Either "00" or "0", as chosen by ZeroExtension; minute 7 gives "07" or "7". The year
        /// always uses "0000" instead.
        /// </summary>
        private string DigitFormatString = "00";

        /// <summary>
        /// Each FlipText field pairs the previous and the new text of one field; setValues assigns
        /// a new pair only when that field's text changes.
        /// </summary>
        private FlipValues _FlipTextSecond = new FlipValues("00", "00");

        private FlipValues _FlipTextMinute = new FlipValues("00", "00");

        private FlipValues _FlipTextHour = new FlipValues("00", "00");

        private FlipValues _FlipTextDate = new FlipValues("00", "00");

        private FlipValues _FlipTextDayOfTheWeek = new FlipValues("", "");

        private FlipValues _FlipTextMonth = new FlipValues("", "");

        private FlipValues _FlipTextYear = new FlipValues("0000", "0000");

		/// <summary>
		/// For every field, the 1 string is the text currently shown and the 2 string is the latest
		/// computed text; setValues compares them and copies 2 into 1 after publishing a change.
		/// </summary>
		private string _FlipSeconds1 = "00";

		private string _FlipSeconds2 = "00";


        private string _FlipMinutes1 = "00";

        private string _FlipMinutes2 = "00";


        private string _FlipHours1 = "00";

        private string _FlipHours2 = "00";


        private string _FlipDayOfWeek1 = "";

        private string _FlipDayOfWeek2 = "";


        private string _FlipDate1 = "00";

        private string _FlipDate2 = "00";


        private string _FlipMonthOfYear1 = "";

        private string _FlipMonthOfYear2 = "";


        private string _FlipYear1 = "0000";

        private string _FlipYear2 = "0000";

        /// <summary>
        /// Decided by SetTimeFormatAmPm from the newest hour; it is only displayed while
        /// AmPmVisible is Visible.
        /// </summary>
        private string _flipAmPm = "AM";

        private Visibility _AmPmVisible;

        /// <summary>
        /// Starts as Visibility.Visible, the enum's default value, until SetDateState runs.
        /// </summary>
        private Visibility _DateVisible;

        #region properties
        public TimeZoneInfoSurrogate TimeZoneSurrogate
            {
            get
                {
                return (TimeZoneInfoSurrogate)(GetValue("TimeZoneSurrogate"));
                }
            set
                {
                SetValue("TimeZoneSurrogate", value);
                }
            }
        #endregion


        #region documentation


        #region TimeZoneInfoSurrogate
        /// <resourcedisplayname>
        /// Time Zone Surrogate
        /// </resourcedisplayname>
        /// 
        /// <resourcedescription>
        /// Specify the time zone in which the component shall display the time.
        /// </resourcedescription> 
        #endregion TimeZoneInfoSurrogate

        #endregion documentation

		public FlipDateTimeDisplayViewModel ()
            {

            }

		public override void InitStaticProperties ()
			{
			base.InitStaticProperties ();

			base.AddProperty ("FlipColorTop", typeof (GraphicInfo), 0, SydefenBrushes.WhiteSmoke);
			base.AddProperty ("FlipColorBottom", typeof (GraphicInfo), 0, SydefenBrushes.WhiteSmoke);
			base.AddProperty ("FontColor", typeof (GraphicInfo), 0, SydefenBrushes.Black);
			// The defaults give a 24-hour display with two-digit fields, which matches the "00"
			// initial text of the fields above.
			base.AddProperty ("TimeFormatAmPm", typeof (bool), 0, false);
			base.AddProperty ("ZeroExtension", typeof (bool), 0, true);
			base.AddProperty ("IsDateVisible", typeof (bool), 0, true);

            // The default zone is the machine's local zone, stored as a surrogate; setValues
            // converts through its Tzi on every tick.
            base.AddProperty("TimeZoneSurrogate", typeof(TimeZoneInfoSurrogate), 0, TimeZoneInfoSurrogate.Create(TimeZoneInfo.Local.Id));

			// Initialize reads ZeroExtension, TimeFormatAmPm and IsDateVisible, so it must follow
			// the AddProperty calls above.
			this.Initialize ();
			}

        public override void AfterLoad ()
            {
            base.AfterLoad ();

			// Initialize already ran inside InitStaticProperties; these calls apply the AM/PM
			// indicator and the date visibility again, using the values present after loading.
			this.SetTimeFormatAmPm ();
			this.SetDateState (this.IsDateVisible);
			}

        private void Initialize ()
			{

			// The digit format is fixed first, because every Flip string below is formatted with
			// it.
			this.SetDigitFormatString ();

			// Both strings of each field get the same text, so the first tick publishes only the
			// fields that changed since startup.
			this.FlipSeconds1 = this.CurrentDateTime.Second.ToString (DigitFormatString);
			this.FlipSeconds2 = this.FlipSeconds1;

			this.FlipMinutes1 = this.CurrentDateTime.Minute.ToString (DigitFormatString);
			this.FlipMinutes2 = this.FlipMinutes1;


			this.FlipHours1 = this.CurrentDateTime.Hour.ToString (DigitFormatString);
			this.FlipHours2 = this.FlipHours1;


			this.FlipDate1 = this.CurrentDateTime.Day.ToString (DigitFormatString);
			this.FlipDate2 = this.FlipDate1;


			// Two-letter upper-case weekday taken from the current culture's abbreviated name; for
			// example, "Mon" becomes "MO".
			this.FlipDayOfWeek1 = this.CurrentDateTime.ToString ("ddd", CultureInfo.CurrentCulture).Substring (0, 2).ToUpper ();
			this.FlipDayOfWeek2 = this.FlipDayOfWeek1;


			this.FlipMonthOfYear1 = this.GetMonthName (this.CurrentDateTime.Month);
			this.FlipMonthOfYear2 = this.FlipMonthOfYear1;

			// The year is always four digits, whatever ZeroExtension says.
			this.FlipYear1 = this.CurrentDateTime.Year.ToString ("0000");
			this.FlipYear2 = this.FlipYear1;

			// Runs after the hour strings are set, because it parses them and may rewrite them
			// into 12-hour form.
			this.SetTimeFormatAmPm ();


			this.FlipTextSecond = new FlipValues (this.FlipSeconds1, this.FlipSeconds2);
			this.FlipTextMinute = new FlipValues (this.FlipMinutes1, this.FlipMinutes2);
			this.FlipTextHour = new FlipValues (this.FlipHours1, this.FlipHours2);
			this.FlipTextDate = new FlipValues (this.FlipDate1, this.FlipDate2);
			this.FlipTextDayOfTheWeek = new FlipValues (this.FlipDayOfWeek1, this.FlipDayOfWeek2);
			this.FlipTextMonth = new FlipValues (this.FlipMonthOfYear1, this.FlipMonthOfYear2);
			this.FlipTextYear = new FlipValues (this.FlipYear1, this.FlipYear2);

			//Timer initialisieren
			this._timer.Interval = new TimeSpan (0, 0, 1);

			//Sobald der Designer im Design-Modus oder TestMode ist, darf hier entrozdem nicht der Timer laufen, sonst erhält man unter Umständen komische DebugExceptions.
			if (DesignerProperties.GetIsInDesignMode (new DependencyObject ()))
				{
				// In design mode the method stops here: no Tick handler is attached and
				// SetDateState is skipped, so a later TurnOn starts a timer that updates nothing.
				return;
				}

			// Visibility is applied before the handler is attached; from here on, each tick calls
			// setValues through _timer_Tick.
			this.SetDateState (this.IsDateVisible);
			this._timer.Tick += this._timer_Tick;
			}

		public FlipValues FlipTextSecond
			{
			get
				{
				return _FlipTextSecond;
				}
			set
				{
				_FlipTextSecond = value;
				OnPropertyChanged ("FlipTextSecond");
				}
			}

		public FlipValues FlipTextMinute
			{
			get
				{
				return _FlipTextMinute;
				}
			set
				{
				_FlipTextMinute = value;
				OnPropertyChanged ("FlipTextMinute");
				}
			}

		public FlipValues FlipTextHour
			{
			get
				{
				return _FlipTextHour;
				}
			set
				{
				_FlipTextHour = value;
				OnPropertyChanged ("FlipTextHour");
				}
			}

		public FlipValues FlipTextDate
			{
			get
				{
				return _FlipTextDate;
				}
			set
				{
				_FlipTextDate = value;
				OnPropertyChanged ("FlipTextDate");
				}
			}

		public FlipValues FlipTextDayOfTheWeek
			{
			get
				{
				return _FlipTextDayOfTheWeek;
				}
			set
				{
				_FlipTextDayOfTheWeek = value;
				OnPropertyChanged ("FlipTextDayOfTheWeek");
				}
			}

		public FlipValues FlipTextMonth
			{
			get
				{
				return _FlipTextMonth;
				}
			set
				{
				_FlipTextMonth = value;
				OnPropertyChanged ("FlipTextMonth");
				}
			}

		public FlipValues FlipTextYear
			{
			get
				{
				return _FlipTextYear;
				}
			set
				{
				_FlipTextYear = value;
				OnPropertyChanged ("FlipTextYear");
				}
			}

		public string FlipSeconds1
			{
			get
				{
				return _FlipSeconds1;
				}
			set
				{
				_FlipSeconds1 = value;
				OnPropertyChanged ("FlipSeconds1");
				}
			}

		public string FlipSeconds2
			{
			get
				{
				return _FlipSeconds2;
				}
			set
				{
				_FlipSeconds2 = value;
				OnPropertyChanged ("FlipSeconds2");
				}
			}

		public string FlipMinutes1
			{
			get
				{
				return _FlipMinutes1;
				}
			set
				{
				_FlipMinutes1 = value;
				OnPropertyChanged ("FlipMinutes1");
				}
			}

		public string FlipMinutes2
			{
			get
				{
				return _FlipMinutes2;
				}
			set
				{
				_FlipMinutes2 = value;
				OnPropertyChanged ("FlipMinutes2");
				}
			}

		public string FlipHours1
			{
			get
				{
				return _FlipHours1;
				}
			set
				{
				_FlipHours1 = value;
				OnPropertyChanged ("FlipHours1");
				}
			}

		public string FlipHours2
			{
			get
				{
				return _FlipHours2;
				}
			set
				{
				_FlipHours2 = value;
				OnPropertyChanged ("FlipHours2");
				}
			}

		public string FlipDayOfWeek1
			{
			get
				{
				return _FlipDayOfWeek1;
				}
			set
				{
				_FlipDayOfWeek1 = value;
				OnPropertyChanged ("FlipDayOfWeek1");
				}
			}

		public string FlipDayOfWeek2
			{
			get
				{
				return _FlipDayOfWeek2;
				}
			set
				{
				_FlipDayOfWeek2 = value;
				OnPropertyChanged ("FlipDayOfWeek2");
				}
			}

		public string FlipDate1
			{
			get
				{
				return _FlipDate1;
				}
			set
				{
				_FlipDate1 = value;
				OnPropertyChanged ("FlipDate1");
				}
			}

		public string FlipDate2
			{
			get
				{
				return _FlipDate2;
				}
			set
				{
				_FlipDate2 = value;
				OnPropertyChanged ("FlipDate2");
				}
			}

		public string FlipMonthOfYear1
			{
			get
				{
				return _FlipMonthOfYear1;
				}
			set
				{
				_FlipMonthOfYear1 = value;
				OnPropertyChanged ("FlipMonthOfYear1");
				}
			}

		public string FlipMonthOfYear2
			{
			get
				{
				return _FlipMonthOfYear2;
				}
			set
				{
				_FlipMonthOfYear2 = value;
				OnPropertyChanged ("FlipMonthOfYear2");
				}
			}

		public string FlipYear1
			{
			get
				{
				return _FlipYear1;
				}
			set
				{
				_FlipYear1 = value;
				OnPropertyChanged ("FlipYear1");
				}
			}

		public string FlipYear2
			{
			get
				{
				return _FlipYear2;
				}
			set
				{
				_FlipYear2 = value;
				OnPropertyChanged ("FlipYear2");
				}
			}

		public string FlipAmPm
			{
			get
				{
				return _flipAmPm;
				}
			set
				{
				_flipAmPm = value;
				OnPropertyChanged ("FlipAmPm");
				}
			}

		public Visibility AmPmVisible
			{
			get
				{
				return _AmPmVisible;
				}
			set
				{
				_AmPmVisible = value;
				OnPropertyChanged ("AmPmVisible");
				}
			}

		public int StyleIndex
			{
			get
				{
				return (int)(GetValue ("StyleIndex"));
				}
			set
				{
				SetValue ("StyleIndex", value);
				}
			}

		public bool IsDateVisible
			{
			get
				{
				return (bool)(GetValue ("IsDateVisible"));
				}
			set
				{
				SetValue ("IsDateVisible", value);
				OnPropertyChanged ("IsDateVisible");
				}
			}

		public bool ZeroExtension
			{
			get
				{
				return (bool)(GetValue ("ZeroExtension"));
				}
			set
				{
				SetValue ("ZeroExtension", value);
				OnPropertyChanged ("ZeroExtension");
				}
			}


		public bool TimeFormatAmPm
			{
			get
				{
				return (bool)(GetValue ("TimeFormatAmPm"));
				}
			set
				{
				SetValue ("TimeFormatAmPm", value);
				OnPropertyChanged ("TimeFormatAmPm");
				}
			}


#region documentation Binding

        /// <resourcedisplayname>
        /// Text colour of the display
        /// </resourcedisplayname>

        /// <resourcedescription>
        /// Text colour of the display
        /// </resourcedescription> 
		public GraphicInfo FontColor
			{
			get
				{
				return (GraphicInfo)(GetValue ("FontColor"));
				}
			set
				{
				SetValue ("FontColor", value);
				OnPropertyChanged ("FontColor");
				}
			}

		public GraphicInfo FlipColorBottom
			{
			get
				{
				return (GraphicInfo)(GetValue ("FlipColorBottom"));
				}
			set
				{
				SetValue ("FlipColorBottom", value);
				OnPropertyChanged ("FlipColorBottom");
				}
			}

		public GraphicInfo FlipColorTop
			{
			get
				{
				return (GraphicInfo)(GetValue ("FlipColorTop"));
				}
			set
				{
				SetValue ("FlipColorTop", value);
				OnPropertyChanged ("FlipColorTop");
				}
			}

		public Visibility DateVisible
			{
			get
				{
				return _DateVisible;
				}
			set
				{
				_DateVisible = value;
				OnPropertyChanged ("DateVisible");
				}
			}

#endregion documentation

#region documentation External access


#region StyleIndex
		/// <resourcedisplayname>
		/// Flip style.
		/// </resourcedisplayname>
		/// 
		/// <resourcedescription>
		/// Selected flip style.
		/// 0 = standard
		/// 1 = dp
		/// </resourcedescription> 
#endregion StyleIndex


#region IsDateVisible
		/// <resourcedisplayname>
		/// Show the Date display.
		/// </resourcedisplayname>
		/// 
		/// <resourcedescription>
		/// Show the Date display.
		/// 
		/// true = visible
		/// false = invisible
		/// </resourcedescription> 
#endregion IsDateVisible

#region ZeroExtension
		/// <resourcedisplayname>
		/// Zero Extension.
		/// </resourcedisplayname>
		/// 
		/// <resourcedescription>
		/// Show zero extension.
		/// 
		/// true = show 0
		/// false = don't show 0
		/// </resourcedescription> 
#endregion ZeroExtension


#region TimeFormatAmPm
		/// <resourcedisplayname>
		/// time format 24h / AM PM
		/// </resourcedisplayname>
		/// 
		/// <resourcedescription>
		/// true AM/PM format
		/// false 24h format
		/// </resourcedescription> 
#endregion TimeFormatAmPm


#endregion documentation


		public override bool TriggerValue (string sInternalPropertyName, object Value, ref string ErrorMessage)
			{
			// The base class gets the first chance; only names it does not handle reach the
			// helpers below, and an unknown name returns false with ErrorMessage untouched.
			bool bOk = base.TriggerValue (sInternalPropertyName, Value, ref ErrorMessage);

			if (!bOk)
				//wenn die BasisKlasse den Trigger nicht bearbeiten konnte
				{
				switch (sInternalPropertyName)
					{
					case "ZeroExtension":
						bOk = this.TriggerZeroExtension (Value, ref ErrorMessage);
						break;

					case "IsDateVisible":
						bOk = this.TriggerIsDateVisible (Value, ref ErrorMessage);
						break;

					case "TimeFormatAmPm":
						bOk = this.TriggerTimeFormatAmPm (Value, ref ErrorMessage);
						break;
					case "FontColor":
						bOk = this.TriggerFontColor (Value, ref ErrorMessage);
						break;

					case "FlipColorTop":
						bOk = this.TriggerFlipColorTop (Value, ref ErrorMessage);
						break;

					case "FlipColorBottom":
						bOk = this.TriggerFlipColorBottom (Value, ref ErrorMessage);
						break;

					case "StyleIndex":
						bOk = this.TriggerStyleIndex (Value, ref ErrorMessage);
						break;
                    case "TimeZoneSurrogate":
                        bOk = this.TriggerTimeZoneSurrogate(Value, ref ErrorMessage);
                        break;
					default:
						break;
					}
				}

			return bOk;
			}


        /// <summary>
        /// A TimeZoneInfo or a surrogate (the property's own type, as an undo gives it back) sets
        /// the zone. Any other value is ignored but still reported as handled. ErrorMessage is
        /// never set here.
        /// </summary>
        private bool TriggerTimeZoneSurrogate(object Value, ref string ErrorMessage)
            {
            bool bOk = false;
            try
                {
                if (Value is TimeZoneInfo)
                    {
                    // The stored surrogate is changed in place and SetValue is not called; the
                    // next tick converts with the new zone.
                    this.TimeZoneSurrogate.Tzi = Value as TimeZoneInfo;
                    }
                else if (Value is TimeZoneInfoSurrogate)
                    {
                    this.TimeZoneSurrogate.Tzi = (Value as TimeZoneInfoSurrogate).Tzi;
                    }
                bOk = true;
                }
            catch (Exception exp)
                {
                SimpleTrace.Error(exp.ToString());
                }

            return bOk;
            }


		/// <summary>
		/// The three colour helpers share one pattern: a value that is not a GraphicInfo makes the
		/// cast throw, and the exception is logged, copied into ErrorMessage and reported as false.
		/// </summary>
		public bool TriggerFlipColorTop (object Value, ref string ErrorMessage)
			{
			bool bOk = false;
			try
				{
				this.FlipColorTop = (GraphicInfo)Value;
				bOk = true;
				}
			catch (Exception exp)
				{
				SimpleTrace.Error (exp.ToString ());
				ErrorMessage = exp.ToString ();
				}

			return bOk;
			}


		public bool TriggerFlipColorBottom (object Value, ref string ErrorMessage)
			{
			bool bOk = false;
			try
				{
				this.FlipColorBottom = (GraphicInfo)Value;
				bOk = true;
				}
			catch (Exception exp)
				{
				SimpleTrace.Error (exp.ToString ());
				ErrorMessage = exp.ToString ();
				}

			return bOk;
			}


		public bool TriggerFontColor (object Value, ref string ErrorMessage)
			{
			bool bOk = false;
			try
				{
				this.FontColor = (GraphicInfo)Value;
				bOk = true;
				}
			catch (Exception exp)
				{
				SimpleTrace.Error (exp.ToString ());
				ErrorMessage = exp.ToString ();
				}

			return bOk;
			}


		public bool TriggerTimeFormatAmPm (object Value, ref string ErrorMessage)
			{
			bool bOk = false;
			try
				{
				this.TimeFormatAmPm = (bool)Value;

				// Applied at once, so the hour text and the indicator switch without waiting for a
				// tick. Switching back to 24 hours only reformats the stored 12-hour text: at
				// 15:00, FlipHours1 stays "03" until the next tick computes "15", which differs
				// and flips.
				this.SetTimeFormatAmPm ();
				bOk = true;

				}
			catch (Exception exp)
				{
				SimpleTrace.Error (exp.ToString ());
				ErrorMessage = exp.ToString ();
				}

			return bOk;
			}


		public bool TriggerIsDateVisible (object Value, ref string ErrorMessage)
			{
			bool bOk = false;
			try
				{
				// The bool setting and the Visibility the view uses are separate properties, so
				// both are updated here.
				this.IsDateVisible = (bool)Value;
				this.SetDateState (this.IsDateVisible);
				bOk = true;
				}
			catch (Exception exp)
				{
				SimpleTrace.Error (exp.ToString ());
				ErrorMessage = exp.ToString ();
				}

			return bOk;
			}


		public bool TriggerStyleIndex (object Value, ref string ErrorMessage)
			{
			bool bOk = false;
			try
				{
				// A value that is not a boxed int, such as a long or a double, makes this unboxing
				// cast throw; the bool casts in the other helpers behave the same way.
				this.StyleIndex = (int)Value;
				bOk = true;
				}
			catch (Exception exp)
				{
				SimpleTrace.Error (exp.ToString ());
				ErrorMessage = exp.ToString ();
				}

			return bOk;
			}


		public bool TriggerZeroExtension (object Value, ref string ErrorMessage)
			{
			bool bOk = false;
			try
				{
				// The new digit format takes effect on the next tick: every single-digit field
				// then differs from its stored text, for example "07" against "7", and is
				// republished in the new form.
				this.ZeroExtension = (bool)Value;
				bOk = true;
				}
			catch (Exception exp)
				{
				SimpleTrace.Error (exp.ToString ());
				ErrorMessage = exp.ToString ();
				}

			return bOk;
			}


		public bool TriggerFormatString (object Value, ref string ErrorMessage)
			{
			bool bOk = false;
			return bOk;
			}


		/// <summary>
		/// Catches and logs anything setValues throws, so one failed update leaves the timer
		/// running; the fields after the failing step keep their old text until a later tick.
		/// </summary>
		private void _timer_Tick (object sender, EventArgs e)
            {
            try
                {
				this.setValues ();
                }
            catch (Exception exp)
                {
                SimpleTrace.Error (exp.ToString ());
                }
            }


		private void setValues ()
            {
			// Converts into the surrogate's Tzi zone; the rest of the method works only from this
			// converted value.
			this.CurrentDateTime = TimeZoneInfo.ConvertTime (DateTime.Now, this.TimeZoneSurrogate.Tzi);
			this.SetDigitFormatString ();

			// Only the 2 strings are written here; the 1 strings still hold what is shown, and the
			// comparisons below need that.
			this.FlipSeconds2 = this.CurrentDateTime.Second.ToString (this.DigitFormatString);
			this.FlipMinutes2 = this.CurrentDateTime.Minute.ToString (this.DigitFormatString);
			this.FlipHours2 = this.CurrentDateTime.Hour.ToString (this.DigitFormatString);
			this.FlipDate2 = this.CurrentDateTime.Day.ToString (this.DigitFormatString);
			this.FlipDayOfWeek2 = this.CurrentDateTime.ToString ("ddd", CultureInfo.CurrentCulture).Substring (0, 2).ToUpper ();
			this.FlipMonthOfYear2 = this.GetMonthName (this.CurrentDateTime.Month);
			this.FlipYear2 = this.CurrentDateTime.Year.ToString ("0000");

			// Must run before the comparisons. It converts FlipHours2 to 12-hour text, so at 15:00
			// both hour strings read "03" and no false flip is published.
			this.SetTimeFormatAmPm ();

			// Order inside each block matters: the pair is built from the old 1 text and the new 2
			// text before 1 is overwritten. Going from 59 to 0 seconds publishes ("59", "00").
			if (!this.FlipSeconds1.Equals (this.FlipSeconds2))
				{
				this.FlipTextSecond = new FlipValues (this.FlipSeconds1, this.FlipSeconds2);
				this.FlipSeconds1 = this.FlipSeconds2;
				}

			if (!this.FlipMinutes1.Equals (this.FlipMinutes2))
				{
				this.FlipTextMinute = new FlipValues (this.FlipMinutes1, this.FlipMinutes2);
				this.FlipMinutes1 = this.FlipMinutes2;
				}

			if (!this.FlipHours1.Equals (this.FlipHours2))
				{
				this.FlipTextHour = new FlipValues (this.FlipHours1, this.FlipHours2);
				this.FlipHours1 = this.FlipHours2;
				}

			if (!this.FlipDate1.Equals (this.FlipDate2))
				{
				this.FlipTextDate = new FlipValues (this.FlipDate1, this.FlipDate2);
				this.FlipDate1 = this.FlipDate2;
				}

			if (!this.FlipDayOfWeek1.Equals (this.FlipDayOfWeek2))
				{
				this.FlipTextDayOfTheWeek = new FlipValues (this.FlipDayOfWeek1, this.FlipDayOfWeek2);
				this.FlipDayOfWeek1 = this.FlipDayOfWeek2;
				}

			if (!this._FlipMonthOfYear1.Equals (this.FlipMonthOfYear2))
				{
				this.FlipTextMonth = new FlipValues (this.FlipMonthOfYear1, this.FlipMonthOfYear2);
				this.FlipMonthOfYear1 = this.FlipMonthOfYear2;
				}

			if (!this.FlipYear1.Equals (this.FlipYear2))
				{
				this.FlipTextYear = new FlipValues (this.FlipYear1, this.FlipYear2);
				this.FlipYear1 = this.FlipYear2;
				}
			}


		private string GetMonthName (int Month)
			{
			// DateTime.Month supplies 1 to 12; the abbreviation follows the current culture, for
			// example 3 gives "Mar" under en-US.
			return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName (Month);
			}


		/// <summary>
		/// Runs in Initialize and on every tick, so a ZeroExtension change needs no extra call.
		/// </summary>
		private void SetDigitFormatString ()
            {
			if (this.ZeroExtension)
				{
				this.DigitFormatString = "00";
				}
			else
				{
				this.DigitFormatString = "0";
				}
            }


		private void SetTimeFormatAmPm ()
			{
			if (this.TimeFormatAmPm)
				{
				// FlipAmPm is set from FlipHours1 and then overwritten from FlipHours2, so the
				// indicator follows the newest hour, read before 12 is subtracted.
				if (int.Parse (this.FlipHours1) >= 12)
					{
					this.FlipAmPm = "PM";
					}
				else
					{
					this.FlipAmPm = "AM";
					}

				if (int.Parse (this.FlipHours2) >= 12)
					{
					this.FlipAmPm = "PM";
					}
				else
					{
					this.FlipAmPm = "AM";
					}

				this.AmPmVisible = Visibility.Visible;

				// Only hours above 12 are reduced: 15 becomes "03" (or "3" without zero
				// extension), 12 stays "12" with PM, and 0 stays "00" with AM. After the first
				// tick FlipHours1 is already in 12-hour form, so it is not reduced twice.
				if (int.Parse (this.FlipHours1) > 12)
					{
					this.FlipHours1 = (int.Parse (this.FlipHours1) - 12).ToString (this.DigitFormatString);
					}

				if (int.Parse (this.FlipHours2) > 12)
					{
					this.FlipHours2 = (int.Parse (this.FlipHours2) - 12).ToString (this.DigitFormatString);
					}
				}
			else
				{
				// In 24-hour mode the hours are only reformatted with the current digit format,
				// for example "09" becomes "9" when ZeroExtension is off. Hidden keeps the
				// indicator's layout space.
				this.FlipHours1 = int.Parse (this.FlipHours1).ToString (this.DigitFormatString);
				this.FlipHours2 = int.Parse (this.FlipHours2).ToString (this.DigitFormatString);
				this.AmPmVisible = Visibility.Hidden;
				}
			}

		private void SetDateState (bool IsVisible)
			{
			if (IsVisible)
				{
				this.DateVisible = Visibility.Visible;
				}
			else
				{
				// Collapsed, unlike the Hidden used for AM/PM, frees the space the date takes up.
				this.DateVisible = Visibility.Collapsed;
				}
			}

		public override void TurnOn ()
			{
			base.TurnOn ();
			// The timer runs only while the component is on; between TurnOff and TurnOn the fields
			// keep their last text.
			this._timer.Start ();
			}

		public override void TurnOff ()
			{
			base.TurnOff ();
			// Stopping leaves the 1 and 2 strings as they were; after a restart, the first tick
			// flips every field that changed in the meantime.
			this._timer.Stop ();
			}

		public override void DataReceivedFromComponentModel (SydefenDataPacket value)
			{
			base.DataReceivedFromComponentModel (value);
			// After the base class handles the packet, its Visible value is applied to this
			// component.
			base.SetVisibility(value.Visible);
			}

        public override void Dispose()
            {
            base.Dispose();

            // The handler is detached before the timer reference is dropped, so a later tick of
            // that timer no longer calls setValues on this instance.
            this._timer.Tick -= this._timer_Tick;
            this._timer = null;
            }
		}
	}
