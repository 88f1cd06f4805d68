using System;
using System.Resources;
using System.Windows.Forms;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Resources;


namespace Sydefen.Editors.Common
{
    /// <summary>
    /// Beschreibt einen Editor der Common Separator. Es müssen die Enumerationsmembers am Übergabeobjekt definiert sein
    /// </summary>
    public class EditorDescriptorCommonSeparator : EditorDescriptorEnum
    {
        #region private static
        private static String SeparatorSemicolon = "";
        private static String SeparatorComma = "";
        private static String SeparatorTabulator = "";

        /// <summary>
        /// Initialisiert die Ressourcen für den Editor
        /// </summary>
        private static void InitStaticStrings()
        {
            // The keys must match the entry names in the VisualRes resources exactly as written
            // here.
            ResourceManager resManager = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(resManager, "COMMON_SEPARATOR_SEMICOLON", ref SeparatorSemicolon);
            ResXHelper.GetString(resManager, "COMMON_SEPARATOR_COMMA", ref SeparatorComma);
            ResXHelper.GetString(resManager, "COMMON_SEPARATOR_TEBULATOR", ref SeparatorTabulator);
        }
        #endregion

        #region EditorDescriptor
        /// <summary>
        /// Konstruktor
        /// </summary>
        static EditorDescriptorCommonSeparator()
        {
            // Runs once per application domain, before the class is first used, so Initialize
            // offers the texts loaded at that moment.
            InitStaticStrings();
        }

        /// <summary>
        /// Wandelt aus dem Anzeigestring Enumerationswert um und andersrum
        /// </summary>
        /// <param name="value">Enum oder String</param>
        /// <returns>Enum oder String</returns>
        protected override object ConvertValue(object value)
        {
            if (value == null)
            {
                return null;
            }

            // An enum value or any other object passes through unchanged. A string also passes
            // through unchanged while TranslationTable is null.
            if (value is string == false)
            {
                return value;
            }

            if (TranslationTable != null)
            {
                string resultStr = (string)value;

                //----------------------------------------------------------------
                // Wird nicht immer korrekt von der Reihenfolge im Enum
                // ausgewertet, deswegen wird die Absicherung eingebaut
                // in dem die Laenge des Strings beruecksichtigt wird
                //----------------------------------------------------------------

                ArrayList newArraray = new ArrayList();
                // Sorts the members by the length of their text, longest first. A member of equal
                // length goes in front of those already placed, so lengths A=5, B=9, C=9 give C,
                // B, A. Every member needs a text here, because its length is read outside the try
                // below.
                foreach (Enum i in Enum.GetValues(PropertyType)) //Durch alle Objekte gehen
                {
                    int indexRun = 0;
                    for (; (indexRun < newArraray.Count) && (((string)TranslationTable[newArraray[indexRun]]).Length > ((string)TranslationTable[i]).Length); indexRun++)
                    {

                    }

                    if (indexRun >= newArraray.Count)
                    {
                        newArraray.Add(i);
                    }
                    else
                    {
                        newArraray.Insert(indexRun, i);
                    }
                }

                // Mit der neuen sortierten Reihenfolge gehen
                foreach (Enum i in newArraray) //Durch alle Objekte gehen
                {
                    string temp = (string)TranslationTable[i];
                    // This comparison is exact and case-sensitive. If two members show the same
                    // text, the later enum member wins. Without a match, Enum.Parse receives the
                    // display text itself.
                    if (temp == (string)value)
                    {
                        resultStr = i.ToString();
                        break;
                    }
                }

                try
                {
                    value = Enum.Parse(PropertyType, resultStr);
                }
                catch (Exception ex)
                {
                    //Fehler? Dann stimmt was mit dem Enumerationstyp nicht
                    SimpleTrace.Error(ex.ToString());
                    // Yields the numeric value 0, whether or not a member has that value.
                    value = Enum.Parse(PropertyType, "0");
                }
            }

            return value;
        }

        /// <summary>
        /// Initialisierung inklusive Defaultwerte
        /// </summary>
        /// <param name="AType">Declaring Type</param>
        /// <param name="value">Entry</param>
        /// <param name="data">Usersettings</param>
        protected override void Initialize(Type AType, object value, object data)
        {
            // Defaults apply only without user settings; any given data is passed on as is.
            if (data == null) // Defaultwerte eintragen
            {
                data = new string[] { SeparatorSemicolon, SeparatorComma, SeparatorTabulator };
            }

            base.Initialize(AType, value, data);
        }
        #endregion
    }
}
