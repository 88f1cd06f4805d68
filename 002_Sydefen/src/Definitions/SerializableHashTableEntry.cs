using System;

namespace Sydefen.Definitions
{
    /// <summary>
    /// One entry of a SerializableHashTable: key, type name and the value as XML text.
    /// </summary>
    [Serializable]
    public class SerializableHashTableEntry
    {
        #region Properties
        public string Key { get; set; }
        public string TypeName { get; set; }
        public string Value { get; set; }
        #endregion Properties
    }
}
