/*
 * Acts as the go-between for a calendar component and its editor view. Calendar data from the
 * component arrives on the Calendar shared property, is cached and converted into a
 * CalendarEditorTCDP for the view, while appointments edited in the view are converted back and
 * sent on the same property, tagged as coming from the visualization client. Several boolean
 * shared inputs turn into single commands for the view: Outlook import, delete all, the today
 * view, showing or hiding ribbon groups, and the allow-conflicts mode. A persisted
 * AllowConflictsProperty is published on SpOutAllowConflicts at startup. Lock usage is tracked
 * separately and merged with the cached calendar data only when GetActualValue builds a snapshot.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Calendar;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.CalendarEditor
{
	public class CalendarEditorComponent : SydefenVisibleComponent
	{
		private SharedProperty _SPInOutCalendar { get; set; }
		
		private SharedProperty _SpOutAllowConflicts { get; set; }
		
		/// <summary>
		/// Set only by SendDataToViewModel; while it is still null, GetActualValue returns null.
		/// </summary>
		private CalendarToEditorData _LastReceivedCalendarToEditorData;
		/// <summary>
		/// Null until the first LockUsage value arrives, so GetActualValue can tell whether a lock
		/// state is known at all.
		/// </summary>
		private bool? _LastReceivedLockUsage;
		
		public bool AllowConflictsProperty
		{
			get { return (bool)GetValue("AllowConflictsProperty"); }
			set { SetValue("AllowConflictsProperty", value); }
		}
		
		
		public CalendarEditorComponent()
		{
			IsLockable = true;
		}

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			// The property is saved persistently and defaults to true, so it already has a value
			// when SendValuesAfterAllComponentsAreTurnedOn reads it.
			AddProperty("AllowConflictsProperty", typeof(bool), (ushort)ECPPropertyModifiers.SavePersistent, true);
			
			_SPInOutCalendar = SharedProperties.AddSharedProperty(GetID, "Calendar", typeof(CalendarToEditorData), new Type[]{typeof(CalendarToEditorData)}, SPHandler_Calendar, null, true);
			// Registered without a stored field: these trigger inputs only start a view command,
			// and the value they receive is never read.
			SharedProperties.AddSharedProperty(GetID, "SpInTriggerOutlookImport", null, new Type[]{typeof(Boolean), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue)}, SpInTriggerOutlookImportReceived, null, true);
			SharedProperties.AddSharedProperty(GetID, "SpInTriggerDeleteAll", null, new Type[]{typeof(Boolean), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue)}, SpInTriggerDeleteAllReceived, null, true);
			SharedProperties.AddSharedProperty(GetID, "SpInTriggerTodayView", null, new Type[]{ typeof(Boolean), typeof(DataPointBooleanValue) }, SpInTriggerTodayView_ValueRecieved, null, true);
			SharedProperties.AddSharedProperty(GetID, "SPInSetAllowConflictMode", new Type[] { typeof(bool) },  SPInSetAllowConflictModeReceived, null, true);
			_SpOutAllowConflicts = SharedProperties.AddSharedProperty(GetID, "SpOutAllowConflicts", typeof(bool), null, true);
			SharedProperties.AddSharedProperty(GetID, "SpInShowHideRibbonGroupExtra", new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SpInShowHideRibbonGroupExtraReceived, null, true);
			SharedProperties.AddSharedProperty(GetID, "SpInShowHideRibbonGroupImportExport", new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SpInShowHideRibbonGroupImportExport, null, true);
			SharedProperties.AddSharedProperty(GetID, "LockUsage", null, new Type[]{typeof(Boolean)}, SPHandler_LockUsage, null, true);
		}
		
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
			// Publishes the persisted setting once every component is running, so receivers
			// connected to SpOutAllowConflicts start with the stored mode.
			_SpOutAllowConflicts.SendValue(this.AllowConflictsProperty);
		}

		public override void Dispose()
		{
			base.Dispose();
		}
		
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			// The base class gets the first try; the component's own property is handled only when
			// the base reports that it did not handle the name.
			bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (result == false)
			{
				if (sInternalPropertyName == "AllowConflictsProperty")
				{
					result = TriggerAllowConflicts(value, ref errorMessage);
				}
			}
			return result;
		}
		
		private bool TriggerAllowConflicts(object value, ref string errMsg)
		{
			bool result = true;
			try
			{
				// A value that is not a boxed bool makes the cast throw; the exception message
				// becomes the error text and the method returns false.
				AllowConflictsProperty = (bool)value;
			}
			catch (Exception ex)
			{
				result = false;
				errMsg = ex.Message;
			}
			return result;
		}
		
		private void SpInShowHideRibbonGroupExtraReceived(object value, DateTime timeStamp, SharedProperty sp)
		{
			try
			{
				// A null result from the converter is treated as false below, so an unreadable
				// value hides the group.
				bool? showBoolVal = SydefenValueConverter.ConvertToBoolean(value);
				CalendarShowHideExtraGroup pkg = new CalendarShowHideExtraGroup();
				
				// The command goes only to the client identified by the shared property, not to
				// every open view.
				pkg.ClientID = sp.ClientID;
				pkg.ID = ID;
				pkg.Show = showBoolVal ?? false;
				
				this.SendCommandToSingleView(pkg);
			}
			catch (Exception exc)
			{
				SimpleTrace.DebugError(exc.ToString());
			}
		}
		
		private void SpInShowHideRibbonGroupImportExport(object value, DateTime timeStamp, SharedProperty sp)
		{
			try
			{
				bool? showBoolVal = SydefenValueConverter.ConvertToBoolean(value);
				CalendarShowHideImportExportGroup pkg = new CalendarShowHideImportExportGroup();
				
				pkg.ClientID = sp.ClientID;
				pkg.ID = ID;
				pkg.Show = showBoolVal ?? false;
				
				this.SendCommandToSingleView(pkg);
			}
			catch (Exception exc)
			{
				SimpleTrace.DebugError(exc.ToString());
			}
		}
		
		private void SPInSetAllowConflictModeReceived(object value, DateTime timeStamp, SharedProperty sp)
		{
			try
			{
				// The mode is sent to all views and echoed on SpOutAllowConflicts; the persisted
				// AllowConflictsProperty is left unchanged.
				bool boolVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
				this.SendCommandToView(new CalendarAllowConflictsModeCommand(GetID()) { AllowConflictsMode = boolVal });
				this._SpOutAllowConflicts.SendValue(boolVal);
			}
			catch (Exception exc)
			{
				SimpleTrace.DebugError(exc.ToString());
			}
		}
		
		private void SpInTriggerTodayView_ValueRecieved(object value, DateTime timeStamp, SharedProperty sharedProperty)
		{
			try
			{
				SendCommandToSingleView(new CalendarTriggerTodayViewCmdPacket(GetID()) { ClientID = sharedProperty.ClientID });
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		
		private void SPHandler_LockUsage(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				// Cached before sending, so clients that connect later get the same lock state
				// through GetActualValue.
				_LastReceivedLockUsage = SydefenValueConverter.ConvertToBooleanDotNetType(value);
				SendLockUsageStateToViewModel(_LastReceivedLockUsage.Value);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		
		private void SpInTriggerOutlookImportReceived(object value, DateTime timeStamp, SharedProperty sharedProperty)
		{
			try
			{
				CalendarTriggerOutlookImportCmdPacket pkg = new CalendarTriggerOutlookImportCmdPacket(this.GetID());
				pkg.ClientID = sharedProperty.ClientID;
				
				SendCommandToSingleView(pkg);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		private void SpInTriggerDeleteAllReceived(object value, DateTime timeStamp, SharedProperty sharedProperty)
		{

			try
			{
				CalendarDeleteAllCmdPacket pkg = new CalendarDeleteAllCmdPacket(this.GetID());
				pkg.ClientID = sharedProperty.ClientID;
				this.SendCommandToSingleView(pkg);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		private void SPHandler_Calendar(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			CalendarToEditorData cData = null;
			
			try
			{
				// A value of another type makes the cast throw and is only logged; a null value
				// passes the cast and is skipped by the check below.
				cData = (CalendarToEditorData)value;
				
				if (cData != null)
				{
					// Unless the sender asked for the client ID to be cleared, the packet is tied
					// to the client reported by the shared property.
					if (cData.DeleteClientId == false)
					{
						cData.ClientID = sharedProperty.ClientID;
					}

					
					// Only data from the calendar component reaches the view; data tagged
					// VisualizationClient, the tag SendDataToCalendarComponent puts on view edits,
					// is not forwarded.
					if (cData.Sender == CalendarDataSender.CalendarComponent)
					{
						SendDataToViewModel(cData);
					}
				}
				
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		
		public override SydefenDataPacket GetActualValue(int ClientId)
		{
			try
			{
				if (_LastReceivedCalendarToEditorData !=  null)
				{
					// Rebuilds the snapshot from the cached calendar data and adds the cached lock
					// state if one is known, because live updates carry these two parts in
					// separate packets.
					CalendarEditorTCDP pkg = PrepareDataPacket(_LastReceivedCalendarToEditorData);
					pkg.IgnoreUserManagement = _LastReceivedCalendarToEditorData.IgnoreUserManagement;
					// Marks this packet as a reply to a current-value request, unlike the live
					// updates sent by SendDataToViewModel.
					pkg.IsGetLVRequest = true;
					
					if (_LastReceivedLockUsage != null)
					{
						pkg.LockUsage = _LastReceivedLockUsage.Value;
					}
					
					SetVisibility(pkg);
					
					return pkg;
				}
				
				
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
			
			return null;
		}
		
		private void SendDataToViewModel(CalendarToEditorData calendarData)
		{
			try
			{
				_LastReceivedCalendarToEditorData = calendarData;
				CalendarEditorTCDP pkg = PrepareDataPacket(calendarData);
				pkg.IgnoreUserManagement = calendarData.IgnoreUserManagement;
				pkg.Data.IsSimpleCalendarPacket = calendarData.IsSimpleCalendarPacket;
				// Live calendar updates carry no lock state; lock changes travel separately
				// through SendLockUsageStateToViewModel.
				pkg.LockUsage = null;
				
				SendDataToView(pkg);
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		
		private void SendLockUsageStateToViewModel(bool? LockUsageState)
		{
			try
			{
				CalendarEditorTCDP pkg = new CalendarEditorTCDP(this.ID);
				pkg.LockUsage = LockUsageState;
				// A lock-only packet carries no calendar data, so the view can tell it apart from
				// a calendar update.
				pkg.Data = null;
				
				SendDataToView(pkg);
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		
		private CalendarEditorTCDP PrepareDataPacket(CalendarToEditorData calendarData)
		{
			CalendarEditorTCDP calendarEditorTCDP = new CalendarEditorTCDP(this.ID);
			// Both lists start empty, so a null input or missing outputs or appointments still
			// give the view empty lists rather than null.
			calendarEditorTCDP.Data.CalendarOutputs = new List<CalendarOutputPacket>();
			
			try
			{
				
				
				if (calendarData != null && calendarData.Outputs != null)
				{
					
					
					// A conversion that throws ends the whole try block: the outputs added so far
					// remain, and the appointment list is not created.
					foreach (CalendarOutput item in calendarData.Outputs.Values)
					{
						CalendarOutputPacket calendarOutputPacket = CalendarOutputConverter.GetCalendarOutputPacket(item);
						calendarEditorTCDP.Data.CalendarOutputs.Add(calendarOutputPacket);
					}
				}
				
				calendarEditorTCDP.Data.Appointments = new List<CalendarAppointmentPacket>();
				
				if (calendarData != null && calendarData.Appointments != null)
				{
					
					
					foreach (CalendarAppointment appointment in calendarData.Appointments.Values)
					{
						CalendarAppointmentPacket appointmentPacket = CalendarAppointmentConverter.GetCalendarAppointmentPacket(appointment);
						calendarEditorTCDP.Data.Appointments.Add(appointmentPacket);
						
					}
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
			return calendarEditorTCDP;
		}
		
		
		/// <summary>
		/// Other packet types are ignored, and unlike the alarm clock editor this override does not
		/// call the base method.
		/// </summary>
		public override void DataReceivedFromViewModel(SydefenDataPacket value)
		{
			if (value is CalendarEditorTCDP)
			{
				SendDataToCalendarComponent((CalendarEditorTCDP)value);
			}
		}

		
		private void SendDataToCalendarComponent(CalendarEditorTCDP value)
		{
			try
			{
				CalendarToEditorData cData = new CalendarToEditorData();
				cData.ClientID = value.ClientID;
				// Only appointments are sent back; outputs edited in the view are not included.
				// With an empty list, Appointments stays null, and a null list throws, is logged,
				// and nothing is sent.
				foreach (CalendarAppointmentPacket appointmentPacket in value.Data.Appointments)
				{
					if (cData.Appointments == null)
					{
						cData.Appointments = new CalendarAppointmentList();
					}
					cData.Appointments.AddCandidate(CalendarAppointmentConverter.GetCalendarAppointment(appointmentPacket));
				}
				// This tag is what makes SPHandler_Calendar skip the data if it comes back on the
				// same property.
				cData.Sender = CalendarDataSender.VisualizationClient;
				
				_SPInOutCalendar.SendValue(cData);
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		
	}
}
