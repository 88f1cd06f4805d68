using System;
using System.ComponentModel;
using System.Reflection;

namespace Sydefen.Definitions.EnergyPrices
{
    /// <summary>
    /// The names and numbers the SMARD service uses in its addresses for the settings of the
    /// energy prices component.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The service's number of a data series.
        /// </summary>
        public static int GetFilterValue(SmardFilter filter)
        {
            switch (filter)
            {
                case SmardFilter.Elektrizitaet:
                default:
                    return 4169;
            }
        }

        /// <summary>
        /// The Description attribute of an enum value, else its name.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
