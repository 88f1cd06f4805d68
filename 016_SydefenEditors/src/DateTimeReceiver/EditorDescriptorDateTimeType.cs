/*
 * Edits a date-time kind enum offered as two labels, Local and System, which the static
 * constructor may replace with VisualRes resource strings. Initialize passes these labels to the
 * base enum descriptor when no data is given. ConvertValue maps a chosen label back to an enum
 * value through TranslationTable.
 */
using System;
using System.Resources;
using System.Collections;
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.Editors;

using Sydefen.Localization;


namespace Sydefen.Editors.DateTimeReceiver
{
    public class EditorDescriptorDateTimeType : EditorDescriptorEnum
    {
        private static string DATETIME_TYPE_LOCAL;
        private static string DATETIME_TYPE_SYSTEM;
        //--------------------------------------------------
        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(resources, "DATETIME_TYPE_LOCAL", ref DATETIME_TYPE_LOCAL);
            ResXHelper.GetString(resources, "DATETIME_TYPE_SYSTEM", ref DATETIME_TYPE_SYSTEM);
        }
        //--------------------------------------------------
        static EditorDescriptorDateTimeType()
        {
            // The literal defaults are assigned before InitStaticStrings, so both fields already
            // hold a value when they are passed by ref to the resource lookup.
            DATETIME_TYPE_LOCAL = "Local";
            DATETIME_TYPE_SYSTEM = "System";
            InitStaticStrings();
        }

        protected override object ConvertValue(object value)
        {
            if (value == null) return value;
            if (!(value is string)) return value;
            if (TranslationTable != null)
            {
                string ev = (string)value;
                System.Collections.ArrayList evs = new ArrayList();
                // Builds evs ordered by translation length, longest first. Each value is inserted
                // before the first entry whose text is no longer than its own, so among equal
                // lengths the later enum value comes first.
                foreach (Enum en in Enum.GetValues(PropertyType))
                {
                    int i = 0;
                    for (; i < evs.Count; i++)
                        if (((string)TranslationTable[evs[i]]).Length <= ((string)TranslationTable[en]).Length)
                            break;
                    if (i >= evs.Count) evs.Add(en); else evs.Insert(i, en);
                }
                foreach (Enum en in evs)
                {
                    string es = (string)TranslationTable[en];
                    // The comparison is exact. If no label matches, ev keeps the raw text, and
                    // Enum.Parse then reads it as a member name or a number.
                    if (es == (string)value)
                    {
                        ev = en.ToString();
                        break;
                    }
                }
                try
                {
                    value = Enum.Parse(PropertyType, ev);
                }
                catch (System.Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // If parsing fails, the result becomes the enum value whose underlying number
                    // is 0.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
                // Passed in this order, Local then System, as the labels for the base enum
                // descriptor.
                data = new string[] { DATETIME_TYPE_LOCAL, DATETIME_TYPE_SYSTEM };
            }
            base.Initialize(AType, value, data);
        }
        //--------------------------------------------------
    }
}
