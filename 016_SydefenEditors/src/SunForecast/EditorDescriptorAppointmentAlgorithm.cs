/*
 * Maps an appointment algorithm enum to display strings read from the VisualRes resources once, in
 * the static constructor, and converts a chosen display string back to the enum member.
 */
using Sydefen.Definitions;
using System;
using System.Collections;
using System.Resources;

namespace Sydefen.Editors.SunForecast
{
    public class EditorDescriptorAppointmentAlgorithm : EditorDescriptorEnum
    {
        /// <summary>
        /// Each initial value doubles as the resource key passed to ResXHelper.GetString by
        /// reference.
        /// </summary>
        static private String ALGO_STRICT_PRIO_BASED = "ALGO_STRICT_PRIO_BASED";
        static private String ALGO_EXACT_DURATION = "ALGO_EXACT_DURATION";
        private static void InitStaticStrings()
        {
            ResourceManager lResourceManager = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(lResourceManager, "ALGO_STRICT_PRIO_BASED", ref ALGO_STRICT_PRIO_BASED);
            ResXHelper.GetString(lResourceManager, "ALGO_EXACT_DURATION", ref ALGO_EXACT_DURATION);
        }

        static EditorDescriptorAppointmentAlgorithm()
        {
            InitStaticStrings();
        }

        protected override object ConvertValue(object value)
        {
            if (value == null) return null;
            if (!(value is String)) return value;

            if (TranslationTable != null)
            {
                String v = (String)value;
                // Insertion sort by display-name length, longest first: each item goes before the
                // first entry whose name is no longer. E.g. "ab", "abcd", "abc" give abcd, abc,
                // ab; on equal length the later enum value comes first.
                ArrayList reverseItemOrder = new ArrayList();
                foreach (Enum i in System.Enum.GetValues(PropertyType))
                {
                    int pos;
                    for (pos = 0; pos < reverseItemOrder.Count; pos++)
                    {
                        string itemName1 = (string)TranslationTable[reverseItemOrder[pos]];
                        string itemName2 = (string)TranslationTable[i];
                        if (itemName1.Length <= itemName2.Length)
                        {
                            break;
                        }
                    }
                    if (pos >= reverseItemOrder.Count) reverseItemOrder.Add(i);
                    else reverseItemOrder.Insert(pos, i);
                }
                // First exact match wins; with no match v keeps the input string, so Enum.Parse
                // sees it as a member name or number.
                foreach (Enum i in reverseItemOrder)
                {
                    string itemName = (string)TranslationTable[i];
                    if (itemName == (String)value)
                    {
                        v = i.ToString();
                        break;
                    }
                }
                try
                {
                    value = Enum.Parse(PropertyType, v);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // Parse failure falls back to the enum value 0.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Without data, the two resource strings are passed to the base class as the display
            // names, in this order.
            if (data == null)
            {
                data = new String[] { ALGO_STRICT_PRIO_BASED, ALGO_EXACT_DURATION };
            }
            base.Initialize(AType, value, data);
        }
    }
}
