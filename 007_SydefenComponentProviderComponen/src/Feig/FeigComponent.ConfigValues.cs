using Sydefen.Definitions;
using Sydefen.Definitions.Feig;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Definitions.Common;




namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Config value database access

		private ConfigDbAccessManager _RTConfigValues;

		/// <summary>
		/// load a specific value from database
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		public object ConfigValuesLoad(string sName)
		{
			// Values are keyed by this instance's AutoIncrementID plus the name, so two components
			// can use the same names without overwriting each other. The call is not guarded
			// against a missing manager; callers such as AppointmentsLoad wrap it in try/catch.
			return this._RTConfigValues.GetValue(this.AutoIncrementID, sName);
		}

		/// <summary>
		/// store a specific value in database
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="Value"></param>
		public void ConfigValuesStore(string sName, object Value)
		{
			// When no runtime config store is connected (see DisconnectFromRTConfigDataStore), the
			// value is silently not stored.
			if (this._RTConfigValues != null)
				this._RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
		}

		/// <summary>
		/// get the database manager for direct database access
		/// </summary>
		/// <returns></returns>
		public ConfigDbAccessManager GetConfigManager()
		{
			return this._RTConfigValues;
		}

		/// <summary>
		/// get a list of all config names used by this component
		/// </summary>
		/// <returns></returns>
		public StringList GetPropertyNames()
		{
			StringList result = new StringList();
			try
			{
				// The three global names are added once per scanner, so with two scanners they
				// appear twice, and with no scanner the list is empty.
				foreach (FeigScanner feigScanner in this._Property_Scanner.Values)
				{
					result.Add("Users_global");
					result.Add("CalendarAppointments_" + feigScanner.Address);
					result.Add("CalendarGroupAppointments_" + feigScanner.Address);
					result.Add("CalendarAppointments_global");
					result.Add("CalendarGroupAppointments_global");
				}
			}
			catch
			{

			}
			return result;
		}
		#endregion
	}
}
