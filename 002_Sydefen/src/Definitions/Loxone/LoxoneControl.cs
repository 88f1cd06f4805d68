using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// A control of the Loxone Miniserver that the component serves: its UUID, name, type, room and
    /// category there, the control it belongs to (a subcontrol); the entry's Name names its shared
    /// properties. The last values sent to the control are kept (not stored), so a command that
    /// sets one part of a colour or a timer sends the others as they were.
    /// </summary>
    [Serializable]
    public class LoxoneControl : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        public string UUID { get; set; } = "";

        /// <summary>
        /// The control's name at the Miniserver.
        /// </summary>
        public string LoxoneName { get; set; } = "";

        /// <summary>
        /// The Miniserver's type of the control ("Switch", "Dimmer", "LightControllerV2", ...).
        /// </summary>
        public string Type { get; set; } = "";

        public string RoomUUID { get; set; } = "";

        public string CategoryUUID { get; set; } = "";

        /// <summary>
        /// UUID of the control this one is a subcontrol of; empty for a control of its own.
        /// </summary>
        public string ParentId { get; set; } = "";

        /// <summary>
        /// The names of the parents and the control, as the editor shows them.
        /// </summary>
        public string HierarchicalName { get; set; } = "";

        #region Last values sent (not stored)

        [System.Xml.Serialization.XmlIgnore]
        public int LastHsvHue { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int LastHsvSat { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int LastHsvVal { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public byte LastR { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public byte LastG { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public byte LastB { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int LastBrightness { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public uint LastColorTemp { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int LastMode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public uint LastDuration { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int LastSpeed { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int LastProfile { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public float LastTemperature { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int LastVentMode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int LastHeatExchanger { get; set; }

        #endregion

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            LoxoneControl other = isc as LoxoneControl;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            UUID = other.UUID;
            LoxoneName = other.LoxoneName;
            Type = other.Type;
            RoomUUID = other.RoomUUID;
            CategoryUUID = other.CategoryUUID;
            ParentId = other.ParentId;
            HierarchicalName = other.HierarchicalName;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public override string ToString()
        {
            return Name;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
