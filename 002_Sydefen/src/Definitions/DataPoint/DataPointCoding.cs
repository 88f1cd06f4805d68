using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.DataPoint
{
    /// <summary>
    /// Which types a shared property of a data point type takes: the data point value itself and
    /// the .NET value it carries (a DataPoint8BitUnsignedValue point also takes a byte), as the
    /// components list them by hand elsewhere ({ typeof(byte), typeof(DataPoint8BitUnsignedValue) }).
    /// </summary>
    public static class DataPointCoding
    {
        private static readonly Dictionary<Type, Type> DotNetTypes = new Dictionary<Type, Type>
        {
            { typeof(DataPointBooleanValue), typeof(bool) },
            { typeof(DataPoint8BitUnsignedValue), typeof(byte) },
            { typeof(DataPoint8BitSignedValue), typeof(sbyte) },
            { typeof(DataPoint2OctetUnsignedValue), typeof(ushort) },
            { typeof(DataPoint2OctetSignedValue), typeof(short) },
            { typeof(DataPoint2OctetFloatValue), typeof(float) },
            { typeof(DataPoint4OctetUnsignedValue), typeof(uint) },
            { typeof(DataPoint4OctetSignedValue), typeof(int) },
            { typeof(DataPoint4OctetFloatValue), typeof(float) },
            { typeof(DataPointStringValue), typeof(string) },
        };

        /// <summary>
        /// The types a shared property of T accepts: T and, for a data point type, its .NET type.
        /// For object (any value) only object.
        /// </summary>
        public static Type[] GetAllUsedSharedPropertyTypes<T>()
        {
            Type dotNetType;
            if (DotNetTypes.TryGetValue(typeof(T), out dotNetType))
            {
                return new Type[] { dotNetType, typeof(T) };
            }
            return new Type[] { typeof(T) };
        }
    }
}
