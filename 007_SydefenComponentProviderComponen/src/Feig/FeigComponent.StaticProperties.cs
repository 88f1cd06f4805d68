/*
 * Declares the configuration settings and the component-wide shared properties, and prepares
 * runtime state once all components are on. InitStaticProperties registers the settings with
 * defaults and binds the input properties to their handlers.
 * SendValuesAfterAllComponentsAreTurnedOn rebuilds UserData and adds group guids to it, then
 * starts the driver in the background if it is activated. It then rebuilds the calendar resources,
 * sends every calendar to the editor and publishes the driver state. GenerateCalendarResourcesList
 * builds the user and group lists the editor shows.
 */
using System;
using System.IO;

using System.Threading.Tasks;

using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Paths;

using Sydefen.Definitions.Feig;
using Sydefen.ComponentUtils.Feig;

using System.Linq;

using SysPath = System.IO.Path;



namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Static Properties Handling

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// These names are the keys the _Property_ accessors read and the names TriggerValue
			// dispatches on, so renaming one means changing all three places.
			this.AddProperty("Scanner", typeof(FeigScannerList), (short)DisplayOptions.NoShowDefault, new FeigScannerList());
			this.AddProperty("Users", typeof(UserList), (short)DisplayOptions.NoShowDefault, new UserList());
			this.AddProperty("Groups", typeof(GroupList), (short)DisplayOptions.NoShowDefault, new GroupList());
			this.AddProperty("DriverOnOff", typeof(bool), (short)DisplayOptions.Normal, false);
			this.AddProperty("UseSeperateNotificationPorts", typeof(bool), (short)DisplayOptions.Normal, true);
			this.AddProperty("NotificationAck", typeof(bool), (short)DisplayOptions.Normal, false);
			this.AddProperty("CommunicationPort", typeof(int), (short)DisplayOptions.Normal, 10001);
			this.AddProperty("CommonNotificationPort", typeof(int), (short)DisplayOptions.Normal, 10005);
			this.AddProperty("CommunicationTimeout", typeof(int), (short)DisplayOptions.Normal, 500);
			this.AddProperty("RelaisOpenTime", typeof(int), (short)DisplayOptions.Normal, 2);
			this.AddProperty("PollingDelay", typeof(int), (short)DisplayOptions.Normal, 1000);
			this.AddProperty("ReconnectDelay", typeof(int), (short)DisplayOptions.Normal, 10);



			// Both input and output: SendValuesAfterAllComponentsAreTurnedOn sends the current
			// state back on it.
			this._spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(this.GetID, "SpDriverOnOff", typeof(DataPointBooleanValue),
				new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_DriverOnOff), null, true);

			this._spInVerbose = this.SharedProperties.AddSharedProperty(this.GetID, "DebugVerbose",
				new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_DebugVerbose), null, true);
			this._spInVerboseReaderStatus = this.SharedProperties.AddSharedProperty(this.GetID, "DebugVerboseReaderStatus",
				new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_DebugVerboseReaderStatus), null, true);

			// Carries every message that passes PrintMessageToDebugSp.
			this._spOutDebug = this.SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(string), null, true);

			// Written by TriggerAccessGrantedSPs; AccessTrigger is pulsed true and then false.
			this._spOutAccessTrigger = this.SharedProperties.AddSharedProperty(this.GetID, "AccessTrigger", typeof(bool), null, true);
			this._spOutLastAccessCardUniqueId = this.SharedProperties.AddSharedProperty(this.GetID, "AccsessLastCardUniqueId", typeof(string), null, true);
			this._spOutLastAccessInternalUserName = this.SharedProperties.AddSharedProperty(this.GetID, "AccsessLastInternalUserName", typeof(string), null, true);
			this._spOutLastAccessInternalUserId = this.SharedProperties.AddSharedProperty(this.GetID, "AccsessLastInternalUserId", typeof(int), null, true);
			this._spOutLastAccessReader = this.SharedProperties.AddSharedProperty(this.GetID, "AccsessLastReader", typeof(string), null, true);

			// Written by TriggerAccessDeniedSPs in the same pattern.
			this._spOutAccessDeniedTrigger = this.SharedProperties.AddSharedProperty(this.GetID, "AccessDeniedTrigger", typeof(bool), null, true);
			this._spOutLastAccessDeniedCardUniqueId = this.SharedProperties.AddSharedProperty(this.GetID, "AccsessDeniedLastCardUniqueId", typeof(string), null, true);
			this._spOutLastAccessDeniedInternalUserName = this.SharedProperties.AddSharedProperty(this.GetID, "AccsessDeniedLastInternalUserName", typeof(string), null, true);
			this._spOutLastAccessDeniedInternalUserId = this.SharedProperties.AddSharedProperty(this.GetID, "AccsessDeniedLastInternalUserId", typeof(int), null, true);
			this._spOutLastAccessDeniedReader = this.SharedProperties.AddSharedProperty(this.GetID, "AccsessDeniedLastReader", typeof(string), null, true);

			// SpImportUser and SpExportUser take a file path, while ImportUserCsv takes the CSV
			// text itself.
			this._spInUserImportFile = this.SharedProperties.AddSharedProperty(this.GetID, "SpImportUser", new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ImportUserFile), null, true);
			this._spInUserExportFile = this.SharedProperties.AddSharedProperty(this.GetID, "SpExportUser", new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ExportUserFile), null, true);
			this._spInUserImportCsv = this.SharedProperties.AddSharedProperty(this.GetID, "ImportUserCsv", new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ImportUserCsv), null, true);

			// A write to ExportUserCsvTrigger is answered on ExportUserCsv.
			this._spInUserExportCsvTrigger = this.SharedProperties.AddSharedProperty(this.GetID, "ExportUserCsvTrigger", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ExportUserCsvTrigger), null, true);
			this._spOutUserExportCsv = this.SharedProperties.AddSharedProperty(this.GetID, "ExportUserCsv", typeof(string), null, true);

			this._spInExportAccessLogAll = this.SharedProperties.AddSharedProperty(this.GetID, "ExportLogAll", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ExportLogAll), null, true);
			this._spInExportAccessLogAllForCardUniqueId = this.SharedProperties.AddSharedProperty(this.GetID, "ExportLogAllForCardUniqueId", new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ExportLogAllForCardUniqueId), null, true);
			this._spInExportAccessLogAllForInternalUserId = this.SharedProperties.AddSharedProperty(this.GetID, "ExportLogAllForInternalUserId", new Type[] { typeof(int), typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ExportLogAllForInternalUserId), null, true);

			// shared properties for the combined editor
			this._spUserCalendar = this.SharedProperties.AddSharedProperty(this.GetID, "UserCalendar", typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_Calendar), null, true);
			// Both global calendars use SPHandler_Calendar, which tells them apart by comparing
			// the property instance.
			this._spGroupCalendar = this.SharedProperties.AddSharedProperty(this.GetID, "GroupCalendar", typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_Calendar), null, true);

			//preset pass
			this._Property_Users.Scanner = this._Property_Scanner;
			// The user list holds the scanners and groups; they are linked again after load and on
			// every change to scanners, users or groups.
			this._Property_Users.Groups = this._Property_Groups;
		}

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			// UserData is keyed by card id as stored; on duplicate card ids the first user's data
			// is kept.
			this.UserData.Clear();
			foreach (User user in this._Property_Users.Values)
			{
				if (!this.UserData.ContainsKey(user.CardId))
					this.UserData.Add(user.CardId, user.GetUserData(this._Property_Scanner, this._Property_Groups));
			}

			foreach (User user in this._Property_Users.Values)
			{
				// User.Groups holds comma-separated group IDs, and each one is matched to Group.ID
				// with the group's Guid added to the user's entry. Example: "2,5" adds the guids
				// of groups 2 and 5, and IDs without a group are skipped. Users sharing a card id
				// add their groups to the same entry.
				List<string> groupIds = user.Groups.Split(',').ToList();
				foreach (string groupId in groupIds)
				{
					foreach (Group group in this._Property_Groups.Values)
					{
						if (group.ID.ToString().Equals(groupId))
						{
							if (!this.UserData.ContainsKey(user.CardId))
								break;
							this.UserData[user.CardId].Groups.Add(group.Guid.ToString());
							break;
						}
					}
				}
			}

			// Started on a thread-pool task, so this method does not wait for reader setup.
			if (this._DriverActivated)
			{
				Task.Factory.StartNew(() => this.InitFeig(true));
			}


			this.GenerateCalendarResourcesList();
			foreach (FeigScanner scanner in this._Property_Scanner.Values)
			{
				this.SendDataToEditor(scanner, true, false, false);
				this.SendDataToEditor(scanner, false, false, false);
			}
			// A null scanner sends the global user and group calendars.
			this.SendDataToEditor(null, true);
			this.SendDataToEditor(null, false);


			this._spInOutDriverOnOff.SendValue(new DataPointBooleanValue(this._DriverActivated));
		}

		/// <summary>
		/// Both lists are cleared and rebuilt, each starting with an ALL entry in pink carrying
		/// AllUsersGuid. Only users with CalenderRestriction are listed, as "Name (UserId)" with
		/// their Guid as ID. Every group is listed under its name, or "" when the name is null, and
		/// an entry that throws is traced and skipped.
		/// </summary>
		private void GenerateCalendarResourcesList()
		{
			this._UserListForCalendarEditor.Clear();
			CalendarOutput output = new CalendarOutput();
			output.ID = AllUsersGuid;
			output.Name = "ALL";
			System.Drawing.Color c = System.Drawing.Color.Pink;
			// The System.Drawing color is copied channel by channel into a WPF color.
			output.OutputColor = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
			this._UserListForCalendarEditor.AddCandidate(output);
			foreach (User user in this._Property_Users.Values)
			{
				if (user.CalenderRestriction)
				{
					try
					{
						output = new CalendarOutput();
						output.Name = string.Format("{0} ({1})", user.Name, user.UserId);
						output.ID = user.Guid;
						output.OutputColor = user.Color;
						this._UserListForCalendarEditor.AddCandidate(output);
					}
					catch (Exception e)
					{
						SimpleTrace.Error("Feig Component GenerateUserList() Exception: " + e.Message);
					}
				}
			}


			this._GroupListForCalendarEditor.Clear();

			output = new CalendarOutput();
			output.ID = AllUsersGuid;
			output.Name = "ALL";
			c = System.Drawing.Color.Pink;
			output.OutputColor = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
			this._GroupListForCalendarEditor.AddCandidate(output);
			foreach (Group group in this._Property_Groups.Values)
			{
				try
				{
					output = new CalendarOutput();
					output.Name = group.Name ?? "";
					output.ID = group.Guid;
					output.OutputColor = group.Color;
					this._GroupListForCalendarEditor.AddCandidate(output);
				}
				catch (Exception e)
				{
					SimpleTrace.Error("Feig Component GenerateUserList() Exception: " + e.Message);
				}
			}
		}
		#endregion
	}
}
