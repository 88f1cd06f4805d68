using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Lists;

namespace Component.Tests
{
    /// <summary>
    /// Test helper in place of the runtime value database: keeps the values in memory.
    /// </summary>
    public class MemoryRTValueStore : IRTValueStore
    {
        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

        public object GetValue(uint AutoIncrementID, string Name)
        {
            object value;
            lock (_Values)
            {
                return _Values.TryGetValue(AutoIncrementID + "/" + Name, out value) ? value : null;
            }
        }

        public void SetValue(uint AutoIncrementID, string Name, object Value)
        {
            lock (_Values)
            {
                _Values[AutoIncrementID + "/" + Name] = Value;
            }
        }

        public void SetRTValueList(uint AutoIncrementID, RTValuesList ValueList)
        {
            foreach (KeyValuePair<string, object> kv in ValueList)
            {
                SetValue(AutoIncrementID, kv.Key, kv.Value);
            }
        }

        public void DeleteValue(uint AutoIncrementID, string Name)
        {
            lock (_Values)
            {
                _Values.Remove(AutoIncrementID + "/" + Name);
            }
        }
    }
}
