/*
 * Connects a calendar shared property to a view that edits a single appointment. Calendar data
 * arriving on the in-out shared property is stored as the last received data. PrepareDataPacket
 * reduces it to all outputs plus only the appointment matching SimpleCalendarAppointment before it
 * goes to the view. Edits coming back from the view replace or remove that appointment inside the
 * stored data, persist it in the runtime config store, and send the whole stored data back on the
 * same shared property. The stored data and the SimpleCalendarAppointment property are the state
 * both directions share, and AfterLoad restores the appointment from the config store.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Calendar;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Calendar;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.SimpleCalendar
{
    /// <summary>
    /// Lockable visible component; the IDataConfigAccess members give it a per-instance config
    /// store, and IHasPasteAfterCopyAction lets it reset its state when pasted.
    /// </summary>
    public class SimpleCalendarComponent : SydefenVisibleComponent, IDataConfigAccess, IHasPasteAfterCopyAction
    {
        #region Properties
        /// <summary>
        /// Handle of the in-out shared property named Calendar; it is created in
        /// InitStaticProperties and used by SendDataToCalendarComponentII to send edits back, so it
        /// is null until InitStaticProperties has run.
        /// </summary>
        private SharedProperty _SPInOutCalendar;
        /// <summary>
        /// The one appointment this component shows; it is registered with DenyBinding, saved and
        /// restored through the config store, and used as the filter when building view packets.
        /// </summary>
        public CalendarAppointment SimpleCalendarAppointment
        {
            get { return (CalendarAppointment)base.GetValue("SimpleCalendarAppointment"); }
            set { base.SetValue("SimpleCalendarAppointment", value); }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Store the data, that was received last
        /// </summary>
        private CalendarToEditorData _LastReceivedCalendarToEditorData = new CalendarToEditorData();


        #endregion

        /// <summary>
        /// This component is lockable (Shared Property IN-OUT-Component)
        /// </summary>
        public SimpleCalendarComponent()
            : base()
        {
            IsLockable = true;         
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("SimpleCalendarAppointment", typeof(CalendarAppointment), PropertyKindFlags.DenyBinding, null);
            
            // The shared property both sends and receives CalendarToEditorData, and every received
            // value goes to SPHandler_Calendar.
            _SPInOutCalendar = SharedProperties.AddSharedProperty(GetID, "Calendar", typeof(CalendarToEditorData),
                new Type[]{ typeof(CalendarToEditorData) }, SPHandler_Calendar, null, true, false);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            try
            {
                // Restores the appointment saved by SendDataToCalendarComponentII under the same
                // name; a null stored value leaves the property unchanged, and any load or cast
                // exception is only traced.
                CalendarAppointment value = (CalendarAppointment)ConfigValuesLoad("SimpleCalendarAppointment");
                if (value != null)
                {
                    SimpleCalendarAppointment = value;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }



        /// <summary>
        /// Runs for every value on the Calendar shared property. The shared property's client id is
        /// copied into the data so the view packet built from it carries that id, and only data
        /// whose Sender is CalendarComponent reaches the view. A value of another type fails the
        /// cast and is traced.
        /// </summary>
        private void SPHandler_Calendar(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            CalendarToEditorData calendarData = null;

            try
            {
                calendarData = (CalendarToEditorData)value;
                if (calendarData != null)
                {
                    calendarData.ClientID = sharedProperty.ClientID;                    
                    if (calendarData.Sender == CalendarDataSender.CalendarComponent)
                    {
                        SendDataToViewModel(calendarData);
                    }
                }
            }
            catch
            {
                SimpleTrace.Error("CalendarEditor - Error converting Shared Property <Editor>");
            }
        }

        public void SendDataToViewModel(CalendarToEditorData calendarData)
        {
            try
            {
                // Kept so that later edits from the view and GetActualValue work on the most
                // recent calendar data.
                _LastReceivedCalendarToEditorData = calendarData;   
                CalendarEditorTCDP packet = PrepareDataPacket(calendarData);

                packet.LockUsage = null;  //Its an input for the view - Does the user has to block the component to modify an output?
                SendDataToView(packet);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

        }

        /// <summary>
        /// Builds the view packet: every calendar output is converted, but appointments are
        /// filtered by identifier to the one in SimpleCalendarAppointment. Data with three
        /// appointments, one of them with the same identifier, yields a packet with all outputs and
        /// one appointment. With no SimpleCalendarAppointment or null data, the appointment list is
        /// empty rather than null.
        /// </summary>
        private CalendarEditorTCDP PrepareDataPacket(CalendarToEditorData calendarData)
        {
            CalendarEditorTCDP packet = new CalendarEditorTCDP(ID);
            if (calendarData != null)
            {
                packet.ClientID = calendarData.ClientID;
            }
            packet.Data.CalendarOutputs = new List<CalendarOutputPacket>();
            if (calendarData != null && calendarData.Outputs != null)
            {
                foreach (CalendarOutput o in calendarData.Outputs.Values)
                {
                    CalendarOutputPacket resp = CalendarOutputConverter.GetCalendarOutputPacket(o);
                    packet.Data.CalendarOutputs.Add(resp);
                }
            }

            packet.Data.Appointments = new List<CalendarAppointmentPacket>();
            if (calendarData != null && calendarData.Appointments != null && SimpleCalendarAppointment != null)
            {
                foreach (CalendarAppointment o in calendarData.Appointments.Values)
                {
                    if (o.GetIdentifier().Equals(SimpleCalendarAppointment.GetIdentifier()))
                    {
                        CalendarAppointmentPacket resp = CalendarAppointmentConverter.GetCalendarAppointmentPacket(o);
                        packet.Data.Appointments.Add(resp);
                    }
                }
            }

            return packet;
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);
            // Only calendar editor packets are handled here; other packet types go only to the
            // base class.
            if (value is CalendarEditorTCDP)
            {
                SendDataToCalendarComponentII((CalendarEditorTCDP)value);
            }
        }

        /// <summary>
        /// Applies the view's edit to the stored calendar data: a packet with appointments carries
        /// the new or changed appointment, while an empty or null list means it was deleted. The
        /// old appointment is removed from the stored list before the new one is added, so the list
        /// holds a single version of it.
        /// </summary>
        private void SendDataToCalendarComponentII(CalendarEditorTCDP value)
        {
            try
            {
                //if we had received changes ....

                if (value.Data.Appointments != null && value.Data.Appointments.Count > 0)
                {
                    // Only the first appointment of the packet is used; any further ones are
                    // ignored.
                    CalendarAppointment simpleCalendarAppointment = CalendarAppointmentConverter.GetCalendarAppointment(value.Data.Appointments[0]);
                    // Without a stored appointment list, the edit is neither recorded nor assigned
                    // to SimpleCalendarAppointment, so the value persisted below stays the
                    // previous one.
                    if (_LastReceivedCalendarToEditorData.Appointments != null)
                    {
                        if (SimpleCalendarAppointment != null && SimpleCalendarAppointment != null && _LastReceivedCalendarToEditorData.Appointments.Contains(SimpleCalendarAppointment))
                        {
                            _LastReceivedCalendarToEditorData.Appointments.RemoveCandidate(SimpleCalendarAppointment);
                        }
                        _LastReceivedCalendarToEditorData.Appointments.AddCandidate(simpleCalendarAppointment);
                        SimpleCalendarAppointment = simpleCalendarAppointment;                       
                    }

                }
                else  //The appointment was deleted on the other place
                {
                    if (_LastReceivedCalendarToEditorData.Appointments.Contains(SimpleCalendarAppointment))
                    {
                        _LastReceivedCalendarToEditorData.Appointments.RemoveCandidate(SimpleCalendarAppointment);
                    }
                    SimpleCalendarAppointment = null;
                }

                // The config store mirrors the property: a set appointment is written under its
                // name and a cleared one deletes the entry, so AfterLoad restores the last state.
                if (SimpleCalendarAppointment != null)
                {
                    ConfigValuesStore("SimpleCalendarAppointment", SimpleCalendarAppointment);
                }
                else
                {
                    ConfigValueDelete("SimpleCalendarAppointment", SimpleCalendarAppointment);
                }
                

                //Simple changes in items of lists are not detected, so send it, regardless of changes were made or not...
                _LastReceivedCalendarToEditorData.ClientID = value.ClientID;
                // The stored data is sent back with the client id of the view packet and marked as
                // a simple calendar packet, after the persisting above.
                _LastReceivedCalendarToEditorData.IsSimpleCalendarPacket = true;
                _SPInOutCalendar.SendValue(_LastReceivedCalendarToEditorData);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Builds the current view state on request from the stored calendar data. Null is returned
        /// only when building the packet throws; a failure in SetVisibility still returns the built
        /// packet.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            CalendarEditorTCDP packet = null;

            try
            {
                packet = PrepareDataPacket(_LastReceivedCalendarToEditorData);
                SetVisibility(packet);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return packet;
        }



        #region Sydefen - Configuration
        /// <summary>
        /// Set by ConnectToRTConfigDataStore and cleared by DisconnectFromRTConfigDataStore;
        /// entries are keyed by this component's AutoIncrementID and a value name.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues;
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(this.AutoIncrementID, sName);
        }

        public void ConfigValueDelete(string sName, object Value)
        {
            // Without a connected store there is nothing to delete (the deletion still has to
            // reach the calendar).
            if (_RTConfigValues != null)
            {
                _RTConfigValues.DeleteValue(this.AutoIncrementID, sName);
            }
        }

        /// <summary>
        /// Writes are dropped without notice while no store is connected.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }
        #endregion

        /// <summary>
        /// Names the single value this component keeps in the config store.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList propertyList = new StringList();
            propertyList.Add("SimpleCalendarAppointment");
            return propertyList;
        }

        /// <summary>
        /// Clears the stored calendar data and the appointment, so a pasted copy does not start
        /// with the appointment of the component it was copied from.
        /// </summary>
        public void PasteAfterCopyAction()
        {
            try
            {
                _LastReceivedCalendarToEditorData = null;
                SimpleCalendarAppointment = null;
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

    }
}
