/*
 * Enum editor for the pray-timer juristic method, with two display names, Shafii and Hanafi.
 * InitStaticStrings reads no resources, so these literals are the texts the base class receives
 * from Initialize when no data is supplied. ConvertValue maps a chosen text back to its enum value
 * through TranslationTable, in the same way as the other pray-timer enum editors.
 */
using System;
using System.Collections;
using Sydefen.Definitions;
using Sydefen.Definitions.PrayTimer;

namespace Sydefen.Editors.PrayTimer
{
    public class EditorDescriptorJuristicMethod : EditorDescriptorEnum
    {
        static string Shafii;
        static string Hanafi;

        static void InitStaticStrings()
        {
        }

        static EditorDescriptorJuristicMethod()
        {
            Shafii = "Shafii";
            Hanafi = "Hanafi";

            InitStaticStrings();
        }

        protected override Object ConvertValue(Object value)
        {
            if (value == null)
                return null;
            if (!(value is String))
                return value;

            if (TranslationTable != null)
            {
                String eVal = (String)value;

                // Sorted by text length, longest first. Because the match below is exact, this
                // order matters only when two values share one text, and then the later value
                // wins.
                ArrayList sortedIndizies = new System.Collections.ArrayList();
                foreach (Enum p in Enum.GetValues(PropertyType))
                {
                    int i = 0;
                    while (i < sortedIndizies.Count
                            && ((string)TranslationTable[sortedIndizies[i]]).Length > ((string)TranslationTable[p]).Length)
                        i++;
                    if (i >= sortedIndizies.Count)
                        sortedIndizies.Add(p);
                    else
                        sortedIndizies.Insert(i, p);
                }

                foreach (Enum p in sortedIndizies)
                {
                    String v = (String)TranslationTable[p];
                    if (v == (String)value)
                    {
                        eVal = p.ToString();
                        break;
                    }
                }
                // Unknown text falls back to Enum.Parse on the raw string, then to the zero value
                // after the error is traced.
                try
                {
                    value = Enum.Parse(PropertyType, eVal);
                }
                catch (System.Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
                data = new string[] { Shafii, Hanafi };
            }
            base.Initialize(AType, value, data);
        }
    }
}
