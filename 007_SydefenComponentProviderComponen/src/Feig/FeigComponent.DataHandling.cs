/*
 * Serves the shared-property requests for user import and export, access-log export, relay and
 * reader control, and calendar editing. User export writes HelperFunctions.ExportUsers output to a
 * file or to a string property, and both imports go through ImportUser. Log exports build a
 * timestamped file name and call ExportLog, which filters database rows by reader name, card id
 * and user id. Per-reader handlers find their scanner by regenerating the property name from each
 * scanner plus a suffix. Calendar data from the editor replaces the global or per-scanner list, is
 * echoed back and persisted under the config keys that AppointmentsLoad reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Feig;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Calendar;
using HelperFunctions = Sydefen.Definitions.Feig.HelperFunctions; // Calendar holds a HelperFunctions too
using Sydefen.Utils.Conversion;
using Sydefen.ComponentUtils.Feig;
using SysPath = System.IO.Path;
using System.IO;




namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Data handling (SP Handler) 
		/// <summary>
		/// A relative name is placed under ProjectPath\Export\ and refused if it resolves outside
		/// that folder; a rooted path is written as given.
		/// </summary>
		private void SPHandler_ExportUserFile(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsString(value))
			{
				// export usesrs
				string filename = (string)value.ConvertToStringDotNetType();
				// The lines are built before the try block, so an exception from ExportUsers is
				// not caught here.
				List<string> lines = HelperFunctions.ExportUsers(this.UserData, true, false);
				try
				{
					if (!SysPath.IsPathRooted(filename))
					{
						string exportFolder = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\";
						filename = exportFolder + filename;
						if (!IsInsideFolder(exportFolder, filename))
						{
							this.PrintMessageToDebugSp("Error during export of user data: invalid file name.", false, false);
							return;
						}
					}
					File.WriteAllLines(filename, lines);
					this.PrintMessageToDebugSp("User export done.", false, false);
				}
				catch (Exception e)
				{
					this.PrintMessageToDebugSp("Error during export of user data: " + e.Message, false, false);
				}
			}
		}
		/// <summary>
		/// Reads the whole file and imports it with runtimeDb false; a missing file is only
		/// reported on the debug property.
		/// </summary>
		private void SPHandler_ImportUserFile(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsString(value))
			{
				// import usesrs
				string filename = (string)value.ConvertToStringDotNetType();
				if (File.Exists(filename))
				{
					string[] lines = File.ReadAllLines(filename);
					this.ImportUser(lines, false);

					this.RuntimeValues_Save();
				}
				else
				{
					this.PrintMessageToDebugSp("Error importing file " + filename + " - File not found.", false, false);
				}
			}
		}
		/// <summary>
		/// Any incoming value triggers the export. The result is sent as one string joined with
		/// Environment.NewLine.
		/// </summary>
		private void SPHandler_ExportUserCsvTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			List<string> lines = HelperFunctions.ExportUsers(this.UserData, true, false);
			this._spOutUserExportCsv.SendValue(string.Join(Environment.NewLine, lines));
		}
		private void SPHandler_ImportUserCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsString(value))
			{
				// import usesrs
				string data = (string)value.ConvertToStringDotNetType();
				// CRLF is turned into LF before splitting, so no line keeps a trailing '\r'.
				this.ImportUser(data.Replace("\r\n", "\n").Split('\n'), false);

				this.RuntimeValues_Save();
			}
		}



		/// <summary>
		/// Returns the first scanner whose generated property name equals spName, or null; the
		/// handlers return early on null.
		/// </summary>
		private FeigScanner GetReaderChannel(string spName, string suffix)
		{
			FeigScanner retval = null;
			foreach (FeigScanner channel in this._Property_Scanner.Values)
			{
				if (HelperFunctions.GetScannerSpNameFromChannelName(channel.Name, channel.Address, suffix).Equals(spName))
				{
					retval = channel;
					break;
				}
			}
			return retval;
		}

		private void SPHandler_ExportLogAllForReader(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			FeigScanner ch = this.GetReaderChannel(sharedProperty.Name, "SpSuffixReaderExportAllAccessData");
			if (ch == null)
				return;
			string channelName = ch.Name;
			// The channel name goes into this file name as it is, while the other per-reader
			// exports replace its spaces with '-'.
			string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\Feig_log_all_for_reader_" + channelName + "_" + this.GetTimestampForFile() + ".csv";
			this.ExportLog(filename, channelName);
		}

		private void SPHandler_ExportLogForCardUniqueIdForReader(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			FeigScanner ch = this.GetReaderChannel(sharedProperty.Name, "SpSuffixReaderExportAccessDataForCardUniqueId");
			if (ch == null)
				return;
			string channelName = ch.Name;

			string cardUniqueId = "";
			if (SydefenValueChecker.IsString(value))
			{
				cardUniqueId = (string)value.ConvertToStringDotNetType();
				// Example: reader "Door 1" and card "AB/CD" give
				// Feig_log_all_for_reader_Door-1_cardId_AB_CD_<timestamp>.csv, because '/' is an
				// invalid file name character.
				string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\Feig_log_all_for_reader_" + channelName.Replace(" ", "-") + "_cardId_" + ToFileNamePart(cardUniqueId) + "_" + this.GetTimestampForFile() + ".csv";
				this.ExportLog(filename, channelName, cardUniqueId);
			}
		}

		private void SPHandler_ExportLogForInternalUserIdForReader(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			FeigScanner ch = this.GetReaderChannel(sharedProperty.Name, "SpSuffixReaderExportAccessDataForInternalUserId");
			if (ch == null)
				return;
			string channelName = ch.Name;

			// Accepts a string or a numeric value; any other type returns before exporting.
			long internalUserId = -1;
			if (SydefenValueChecker.IsString(value))
			{
				string userIdAsString = (string)value.ConvertToStringDotNetType();
				long.TryParse(userIdAsString, out internalUserId);
			}
			else if (SydefenValueChecker.IsNumeric(value))
				internalUserId = Convert.ToInt64(value.ConvertToNumericDotNetType());
			else
				return; // bail out if conversion failed

			string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + string.Format("Feig_log_all_for_reader_{0}_UserId_{1}_{2}.csv", channelName.Replace(" ", "-"), internalUserId, this.GetTimestampForFile());
			this.ExportLog(filename, channelName, null, internalUserId);
		}
		/// <summary>
		/// No filter arguments are given, so every row is exported.
		/// </summary>
		private void SPHandler_ExportLogAll(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\Feig_log_all_data_" + this.GetTimestampForFile() + ".csv";
			this.ExportLog(filename);
		}



		/// <summary>
		/// Sets relay 1 of the scanner. Only if that succeeds, it also drives the LED/buzzer output
		/// and the beep. All three get RelaisOpenTime * 10 cast to ushort, so the default of 2
		/// sends 20. Nothing happens while no wrapper exists.
		/// </summary>
		private void SPHandler_TriggerRelais(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			FeigScanner ch = this.GetReaderChannel(sharedProperty.Name, "SpSuffixReaderOutputRelais");
			if (ch == null)
				return;

			if (this._Feig != null)
			{
				string errorMessage;
				if (this._Feig.SetOutput(ch.Address, OutputTypes.TemporarelyCodeLockRelay1, OutputIndex.Default, OutputState.On, (ushort)(this._Property_RelaisOpenTime * 10), out errorMessage))
				{
					this._Feig.SetOutput(ch.Address, OutputTypes.DigitalExternalLEDOrBuzzer, OutputIndex.Default, OutputState.On, (ushort)(this._Property_RelaisOpenTime * 10), out errorMessage);
					this._Feig.SetOutput(ch.Address, OutputTypes.SignalBeep, OutputIndex.Default, OutputState.On, (ushort)(this._Property_RelaisOpenTime * 10), out errorMessage);
				}
				else
				{
					this.PrintMessageToDebugSp("Error setting relais: " + errorMessage, true, false);
				}
			}
		}
		/// <summary>
		/// The boolean goes straight to the wrapper for this scanner's address; non-boolean values
		/// and a missing wrapper do nothing.
		/// </summary>
		private void SPHandler_DeactivateReader(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			FeigScanner ch = this.GetReaderChannel(sharedProperty.Name, "SpSuffixReaderDeactivate");
			if (ch == null)
				return;

			if (SydefenValueChecker.IsBoolean(value))
			{
				bool boolValue = (bool)value.ConvertToBooleanDotNetType();
				if (this._Feig != null)
				{
					this._Feig.DeactivateReader(ch.Address, boolValue);
				}
			}
		}
		private void SPHandler_ExportLogAllForCardUniqueId(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			string cardUniqueId = "";
			if (SydefenValueChecker.IsString(value))
			{
				cardUniqueId = (string)value.ConvertToStringDotNetType();
				string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\Feig_log_all_for_unique_id_" + ToFileNamePart(cardUniqueId) + "_" + this.GetTimestampForFile() + ".csv";
				this.ExportLog(filename, null, cardUniqueId);
			}
		}
		/// <summary>
		/// An unparseable string is reported and aborts, and numbers go through Convert.ToInt32.
		/// Any other type keeps -1, which is also ExportLog's default for the user filter.
		/// </summary>
		private void SPHandler_ExportLogAllForInternalUserId(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			int internalUserId = -1;
			if (SydefenValueChecker.IsString(value))
			{
				string userIdAsString = (string)value.ConvertToStringDotNetType();
				if (!int.TryParse(userIdAsString, out internalUserId))
				{
					PrintMessageToDebugSp("Error converting " + userIdAsString + " to a valid user id (int32).", true, false);
					return;
				}
			}
			else if (SydefenValueChecker.IsNumeric(value))
				internalUserId = Convert.ToInt32(value.ConvertToNumericDotNetType());

			string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\Feig_log_all_for_internal_user_id_" + internalUserId.ToString() + "_" + this.GetTimestampForFile() + ".csv";
			this.ExportLog(filename, null, null, internalUserId);
		}

		private string GetTimestampForFile()
		{
			// Local time as year_month_day_hour_minute_second, zero-padded, so names sort in time
			// order and contain only digits and underscores.
			return DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
		}
		private static string ToFileNamePart(string value)
		{
			char[] invalid = SysPath.GetInvalidFileNameChars();
			// Each character from GetInvalidFileNameChars becomes '_', so the length stays the
			// same.
			return new string(value.Select(ch => invalid.Contains(ch) ? '_' : ch).ToArray());
		}
		private static bool IsInsideFolder(string baseFolder, string path)
		{
			// Both paths are made absolute, and the base gets exactly one trailing separator. This
			// way a sibling folder such as Export2 does not count as inside Export. Case is
			// ignored.
			string basePath = SysPath.GetFullPath(baseFolder).TrimEnd(SysPath.DirectorySeparatorChar, SysPath.AltDirectorySeparatorChar) + SysPath.DirectorySeparatorChar;
			string fullPath = SysPath.GetFullPath(path);
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}
		/// <summary>
		/// Nothing is written when no row matches. The header comes from the first row and fields
		/// are ';'-separated. A relative name goes under CommonAppDataExportPath\feig\, and a
		/// missing directory is created first.
		/// </summary>
		private void ExportLog(string filename, string readerName = null, string cardUniqueId = null, long internalUserId = -1)
		{
			SortedList<long, FeigDBRecord> rows = this._DB.GetRows(readerName, cardUniqueId, internalUserId);
			if (rows.Count > 0)
			{
				List<string> lines = new List<string>();
				lines.Add(rows.Values[0].GetCsvHeader(";"));

				foreach (FeigDBRecord record in rows.Values)
				{
					lines.Add(record.GetCsv(";"));
				}
				try
				{
					if (!SysPath.IsPathRooted(filename))
					{
						filename = Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath + "\\feig\\" + filename;
					}
					FileInfo fi = new FileInfo(filename);
					if (!Directory.Exists(fi.Directory.FullName))
						Directory.CreateDirectory(fi.Directory.FullName);
					File.WriteAllLines(filename, lines);
					this.PrintMessageToDebugSp("Log export done: " + filename, traceLog: false, verboseOnly: false);
				}
				catch (Exception e)
				{
					this.PrintMessageToDebugSp("Export Exception: " + e.Message, true, false);
				}
			}
		}


		/// <summary>
		/// A null scanner selects the global user or group calendar and its component-wide
		/// property. Otherwise the scanner's own list goes to its per-reader editor property.
		/// Outputs are the resource lists from GenerateCalendarResourcesList. The appointments are
		/// cloned, so the editor receives a snapshot, and nothing is sent when the property is not
		/// found.
		/// </summary>
		private void SendDataToEditor(FeigScanner scanner, bool userCalendar, bool IsSimpleCalendarPacket = false, bool DeleteClientID = false)
		{
			CalendarToEditorData data = new CalendarToEditorData();
			data.IgnoreUserManagement = true;
			if (DeleteClientID)
			{
				data.DeleteClientId = true;
			}
			data.IsSimpleCalendarPacket = IsSimpleCalendarPacket;
			data.Sender = CalendarDataSender.Backend;

			if (userCalendar)
				data.Outputs = this._UserListForCalendarEditor;
			else
				data.Outputs = this._GroupListForCalendarEditor;

			CalendarAppointmentList appontments = null;
			SharedProperty sprop = null;
			if (scanner == null)
			{
				if (userCalendar)
				{
					appontments = this._GlobalUserAppointments;
					sprop = this._spUserCalendar;
				}
				else
				{
					appontments = this._GlobalGroupAppointments;
					sprop = this._spGroupCalendar;
				}
			}
			else if (userCalendar)
			{
				appontments = scanner._Appointments;
				sprop = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCalendarEditor"));
			}
			else
			{
				appontments = scanner._GroupAppointments;
				sprop = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCalendarEditorGroup"));
			}
			data.Appointments = (CalendarAppointmentList)appontments.Clone();
			if (sprop != null)
				sprop.SendValue(data);
		}
		/// <summary>
		/// Rebuilds the appointment list from the editor data. Each recurrence is restored from its
		/// stored XML and the appointment is named by the recurrence Id; a restore error is traced
		/// and the appointment is still added. The sender decides the target: the global user or
		/// group property by reference, otherwise a scanner matched by either per-reader calendar
		/// suffix.
		/// </summary>
		private void SPHandler_Calendar(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			CalendarToEditorData data = (CalendarToEditorData)value;
			CalendarAppointmentList newList = new CalendarAppointmentList();
			try
			{
				if (data.Appointments != null)
				{
					foreach (CalendarAppointment appointment in data.Appointments.Values)
					{
						if (appointment.Appointment.DevXpressAppointment.RecurrenceInfo != null)
						{
							try
							{
								appointment.Appointment.DevXpressAppointment.RecurrenceInfo.FromXml(appointment.Appointment.ReccurrenceInfoXml);
							}
							catch (Exception e)
							{
								SimpleTrace.DebugError(e.ToString());
							}
							appointment.Name = appointment.Appointment.DevXpressAppointment.RecurrenceInfo.Id.ToString();
						}
						newList.AddCandidate(appointment);
					}
				}
			}
			catch
			{
				//ignore
			}

			FeigScanner scanner = null;
			bool? appointmetForUser = null;
			if (sharedProperty == this._spUserCalendar)
			{
				appointmetForUser = true;
				this._GlobalUserAppointments = newList;
			}
			else if (sharedProperty == this._spGroupCalendar)
			{
				appointmetForUser = false;
				this._GlobalGroupAppointments = newList;
			}
			else
			{
				scanner = this.GetReaderChannel(sharedProperty.Name, "SpSuffixReaderCalendarEditor");
				if (scanner != null)
				{
					appointmetForUser = true;
					scanner._Appointments = newList;
				}
				else
				{
					scanner = this.GetReaderChannel(sharedProperty.Name, "SpSuffixReaderCalendarEditorGroup");
					if (scanner != null)
					{
						appointmetForUser = false;
						scanner._GroupAppointments = newList;
					}
				}
			}
			// The list is echoed to the editor first, then persisted.
			this.SendDataToEditor(scanner, appointmetForUser.Value, data.IsSimpleCalendarPacket);
			this.AppointmentsStore(scanner, appointmetForUser.Value);
		}

		/// <summary>
		/// A null scanner uses the keys CalendarAppointments_global and
		/// CalendarGroupAppointments_global; a scanner uses CalendarAppointments_&lt;address&gt;
		/// and CalendarGroupAppointments_&lt;address&gt;. A null result keeps the current list, and
		/// any exception is swallowed, such as a value of another type or no connected config
		/// store. The lock is on the list being replaced.
		/// </summary>
		private void AppointmentsLoad(FeigScanner scanner, bool userAppointments)
		{
			if (scanner == null)
			{
				if (userAppointments)
				{
					lock (this._GlobalUserAppointments)
					{
						// ReSharper disable once UseObjectOrCollectionInitializer
						try
						{
							CalendarAppointmentList cal = (CalendarAppointmentList)this.ConfigValuesLoad("CalendarAppointments_global");
							if (cal != null)
							{
								this._GlobalUserAppointments = cal;
							}
						}
						catch
						{
							//ignore
						}
					}
				}
				else
				{
					lock (this._GlobalGroupAppointments)
					{
						// ReSharper disable once UseObjectOrCollectionInitializer
						try
						{
							CalendarAppointmentList cal = (CalendarAppointmentList)this.ConfigValuesLoad("CalendarGroupAppointments_global");
							if (cal != null)
							{
								this._GlobalGroupAppointments = cal;
							}
						}
						catch
						{
							//ignore
						}
					}
				}
				return;
			}
			if (userAppointments)
			{
				lock (scanner._Appointments)
				{
					// ReSharper disable once UseObjectOrCollectionInitializer
					try
					{
						CalendarAppointmentList cal = (CalendarAppointmentList)this.ConfigValuesLoad("CalendarAppointments_" + scanner.Address);
						if (cal != null)
						{
							scanner._Appointments = cal;
						}
					}
					catch (Exception)
					{
						//ignore
					}
				}
			}
			else
			{
				lock (scanner._GroupAppointments)
				{
					// ReSharper disable once UseObjectOrCollectionInitializer
					try
					{
						CalendarAppointmentList cal = (CalendarAppointmentList)this.ConfigValuesLoad("CalendarGroupAppointments_" + scanner.Address);
						if (cal != null)
						{
							scanner._GroupAppointments = cal;
						}
					}
					catch (Exception)
					{
						//ignore
					}
				}
			}
		}
		/// <summary>
		/// Writes under the same keys AppointmentsLoad reads. ConfigValuesStore does nothing while
		/// no config store is connected, and exceptions only go to the trace.
		/// </summary>
		private void AppointmentsStore(FeigScanner scanner, bool userAppointments)
		{
			if (scanner == null)
			{
				if (userAppointments)
				{
					lock (this._GlobalUserAppointments)
					{
						try
						{
							this.ConfigValuesStore("CalendarAppointments_global", this._GlobalUserAppointments);
						}
						catch (Exception e)
						{
							SimpleTrace.Error(e.ToString());
						}
					}
				}
				else
				{
					lock (this._GlobalGroupAppointments)
					{
						try
						{
							this.ConfigValuesStore("CalendarGroupAppointments_global", this._GlobalGroupAppointments);
						}
						catch (Exception e)
						{
							SimpleTrace.Error(e.ToString());
						}
					}
				}
				return;
			}
			if (userAppointments)
			{
				lock (scanner._Appointments)
				{
					try
					{
						this.ConfigValuesStore("CalendarAppointments_" + scanner.Address, scanner._Appointments);
					}
					catch (Exception e)
					{
						SimpleTrace.Error(e.ToString());
					}
				}
			}
			else
			{
				lock (scanner._GroupAppointments)
				{
					try
					{
						this.ConfigValuesStore("CalendarGroupAppointments_" + scanner.Address, scanner._GroupAppointments);
					}
					catch (Exception e)
					{
						SimpleTrace.Error(e.ToString());
					}
				}
			}
		}
		#endregion
	}
}
