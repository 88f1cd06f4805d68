using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Component.Tests
{
    /// <summary>
    /// Test helper: a channel of a channel list, identified by its number, named by its name.
    /// </summary>
    public class TestCandidate : ISharedPropertyCandidate
    {
        private SharedPropertyID _SPID;

        public TestCandidate(int number, string name)
        {
            Number = number;
            Name = name;
        }

        public int Number { get; private set; }

        public string Name { get; set; }

        public string GetName() { return Name; }

        public object GetIdentifier() { return Number; }

        public SharedPropertyID GetSPID() { return _SPID; }

        public void SetSPID(SharedPropertyID spidNew) { _SPID = spidNew; }

        public void SetInUse(bool bInUse) { }

        public bool GetInUse() { return true; }

        public void CopyFrom(ISharedPropertyCandidate isc) { Name = isc.GetName(); }

        public Type GetTypeSending() { return typeof(bool); }

        public Type[] GetTypeReceiving() { return new[] { typeof(bool) }; }
    }

    /// <summary>
    /// Test helper: a channel list; candidates are the same entry when their numbers match.
    /// </summary>
    public class TestCandidateList : ISharedPropertyCandidateList
    {
        private readonly List<ISharedPropertyCandidate> _Items = new List<ISharedPropertyCandidate>();

        public TestCandidateList(params TestCandidate[] items)
        {
            _Items.AddRange(items);
        }

        public void AddCandidate(ISharedPropertyCandidate candidate) { _Items.Add(candidate); }

        public void RemoveCandidate(ISharedPropertyCandidate candidate) { _Items.Remove(candidate); }

        public bool Contains(ISharedPropertyCandidate candidate) { return GetCandidate(candidate) != null; }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            return _Items.Find(c => c.GetIdentifier().Equals(candidate.GetIdentifier()));
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator() { return new List<ISharedPropertyCandidate>(_Items).GetEnumerator(); }
    }
}
