using System.Collections.Generic;
using System.IO.BACnet;
using Sydefen.Definitions.BacNet;

namespace Sydefen.ComponentUtils.BACNet
{
    /// <summary>
    /// The discovery's fallback when a device refuses ReadPropertyMultiple: the properties of an
    /// object read one by one with ReadProperty. The object's Property_List names them; without
    /// it the common properties of an object are tried. Properties the device does not have are
    /// left out.
    /// </summary>
    public static class YabeHelper
    {
        private static readonly BacnetPropertyIds[] CommonProperties =
        {
            BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, BacnetPropertyIds.PROP_OBJECT_NAME, BacnetPropertyIds.PROP_OBJECT_TYPE,
            BacnetPropertyIds.PROP_DESCRIPTION, BacnetPropertyIds.PROP_PRESENT_VALUE, BacnetPropertyIds.PROP_STATUS_FLAGS,
            BacnetPropertyIds.PROP_EVENT_STATE, BacnetPropertyIds.PROP_OUT_OF_SERVICE, BacnetPropertyIds.PROP_UNITS,
            BacnetPropertyIds.PROP_PRIORITY_ARRAY, BacnetPropertyIds.PROP_RELINQUISH_DEFAULT, BacnetPropertyIds.PROP_ACTIVE_TEXT,
            BacnetPropertyIds.PROP_INACTIVE_TEXT, BacnetPropertyIds.PROP_MIN_PRES_VALUE, BacnetPropertyIds.PROP_MAX_PRES_VALUE,
            BacnetPropertyIds.PROP_HIGH_LIMIT, BacnetPropertyIds.PROP_LOW_LIMIT, BacnetPropertyIds.PROP_COV_INCREMENT
        };

        /// <summary>
        /// Reads the object's properties singly into one read access result; false when none could be read.
        /// </summary>
        public static bool ReadAllPropertiesBySingle(BacnetClient client, BacnetAddress adr, BacnetObjectId objectId, ref IList<BacnetReadAccessResult> values)
        {
            List<BacnetPropertyIds> ids = new List<BacnetPropertyIds>();
            IList<BacnetValue> list;
            if (client.ReadPropertyRequest(adr, objectId, BacnetPropertyIds.PROP_PROPERTY_LIST, out list) && list != null && list.Count > 0)
            {
                ids.AddRange(new[] { BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, BacnetPropertyIds.PROP_OBJECT_NAME, BacnetPropertyIds.PROP_OBJECT_TYPE });
                foreach (BacnetValue v in list)
                {
                    BacnetPropertyIds id = (BacnetPropertyIds)System.Convert.ToUInt32(v.Value);
                    if (!ids.Contains(id))
                        ids.Add(id);
                }
            }
            else
                ids.AddRange(CommonProperties);

            List<BacnetPropertyValue> read = new List<BacnetPropertyValue>();
            foreach (BacnetPropertyIds id in ids)
            {
                IList<BacnetValue> value;
                if (client.ReadPropertyRequest(adr, objectId, id, out value) && value != null)
                    read.Add(new BacnetPropertyValue { property = new BacnetPropertyReference((uint)id, uint.MaxValue), value = value });
            }
            if (read.Count == 0)
                return false;
            values = new List<BacnetReadAccessResult> { new BacnetReadAccessResult(objectId, read) };
            return true;
        }
    }
}
