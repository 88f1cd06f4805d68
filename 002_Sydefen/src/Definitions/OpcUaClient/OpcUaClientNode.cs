using System;
using System.Collections.Generic;
using Sydefen.Definitions.OPC;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OpcUaClient
{
    /// <summary>
    /// A variable of an OPC UA server: its expanded node ID, data type and how its monitored item
    /// is filtered (sampling interval in ms, deadband, change trigger).
    /// </summary>
    [Serializable]
    public class OpcUaClientNode : OpcNode, ICloneable
    {
        #region Suffixes of the node's shared properties
        public const string SUFFIX_VALUE = ".Value";
        public const string SUFFIX_STATUS_BAD = ".Bad";
        public const string SUFFIX_STATUS_GOOD = ".Good";
        public const string SUFFIX_UNCERTAIN = ".Uncertain";
        public const string SUFFIX_SERVER_TIMESTAMP = ".ServerTimestamp";
        public const string SUFFIX_SOURCE_TIMESTAMP = ".SourceTimestamp";
        public const string SUFFIX_STATUS_INFO = ".StatusInfo";
        public const string SUFFIX_STATUS_STRING = ".StatusString";
        #endregion

        /// <summary>
        /// The last values the component kept for the node (value, status), by name.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, object> _SavedValues = new Dictionary<string, object>();

        public string ExpandedNodeIdString { get; set; } = string.Empty;

        public OpcUaNodeDataTypes DataType { get; set; } = OpcUaNodeDataTypes.Other;

        public int MaxSamplingInterval { get; set; } = 1000;

        public UADeadbandType DeadbandType { get; set; } = UADeadbandType.None;

        public double DeadbandValue { get; set; }

        public UADataChangeTrigger DataChangeTrigger { get; set; } = UADataChangeTrigger.StatusValue;

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            base.CopyFrom(isc);
            OpcUaClientNode other = (OpcUaClientNode)isc;
            ExpandedNodeIdString = other.ExpandedNodeIdString;
            DataType = other.DataType;
            MaxSamplingInterval = other.MaxSamplingInterval;
            DeadbandType = other.DeadbandType;
            DeadbandValue = other.DeadbandValue;
            DataChangeTrigger = other.DataChangeTrigger;
        }

        /// <summary>
        /// Whether the value differs from the one kept under the name (no value kept counts as a
        /// change); with save, the value is kept.
        /// </summary>
        public bool ValueChanged(string name, object value, bool save = false)
        {
            object saved = GetValue(name);
            bool changed = saved == null ? value != null : !saved.Equals(value);
            if (save)
            {
                SaveValue(name, value);
            }
            return changed;
        }

        /// <summary>
        /// The value kept under the name; null for none.
        /// </summary>
        public object GetValue(string name)
        {
            lock (SavedValues)
            {
                object value;
                return SavedValues.TryGetValue(name, out value) ? value : null;
            }
        }

        public void SaveValue(string name, object value)
        {
            lock (SavedValues)
            {
                SavedValues[name] = value;
            }
        }

        private Dictionary<string, object> SavedValues
        {
            get { return _SavedValues ?? (_SavedValues = new Dictionary<string, object>()); }
        }

        public object Clone()
        {
            OpcUaClientNode clone = new OpcUaClientNode();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            clone.SetInUse(GetInUse());
            return clone;
        }
    }
}
