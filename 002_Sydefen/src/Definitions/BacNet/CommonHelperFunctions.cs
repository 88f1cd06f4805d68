using System.Collections.Generic;

namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// What the BACnet components may do with an object type (ASHRAE 135): read its present
    /// value, write it, or command it at a priority (objects with a priority array).
    /// </summary>
    public static class CommonHelperFunctions
    {
        private static readonly HashSet<BacnetObjectTypes> Commandable = new HashSet<BacnetObjectTypes>
        {
            BacnetObjectTypes.OBJECT_ANALOG_OUTPUT, BacnetObjectTypes.OBJECT_ANALOG_VALUE,
            BacnetObjectTypes.OBJECT_BINARY_OUTPUT, BacnetObjectTypes.OBJECT_BINARY_VALUE,
            BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT, BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE,
            BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE, BacnetObjectTypes.OBJECT_DATETIME_VALUE,
            BacnetObjectTypes.OBJECT_DATE_VALUE, BacnetObjectTypes.OBJECT_TIME_VALUE,
            BacnetObjectTypes.OBJECT_INTEGER_VALUE, BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE,
            BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE, BacnetObjectTypes.OBJECT_LIGHTING_OUTPUT
        };

        private static readonly HashSet<BacnetObjectTypes> Readable = new HashSet<BacnetObjectTypes>(Commandable)
        {
            BacnetObjectTypes.OBJECT_ANALOG_INPUT, BacnetObjectTypes.OBJECT_BINARY_INPUT,
            BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT, BacnetObjectTypes.OBJECT_ACCUMULATOR,
            BacnetObjectTypes.OBJECT_LOOP, BacnetObjectTypes.OBJECT_SCHEDULE, BacnetObjectTypes.OBJECT_CALENDAR,
            BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE, BacnetObjectTypes.OBJECT_BITSTRING_VALUE,
            BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE, BacnetObjectTypes.OBJECT_TIME_PATTERN_VALUE,
            BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE
        };

        /// <summary>
        /// True for object types with a present value to read (inputs, outputs, values,
        /// schedules, calendars, loops, accumulators).
        /// </summary>
        public static bool ObjectTypeSupportRead(int objectType)
        {
            return Readable.Contains((BacnetObjectTypes)objectType);
        }

        /// <summary>
        /// True for a type id that names a BACnet object type (an EDE line's type column).
        /// </summary>
        public static bool ObjectTypeSupported(int objectType)
        {
            return System.Enum.IsDefined(typeof(BacnetObjectTypes), (BacnetObjectTypes)objectType);
        }

        /// <summary>
        /// True for object types whose present value may be written (the commandable ones).
        /// </summary>
        public static bool ObjectTypeSupportWrite(BacnetObjectTypes objectType)
        {
            return Commandable.Contains(objectType);
        }

        /// <summary>
        /// True for object types with a priority array (written at a priority, relinquished).
        /// </summary>
        public static bool ObjectTypeCommandable(this BacnetObjectTypes objectType)
        {
            return Commandable.Contains(objectType);
        }
    }
}
