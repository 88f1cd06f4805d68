/*
 * Holds the component's shared-property references and runtime state. The SharedProperty fields
 * are assigned in InitStaticProperties. The appointment lists and calendar resource lists are
 * shared by the editor handlers, the persistence code and the access check. UserData is the card
 * lookup IsValidCardIdOrPin reads; it is built at startup and replaced by an import.
 */
using System;
using System.Collections.Generic;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Feig;
using Sydefen.Definitions.Calendar;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.Feig;




namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Shared Properties

		private SharedProperty _spOutDebug;




		private SharedProperty _spInOutDriverOnOff;
		private SharedProperty _spInVerbose;
		private SharedProperty _spInVerboseReaderStatus;

		private SharedProperty _spInUserImportFile;
		private SharedProperty _spInUserExportFile;

		private SharedProperty _spInUserImportCsv;
		private SharedProperty _spInUserExportCsvTrigger;
		private SharedProperty _spOutUserExportCsv;

		private SharedProperty _spOutAccessTrigger;
		private SharedProperty _spOutLastAccessCardUniqueId;
		private SharedProperty _spOutLastAccessInternalUserName;
		private SharedProperty _spOutLastAccessInternalUserId;
		private SharedProperty _spOutLastAccessReader;

		private SharedProperty _spOutAccessDeniedTrigger;
		private SharedProperty _spOutLastAccessDeniedCardUniqueId;
		private SharedProperty _spOutLastAccessDeniedInternalUserName;
		private SharedProperty _spOutLastAccessDeniedInternalUserId;
		private SharedProperty _spOutLastAccessDeniedReader;


		private SharedProperty _spInExportAccessLogAll;
		private SharedProperty _spInExportAccessLogAllForCardUniqueId;
		private SharedProperty _spInExportAccessLogAllForInternalUserId;


		private SharedProperty _spUserCalendar;
		private SharedProperty _spGroupCalendar;

		#endregion

		/// <summary>
		/// Replaced by assignment, not changed in place, in SPHandler_Calendar and
		/// AppointmentsLoad.
		/// </summary>
		public CalendarAppointmentList _GlobalUserAppointments = new CalendarAppointmentList();
		public CalendarAppointmentList _GlobalGroupAppointments = new CalendarAppointmentList();
		private Dictionary<string, UserData> UserData = new Dictionary<string, UserData>(); // key is card id, value is user data
		private CalendarOutputList _UserListForCalendarEditor = new CalendarOutputList();
		private CalendarOutputList _GroupListForCalendarEditor = new CalendarOutputList();

		private FeigDatabaseAccessLayer _DB = new FeigDatabaseAccessLayer();

		/// <summary>
		/// Output id of the ALL calendar entry; an appointment for it matches every user.
		/// </summary>
		public static readonly Guid AllUsersGuid = new Guid("11111111-2222-3333-4444-123456789012");


		/// <summary>
		/// Filled by FillChannelMap from scanner addresses; connection and status events look up
		/// their scanner here.
		/// </summary>
		private Dictionary<string, FeigScanner> _channelsByIp = new Dictionary<string, FeigScanner>();
		private Dictionary<string, object> LastSpValues = new Dictionary<string, object>();

		/// <summary>
		/// Only Pin changes the flag stored with a history entry.
		/// </summary>
		private enum AccessType
		{
			Card,Pin
		}
	}
}
