// Stand-in for the BACnet library (System.IO.BACnet.Storage): the objects of a BACnet device held in memory, as a
// device answers ReadProperty, ReadPropertyMultiple and WriteProperty from them. Each property keeps its values as
// text (Property.Value) with its application tag; reads turn them into BacnetValues, writes back into text.
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.BacNet;

namespace System.IO.BACnet.Storage
{
    public class DeviceStorage
    {
        public enum ErrorCodes
        {
            Good = 0,
            GenericError = -1,
            NotExist = -2,
            NotForMe = -3,
            WriteAccessDenied = -4,
            UnknownObject = -5,
            UnknownProperty = -6
        }

        public uint DeviceId { get; set; }

        public Object[] Objects { get; set; } = new Object[0];

        public delegate void ChangeOfValueHandler(DeviceStorage sender, BacnetObjectId objectId, BacnetPropertyIds propertyId, uint arrayIndex, IList<BacnetValue> value);
        public delegate void ReadOverrideHandler(BacnetObjectId objectId, BacnetPropertyIds propertyId, uint arrayIndex, out IList<BacnetValue> value, out ErrorCodes status, out bool handled);

        /// <summary>Raised after a write changed a property.</summary>
        public event ChangeOfValueHandler ChangeOfValue;

        /// <summary>Asked before each read: a handler may answer it instead of the storage.</summary>
        public event ReadOverrideHandler ReadOverride;

        public Object FindObject(BacnetObjectId objectId) =>
            Objects.FirstOrDefault(o => o.Type == objectId.type && o.Instance == objectId.instance);

        /// <summary>Reads a property: its values, or with an array index the element (index 0: the count).</summary>
        public ErrorCodes ReadProperty(BacnetObjectId objectId, BacnetPropertyIds propertyId, uint arrayIndex, out IList<BacnetValue> value)
        {
            value = new BacnetValue[0];
            if (ReadOverride != null)
            {
                ReadOverride(objectId, propertyId, arrayIndex, out value, out ErrorCodes status, out bool handled);
                if (handled)
                    return status;
            }
            if (objectId.type == BacnetObjectTypes.OBJECT_DEVICE && objectId.instance == 4194303)
                objectId.instance = DeviceId;
            Object obj = FindObject(objectId);
            if (obj == null)
                return ErrorCodes.UnknownObject;
            Property p = obj.FindProperty(propertyId);
            if (p == null)
                return ErrorCodes.NotExist;
            IList<BacnetValue> all = p.BacnetValue;
            if (arrayIndex == uint.MaxValue)
                value = all;
            else if (arrayIndex == 0)
                value = new[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, (uint)all.Count) };
            else if (arrayIndex <= all.Count)
                value = new[] { all[(int)arrayIndex - 1] };
            else
                return ErrorCodes.GenericError;
            return ErrorCodes.Good;
        }

        public IList<BacnetValue> ReadPropertyValue(BacnetObjectId objectId, BacnetPropertyIds propertyId) =>
            ReadProperty(objectId, propertyId, uint.MaxValue, out IList<BacnetValue> value) == ErrorCodes.Good ? value : null;

        /// <summary>Reads the given properties; one that fails gets an error value.</summary>
        public void ReadPropertyMultiple(BacnetObjectId objectId, ICollection<BacnetPropertyReference> properties, out IList<BacnetPropertyValue> values)
        {
            List<BacnetPropertyValue> result = new List<BacnetPropertyValue>();
            foreach (BacnetPropertyReference r in properties)
            {
                BacnetPropertyValue pv = new BacnetPropertyValue { property = r };
                if (ReadProperty(objectId, (BacnetPropertyIds)r.propertyIdentifier, r.propertyArrayIndex, out pv.value) != ErrorCodes.Good)
                    pv.value = new[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ERROR, new BacnetError(BacnetErrorClasses.ERROR_CLASS_PROPERTY, BacnetErrorCodes.ERROR_CODE_OTHER)) };
                result.Add(pv);
            }
            values = result;
        }

        /// <summary>Reads every property of an object; false when there is no such object.</summary>
        public bool ReadPropertyAll(BacnetObjectId objectId, out IList<BacnetPropertyValue> values)
        {
            values = null;
            Object obj = FindObject(objectId);
            if (obj == null)
                return false;
            ReadPropertyMultiple(objectId, obj.Properties.Select(p => new BacnetPropertyReference((uint)p.Id, uint.MaxValue)).ToList(), out values);
            return true;
        }

        /// <summary>Writes a property (addIfNotExits: a missing property is added to the object).</summary>
        public ErrorCodes WriteProperty(BacnetObjectId objectId, BacnetPropertyIds propertyId, uint arrayIndex, IList<BacnetValue> value, bool addIfNotExits = false)
        {
            Object obj = FindObject(objectId);
            if (obj == null)
                return ErrorCodes.UnknownObject;
            Property p = obj.FindProperty(propertyId);
            if (p == null)
            {
                if (!addIfNotExits)
                    return ErrorCodes.NotExist;
                p = new Property { Id = propertyId, Tag = value.Count > 0 ? value[0].Tag : BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL };
                obj.Properties = obj.Properties.Concat(new[] { p }).ToArray();
            }
            if (arrayIndex == uint.MaxValue)
                p.BacnetValue = value;
            else if (arrayIndex >= 1 && arrayIndex <= p.Value.Length && value.Count > 0)
                p.Value[arrayIndex - 1] = Property.SerializeValue(value[0], p.Tag);
            else
                return ErrorCodes.GenericError;
            ChangeOfValue?.Invoke(this, objectId, propertyId, arrayIndex, value);
            return ErrorCodes.Good;
        }

        public ErrorCodes WritePropertyValue(BacnetObjectId objectId, BacnetPropertyIds propertyId, int value) =>
            WriteProperty(objectId, propertyId, uint.MaxValue, new[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, (uint)value) });

        /// <summary>Writes each property of each object given; true when all succeeded.</summary>
        public bool WritePropertyMultiple(BacnetObjectId objectId, ICollection<BacnetPropertyValue> values)
        {
            bool ok = true;
            foreach (BacnetPropertyValue pv in values)
                ok &= WriteProperty(objectId, (BacnetPropertyIds)pv.property.propertyIdentifier, pv.property.propertyArrayIndex, pv.value) == ErrorCodes.Good;
            return ok;
        }

        /// <summary>Writes a commandable property at a priority (1-16): the slot of the priority array is set (a NULL
        /// relinquishes it) and the present value becomes the value of the highest priority set, else the
        /// relinquish default. A property without priority array is written directly.</summary>
        public ErrorCodes WriteCommandableProperty(BacnetObjectId objectId, BacnetPropertyIds propertyId, BacnetValue value, uint priority)
        {
            Object obj = FindObject(objectId);
            if (obj == null)
                return ErrorCodes.UnknownObject;
            Property array = obj.FindProperty(BacnetPropertyIds.PROP_PRIORITY_ARRAY);
            if (propertyId != BacnetPropertyIds.PROP_PRESENT_VALUE || array == null)
                return WriteProperty(objectId, propertyId, uint.MaxValue, new[] { value });
            if (priority < 1 || priority > 16)
                priority = 16;
            if (array.Value.Length < 16)
            {
                string[] slots = Enumerable.Repeat((string)null, 16).ToArray();
                Array.Copy(array.Value, slots, array.Value.Length);
                array.Value = slots;
            }
            array.Value[priority - 1] = value.Value == null ? null : Property.SerializeValue(value, obj.FindProperty(propertyId)?.Tag ?? value.Tag);
            string winner = array.Value.FirstOrDefault(s => s != null);
            Property present = obj.FindProperty(propertyId);
            if (present == null)
                return ErrorCodes.NotExist;
            if (winner != null)
                present.Value = new[] { winner };
            else
            {
                Property relinquish = obj.FindProperty(BacnetPropertyIds.PROP_RELINQUISH_DEFAULT);
                if (relinquish != null)
                    present.Value = (string[])relinquish.Value.Clone();
            }
            ChangeOfValue?.Invoke(this, objectId, propertyId, uint.MaxValue, present.BacnetValue);
            return ErrorCodes.Good;
        }
    }
}
