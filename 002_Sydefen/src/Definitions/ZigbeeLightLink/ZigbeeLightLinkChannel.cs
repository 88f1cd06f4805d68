using System;
using System.Collections.Generic;
using Sydefen.Definitions.PhillipsHue;

namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// A lamp of the gateway that the component controls. The gateway answers the Hue bridge's
    /// REST API, so the lamp holds and stores what a Hue lamp does (its number at the gateway, its
    /// name and kind there; the entry's Name names its shared properties, Name#Suffix).
    /// </summary>
    [Serializable]
    public class ZigbeeLightLinkChannel : PhillipsHueChannel
    {
        /// <summary>
        /// The last value each data point of the entry was sent (not stored): true when the value
        /// differs from the last one of that key, or is the first; the value is kept then.
        /// </summary>
        public bool ValueChanged(string key, object value)
        {
            object last;
            if (_LastValues.TryGetValue(key, out last) && Equals(last, value))
            {
                return false;
            }
            _LastValues[key] = value;
            return true;
        }

        [NonSerialized]
        private Dictionary<string, object> _LastValues = new Dictionary<string, object>();

        public override object Clone()
        {
            ZigbeeLightLinkChannel clone = (ZigbeeLightLinkChannel)base.Clone();
            clone._LastValues = new Dictionary<string, object>(_LastValues);
            return clone;
        }
    }
}
