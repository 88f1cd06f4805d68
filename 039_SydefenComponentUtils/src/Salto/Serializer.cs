/*
 * Turns access events from two sources into one common event shape and wraps them in
 * event-argument objects for consumers. The generic helper converts between XML text and objects
 * through XmlSerializer. SaltoEvent has one constructor per source: an audit-trail record read by
 * polling, or an Event taken from an event stream. Both constructors copy the fields across and
 * derive Accepted from the operation code. Only the polling path builds the description from the
 * local code table, because the stream event carries its own. EventReceivedEventArgs converts a
 * whole batch at once and flags its source, while the other argument classes only carry values.
 */
using Sydefen.ComponentUtils.Salto.EventStream;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Salto
{
    /// <summary>
    /// Static conversion between XML strings and objects; a new XmlSerializer is built on every
    /// call, so nothing is shared between calls.
    /// </summary>
    internal class Serializer
    {
        /// <summary>
        /// Reads XML text into an instance of T, with the expected root element taken from
        /// typeof(T); malformed XML or a root element that does not match makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        public static T Deserialize<T>(string input) where T : class
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));

            using (StringReader sr = new StringReader(input))
            {
                return (T)ser.Deserialize(sr);
            }
        }

        /// <summary>
        /// Writes the object using its runtime type rather than T, so an object declared as a base
        /// type still writes its own members; a null argument throws NullReferenceException at
        /// GetType.
        /// </summary>
        public static string Serialize<T>(T ObjectToSerialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, ObjectToSerialize);
                // StringWriter reports UTF-16 as its encoding, so the XML declaration in the
                // returned text says utf-16.
                return textWriter.ToString();
            }
        }
    }

    /// <summary>
    /// Common event shape filled from either source; nullable members stay null when a source does
    /// not supply them, e.g. UserName and UsedKey from a polled record, or EventID from a stream
    /// event.
    /// </summary>
    public class SaltoEvent
    {
        public long? EventID;
        /// <summary>
        /// Not nullable: when a source gives no usable time, this holds default(DateTime), i.e.
        /// DateTime.MinValue, rather than null.
        /// </summary>
        public DateTime EventDateTime;
        public long? Operation;
        public string OperationDescription;
        public bool? IsExit;
        public string DoorName;
        public string DoorID;
        public long? SubjectType;
        public string SubjectID;
        public string UserName;
        public string UsedKey;
        public bool? Accepted;

        /// <summary>
        /// Maps one polled audit-trail record.
        /// </summary>
        public SaltoEvent(SaltoDBAuditTrailReadResponse.SaltoDBAuditTrailEvent pollingEvent)
        {
            EventID = pollingEvent.EventID;
            DoorID = pollingEvent.DoorID;
            // Parsed with the current culture; if parsing fails, TryParse sets EventDateTime to
            // DateTime.MinValue and the failure is not reported.
            DateTime.TryParse(pollingEvent.EventDateTime, out EventDateTime);
            // Any nonzero value counts as an exit: 0 gives false, 1 or 2 give true.
            IsExit = pollingEvent.IsExit != 0;
            Operation = pollingEvent.Operation;
            SubjectID = pollingEvent.SubjectID;
            SubjectType = pollingEvent.SubjectType;
            // The polled record carries only the code, so the text has to come from the local
            // table.
            OperationDescription = GetOperationDescription(pollingEvent.Operation);
            Accepted = GetAcceptance(pollingEvent.Operation);
        }

        /// <summary>
        /// Maps one stream event; it has no event ID, so EventID is null, and it supplies user
        /// name, card and description directly.
        /// </summary>
        public SaltoEvent(Event streamEvent)
        {
            EventID = null;
            DoorID = streamEvent.DoorExtId;
            // Without a time, EventDateTime keeps its default value instead of throwing on .Value.
            if (streamEvent.EventDateTime.HasValue)
            {
                EventDateTime = streamEvent.EventDateTime.Value.DateTime;
            }
            IsExit = streamEvent.IsExit;
            Operation = streamEvent.OperationId;
            SubjectID = streamEvent.UserExtId;
            SubjectType = streamEvent.UserType;
            UserName = streamEvent.UserName;
            UsedKey = streamEvent.UserCardId;
            OperationDescription = streamEvent.OperationDescription;
            // Only acceptance is derived locally here; the description is taken as sent.
            Accepted = GetAcceptance(streamEvent.OperationId);
        }
        /// <summary>
        /// Classifies an operation code: true for the door opened or closed codes, false for the
        /// refused opening or closing codes, and null for every other code and for a null
        /// operation. Example: 17 gives true, 84 gives false, 37 (key inserted) gives null.
        /// </summary>
        private bool? GetAcceptance(long? operation)
        {
            bool? accepted = null;
            if (operation.HasValue)
            {
                // The two switches list disjoint codes, so at most one of them assigns a value and
                // their order does not matter.
                switch (operation)
                {
                    case 16: //Door opened: inside handle
                    case 17: //Door opened: key
                    case 18: //Door opened: key and keyboard
                    case 21: //Door opened: switch
                    case 22: //Door opened: mechanical key
                    case 23: //First double card read
                    case 24: //Door opened after second double card presented
                    case 25: //Door opened: PPD
                    case 26: //Door opened: Keypad
                    case 27: //Door opened: spare card (hotel)
                    case 28: //Door opened: online command
                    case 29: //Door most probably opened: key and pin
                    case 33: //Door closed: key
                    case 34: //Door closed: key and keyboard
                    case 35: //Door closed: keyboard
                    case 36: //Door closed: switch
                        accepted = true;
                        break;
                }

                // Codes not listed in either switch, such as 86, 94 or 99, leave the result null.
                switch (operation)
                {
                    case 81: //Opening not allowed: key not activated
                    case 82: //Opening not allowed: key expired
                    case 83: //Opening not allowed: key out of date
                    case 84: //Opening not allowed: key not allowed in this door
                    case 85: //Opening not allowed: out of time
                    case 87: //Opening not allowed: key does not override privacy
                    case 88: //Opening not allowed: old hotel guest key
                    case 89: //Opening not allowed: hotel guest key cancelled
                    case 90: //Opening not allowed: antipassback
                    case 91: //Opening not allowed: second double card not presented
                    case 92: //Opening not allowed: no associated authorization
                    case 93: //Opening not allowed: invalid PIN
                    case 95: //Opening not allowed: door in emergency state
                    case 96: //Opening not allowed: key cancelled
                    case 97: //Opening not allowed: unique opening key already used
                    case 98: //Opening not allowed: key with old renovation number
                    case 100: //Opening not allowed: run out of battery
                    case 101: //Opening not allowed: unable to audit on the key
                    case 102: //Opening not allowed: locker occupancy timeout
                    case 103: //Opening not allowed: denied by the host
                    case 107: //Opening not allowed: key with data manipulated
                    case 111: //Closing not allowed: door in emergency state
                        accepted = false;
                        break;
                }
            }
            return accepted;
        }

        /// <summary>
        /// Maps an operation code to fixed English text; the switch is a plain lookup, so the order
        /// of the cases has no effect.
        /// </summary>
        private string GetOperationDescription(int operation)
        {
            // Default for codes not listed below keeps the number visible, e.g. 200 gives "other
            // (200)".
            string description = $"other ({operation})";
            switch (operation)
            {
                case 16:
                    description = "Door opened: inside handle.";
                    break;
                case 17:
                    description = "Door opened: key.";
                    break;
                case 18:
                    description = "Door opened: key and keyboard.";
                    break;
                case 21:
                    description = "Door opened: switch.";
                    break;
                case 22:
                    description = "Door opened: mechanical key.";
                    break;
                case 23:
                    description = "First double card read";
                    break;
                case 24:
                    description = "Door opened after second double card presented.";
                    break;
                case 25:
                    description = "Door opened: PPD";
                    break;
                case 26:
                    description = "Door opened: Keypad";
                    break;
                case 27:
                    description = "Door opened: spare card (hotel)";
                    break;
                case 28:
                    description = "Door opened: online command";
                    break;
                case 29:
                    description = "Door most probably opened: key and pin.";
                    break;
                case 33:
                    description = "Door closed: key";
                    break;
                case 34:
                    description = "Door closed: key and keyboard";
                    break;
                case 35:
                    description = "Door closed: keyboard";
                    break;
                case 36:
                    description = "Door closed: switch";
                    break;
                case 37:
                    description = "Key inserted (energy saving device).";
                    break;
                case 38:
                    description = "Key removed (energy saving device).";
                    break;
                case 39:
                    description = "Room prepared (energy saving device).";
                    break;
                case 40:
                    description = "Start of privacy.";
                    break;
                case 41:
                    description = "End of privacy.";
                    break;
                case 32:
                    description = "End of office mode (keypad).";
                    break;
                case 47:
                    description = "Communication with the reader lost";
                    break;
                case 48:
                    description = "Communication with the reader reestablished";
                    break;
                case 49:
                    description = "Start of office mode.";
                    break;
                case 50:
                    description = "End of office mode.";
                    break;
                case 51:
                    description = "Hotel guest cancelled.";
                    break;
                case 54:
                    description = "Door programmed with spare key.";
                    break;
                case 55:
                    description = "New hotel guest key.";
                    break;
                case 79:
                    description = "Communication with SALTO software lost.";
                    break;
                case 80:
                    description = "Communication with SALTO software established.";
                    break;
                case 65:
                    description = "Start of office mode (online).";
                    break;
                case 66:
                    description = "End of office mode (online).";
                    break;
                case 68:
                    description = "Automatic change.";
                    break;
                case 56:
                    description = "Start of office mode (online).";
                    break;
                case 57:
                    description = "End of office mode (online).";
                    break;
                case 58:
                    description = "Start of forced closing (online).";
                    break;
                case 59:
                    description = "End of forced closing (online).";
                    break;
                case 72:
                    description = "Online peripheral updated.";
                    break;
                case 118:
                    description = "RF Lock updated";
                    break;
                case 8:
                    description = "New renovation code for key (online).";
                    break;
                case 69:
                    description = "Key updated in out-of-site mode (Online)";
                    break;
                case 76:
                    description = "Key updated (online)";
                    break;
                case 99:
                    description = "Warning: Key has not been completlely updated (online)";
                    break;
                case 78:
                    description = "Key deleted (online)";
                    break;
                case 70:
                    description = "Expiration automatically extended (offline)";
                    break;
                case 104:
                    description = "Denylisted key deleted";
                    break;
                case 81:
                    description = "Opening not allowed: key not activated";
                    break;
                case 82:
                    description = "Opening not allowed: key expired.";
                    break;
                case 83:
                    description = "Opening not allowed: key out of date.";
                    break;
                case 84:
                    description = "Opening not allowed: key not allowed in this door.";
                    break;
                case 85:
                    description = "Opening not allowed: out of time.";
                    break;
                case 87:
                    description = "Opening not allowed: key does not override privacy.";
                    break;
                case 88:
                    description = "Opening not allowed: old hotel guest key.";
                    break;
                case 89:
                    description = "Opening not allowed: hotel guest key cancelled.";
                    break;
                case 90:
                    description = "Opening not allowed: antipassback.";
                    break;
                case 91:
                    description = "Opening not allowed: second double card not presented.";
                    break;
                case 92:
                    description = "Opening not allowed: no associated authorization.";
                    break;
                case 93:
                    description = "Opening not allowed: invalid PIN.";
                    break;
                case 95:
                    description = "Opening not allowed: door in emergency state.";
                    break;
                case 96:
                    description = "Opening not allowed: key cancelled.";
                    break;
                case 97:
                    description = "Opening not allowed: unique opening key already used";
                    break;
                case 98:
                    description = "Opening not allowed: key with old renovation number";
                    break;
                case 100:
                    description = "Opening not allowed: run out of battery";
                    break;
                case 101:
                    description = "Opening not allowed: unable to audit on the key";
                    break;
                case 102:
                    description = "Opening not allowed: locker occupancy timeout";
                    break;
                case 103:
                    description = "Opening not allowed: denied by the host";
                    break;
                case 107:
                    description = "Opening not allowed: key with data manipulated";
                    break;
                case 111:
                    description = "Closing not allowed: door in emergency state.";
                    break;
                case 112:
                    description = "New renovation code.";
                    break;
                case 113:
                    description = "PPD connection.";
                    break;
                case 114:
                    description = "Time modified (daylight saving time).";
                    break;
                case 115:
                    description = "Low battery level.";
                    break;
                case 116:
                    description = "Incorrect clock value.";
                    break;
                case 117:
                    description = "RF Lock date and time updated";
                    break;
                case 119:
                    description = "Unable to perform open/close operation due to a hardware failure";
                    break;
                case 42:
                    description = "Duress alarm";
                    break;
                case 60:
                    description = "Alarm: intrusion (online).";
                    break;
                case 61:
                    description = "Alarm: tamper (online)";
                    break;
                case 62:
                    description = "Door left opened (DLO).";
                    break;
                case 63:
                    description = "End of DLO (door left opened).";
                    break;
                case 64:
                    description = "End of intrusion.";
                    break;
                case 67:
                    description = "End of tamper.";
                    break;
            }
            return description;
        }
    }

    /// <summary>
    /// Carries a diagnostic message together with the network endpoint it concerns; both members
    /// are set by whoever creates the instance.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public System.Net.EndPoint EndPoint;
        public string Message;
    }

    /// <summary>
    /// Batch of converted events for one notification; each constructor converts its whole input in
    /// order, and isStreamEvent tells the two sources apart.
    /// </summary>
    public class EventReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Not set by either constructor; it stays null unless a caller assigns it.
        /// </summary>
        public string eventsMessage;
        public bool isStreamEvent = false;
        public System.Collections.Generic.List<SaltoEvent> events;
        /// <summary>
        /// Polling source: each audit-trail record becomes one SaltoEvent in the same order; an
        /// empty list gives an empty events list, and isStreamEvent stays false.
        /// </summary>
        public EventReceivedEventArgs(System.Collections.Generic.List<SaltoDBAuditTrailReadResponse.SaltoDBAuditTrailEvent> pollingEvents)
        {
            events = new System.Collections.Generic.List<SaltoEvent>();
            foreach (var pollingEvent in pollingEvents)
            {
                events.Add(new SaltoEvent(pollingEvent));
            }
        }

        /// <summary>
        /// Stream source: converts every entry of streamEvents.Events and marks the batch as
        /// streamed.
        /// </summary>
        public EventReceivedEventArgs(EventStream.EventStream streamEvents)
        {
            isStreamEvent = true;
            events = new System.Collections.Generic.List<SaltoEvent>();
            foreach (var streamEvent in streamEvents.Events)
            {
                events.Add(new SaltoEvent(streamEvent));
            }
        }
    }

    /// <summary>
    /// Snapshot of connection state: whether the SHIP server is connected, plus the connected
    /// clients of each kind as lists of strings.
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        public bool SHIPServerConnected;
        public System.Collections.Generic.List<string> SHIPClientsConnected;
        public System.Collections.Generic.List<string> EventClientsConnected;
    }
}
