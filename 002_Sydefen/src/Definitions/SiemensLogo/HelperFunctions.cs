using System;
using Sydefen.Definitions.SiemensLogo;

// The LOGO! component imports both this namespace and Sydefen.Definitions.SiemensLogo and calls
// HelperFunctions for its points as for its Modbus bits: the names stand with the Modbus ones.
namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Names and types of the points of a LOGO! register: "Area#PrefixN#Kind" with N counted from 1
    /// (VariableAnalogValue#VW3#UInt16 is the third variable word, register 2), the kind Bit for the
    /// digital areas and UInt16, Int16, LowByte, HighByte for the word areas; the register's bits
    /// are "Area#PrefixN.b".
    /// </summary>
    public static partial class HelperFunctions
    {
        public static string GetSpNameWithoutDataType(ObjectType objectType, int number)
        {
            string area;
            string prefix;
            switch (objectType)
            {
                case ObjectType.AnalogInput: area = "AnalogInput"; prefix = "AI"; break;
                case ObjectType.AnalogMerker: area = "AnalogMerker"; prefix = "AM"; break;
                case ObjectType.AnalogOutput: area = "AnalogOutput"; prefix = "AQ"; break;
                case ObjectType.DigitalInput: area = "DigitalInput"; prefix = "I"; break;
                case ObjectType.DigitalMerker: area = "DigitalMerker"; prefix = "M"; break;
                case ObjectType.DigitalOutput: area = "DigitalOutput"; prefix = "Q"; break;
                case ObjectType.VariableBit: area = "VariableDigitalValue"; prefix = "V"; break;
                default: area = "VariableAnalogValue"; prefix = "VW"; break;
            }
            return area + "#" + prefix + (number + 1);
        }

        /// <summary>
        /// An empty kind names the register's main point (Bit or UInt16).
        /// </summary>
        public static string GetSpName(ObjectType objectType, int number, string dataType)
        {
            if (string.IsNullOrEmpty(dataType))
            {
                dataType = IsDigital(objectType) ? "Bit" : "UInt16";
            }
            return GetSpNameWithoutDataType(objectType, number) + "#" + dataType;
        }

        public static string GetSpName(ObjectType objectType, int number)
        {
            return GetSpName(objectType, number, "");
        }

        public static Type GetSpSendingType(ObjectType objectType, string dataType)
        {
            if (IsDigital(objectType) || dataType == "Bit")
            {
                return typeof(bool);
            }
            switch (dataType)
            {
                case "Int16": return typeof(short);
                case "LowByte":
                case "HighByte": return typeof(byte);
                default: return typeof(ushort);
            }
        }

        /// <summary>
        /// Inputs are only read; the other areas take values of their point's type.
        /// </summary>
        public static Type[] GetSpReceivingType(ObjectType objectType, string dataType)
        {
            if (objectType == ObjectType.AnalogInput || objectType == ObjectType.DigitalInput)
            {
                return null;
            }
            return new Type[] { GetSpSendingType(objectType, dataType) };
        }

        private static bool IsDigital(ObjectType objectType)
        {
            return objectType == ObjectType.DigitalInput || objectType == ObjectType.DigitalMerker
                || objectType == ObjectType.DigitalOutput || objectType == ObjectType.VariableBit;
        }
    }
}
