/*
 * Enum editor for the pray-timer calculation method, with seven display names. The static
 * constructor sets English defaults, two of them (ISNA and MWL) in capitals, and these may be
 * replaced from the VisualRes resource set. Initialize passes them to the base as the choice list
 * when no data is supplied. ConvertValue turns a picked string back into the enum through
 * TranslationTable, falling back to the name itself or to the zero value.
 */
using System;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Definitions.PrayTimer;

namespace Sydefen.Editors.PrayTimer
{
    public class EditorDescriptorCalculationMethod : EditorDescriptorEnum
    {
        #region Implementation
        static string Jafari;
        static string Karachi;
        static string Isna;
        static string Mwl;
        static string Makkah;
        static string Egypt;
        static string Tehran;

        static void InitStaticStrings()
        {
            System.Resources.ResourceManager resourceManager =
                  new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(resourceManager, "PrayTimer.Jafari", ref Jafari);
            ResXHelper.GetString(resourceManager, "PrayTimer.Karachi", ref Karachi);
            ResXHelper.GetString(resourceManager, "PrayTimer.Isna", ref Isna);
            ResXHelper.GetString(resourceManager, "PrayTimer.Mwl", ref Mwl);
            ResXHelper.GetString(resourceManager, "PrayTimer.Makkah", ref Makkah);
            ResXHelper.GetString(resourceManager, "PrayTimer.Egypt", ref Egypt);
            ResXHelper.GetString(resourceManager, "PrayTimer.Tehran", ref Tehran);
        }

        static EditorDescriptorCalculationMethod()
        {
            Jafari = "Jafari";
            Karachi = "Karachi";
            Isna = "ISNA";
            Mwl = "MWL";
            Makkah = "Makkah";
            Egypt = "Egypt";
            Tehran = "Tehran";

            InitStaticStrings();
        }

        protected override Object ConvertValue(Object value)
        {
            // Null passes through, and a value that is not a string, such as an enum already, is
            // returned unchanged.
            if (value == null)
                return null;
            if (!(value is String))
                return value;

            if (TranslationTable != null)
            {
                String eVal = (String)value;

                // Worked case with the defaults: "Makkah" (6 letters) sits among the seven texts
                // sorted longest first, and the loop below stops at the entry whose text is
                // exactly "Makkah", setting eVal to that member's name.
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
                try
                {
                    // A string matching no display text is parsed as a member name or number; if
                    // that fails as well, the error is traced and the zero value is used.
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
        #endregion

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
                data = new string[] { Jafari, Karachi, Isna, Mwl, Makkah, Egypt, Tehran };
            }
            base.Initialize(AType, value, data);
        }
    }
}
