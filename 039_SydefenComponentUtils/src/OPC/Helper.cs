using Sydefen.Definitions.OpcDaClient;
using Sydefen.Definitions.OpcUaClient;
using Sydefen.Utils.Conversion;
using System;

namespace Sydefen.ComponentUtils.OPC
{
  /// <summary>
  /// Converts a raw value to the .NET type that fits the node type; every failure yields null
  /// instead of an exception.
  /// </summary>
  public static class Helper
  {

    /// <summary>
    /// Convert a given value into a Value of a given type.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="type">The type.</param>
    /// <returns>Converted value if possible, else null.</returns>
    public static object ConvertValue(object value, OpcDaNodeDataTypes type)
    {
      object ret = null;
      try
      {
        if (value != null)
        {
          // A Boolean or string value is only taken directly when the target type matches; a
          // string bound for another type reaches the numeric switch only if IsNumeric accepts it.
          if (SydefenValueChecker.IsBoolean(value) && type == OpcDaNodeDataTypes.OpcbBool)
          {
            ret = SydefenValueConverter.ConvertToBooleanDotNetType(value);
          }
          else if (SydefenValueChecker.IsString(value) && type == OpcDaNodeDataTypes.OpcString)
          {
            ret = SydefenValueConverter.ConvertToStringDotNetType(value);
          }
          else if (SydefenValueChecker.IsNumeric(value))
          {
            switch (type)
            {
              case OpcDaNodeDataTypes.OpcbInt16:        // I2 (two byte integer)
                // Convert.ToInt16 throws OverflowException when the value is out of range (e.g.
                // 40000); the catch below turns that into null.
                ret = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcbInt32:        // I4 (four byte integer)
                // Convert rounds fractional input to the nearest even integer, e.g. 2.5 becomes 2
                // and 3.5 becomes 4.
                ret = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcbFloat:        // R4 (four byte real)
                ret = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcbDouble:       // R8 (eight byte real)
                ret = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcbBool:         // BOOL (zero or -1 = boolean false/true
                ret = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcString:        // BSTR (string)
                ret = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcbByte:         // UI1 (one byte unsigned integer)
                // Negative numbers or numbers above 255 overflow and yield null.
                ret = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcbUInt16:       // UI2 (two byte unsigned integer)
                ret = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcbUInt32:       // UI4 (four byte unsigned integer)
                ret = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcDaNodeDataTypes.OpcbUnknown:      // Dieses Bit wird gesetzt, wenn der Datentyp des OPC-Serverwertes nicht erkannt wird.
              case OpcDaNodeDataTypes.OpcbLong:         // A64 (eight byte integer)
              case OpcDaNodeDataTypes.OpcbStrongString: // ?? (?? which uses BSTR as memory type, but which really is a VE_LPSTR from Visual Effects)
              case OpcDaNodeDataTypes.OpcArray:         // Dieses Bit wird gesetzt, wenn der OPC-Wert eine Datenwertreihe ist.
              case OpcDaNodeDataTypes.OpcByRef:         // Dieses Bit wird gesetzt, wenn der OPC-Wert ByRef ist.
              case OpcDaNodeDataTypes.OpcbDescriptor:   // Dieses Bit wird gesetzt, wenn der OPC-Wert ein CompoundDataType (kombinierter Datentyp) ist.
              // These types have no conversion, so the result is null.
              default:
                ret = null;
                break;
            }
          }
        }
      }
      catch (Exception)
      {
      }
      // Null whenever the value was null, could not be converted, or the conversion threw.
      return ret;
    }

    /// <summary>
    /// Convert a given value into a Value of a given type.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="type">The type.</param>
    /// <returns>Converted value if possible, else null.</returns>
    public static object ConvertValue(object value, OpcUaNodeDataTypes type)
    {
      object ret = null;
      try
      {
        if (value != null)
        {
          if (SydefenValueChecker.IsBoolean(value) && type == OpcUaNodeDataTypes.Boolean)
          {
            ret = SydefenValueConverter.ConvertToBooleanDotNetType(value);
          }
          else if (SydefenValueChecker.IsString(value) && type == OpcUaNodeDataTypes.String)
          {
            ret = SydefenValueConverter.ConvertToStringDotNetType(value);
          }
          else if (SydefenValueChecker.IsNumeric(value) || type == OpcUaNodeDataTypes.DateTime)
          {
            switch (type)
            {
              case OpcUaNodeDataTypes.Boolean:  // Boolean
                ret = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                break;
              case OpcUaNodeDataTypes.SByte:    // sbyte
                // Out-of-range input, e.g. 200 for sbyte, overflows and yields null.
                ret = Convert.ToSByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.Byte:     // byte
                ret = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.Int16:    // short
                ret = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.UInt16:   // ushort
                ret = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.Int32:    // int
                ret = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.UInt32:   // uint
                ret = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.Int64:    // long
                ret = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.UInt64:   // ulong
                // Negative input overflows ulong and yields null.
                ret = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.Float:    // float
                ret = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.Double:   // double
                ret = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              case OpcUaNodeDataTypes.String:   // string
                ret = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                break;
              case OpcUaNodeDataTypes.DateTime: // DateTime
                // Reached for any non-null value when the target type is DateTime.
                if (value.GetType() == typeof(string))
                {
                  // special case: convert string to datetime
                  ret = DateTime.Parse((string)SydefenValueConverter.ConvertToStringDotNetType(value));
                }
                else
                {
                  // direct conversation, if value is already a datetime
                  ret = Convert.ToDateTime(value);
                }
                break;
              case OpcUaNodeDataTypes.Decimal:  // decimal
                ret = Convert.ToDecimal(SydefenValueConverter.ConvertToNumericDotNetType(value));
                break;
              default:
                ret = null;
                break;
            }
          }
        }
      }
      catch (Exception)
      {
      }
      return ret;
    }
  }
}
