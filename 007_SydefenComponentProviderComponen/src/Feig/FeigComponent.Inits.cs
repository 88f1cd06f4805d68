/*
 * Sets up the reader driver wrapper and turns its events into shared-property values, access
 * decisions and history entries. InitFeig rebuilds the address map and replaces any existing
 * wrapper. It then subscribes to four events, passes the scanner list with the timing and port
 * settings to Init, and starts the check timer. Connection and status events update per-reader
 * outputs. A notification of type 4 with a card id sends the detection outputs and checks the card
 * against the users and calendars. It then sends granted or denied outputs, gives LED and beep
 * feedback and writes a history record.
 */
using Sydefen.Component.Definitions.Communication;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using Sydefen.ComponentUtils.Feig;
using Sydefen.Definitions.Feig;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using HelperFunctions = Sydefen.Definitions.Feig.HelperFunctions; // Calendar holds a HelperFunctions too
using Sydefen.Component.Definitions;


namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Inits, Cleanup

		/// <summary>
		/// Returns true once the wrapper exists and Init has been called, even if some readers
		/// failed. It returns false only when an exception is thrown, which is reported only when
		/// print is true.
		/// </summary>
		private bool InitFeig(bool print = true)
		{
			bool ok = false;
			this.FillChannelMap();

			try
			{
				// CleanUp's completeShutdown follows print, so a quiet re-init keeps the timer,
				// which TimerCheck_Start below replaces anyway.
				if (this._Feig != null)
					this.CleanUp(completeShutdown: print);

				this._Feig = new Feig_Wrapper();
				this._Feig.OnDebug += this._Feig_OnDebug;
				this._Feig.OnNotification += this._Feig_OnNotification;
				this._Feig.OnReaderStatus += this._Feig_OnReaderStatus;
				this._Feig.OnReaderConnection += this._Feig_OnReaderConnection;

				List<ReaderData> readerlist = new List<ReaderData>();
				foreach (FeigScanner channel in this._Property_Scanner.Values)
				{
					readerlist.Add(new ReaderData()
					{
						Name = channel.Name,
						ip = channel.Address,
						notificationPort = channel.Port
					});
				}

				string errorMessage = null;
				List<ReaderData> failedReaders = null;
				// With separate notification ports 0 is passed as the common port, otherwise
				// CommonNotificationPort. The readers Init could not set up come back in
				// failedReaders and are logged one by one.
				if (this._Feig.Init(readerlist, this._Property_PollingDelay, this._Property_ReconnectDelay, true, this._Property_NotificationAck, (uint)this._Property_CommunicationPort, out errorMessage, out failedReaders, this._Property_UseSeperateNotificationPorts ? 0 : this._Property_CommonNotificationPort))
				{
					this.PrintMessageToDebugSp("Init done.", false, false);
				}
				else
				{
					this.PrintMessageToDebugSp("Init failed (for at lest one reader): " + errorMessage, traceLog: true, verboseOnly: false);
					foreach (ReaderData rd in failedReaders)
					{
						this.PrintMessageToDebugSp("Init failed for reader " + rd.ip + ": " + rd.info, traceLog: true, verboseOnly: false);
					}
				}
				// The timer starts even when Init reports failures, so CheckConnection keeps
				// running.
				this.TimerCheck_Start();
				ok = true;
			}
			catch (Exception e)
			{
				if (print)
					this.PrintMessageToDebugSp("Init failed: " + e.Message, traceLog: true, verboseOnly: false);
			}

			return ok;

		}

		/// <summary>
		/// Keyed by Address. A second scanner with the same address is reported and left out, so
		/// events for that address reach the first one.
		/// </summary>
		private void FillChannelMap()
		{
			this._channelsByIp.Clear();
			foreach (FeigScanner readerChannel in this._Property_Scanner.Values)
			{
				if (!this._channelsByIp.ContainsKey(readerChannel.Address))
				{
					this._channelsByIp.Add(readerChannel.Address, readerChannel as FeigScanner);
				}
				else
				{
					this.PrintMessageToDebugSp("Doublicate IP adresses in the scanner list for ip " + readerChannel.Address, true, false);
				}
			}
		}
		/// <summary>
		/// Sends the connected flag to the ConnectionState property of the scanner found by the
		/// reader's ip, on every event and without change detection. Unknown ips are only logged.
		/// </summary>
		private void _Feig_OnReaderConnection(ReaderConnectionEventArgs Args)
		{
			if (Args == null || Args.readerData == null)
			{
				this.PrintMessageToDebugSp("Empty connection event", false, true);
				return;
			}

			this.PrintMessageToDebugSp($"Connection state changed for reader {Args.readerData.Name} -> {Args.readerData.connected}", true, false);
			if (this._channelsByIp.ContainsKey(Args.readerData.ip))
			{
				FeigScanner ch = this._channelsByIp[Args.readerData.ip];
				SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(ch.Name, ch.Address, "SpSuffixReaderConnectionState"));
				if (sp != null)
				{
					sp.SendValue(Args.readerData.connected);
				}
			}
			else
			{
				this.PrintMessageToDebugSp("Channel not found for reader " + Args.readerData.Name + " (" + Args.readerData.ip + ").", true, false);
			}
		}
		/// <summary>
		/// Codes and text go through UpdateReaderStatusSpIfValueChanged, so unchanged values are
		/// not sent again; events for unknown ips are ignored.
		/// </summary>
		private void _Feig_OnReaderStatus(ReaderStatusEventArgs Args)
		{
			if (this.VerboseReaderStatus)
				this.PrintMessageToDebugSp($"Status received for reader {Args.readerData.Name}. Status={Args.StatusText} / InputsValid={Args.InputsValid} / Input1={Args.Input1} / Input2={Args.Input2} / Input3={Args.Input3} / Input4={Args.Input4}", false, false);
			if (this._channelsByIp.ContainsKey(Args.readerData.ip))
			{
				try
				{
					FeigScanner ch = this._channelsByIp[Args.readerData.ip];
					this.UpdateReaderStatusSpIfValueChanged(ch, "SpSuffixReaderLastErrorCode", Args.LastError);
					this.UpdateReaderStatusSpIfValueChanged(ch, "SpSuffixReaderStateCode", Args.Status);
					this.UpdateReaderStatusSpIfValueChanged(ch, "SpSuffixReaderStateText", Args.StatusText);

					this.UpdateReaderInputs(ch, "SpSuffixReaderInputState1", Args.InputsValid, Args.Input1, Args.Input1Changed);
					this.UpdateReaderInputs(ch, "SpSuffixReaderInputState2", Args.InputsValid, Args.Input2, Args.Input2Changed);
					this.UpdateReaderInputs(ch, "SpSuffixReaderInputState3", Args.InputsValid, Args.Input3, Args.Input3Changed);
					this.UpdateReaderInputs(ch, "SpSuffixReaderInputState4", Args.InputsValid, Args.Input4, Args.Input4Changed);
				}
				catch (Exception e)
				{
					this.PrintMessageToDebugSp("_Feig_OnReaderStatus() Exception: " + e.Message, traceLog: true, verboseOnly: false);
				}
			}
		}

		/// <summary>
		/// An input arrives as a value plus a changed flag, and when inputs are invalid null is
		/// sent. If the value equals the last one sent but the reader flags a change, the inverse
		/// and then the value are sent so listeners still see an edge. Example: last true, input
		/// true, changed true sends false, then true.
		/// </summary>
		private void UpdateReaderInputs(FeigScanner ch, string spSuffix, bool inputsValid, bool inputState, bool inputChanged)
		{
			object lastValue = ch.LastValues.ContainsKey(spSuffix) ? ch.LastValues[spSuffix] : null;
			if (inputsValid)
			{
				if (lastValue == null || (bool)lastValue != inputState)
					this.UpdateReaderStatusSpIfValueChanged(ch, spSuffix, inputState);
				else if (lastValue != null && (bool)lastValue == inputState && inputChanged)
				{
					// data did not change, but the changed flag is on -> toggle state
					this.UpdateReaderStatusSpIfValueChanged(ch, spSuffix, !inputState);
					this.UpdateReaderStatusSpIfValueChanged(ch, spSuffix, inputState);
				}
			}
			else
				this.UpdateReaderStatusSpIfValueChanged(ch, spSuffix, null);
		}
		/// <summary>
		/// Sends only when ch.ValueChanged reports a change for this suffix; if the property does
		/// not exist, ValueChanged is not called.
		/// </summary>
		private void UpdateReaderStatusSpIfValueChanged(FeigScanner ch, string spSuffix, object value)
		{
			SharedProperty Sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(ch.Name, ch.Address, spSuffix));
			if (Sp != null)
			{
				bool hasChanged = ch.ValueChanged(spSuffix, value);
				if (hasChanged)
					Sp.SendValue(value);
			}
		}
		/// <summary>
		/// The wrapper's Verbose flag becomes verboseOnly, so its verbose messages appear only
		/// while Verbose is on.
		/// </summary>
		private void _Feig_OnDebug(DebugEventArgs Args)
		{
			this.PrintMessageToDebugSp("Debug Message from Feig wrapper -> " + Args.Message, false, Args.Verbose);
		}
		/// <summary>
		/// Only notifications of type 4 are handled. The scanner is found by IP through
		/// GetScannerChannel. An unknown scanner still produces the denied outputs and a history
		/// entry with empty reader name and address.
		/// </summary>
		private void _Feig_OnNotification(NotificationEventArgs Args)
		{
			if (Args == null || Args.Notification == null)
			{
				this.PrintMessageToDebugSp("Empty notification message", false, true);
				return;
			}
			else
				this.PrintMessageToDebugSp($"Notification Message from {Args.Notification.ip} ({Args.Notification.mac} -> {Args.Notification.serialNumber}): NotificationType={Args.Notification.type} ", false, true);
			string errorMessage;
			string internalUserName = "";
			int internalUserId = -1;
			if (Args.Notification.type == 4)
			{
				FeigScanner ch = this.GetScannerChannel(Args.Notification.ip);
				if (ch != null)
				{
					if (!string.IsNullOrEmpty(Args.Notification.serialNumber))
					{
						this.PrintMessageToDebugSp($"card id received: IP={Args.Notification.ip} (MAC={Args.Notification.mac} -> CardId={Args.Notification.serialNumber}): NotificationType={Args.Notification.type} ", true, false);
						SharedProperty sp;
						sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(ch.Name, ch.Address, "SpSuffixReaderCardDetectedTrigger"));
						if (sp != null)
						{
							sp.SendValue(true);
						}
						sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(ch.Name, ch.Address, "SpSuffixReaderCardDetectedCardUniqueId"));
						if (sp != null)
						{
							sp.SendValue(Args.Notification.serialNumber);
						}

						// Granted cards get LED/buzzer and beep with duration 1; denied cards get
						// duration 5 with the beep on index Light3. The trigger methods block for
						// 500 ms before this feedback is set.
						if (this.IsValidCardIdOrPin(ch, Args.Notification.serialNumber, out internalUserName, out internalUserId))
						{
							this.TriggerAccessGrantedSPs(AccessType.Card, ch.Name, ch.Address, Args.Notification.serialNumber, internalUserName, internalUserId);


							this._Feig.SetOutput(ch.Address, OutputTypes.DigitalExternalLEDOrBuzzer,
								OutputIndex.Default, OutputState.On, 1, out errorMessage);
							this._Feig.SetOutput(ch.Address, OutputTypes.SignalBeep,
								OutputIndex.Default, OutputState.On, 1,
								out errorMessage);

						}
						else
						{
							this.TriggerAccessDeniedSPs(AccessType.Card, ch.Name, ch.Address, Args.Notification.serialNumber, internalUserName, internalUserId);


							this._Feig.SetOutput(ch.Address, OutputTypes.DigitalExternalLEDOrBuzzer,
								OutputIndex.Default, OutputState.On, 5,
								out errorMessage);
							this._Feig.SetOutput(ch.Address, OutputTypes.SignalBeep,
								OutputIndex.Light3, OutputState.On, 5,
								out errorMessage);
						}
					}
					else
					{
						this.PrintMessageToDebugSp($"no card id given: IP={Args.Notification.ip} (MAC={Args.Notification.mac} -> CardId={Args.Notification.serialNumber}): NotificationType={Args.Notification.type} ", true, false);
					}
				}
				else
				{
					this.TriggerAccessDeniedSPs(AccessType.Card, "", "", Args.Notification.serialNumber, internalUserName, internalUserId);

					this.PrintMessageToDebugSp($"Scaner not found: IP={Args.Notification.ip} (MAC={Args.Notification.mac} -> CardId={Args.Notification.serialNumber}): NotificationType={Args.Notification.type} ", true, false);
				}
			}
			else
				this.PrintMessageToDebugSp($"Unhandled Notification type: IP={Args.Notification.ip} (MAC={Args.Notification.mac} -> CardId={Args.Notification.serialNumber}): NotificationType={Args.Notification.type} ", true, false);
		}

		/// <summary>
		/// Sends the per-reader valid outputs, then the component-wide last-access outputs. It
		/// pulses AccessTrigger true for 500 ms by blocking the calling thread, then records a
		/// history entry marked granted. The pin flag of the entry comes from accessType.
		/// </summary>
		private void TriggerAccessGrantedSPs(AccessType accessType, string scannerName, string scannerAddress, string cardIdOrPin, string internalUserName, int internalUserId)
		{
			SharedProperty sp;
			sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedTrigger"));
			if (sp != null)
			{
				sp.SendValue(true);
			}
			sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedCardUniqueId"));
			if (sp != null)
			{
				sp.SendValue(cardIdOrPin);
			}
			sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedInternalUserName"));
			if (sp != null)
			{
				sp.SendValue(internalUserName);
			}
			sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedInternalUserId"));
			if (sp != null)
			{
				sp.SendValue(internalUserId);
			}


			this._spOutAccessTrigger.SendValue(true);
			this._spOutLastAccessCardUniqueId.SendValue(cardIdOrPin);
			this._spOutLastAccessInternalUserName.SendValue(internalUserName);
			this._spOutLastAccessInternalUserId.SendValue(internalUserId);
			this._spOutLastAccessReader.SendValue(scannerName + " (" + scannerAddress + ")");
			System.Threading.Thread.Sleep(500);
			this._spOutAccessTrigger.SendValue(false);


			this._DB.AddNewHistoryEntry(accessType == AccessType.Pin, cardIdOrPin, internalUserId, internalUserName, scannerName, scannerAddress, true, false, "");
		}
		/// <summary>
		/// Mirrors the granted path with the invalid per-reader outputs and the AccessDenied
		/// properties; the history entry is marked denied.
		/// </summary>
		private void TriggerAccessDeniedSPs(AccessType accessType, string scannerName, string scannerAddress, string cardIdOrPin, string internalUserName, int internalUserId)
		{
			SharedProperty sp;
			sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedTrigger"));
			if (sp != null)
			{
				sp.SendValue(true);
			}
			sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedCardUniqueId"));
			if (sp != null)
			{
				sp.SendValue(cardIdOrPin);
			}
			sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedInternalUserName"));
			if (sp != null)
			{
				sp.SendValue(internalUserName);
			}
			sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedInternalUserId"));
			if (sp != null)
			{
				sp.SendValue(internalUserId);
			}


			this._spOutAccessDeniedTrigger.SendValue(true);
			this._spOutLastAccessDeniedCardUniqueId.SendValue(cardIdOrPin);
			this._spOutLastAccessDeniedInternalUserName.SendValue(internalUserName);
			this._spOutLastAccessDeniedInternalUserId.SendValue(internalUserId);
			this._spOutLastAccessDeniedReader.SendValue(scannerName + " (" + scannerAddress + ")");
			System.Threading.Thread.Sleep(500);
			this._spOutAccessDeniedTrigger.SendValue(false);


			this._DB.AddNewHistoryEntry(accessType == AccessType.Pin, cardIdOrPin, internalUserId, internalUserName, scannerName, scannerAddress, false, true, "");
		}

		/// <summary>
		/// The lookup uses the upper-cased id, so only keys stored in upper case can match. A known
		/// card sets name and id even when access is refused. The scanner must be listed by address
		/// or name. Unrestricted users pass; restricted users pass only if an appointment running
		/// now targets their guid, one of their group guids, or AllUsersGuid. The lists are
		/// searched in order (scanner user, scanner group, global user, global group), stopping at
		/// the first match.
		/// </summary>
		private bool IsValidCardIdOrPin(FeigScanner scanner, string cardIdOrPin, out string internalUserName, out int internalUserId)
		{
			internalUserName = "";
			internalUserId = -1;
			bool valid = false;
			bool inCalendar = false;
			if (this.UserData.ContainsKey(cardIdOrPin.ToUpper()))
			{
				Sydefen.Definitions.Feig.UserData user = this.UserData[cardIdOrPin.ToUpper()];
				internalUserName = user.Name;
				internalUserId = user.UserId;
				if (user.AllowedReaderAdresses.Contains(scanner.Address) || user.AllowedReaderAdresses.Contains(scanner.Name))
				{
					if (!user.RestrictAccess)
					{
						inCalendar = true;
					}
					else
					{
						ExtendedAppointment occurrence = default;
						DateTime periodStart = default;
						DateTime periodFinish = default;
						foreach (CalendarAppointment appointment in scanner._Appointments.Values)
						{
							if (appointment.IsCurrentlyRunning(DateTime.Now, ref occurrence, ref periodStart, ref periodFinish))
							{
								if (appointment.Appointment.OutputId.Equals(user.guid) || appointment.Appointment.OutputId.Equals(AllUsersGuid))
								{
									inCalendar = true;
									break;
								}
							}
						}

						if (!inCalendar)
						{
							foreach (CalendarAppointment appointment in scanner._GroupAppointments.Values)
							{
								if (appointment.IsCurrentlyRunning(DateTime.Now, ref occurrence, ref periodStart, ref periodFinish))
								{
									// Group appointments match when the user's group list contains
									// the appointment's output id as a string.
									if (user.Groups.Contains(appointment.Appointment.OutputId.ToString()) || appointment.Appointment.OutputId.Equals(AllUsersGuid))
									{
										inCalendar = true;
										break;
									}
								}
							}
						}

						if (!inCalendar)
						{
							foreach (CalendarAppointment appointment in this._GlobalUserAppointments.Values)
							{
								if (appointment.IsCurrentlyRunning(DateTime.Now, ref occurrence, ref periodStart, ref periodFinish))
								{
									if (appointment.Appointment.OutputId.Equals(user.guid) || appointment.Appointment.OutputId.Equals(AllUsersGuid))
									{
										inCalendar = true;
										break;
									}
								}
							}
						}

						if (!inCalendar)
						{
							foreach (CalendarAppointment appointment in this._GlobalGroupAppointments.Values)
							{
								if (appointment.IsCurrentlyRunning(DateTime.Now, ref occurrence, ref periodStart, ref periodFinish))
								{
									if (user.Groups.Contains(appointment.Appointment.OutputId.ToString()) || appointment.Appointment.OutputId.Equals(AllUsersGuid))
									{
										inCalendar = true;
										break;
									}
								}
							}
						}
					}
				}
			}
			valid |= inCalendar;

			return valid;
		}

		/// <summary>
		/// Compares case-insensitively after turning spaces and ':' into '-', so "AA:BB" matches
		/// "aa-bb"; a null or empty address returns null.
		/// </summary>
		private FeigScanner GetScannerChannel(string address)
		{
			if (!string.IsNullOrEmpty(address))
			{
				foreach (FeigScanner channel in this._Property_Scanner.Values)
				{
					if (channel.Address.ToLower().Replace(" ", "-").Replace(":", "-") == address.ToLower().Replace(" ", "-").Replace(":", "-"))
						return channel;
				}
			}
			return null;
		}
		private string GetBit(bool set)
		{
			if (set)
				return "1";
			return "0";
		}
		#endregion
	}
}
