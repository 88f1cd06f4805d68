using System;
using System.Resources;
using System.Windows.Forms;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Resources;


namespace Sydefen.Editors.Common
{
    /// <summary>
    /// Beschreibt einen Editor zur Auswahl des Textencoding. Es müssen die Enumerationsmembers am Übergabeobjekt definiert sein
    /// </summary>
    public class EditorDescriptorEncoding : EditorDescriptorEnum
    {
        #region private static
        private static String Default = "Default";
        private static String Custom = "Custom";
        private static String ASCII = "ASCII";
        private static String BigEndianUnicode = "BigEndianUnicode";
        private static String Unicode = "Unicode";
        private static String UTF32 = "UTF32";
        private static String UTF7 = "UTF7";
        private static String UTF8 = "UTF8";

        /// <summary>
        /// Initialisiert die Ressourcen für den Editor
        /// </summary>
        private static void InitStaticStrings()
        {
            // All eight texts come from the shared VisualRes resources, and the keys must match
            // the entry names exactly as written.
            ResourceManager resManager = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(resManager, "ENCODING_Default", ref Default);
            ResXHelper.GetString(resManager, "ENCODING_Custom", ref Custom);
            ResXHelper.GetString(resManager, "ENCODING_ASCII", ref ASCII);
            ResXHelper.GetString(resManager, "ENCODING_BigEndianUnicode", ref BigEndianUnicode);
            ResXHelper.GetString(resManager, "ENCODING_Unicode", ref Unicode);
            ResXHelper.GetString(resManager, "ENCODING_UTF32", ref UTF32);
            ResXHelper.GetString(resManager, "ENCODING_UTF7", ref UTF7);
            ResXHelper.GetString(resManager, "ENCODING_UTF8", ref UTF8);
        }
        #endregion

        #region EditorDescriptor
        /// <summary>
        /// Konstruktor
        /// </summary>
        static EditorDescriptorEncoding()
        {
            // Runs once per application domain before first use, so the defaults in Initialize
            // hold the texts as loaded then.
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

            // Only display strings are converted. Enum values and other objects come back
            // unchanged, as does a string while TranslationTable is null.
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
                // Orders the members by text length, longest first, through insertion. An
                // equal-length member is put before the ones already there: lengths A=4, B=7, C=7
                // give C, B, A. Each member needs a text, since its length is read before the try.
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
                    // The match is exact and case-sensitive. When two members share a text, the
                    // one declared later wins. With no match, resultStr keeps the display text,
                    // which Enum.Parse then tries as a member name or number.
                    if (temp == (string)value)
                    {
                        resultStr = i.ToString();
                        break;
                    }
                }

                try
                {
                    // Enum.Parse is case-sensitive here.
                    value = Enum.Parse(PropertyType, resultStr);
                }
                catch (Exception ex)
                {
                    //Fehler? Dann stimmt was mit dem Enumerationstyp nicht
                    SimpleTrace.Error(ex.ToString());
                    // Falls back to the numeric value 0 even when no member carries it.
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
            // Uses the eight texts only when no user settings are given; otherwise data goes to
            // the base unchanged.
            if (data == null) // Defaultwerte eintragen
            {
                data = new string[] { Default, Custom, ASCII, BigEndianUnicode, Unicode, UTF32, UTF7, UTF8 };
            }

            base.Initialize(AType, value, data);
        }
        #endregion
    }
}
