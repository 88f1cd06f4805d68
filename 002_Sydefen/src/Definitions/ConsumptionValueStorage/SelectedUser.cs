using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// A user (or client machine) that may be picked for a channel or message, and whether it is.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SelectedUser
    {
        [DataMember]
        public string UserName { get; set; } = string.Empty;

        [DataMember]
        public bool Selected { get; set; }

        [NonSerialized]
        private SelectedUserList _List;

        /// <summary>
        /// The list of the channel editor the entry is shown in (not saved).
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public SelectedUserList List
        {
            get { return _List; }
            set { _List = value; }
        }
    }
}
