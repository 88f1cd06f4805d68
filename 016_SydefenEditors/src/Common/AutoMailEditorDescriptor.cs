using System;
using System.Resources;
using System.Windows.Forms;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Resources;


namespace Sydefen.Editors.Common
{
    /// <summary>
    /// Beschreibt einen Editor für das Intervall automatischer Mails. Es müssen die Enumerationsmembers am Übergabeobjekt definiert sein
    /// </summary>
    public class AutoMailEditorDescriptor : EditorDescriptorEnum
    {
        #region private static

        private static String Never = "";
        private static String Monthly = "";
        private static String Quarterly = "";
        private static String Semiannual = "";
        private static String Yearly = "";

        /// <summary>
        /// Initialisiert die Ressourcen für den Editor
        /// </summary>
        private static void InitStaticStrings()
        {
            // The keys are plain words without a prefix and must match the VisualRes entries
            // exactly.
            ResourceManager resManager = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(resManager, "Never", ref Never);
            ResXHelper.GetString(resManager, "Monthly", ref Monthly);
            ResXHelper.GetString(resManager, "Quarterly", ref Quarterly);
            ResXHelper.GetString(resManager, "Semiannual", ref Semiannual);
            ResXHelper.GetString(resManager, "Yearly", ref Yearly);
        }
        #endregion

        #region EditorDescriptor
        /// <summary>
        /// Konstruktor
        /// </summary>
        static AutoMailEditorDescriptor()
        {
            // Executes once per application domain before first use, so later calls to Initialize
            // reuse the texts loaded here.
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

            // Non-string values such as the enum itself are returned untouched, and so is a string
            // when TranslationTable is null.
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
                // Builds a list sorted by text length, longest first. A member whose text is as
                // long as an earlier one is inserted ahead of it, so lengths A=5, B=8, C=8 give C,
                // B, A. Every member must have a text, because its length is read outside the try.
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
                    // This is an exact, case-sensitive match, and two members with the same text
                    // resolve to the later one. Without a match, Enum.Parse receives the display
                    // text itself.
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
                    // Returns the numeric value 0, whether or not such a member exists.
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
            // Defaults are used only without user settings; given data is forwarded as is.
            if (data == null) // Defaultwerte eintragen
            {
                data = new string[] { Never, Monthly, Quarterly, Semiannual, Yearly };
            }

            base.Initialize(AType, value, data);
        }
        #endregion
    }
}
