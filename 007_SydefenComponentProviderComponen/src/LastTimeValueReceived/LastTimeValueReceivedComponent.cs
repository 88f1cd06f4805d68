/*
 * Sends the time at which a value arrived on the input point, formatted with DateFormatString, as
 * a string on the output point. With OnlyIfValueChanged set, the time is sent only when the
 * value's ToString text differs from the previous one. InitStaticProperties registers both
 * settings and both points. The input handler reads the settings on every call and keeps the last
 * value as the base for the next comparison. TriggerValue passes any setting the base class does
 * not handle to one of two setters.
 */
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.LastTimeValueReceived
{
	public class LastTimeValueReceivedComponent : SydefenComponent
	{
		#region Properties
		public string DateFormatString
		{
			get
			{
				return (string)GetValue("DateFormatString");
			}
			set
			{
				SetValue("DateFormatString", value);
			}
		}

		public bool OnlyIfValueChanged
		{
			get
			{
				return (bool)GetValue("OnlyIfValueChanged");
			}
			set
			{
				SetValue("OnlyIfValueChanged", value);
			}
		}
		#endregion

		/// <summary>
		/// Last input value. It is null until the first value arrives, so a first non-null value
		/// counts as changed.
		/// </summary>
		object _LastReceivedValue;

		#region Member
		Sydefen.Component.Definitions.Communication.SharedProperty _SPInputInputLastTime;
		Sydefen.Component.Definitions.Communication.SharedProperty _SPOutputLastTime;
		#endregion

		#region static Properties~form
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// Static Properties
			AddProperty("DateFormatString", typeof(string), (ushort)(FormGeneratorType.STATIC_SimpleType), string.Empty);
			AddProperty("OnlyIfValueChanged", typeof(bool), (ushort)(FormGeneratorType.STATIC_SimpleType), false);

			_SPInputInputLastTime = SharedProperties.AddSharedProperty(GetID, "SPInputLastTime", new System.Type[] { typeof(object) }, SPInputLastValueReceivedHandler, null, true, false);

			_SPOutputLastTime = SharedProperties.AddSharedProperty(GetID, "SPOutputLastTime", typeof(string), null, true);
		}
		private void SPInputLastValueReceivedHandler(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
		{
			string lastvalue = null;
			string currentvalue = null;
			try
			{
				if (OnlyIfValueChanged)
				{
					// Values are compared by their text. Two different objects with equal ToString
					// output count as unchanged, and two nulls in a row send nothing.
					lastvalue = _LastReceivedValue != null ? _LastReceivedValue.ToString() : null;
					currentvalue = value != null ? value.ToString() : null;
					if (lastvalue != currentvalue)
					{
						_SPOutputLastTime.SendValue(timestamp.ToString(DateFormatString));
					}
				}
				else
				{
					_SPOutputLastTime.SendValue(timestamp.ToString(DateFormatString));
				}

				// Updated whether or not a time was sent. If formatting or sending throws, this is
				// skipped and the old value stays as the comparison base.
				_LastReceivedValue = value;
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region Trigger Values
		/// <summary>
		/// Triggers component property
		/// </summary>
		/// <param name="sInternalPropertyName">Component property name (not types) e.g. 'FileName' or 'BackgroundColor'</param>
		/// <param name="value">Value to set</param>
		/// <param name="errorMessage">ref parameter for error message - return error message</param>
		/// <returns>true, if triggering was successful</returns>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

			if (result == false)
			{
				// Any other name leaves result false, as returned by the base class.
				switch (sInternalPropertyName)
				{
					case "DateFormatString":
						result = TriggerDateFormatString(value, ref errorMessage);
						break;

					case "OnlyIfValueChanged":
						result = TriggerOnlyIfValueChanged(value, ref errorMessage);
						break;
				}
			}

			return result;
		}

		private bool TriggerDateFormatString(object value, ref string ErrorMessage)
		{
			bool result = false;

			try
			{
				// A value that is not a string leaves the setting unchanged, but the method still
				// returns true.
				if (value is string)
				{
					this.DateFormatString = (string)value;
				}
				result = true;
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

			return result;
		}

		private bool TriggerOnlyIfValueChanged(object value, ref string ErrorMessage)
		{
			bool result = false;

			try
			{
				if (value is bool)
				{
					this.OnlyIfValueChanged = (bool)value;
				}
				result = true;
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

			return result;
		}
		#endregion
	}
}
