/*
 * Enum editor for the eSankey trigger type, whose three display texts may be replaced by resource
 * strings. The static constructor loads these texts once per type, and Initialize passes them to
 * EditorDescriptorEnum as data unless the caller supplies its own. ConvertValue maps a shown text
 * back to an enum member through TranslationTable, falling back to the member with value zero when
 * parsing fails.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.UI.Xpf;
using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;

namespace Sydefen.Editors.eSankey
{
    public class EditorDescriptorTrigger : EditorDescriptorEnum
    {
        static string TRIGGER_INPUT = "Input Trigger";
        static string TRIGGER_CYCLIC = "Cyclic Trigger";
        static string TRIGGER_InNPUT_AND_CYCLIC = "Input and Cyclic Trigger";

        /// <summary>
        /// Each field starts with an English text and is passed by ref so the helper can replace it
        /// with the resource text.
        /// </summary>
        static void InitStaticStrings()
        {
            ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "eSankey_TRIGGER_INPUT", ref TRIGGER_INPUT);
            ResXHelper.GetString(rm, "eSankey_TRIGGER_CYCLIC", ref TRIGGER_CYCLIC);
            ResXHelper.GetString(rm, "eSankey_TRIGGER_InNPUT_AND_CYCLIC", ref TRIGGER_InNPUT_AND_CYCLIC);
        }

        static EditorDescriptorTrigger()
        {
            InitStaticStrings();
        }

        /// <summary>
        /// Umwandelt den Tabellenwert (Property-value) in einen Programmwert
        /// </summary>
        protected override object ConvertValue(object value)
        {
            // Null stays null, and non-string values, such as enum members already, pass through
            // unchanged.
            if (value == null) return null;
            if (!(value is string)) return value;
            // Without a TranslationTable the string is returned unparsed.
            if (TranslationTable != null)
            {
                string svalue = (string)value;
                ArrayList List = new ArrayList();
                // Insertion sort by descending text length: i moves past entries with longer text
                // and stops at the first of equal or shorter length. Texts of lengths 13, 14 and
                // 24 end up ordered 24, 14, 13, and an equal length goes in front of the earlier
                // member.
                foreach (Enum itemEnum in Enum.GetValues(PropertyType))
                {
                    int i = 0;
                    while (i < List.Count)
                    {
                        int irs = ((string)TranslationTable[List[i]]).Length;
                        int ira = ((string)TranslationTable[itemEnum]).Length;
                        if (irs <= ira) break;
                        i++;
                    }

                    if (i >= List.Count) { List.Add(itemEnum); }
                    else { List.Insert(i, itemEnum); }
                }

                // The first exact match wins; with no match svalue keeps the shown text, and
                // Enum.Parse tries it as a member name or number.
                foreach (Enum Key in List)
                {
                    string vtext = (string)TranslationTable[Key];
                    if (vtext == (string)value)
                    {
                        svalue = Key.ToString();
                        break;
                    }
                }
                try { value = Enum.Parse(PropertyType, svalue); }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                    // Parsing "0" yields the enum value zero, whether or not a member has that
                    // value.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            string[] list = { TRIGGER_INPUT, TRIGGER_CYCLIC, TRIGGER_InNPUT_AND_CYCLIC };
            if (data == null) { data = list; }
            base.Initialize(AType, value, data);
        }
    }
}
