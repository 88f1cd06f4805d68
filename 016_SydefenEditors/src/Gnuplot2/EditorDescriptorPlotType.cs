/*
 * Converts between a plot-type enum and localized display names. The static constructor loads
 * three display strings from a resource manager. Initialize supplies those strings as default
 * data. ConvertValue maps a display string back to the enum member whose translation matches it.
 */
using System;
using System.Collections;
using Sydefen.Definitions;

namespace Sydefen.Editors.Gnuplot2
{
    using static Sydefen.Definitions.ResXHelper;
    using Resources;

    public class EditorDescriptorPlotType : EditorDescriptorEnum
    {
        /// <summary>
        /// These fields are not readonly because InitStaticStrings overwrites them by ref; the
        /// literals are the starting values.
        /// </summary>
        private static string TYPE_LINE = "LINE";
        private static string TYPE_PIE = "PIE";
        private static string TYPE_BAR = "BAR";

        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager ResMan = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            GetString(ResMan, "GNUPLOT_PLOTTYPE_LINE", ref TYPE_LINE);
            GetString(ResMan, "GNUPLOT_PLOTTYPE_PIE", ref TYPE_PIE);
            GetString(ResMan, "GNUPLOT_PLOTTYPE_BAR", ref TYPE_BAR);
        }

        /// <summary>
        /// Runs once before first use, so the names are loaded before any Initialize call reads
        /// them.
        /// </summary>
        static EditorDescriptorPlotType()
        {
            InitStaticStrings();
        }

        protected override object ConvertValue(object value)
        {
            if (value == null)
            {
                return null;
            }
            // Non-string values are taken to be converted already and pass through unchanged.
            if (!(value is string))
            {
                return value;
            }
            // Without a translation table, strings are returned unconverted.
            if (this.TranslationTable != null)
            {
                string enumString = (string)value;
                System.Collections.ArrayList EnumStrings = new System.Collections.ArrayList();
                foreach (Enum EnumValue in Enum.GetValues(this.PropertyType))
                {
                    // Orders members by translation length, longest first, by inserting before the
                    // first shorter-or-equal entry; lengths 4, 3, 3 give order first, third,
                    // second.
                    int Index = 0;
                    while (Index < EnumStrings.Count &&
                           ((string)this.TranslationTable[EnumStrings[Index]]).Length >
                           ((string)this.TranslationTable[EnumValue]).Length)
                    {
                        Index++;
                    }
                    // If no match is found, enumString keeps the raw input, so Parse tries it as a
                    // member name or number.
                    if (Index >= EnumStrings.Count)
                    {
                        EnumStrings.Add(EnumValue);
                    }
                    else
                    {
                        EnumStrings.Insert(Index, EnumValue);
                    }
                }
                foreach (Enum EnumValue3 in EnumStrings)
                {
                    string TranslatedStr = (string)this.TranslationTable[EnumValue3];
                    if (TranslatedStr == (string)value)
                    {
                        enumString = EnumValue3.ToString();
                        break;
                    }
                }
                try
                {
                    value = Enum.Parse(this.PropertyType, enumString);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // "0" parses as the member with underlying value zero.
                    value = Enum.Parse(this.PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // A caller's data is used as given; only a null triggers the default names.
            if (data == null)
            {
                data = new string[] { TYPE_LINE, TYPE_PIE, TYPE_BAR };
            }
            base.Initialize(AType, value, data);
        }
    }
}
