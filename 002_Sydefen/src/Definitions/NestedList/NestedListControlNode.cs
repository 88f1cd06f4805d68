using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.ColorShow;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.VoIP;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// A control of a nested list. It holds the settings of every kind of control; ControlType
    /// says which apply: the dimmer's range (Min, Max, Factor), the switch text's texts, the
    /// action's value (DataPointValue1), the room temperature profile's values sent on entering
    /// and leaving a state, the camera's stream and the door phone's settings. CreateChannels
    /// makes the channels (shared properties) of its kind.
    /// </summary>
    [Serializable]
    public class NestedListControlNode : NestedListNodeBase
    {
        private static readonly Type[] BoolTypes = { typeof(bool), typeof(DataPointBooleanValue) };
        private static readonly Type[] NumberTypes = { typeof(double), typeof(float), typeof(int), typeof(uint), typeof(short), typeof(ushort), typeof(byte), typeof(DataPointValue) };

        public NestedListControlNode()
        {
            NodeType = NestedListNodeType.Control;
        }

        [XmlIgnore]
        public NestedListControlType ControlType { get; set; } = NestedListControlType.None;

        [XmlElement("ControlType")]
        public int ControlTypeValue
        {
            get { return (int)ControlType; }
            set { ControlType = (NestedListControlType)value; }
        }

        #region Dimmer, switch text
        public double Min { get; set; }
        public double Max { get; set; } = 255;
        public double Factor { get; set; } = 1;
        #endregion

        #region Switch text
        public string TextOn { get; set; } = string.Empty;
        public string TextOff { get; set; } = string.Empty;
        public string TextUndefined { get; set; } = string.Empty;
        public bool ShowTextFromList { get; set; }
        public IndexedTextList IndexedTextList { get; set; } = new IndexedTextList();
        #endregion

        #region Camera
        public string Url { get; set; } = string.Empty;
        public string UserName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public CameraType CameraTyp { get; set; } = CameraType.Invalid;
        #endregion

        #region Door phone
        public Guid DoorPhoneGuid { get; set; }
        public VoipConfigurationContainer DPSettings { get; set; }
        #endregion

        #region Data point values (action, room temperature profile)
        [XmlIgnore]
        public DataPointDataEdit DataPointValue1 { get; set; }
        [XmlIgnore]
        public DataPointDataEdit ComfortValueOn { get; set; }
        [XmlIgnore]
        public DataPointDataEdit ComfortValueOff { get; set; }
        [XmlIgnore]
        public DataPointDataEdit NightValueOn { get; set; }
        [XmlIgnore]
        public DataPointDataEdit NightValueOff { get; set; }
        [XmlIgnore]
        public DataPointDataEdit StandbyValueOn { get; set; }
        [XmlIgnore]
        public DataPointDataEdit StandbyValueOff { get; set; }

        /// <summary>
        /// The data point values as XML writes them.
        /// </summary>
        [XmlArray("DataPointValues")]
        [XmlArrayItem("Value")]
        public NestedListDataPointEntry[] DataPointValues
        {
            get
            {
                List<NestedListDataPointEntry> entries = new List<NestedListDataPointEntry>();
                foreach (KeyValuePair<string, DataPointDataEdit> value in GetDataPointValues())
                {
                    NestedListDataPointEntry entry = NestedListDataPointEntry.Create(value.Key, value.Value);
                    if (entry != null)
                    {
                        entries.Add(entry);
                    }
                }
                return entries.ToArray();
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (NestedListDataPointEntry entry in value)
                {
                    SetDataPointValue(entry.Name, entry.ToDataPointDataEdit());
                }
            }
        }

        private IEnumerable<KeyValuePair<string, DataPointDataEdit>> GetDataPointValues()
        {
            yield return new KeyValuePair<string, DataPointDataEdit>("DataPointValue1", DataPointValue1);
            yield return new KeyValuePair<string, DataPointDataEdit>("ComfortValueOn", ComfortValueOn);
            yield return new KeyValuePair<string, DataPointDataEdit>("ComfortValueOff", ComfortValueOff);
            yield return new KeyValuePair<string, DataPointDataEdit>("NightValueOn", NightValueOn);
            yield return new KeyValuePair<string, DataPointDataEdit>("NightValueOff", NightValueOff);
            yield return new KeyValuePair<string, DataPointDataEdit>("StandbyValueOn", StandbyValueOn);
            yield return new KeyValuePair<string, DataPointDataEdit>("StandbyValueOff", StandbyValueOff);
        }

        private void SetDataPointValue(string name, DataPointDataEdit value)
        {
            switch (name)
            {
                case "DataPointValue1": DataPointValue1 = value; break;
                case "ComfortValueOn": ComfortValueOn = value; break;
                case "ComfortValueOff": ComfortValueOff = value; break;
                case "NightValueOn": NightValueOn = value; break;
                case "NightValueOff": NightValueOff = value; break;
                case "StandbyValueOn": StandbyValueOn = value; break;
                case "StandbyValueOff": StandbyValueOff = value; break;
            }
        }
        #endregion

        #region Channels
        /// <summary>
        /// Adds the channels of this control to the list, named after displayName (the path of
        /// the control) and what they carry. Camera and door phone have none.
        /// </summary>
        public void CreateChannels(NestedListChannelList channels, string displayName)
        {
            switch (ControlType)
            {
                case NestedListControlType.Switch:
                    Add(channels, displayName, "State", SharedPropertyType.SP_CTRL_BOOL_STATE, SharedPropertyBehaviour.Input, null, BoolTypes);
                    Add(channels, displayName, "Switch", SharedPropertyType.SP_CTRL_BOOL_SWITCH, SharedPropertyBehaviour.INOUT, typeof(bool), BoolTypes);
                    break;
                case NestedListControlType.Dimmer:
                    Add(channels, displayName, "Status Input", SharedPropertyType.DIMMERCONTROLLER_SP_VALUE, SharedPropertyBehaviour.Input, null, NumberTypes);
                    Add(channels, displayName, "Value On", SharedPropertyType.DIMMERCONTROLLER_SP_VALUEON, SharedPropertyBehaviour.INOUT, typeof(double), NumberTypes);
                    break;
                case NestedListControlType.Jalousie:
                    Add(channels, displayName, "Up Down", SharedPropertyType.JALOUSIE_SP_DIRECTION, SharedPropertyBehaviour.INONLY, typeof(bool), null);
                    Add(channels, displayName, "Stop", SharedPropertyType.JALOUSIE_SP_HIT, SharedPropertyBehaviour.INONLY, typeof(bool), null);
                    break;
                case NestedListControlType.RTR:
                    Add(channels, displayName, "SwitState", SharedPropertyType.SP_CTRL_RTPROFIL_SWITCH, SharedPropertyBehaviour.INOUT, typeof(int), NumberTypes);
                    Add(channels, displayName, "Base Nominal Temperature", SharedPropertyType.SP_CTRL_TEMP_BNOMINAL, SharedPropertyBehaviour.INOUT, typeof(float), NumberTypes);
                    Add(channels, displayName, "Nominal Temperature", SharedPropertyType.SP_CTRL_TEMP_NOMINAL, SharedPropertyBehaviour.Input, null, NumberTypes);
                    Add(channels, displayName, "Current Temperature", SharedPropertyType.SP_CTRL_TEMP_CURRENT, SharedPropertyBehaviour.Input, null, NumberTypes);
                    Add(channels, displayName, "Comfort Value On", SharedPropertyType.SP_CTRL_TEMP_COMFORTON, SharedPropertyBehaviour.INONLY, TypeOf(ComfortValueOn), null);
                    Add(channels, displayName, "Comfort Value Off", SharedPropertyType.SP_CTRL_TEMP_COMFORTOFF, SharedPropertyBehaviour.INONLY, TypeOf(ComfortValueOff), null);
                    Add(channels, displayName, "Night On", SharedPropertyType.SP_CTRL_TEMP_NIGHTON, SharedPropertyBehaviour.INONLY, TypeOf(NightValueOn), null);
                    Add(channels, displayName, "Night Off", SharedPropertyType.SP_CTRL_TEMP_NIGHTOFF, SharedPropertyBehaviour.INONLY, TypeOf(NightValueOff), null);
                    Add(channels, displayName, "Standby Value On", SharedPropertyType.SP_CTRL_TEMP_STANDBYON, SharedPropertyBehaviour.INONLY, TypeOf(StandbyValueOn), null);
                    Add(channels, displayName, "Standby Value Off", SharedPropertyType.SP_CTRL_TEMP_STANDBYOFF, SharedPropertyBehaviour.INONLY, TypeOf(StandbyValueOff), null);
                    break;
                case NestedListControlType.Action:
                    Add(channels, displayName, "Value", SharedPropertyType.SP_CTRL_VALUE_ACTION, SharedPropertyBehaviour.INONLY, TypeOf(DataPointValue1), null);
                    break;
                case NestedListControlType.ColorShow:
                    Add(channels, displayName, "ColorShow", SharedPropertyType.SP_CTRL_COLORSHOW, SharedPropertyBehaviour.INOUT, typeof(ColorShowToEditorData), new[] { typeof(ColorShowToEditorData) });
                    break;
                case NestedListControlType.SwitchText:
                    Add(channels, displayName, "Display Value", SharedPropertyType.SWITCHTEXT_CONTROL_SP_DISPLAYVALUE, SharedPropertyBehaviour.Input, null, new[] { typeof(string), typeof(double), typeof(int), typeof(bool), typeof(DataPointValue) });
                    Add(channels, displayName, "Text State", SharedPropertyType.SWITCHTEXT_CONTROL_SP_STATE, SharedPropertyBehaviour.Input, null, BoolTypes);
                    break;
                case NestedListControlType.Calendar:
                    Add(channels, displayName, "Calendar", SharedPropertyType.SP_CTRL_CALENDAR_APPOINTMENT, SharedPropertyBehaviour.INOUT, typeof(CalendarToEditorData), new[] { typeof(CalendarToEditorData) });
                    break;
            }
        }

        private void Add(NestedListChannelList channels, string displayName, string what, SharedPropertyType spType,
            SharedPropertyBehaviour behaviour, Type sending, Type[] receiving)
        {
            NestedListChannel channel = new NestedListChannel
            {
                NestedListID = Id,
                Name = displayName + "#" + what,
                ControlType = ControlType,
                ControlSpType = spType,
                SPType = behaviour,
                TypeSendingName = sending == null ? string.Empty : sending.FullName,
                TypeReceivingNames = receiving == null ? new string[0] : Array.ConvertAll(receiving, t => t.FullName),
            };
            if (!channels.Contains(channel))
            {
                channels.AddCandidate(channel);
            }
        }

        /// <summary>
        /// The type of a configured value; any data point value while none is set.
        /// </summary>
        private static Type TypeOf(DataPointDataEdit value)
        {
            return value != null && value.DataPointValue != null ? value.DataPointValue.GetType() : typeof(DataPointValue);
        }
        #endregion
    }

    /// <summary>A switch: shows its state, switches on and off.</summary>
    [Serializable]
    public class NestedListSwitchButton : NestedListControlNode
    {
        public NestedListSwitchButton() { ControlType = NestedListControlType.Switch; }
    }

    /// <summary>A dimmer: shows its value, sets a value between Min and Max.</summary>
    [Serializable]
    public class NestedListController : NestedListControlNode
    {
        public NestedListController() { ControlType = NestedListControlType.Dimmer; }
    }

    /// <summary>A jalousie: up, down and stop.</summary>
    [Serializable]
    public class NestedListJalousieControl : NestedListControlNode
    {
        public NestedListJalousieControl() { ControlType = NestedListControlType.Jalousie; }
    }

    /// <summary>A room temperature profile: comfort, night or standby, and the base nominal temperature.</summary>
    [Serializable]
    public class NestedListRTRProfilControl : NestedListControlNode
    {
        public NestedListRTRProfilControl() { ControlType = NestedListControlType.RTR; }
    }

    /// <summary>An action: sends its value.</summary>
    [Serializable]
    public class NestedListActionControl : NestedListControlNode
    {
        public NestedListActionControl() { ControlType = NestedListControlType.Action; }
    }

    /// <summary>A camera picture.</summary>
    [Serializable]
    public class NestedListCamControl : NestedListControlNode
    {
        public NestedListCamControl() { ControlType = NestedListControlType.Cam; }
    }

    /// <summary>A colour show: its colours and sequence.</summary>
    [Serializable]
    public class NestedListColorShowControl : NestedListControlNode
    {
        public NestedListColorShowControl() { ControlType = NestedListControlType.ColorShow; }
    }

    /// <summary>A text for a value (on, off, undefined, or from the indexed texts).</summary>
    [Serializable]
    public class NestedListSwitchTextControl : NestedListControlNode
    {
        public NestedListSwitchTextControl() { ControlType = NestedListControlType.SwitchText; }
    }

    /// <summary>A door phone.</summary>
    [Serializable]
    public class NestedListDoorPhoneControl : NestedListControlNode
    {
        public NestedListDoorPhoneControl() { ControlType = NestedListControlType.DoorPhone; }
    }

    /// <summary>A switching time of a calendar.</summary>
    [Serializable]
    public class NestedListSimpleCalendarControl : NestedListControlNode
    {
        public NestedListSimpleCalendarControl() { ControlType = NestedListControlType.Calendar; }
    }
}
