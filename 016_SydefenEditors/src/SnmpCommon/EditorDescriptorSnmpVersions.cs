/*
 * Offers a fixed list of SNMP version strings as the default choices of an enum editor, and turns
 * a chosen display string back into an enum value. The static constructor fills the three version
 * strings before any instance exists. Initialize passes them to the base editor when the caller
 * supplies no data. ConvertValue maps display text to a member through TranslationTable and
 * PropertyType, which it reads from the base class.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Sydefen.Definitions;
using Sydefen.Editors.SnmpEditors;

namespace Sydefen.Editors.SnmpCommon
{
    public class EditorDescriptorSnmpVersions : EditorDescriptorEnum
    {
        #region constants

        private static string VERSION1;
        private static string VERSION2;
        private static string VERSION3;

        #endregion
        #region Static methods

        private static void InitStaticStrings()
        {
        }

        #endregion
        #region  Lifecycle

        static EditorDescriptorSnmpVersions()
        {
            VERSION1 = "v1";
            VERSION2 = "v2";
            VERSION3 = "v3";

            InitStaticStrings();
        }

        #endregion
        #region === STASH ================================================================================


        /// <summary>
        /// Maps a display string to the enum member whose translation text equals it exactly.
        /// Non-string values come back unchanged, as do all values when TranslationTable is null,
        /// and null stays null.
        /// </summary>
        protected override object ConvertValue(object value)
        {
            if (value == null)
                return null;

            // Konvertierung nur wenn value vom Typ string ist
            if (value is string)
            {
                if (TranslationTable != null)
                {
                    string sValue = (string)value;
                    ArrayList alEnum = new ArrayList();
                    // Builds alEnum with the longest translation first, and a member whose text is
                    // as long as an earlier one goes in front of it. For example, three members
                    // translated "v1", "v2", "v3" end up ordered v3, v2, v1.
                    foreach (Enum enu in Enum.GetValues(PropertyType))
                    {
                        int i = 0;
                        // Länge des Übersetzungstextes der Enumeration entscheidet über die Einfügestelle im Array
                        while ((i < alEnum.Count) && (((string)TranslationTable[alEnum[i]]).Length > ((string)TranslationTable[enu]).Length))
                        {
                            i++;
                        }
                        if (i >= alEnum.Count)
                        {
                            alEnum.Add(enu);
                        }
                        else
                        {
                            alEnum.Insert(i, enu);
                        }
                    }

                    // The first exact match in that order wins, which only matters when two
                    // members share a translation. With no match, sValue keeps the input string,
                    // so Enum.Parse then tries it as a member name or number.
                    foreach (Enum enu in alEnum)
                    {
                        string sTranslate = (string)TranslationTable[enu];
                        if (sTranslate == (string)value)
                        {
                            sValue = enu.ToString();
                            break;
                        }
                    }
                    try
                    {
                        value = Enum.Parse(PropertyType, sValue);
                    }

                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                        // A text that fits no member is logged and replaced by the enum value 0.
                        value = Enum.Parse(PropertyType, "0");
                    }
                }
            }
            return value;
        }


        #endregion
        #region === INITIALISIERUNG ======================================================================

        protected override void Initialize(System.Type AType, object value, object data)
        {
            // Without data the list offers "v1", "v2" and "v3".
            if (data == null)
            {
                data = new string[] { VERSION1, VERSION2, VERSION3 };
            }


            base.Initialize(AType, value, data);
        }

        #endregion
    }
}
