using System;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// One shared property of a control node of a nested list: the node (NestedListID), what it
    /// carries (ControlSpType) and how the views use it (SPType): INOUT, the view's input is sent
    /// and values received are shown; INONLY, the view's input is only sent; Input, values
    /// received are only shown. Its key stays the same when the node is renamed or moved:
    /// node id and what it carries.
    /// </summary>
    [Serializable]
    public class NestedListChannel : ISharedPropertyCandidate
    {
        public int NestedListID { get; set; }

        /// <summary>
        /// Name of the shared property: the path of the node and what it carries
        /// ("Home#Kitchen#Light#Switch").
        /// </summary>
        public string Name { get; set; } = string.Empty;

        [XmlIgnore]
        public NestedListControlType ControlType { get; set; }

        [XmlElement("ControlType")]
        public int ControlTypeValue
        {
            get { return (int)ControlType; }
            set { ControlType = (NestedListControlType)value; }
        }

        public SharedPropertyType ControlSpType { get; set; }

        public SharedPropertyBehaviour SPType { get; set; }

        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// Full names of the types sent (empty: none) and accepted (none: nothing is received).
        /// </summary>
        public string TypeSendingName { get; set; } = string.Empty;
        public string[] TypeReceivingNames { get; set; } = new string[0];

        [XmlIgnore]
        public bool InUse { get; set; }

        public static string GetKey(int nestedListId, SharedPropertyType spType)
        {
            return nestedListId + "/" + spType;
        }

        #region ISharedPropertyCandidate
        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return GetKey(NestedListID, ControlSpType);
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            InUse = bInUse;
        }

        public bool GetInUse()
        {
            return InUse;
        }

        /// <summary>
        /// Takes over name, kind and types; the shared property (SPID) stays.
        /// </summary>
        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            NestedListChannel other = isc as NestedListChannel;
            if (other == null)
            {
                return;
            }
            NestedListID = other.NestedListID;
            Name = other.Name;
            ControlType = other.ControlType;
            ControlSpType = other.ControlSpType;
            SPType = other.SPType;
            TypeSendingName = other.TypeSendingName;
            TypeReceivingNames = other.TypeReceivingNames == null ? new string[0] : (string[])other.TypeReceivingNames.Clone();
        }

        public Type GetTypeSending()
        {
            return string.IsNullOrEmpty(TypeSendingName) ? null : Type.GetType(TypeSendingName);
        }

        public Type[] GetTypeReceiving()
        {
            if (TypeReceivingNames == null || TypeReceivingNames.Length == 0)
            {
                return null;
            }
            return TypeReceivingNames.Select(n => Type.GetType(n)).Where(t => t != null).ToArray();
        }
        #endregion ISharedPropertyCandidate

        public override string ToString()
        {
            return Name;
        }
    }
}
