using System;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using System.Runtime.InteropServices;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.DateTimeReceiver
{
	/// <summary>
	/// Verarbeitet Date & Time Packages
	/// </summary>
	public class DateTimeReceiverComponent : SydefenComponent
	{
		#region SharedProperties

		/// <summary>
		/// SharedProperty für Packages aus CYTEZA
		/// </summary>
		public SharedProperty SPInDate { get; set; }

		/// <summary>
		/// SharedProperty für Packages aus CYTEZA
		/// </summary>
		public SharedProperty SPInTime { get; set; }
		#endregion

		#region properties
		/// <summary>
		/// Zeitintervall in Minuten bzw. immer
		/// </summary>
		public int _Property_Interval
		{
			get
			{
				// Minimum number of minutes between two clock updates from the same input; the
				// default 1440 allows one update per day.
				return (int)GetValue("DateTimeReceiver_Property_Interval");
			}
			set
			{
				SetValue("DateTimeReceiver_Property_Interval", value);
			}
		}

		/// <summary>
		/// Mit welcher Zeit sollte gearbeitet werden
		/// </summary>
		public DateTimeType _Property_Type
		{
			get
			{
				return (DateTimeType)GetValue("DateTimeReceiver_Property_Type");
			}
			set
			{
				SetValue("DateTimeReceiver_Property_Type", value);
			}
		}
		#endregion

		/// <summary>
		/// MinValue makes the first telegram always pass the interval check, because
		/// GetTotalMinutes overflows or turns large for it.
		/// </summary>
		DateTime _LastDateUpdate = DateTime.MinValue;
		DateTime _LastTimeUpdate = DateTime.MinValue;

		#region static Properties~form
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// Static Properties
			AddProperty("DateTimeReceiver_Property_Interval", typeof(int), (ushort)(FormGeneratorType.STATIC_SimpleType), 1440); //Minutes == 24h
			AddProperty("DateTimeReceiver_Property_Type", typeof(DateTimeType), (ushort)(FormGeneratorType.STATIC_SimpleType), DateTimeType.Local);

			SPInDate = SharedProperties.AddSharedProperty(GetID, "DateTimeReceiver_SP_Date", new System.Type[] { typeof(DataPointDateValue) }, this.SPHandler_Date, null, true, false);
			SPInTime = SharedProperties.AddSharedProperty(GetID, "DateTimeReceiver_SP_Time", new System.Type[] { typeof(DataPointTimeValue) }, this.SPHandler_Time, null, true, false);
		}
		#endregion

		/// <summary>
		/// Is called after all components are loaded
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
		}

		/// <summary>
		/// Is called after all components are loaded
		/// Allows to access other components not only SP's
		/// Is called for all components, not only those who are turned On
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// Turn on
		/// </summary>
		public override void TurnOn()
		{
			base.TurnOn();
		}

		/// <summary>
		/// Turn off
		/// </summary>
		public override void TurnOff()
		{
			base.TurnOff();
		}

		#region Trigger Values
		/// <summary>
		/// Triggert Werte (ohne Rückantwort)
		/// </summary>
		/// <param name="sInternalPropertyName">Eigenschaftsname (nicht Typ) z.b. 'FileName' or 'BackgroundColor'</param>
		/// <param name="value">wert dazu</param>
		/// <param name="errorMessage">ref Fehlermeldung von diesem Modul</param>
		/// <returns>true, wenn im Modul alles in Ordnung war</returns>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

			if (!result)
			{
				if (sInternalPropertyName == "DateTimeReceiver_Property_Interval")
				{
					result = TriggerIntervalChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "DateTimeReceiver_Property_Type")
				{
					result = TriggerTypeChanged(value, ref errorMessage);
				}
			}

			return result;
		}

		/// <summary>
		/// Trigger Value Handling
		/// </summary>
		public bool TriggerIntervalChanged(object value, ref string ErrorMessage)
		{
			bool result = false;

			try
			{
				if (SydefenValueChecker.IsInteger(value))
				{
					this._Property_Interval = SydefenValueConverter.ConvertToInt32(value).Value;
					result = true;
				}
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return result;
		}
		public bool TriggerTypeChanged(object value, ref string ErrorMessage)
		{
			bool result = false;

			try
			{
				this._Property_Type = (DateTimeType)value;
				result = true;
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return result;
		}
		#endregion

		/// <summary>
		/// Handles SP Request
		/// </summary>
		/// <param name="value"></param>
		/// <param name="timestamp"></param>
		/// <param name="sharedProperty"></param>
		private void SPHandler_Date(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				DateTime nowtime = DateTime.Now;
				// A date update and a time update are throttled separately, so one of each can be
				// applied within the same interval.
				int minutes = GetTotalMinutes(nowtime - this._LastDateUpdate);
				if (minutes > _Property_Interval)
				{
					// The timestamp is stored before the telegram is checked, so a telegram that
					// fails or is skipped still uses up the interval.
					this._LastDateUpdate = nowtime;
					DataPointDateValue dateValue = (DataPointDateValue)value;
					DateTime datatimeFromCytezaMessage = dateValue.ToDateTime(null);
					if (_Property_Type == DateTimeType.UTC)
					{
						// For UTC the comparison and the hour, minute and second written back use
						// universal time, matching SetSystemTime.
						nowtime = nowtime.ToUniversalTime();
					}
					double datediff = (nowtime - datatimeFromCytezaMessage).TotalDays;
					// The difference is exact to the tick, so equality is only reached if the
					// telegram carries exactly the current moment.
					if (datediff == 0)
					{
						//Do not change system time (wasted upddate)  
						return;
					}

					Win32TimeFunc.SYSTEMTIME sTime;
					// Only the date fields come from the telegram; the time of day is kept from
					// the current clock.
					sTime.wYear = Convert.ToUInt16(datatimeFromCytezaMessage.Year);
					sTime.wMonth = Convert.ToUInt16(datatimeFromCytezaMessage.Month);
					sTime.wDay = Convert.ToUInt16(datatimeFromCytezaMessage.Day);
					sTime.wDayOfWeek = Convert.ToUInt16(datatimeFromCytezaMessage.DayOfWeek);
					sTime.wHour = Convert.ToUInt16(nowtime.Hour);
					sTime.wMinute = Convert.ToUInt16(nowtime.Minute);
					sTime.wSecond = Convert.ToUInt16(nowtime.Second);
					sTime.wMilliseconds = Convert.ToUInt16(nowtime.Millisecond);
					#region Set Date
					if (_Property_Type == DateTimeType.UTC)
					{
						// Setting the clock needs the system-time privilege; a failure is only
						// traced and the interval stays used up.
						if (!Win32TimeFunc.Win32SetSystemTime(ref sTime))
						{
							SimpleTrace.Error("DateTimeReceiver: Can not set system date (no admin rights!?)");
						}
					}
					else if (_Property_Type == DateTimeType.Local)
					{
						bool success = false;
						success = Win32TimeFunc.SetLocalTime(ref sTime);
						if (!success)
						{
							SimpleTrace.Error("DateTimeReceiver: Can not set system date (no admin rights!?)");
						}
					}
					#endregion
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error("DateTimeReceiver - Error on set date request: " + exc.ToString());
			}
		}
		private void SPHandler_Time(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				DateTime nowtime = DateTime.Now;
				int minutes = GetTotalMinutes(nowtime - this._LastTimeUpdate);
				if (minutes > _Property_Interval)
				{
					this._LastTimeUpdate = nowtime;
					DataPointTimeValue timeValue = (DataPointTimeValue)value;
					DateTime datatimeFromCytezaMessage = timeValue.ToDateTime(null);
					if (_Property_Type == DateTimeType.UTC)
					{
						nowtime = nowtime.ToUniversalTime();
					}
					// Compared to the second, but a date-less telegram value usually differs by
					// days, so this check rarely skips.
					double datediff = (nowtime - datatimeFromCytezaMessage).TotalSeconds;
					if (datediff == 0)
					{
						//Do not change system time (wasted upddate)  
						return;
					}

					Win32TimeFunc.SYSTEMTIME sTime;
					// Only the time fields come from the telegram; year, month and day are kept
					// from the current clock.
					sTime.wYear = Convert.ToUInt16(nowtime.Year);
					sTime.wMonth = Convert.ToUInt16(nowtime.Month);
					sTime.wDay = Convert.ToUInt16(nowtime.Day);
					sTime.wDayOfWeek = Convert.ToUInt16(nowtime.DayOfWeek);
					sTime.wHour = Convert.ToUInt16(datatimeFromCytezaMessage.Hour);
					sTime.wMinute = Convert.ToUInt16(datatimeFromCytezaMessage.Minute);
					sTime.wSecond = Convert.ToUInt16(datatimeFromCytezaMessage.Second);
					// Milliseconds are taken from the current clock because the telegram carries
					// none.
					sTime.wMilliseconds = Convert.ToUInt16(nowtime.Millisecond); //Do not assing nowtime change time instantly (les millisecs per time package)
					#region Set Time
					if (_Property_Type == DateTimeType.UTC)
					{
						if (!Win32TimeFunc.Win32SetSystemTime(ref sTime))
						{
							SimpleTrace.Error("DateTimeReceiver: Can not set system time (no admin rights!?)");
						}
					}
					else if (_Property_Type == DateTimeType.Local)
					{
						bool success = false;
						success = Win32TimeFunc.SetLocalTime(ref sTime);
						if (!success)
						{
							SimpleTrace.Error("DateTimeReceiver: Can not set system time (no admin rights!?)");
						}
					}
					#endregion
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error("DateTimeReceiver - Error on set time request: " + exc.ToString());
			}
		}
		/// <summary>
		/// Returns whole minutes, rounded to nearest; zero, negative or overflowing spans yield
		/// interval + 1 so the caller updates.
		/// </summary>
		private int GetTotalMinutes(TimeSpan ts)
		{
			int minutes = 1;
			try
			{
				minutes = Convert.ToInt32(ts.TotalMinutes);
				//Zusätzliche  Checks für minutes 
				if (minutes <= 0) //ungültiges ergebnis, negativ oder 0
				{
					// A clock set backwards gives a negative span, which this treats as due so
					// updates are not blocked.
					minutes = this._Property_Interval + 1;
				}
			}
			catch (OverflowException)
			{
				// Convert.ToInt32 throws for spans over int.MaxValue minutes, for example from
				// MinValue to now.
				minutes = this._Property_Interval + 1;
				// kann passieren wenn  zb minutes bis   2147483647 überschreitet; vermutlich da noch nie aktualisiert wurde
			}
			return minutes;
		}

		#region Windows API
		public class Win32TimeFunc
		{
			[DllImport("kernel32.dll", EntryPoint = "SetLocalTime")]
			public static extern bool SetLocalTime(ref SYSTEMTIME lpSystemTime);

			[DllImport("kernel32.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
			public static extern bool Win32SetSystemTime(ref SYSTEMTIME st);
			/// <summary>
			/// Field order must match the Win32 SYSTEMTIME layout, with wDayOfWeek before wDay.
			/// </summary>
			public struct SYSTEMTIME
			{
				public ushort wYear;
				public ushort wMonth;
				public ushort wDayOfWeek;
				public ushort wDay;
				public ushort wHour;
				public ushort wMinute;
				public ushort wSecond;
				public ushort wMilliseconds;
			}
		}
		#endregion
	}
}
