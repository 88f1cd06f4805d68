using System;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.DateTimeSender
{
	/// <summary>
	/// Sends the current local date and time on two outputs whenever anything arrives on the
	/// trigger input.
	/// </summary>
	public class DateTimeSenderComponent :  SydefenComponent
	{
		#region SharedProperties
		/// <summary>
		/// SP für Trigger
		/// </summary>
		public SharedProperty SPInTrigger { get; set; }

		/// <summary>
		/// SP für Datum
		/// </summary>
		public SharedProperty SPOutDate { get; set; }

		/// <summary>
		/// SP für Zeit
		/// </summary>
		public SharedProperty SPOutTime { get; set; }
		#endregion

		#region static Properties
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// The trigger accepts a plain bool or a boolean data point, and its value is never
			// read, so false triggers a send as well.
			SPInTrigger = SharedProperties.AddSharedProperty(GetID, "DateTimeSender_SP_Trigger", new System.Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPHandler_Trigger, null, true, false);
			SPOutDate = SharedProperties.AddSharedProperty(GetID, "DateTimeSender_SP_Date", typeof(DataPointDateValue), null, true);
			SPOutTime = SharedProperties.AddSharedProperty(GetID, "DateTimeSender_SP_Time", typeof(DataPointTimeValue), null, true);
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

			return result;
		}

		/// <summary>
		/// Handles SP Request
		/// </summary>
		/// <param name="value"></param>
		/// <param name="timestamp"></param>
		/// <param name="sharedProperty"></param>
		private void SPHandler_Trigger(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				// The date and time are taken from one DateTime.Now reading, so both outputs
				// describe the same instant.
				SendDateTime(DateTime.Now);
			}
			catch (Exception exc)
			{
				SimpleTrace.Error("DateTimeSender - Error on trigger request: " + exc.ToString());
			}
		}

		/// <summary>
		/// Sends date and time
		/// </summary>
		/// <param name="now"></param>
		private void SendDateTime(DateTime now)
		{
			// Get Date and Time
			DataPointDateValue dateValue = new DataPointDateValue(now);
			DataPointTimeValue timeValue = new DataPointTimeValue(now);

			// send Date and Time
			SPOutDate.SendValue(dateValue);
			// The date is sent before the time; if sending the date throws, the time is not sent
			// and the error is only traced.
			SPOutTime.SendValue(timeValue);
		}
	}
}
