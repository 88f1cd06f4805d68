using System;

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// The .NET type of a Homematic value type, as the central unit names it (FLOAT, INTEGER,
    /// ENUM, BOOL, STRING, ACTION) or numbers it in the XML-API (2 bool, 4 and 6 float, 8 and 16
    /// integer, 20 string); null when unknown.
    /// </summary>
    public static class HomematicValueTypes
    {
        public static Type GetType(string dataType)
        {
            switch (dataType)
            {
                case "FLOAT":
                case "4":
                case "6":
                    return typeof(float);
                case "INTEGER":
                case "ENUM":
                case "8":
                case "16":
                    return typeof(int);
                case "BOOL":
                case "ACTION":
                case "2":
                    return typeof(bool);
                case "STRING":
                case "20":
                    return typeof(string);
                default:
                    return null;
            }
        }
    }
}
