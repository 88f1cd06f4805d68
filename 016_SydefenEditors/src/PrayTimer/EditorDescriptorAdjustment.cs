/*
 * Enum editor for the pray-timer adjustment setting that shows four display names instead of
 * member names. The static constructor sets English defaults and then lets the VisualRes resource
 * set replace them. Initialize hands those names to the base class when no data is given.
 * ConvertValue maps a chosen display string back to its enum value through TranslationTable.
 */
using System;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Definitions.PrayTimer;

namespace Sydefen.Editors.PrayTimer
{
    public class EditorDescriptorAdjustment : EditorDescriptorEnum
    {
        static string None;
        static string Midnight;
        static string OneSeventh;
        static string AngleBased;

        static void InitStaticStrings()
        {
            System.Resources.ResourceManager resourceManager =
                  new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
            // Each field is passed by ref so ResXHelper can replace the default set in the static
            // constructor.
            ResXHelper.GetString(resourceManager, "PrayTimer.None", ref None);
            ResXHelper.GetString(resourceManager, "PrayTimer.Midnight", ref Midnight);
            ResXHelper.GetString(resourceManager, "PrayTimer.OneSeventh", ref OneSeventh);
            ResXHelper.GetString(resourceManager, "PrayTimer.AngleBased", ref AngleBased);
        }

        static EditorDescriptorAdjustment()
        {
            None = "None";
            Midnight = "Midnight";
            OneSeventh = "OneSeventh";
            AngleBased = "AngleBased";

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

                // Orders the enum values by the length of their text, longest first. A value of
                // equal length goes before earlier ones, so if two values share one text, the
                // value listed later by Enum.GetValues wins the match below. Every value needs a
                // text entry, since a missing one makes .Length throw.
                ArrayList sortedIndizies = new System.Collections.ArrayList();
                foreach (Enum p in Enum.GetValues(PropertyType))
                {
                    int i = 0;
                    while (i < sortedIndizies.Count
                            && ((String)TranslationTable[sortedIndizies[i]]).Length > ((String)TranslationTable[p]).Length)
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
                // With no match, eVal is still the raw string, so Enum.Parse tries it as a member
                // name or number. If that fails too, the error is traced and the value whose
                // underlying number is 0 is returned.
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
                data = new string[] { None, Midnight, OneSeventh, AngleBased };
            }
            base.Initialize(AType, value, data);
        }
    }
}
