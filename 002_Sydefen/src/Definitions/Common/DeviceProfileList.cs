using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The nodes of a component's device profiles, by the node ID as text.
    /// </summary>
    [Serializable]
    public class DeviceProfileList : DictionaryBase, ISharedPropertyCandidateList
    {
        /// <summary>
        /// The connection the profiles belong to (the component's connection settings).
        /// </summary>
        public object Connection { get; set; }

        /// <summary>
        /// Names the editor must not give to a node (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public DeviceProfile this[string key]
        {
            get { return (DeviceProfile)Dictionary[key]; }
            set { Dictionary[key] = value; }
        }

        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        public List<DeviceProfile> Values
        {
            get { return new List<DeviceProfile>(Dictionary.Values.Cast<DeviceProfile>()); }
        }

        public void Add(string key, DeviceProfile value)
        {
            Dictionary.Add(key, value);
        }

        public bool Contains(string key)
        {
            return Dictionary.Contains(key);
        }

        public void Remove(string key)
        {
            Dictionary.Remove(key);
        }

        /// <summary>
        /// Links every node to its parent (DeviceProfile.Parent) by ParentId.
        /// </summary>
        public void SetAllChilds()
        {
            foreach (DeviceProfile profile in Dictionary.Values)
            {
                profile.Parent = Contains(profile.ParentId.ToString()) ? this[profile.ParentId.ToString()] : null;
            }
        }

        #region ISharedPropertyCandidateList

        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add((string)candidate.GetIdentifier(), (DeviceProfile)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            Remove((string)candidate.GetIdentifier());
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return Dictionary.Contains(candidate.GetIdentifier());
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            return this[(string)candidate.GetIdentifier()];
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Dictionary.Values.GetEnumerator();
        }

        #endregion
    }
}
