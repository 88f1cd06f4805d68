using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// The recipients of a push notification sender, found by their ID as text, and the service
    /// configuration they belong to (handed in by the component; not saved with the list).
    /// </summary>
    [Serializable]
    public class RecipientList : ICloneable
    {
        #region Attributes
        private readonly List<string> _Keys = new List<string>();
        private readonly Dictionary<string, Recipient> _Entries = new Dictionary<string, Recipient>();
        #endregion Attributes

        [XmlIgnore]
        public ServiceConfiguration ServiceConfig { get; set; } = new ServiceConfiguration();

        public Recipient this[string key]
        {
            get { return _Entries[key]; }
        }

        public int Count
        {
            get { return _Keys.Count; }
        }

        public List<Recipient> Values
        {
            get { return _Keys.ConvertAll(k => _Entries[k]); }
        }

        public void Add(string key, Recipient value)
        {
            _Entries.Add(key, value);
            _Keys.Add(key);
        }

        /// <summary>
        /// Adds a recipient under its ID (the XmlSerializer fills a saved list this way).
        /// </summary>
        public void Add(Recipient value)
        {
            Add(value.ID.ToString(), value);
        }

        public bool ContainsKey(string key)
        {
            return key != null && _Entries.ContainsKey(key);
        }

        public System.Collections.Generic.IEnumerator<Recipient> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        public object Clone()
        {
            RecipientList copy = new RecipientList();
            foreach (Recipient r in Values)
            {
                copy.Add(r.ID.ToString(), (Recipient)r.Clone());
            }
            copy.ServiceConfig = ServiceConfig == null ? null : (ServiceConfiguration)ServiceConfig.Clone();
            return copy;
        }
    }
}
