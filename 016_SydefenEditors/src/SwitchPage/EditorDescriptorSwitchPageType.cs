/*
 * Provides an enum editor for page-switch types whose display texts come from resources, with
 * German defaults kept when no resource is found. The static constructor loads the texts once,
 * before any instance is used. Initialize passes three of these texts to the base as item data
 * when the caller gives none. ConvertValue turns a shown text back into the enum member through
 * TranslationTable, and falls back to the zero value when parsing fails.
 */
using System;
using System.Collections;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Enums.Status;
using Sydefen.Resources;

namespace Sydefen.Editors.SwitchPage
{
    public class EditorDescriptorSwitchPageType : EditorDescriptorEnum
    {
        private static string SPT_PAGESWITCH = "Standard";
        private static string SPT_HISTORY_FORWARD = "Verlauf vor";
        private static string SPT_HISTORY_BACKWARD = "Verlauf zurück";
        private static string SPT_PAGE_PREVIOUS = "Vorherige Seite";
        private static string SPT_PAGE_NEXT = "Nächste Seite";

        /// <summary>
        /// Initialisiert die statischen Variablen die zur internationalisierung benutzt werden
        /// </summary>
        private static void InitStaticStrings()
        {
            // Each key is read from the VisualRes resources and passed by ref, so the helper can
            // replace the default text above.
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "SPT_PAGESWITCH", ref SPT_PAGESWITCH);
            ResXHelper.GetString(rm, "SPT_HISTORY_FORWARD", ref SPT_HISTORY_FORWARD);
            ResXHelper.GetString(rm, "SPT_HISTORY_BACKWARD", ref SPT_HISTORY_BACKWARD);
        }
        static EditorDescriptorSwitchPageType()
        {
            InitStaticStrings();
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
                // Only three texts are supplied, and only when no data is given; caller data is
                // passed through unchanged.
                data = new string[] { SPT_PAGESWITCH, SPT_HISTORY_FORWARD, SPT_HISTORY_BACKWARD };
            }
            base.Initialize(AType, value, data);
        }

        protected override object ConvertValue(object value)
        {
            if (value == null)
                return value;

            if (!(value is string))
                return value;

            // Without a TranslationTable the string is returned as is, not parsed.
            if (TranslationTable != null)
            {
                string valStr = (string)value;

                #region Liste der Items erzeugen und nach Länge sortiert einsetzen
                // Orders the members by translated text length, longest first: lengths 8, 11 and
                // 14 give 14, 11, 8. An equal-length member goes before the one already in the
                // list.
                ArrayList keys = new ArrayList();
                foreach (Enum e in Enum.GetValues(PropertyType))
                {
                    int i = 0;
                    while (i < keys.Count && ((string)TranslationTable[keys[i]]).Length > ((string)TranslationTable[e]).Length)
                    {
                        i++;
                    }
                    if (i >= keys.Count)
                    {
                        keys.Add(e);
                    }
                    else
                    {
                        keys.Insert(i, e);
                    }
                }
                #endregion
                #region Lokalen Wert finden
                // The match is exact, so if no text matches, valStr stays the input and Enum.Parse
                // can still take a member name or number.
                foreach (Enum e in keys)
                {
                    string str = (string)TranslationTable[e];
                    if (str == (string)value)
                    {
                        valStr = e.ToString();
                        break;
                    }
                }
                #endregion
                try
                {
                    value = Enum.Parse(PropertyType, valStr);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // Parsing "0" yields the value whose underlying number is zero, even if no
                    // member has that value.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

    }
}
