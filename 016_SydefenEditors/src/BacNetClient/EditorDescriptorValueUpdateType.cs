/*
 * Edits a value-update setting as an enumeration whose entries are shown as localized texts. The
 * static constructor loads the four texts once. Initialize supplies them as the editor's data when
 * the caller gives none. ConvertValue maps a displayed text back to the matching enum member. It
 * falls back to the member with value 0 when the text cannot be parsed.
 */
using System;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.BacNetClient
{     
	/// <summary>
	/// EditorDescriptorValueUpdateType.
	/// </summary>
	public class EditorDescriptorValueUpdateType : EditorDescriptorEnum
	{
        /// <summary>
        /// These are display texts shared by all instances; each starts as the enum member name and
        /// may be replaced by a resource string.
        /// </summary>
        private static string NONE;
        private static string POLLING;
        private static string COV;
        private static string POLLING_AND_COV;

        static EditorDescriptorValueUpdateType()
        {
            NONE = Definitions.BacNetClient.ValueUpdateTypes.None.ToString();
            POLLING = Definitions.BacNetClient.ValueUpdateTypes.Polling.ToString();
            COV = Definitions.BacNetClient.ValueUpdateTypes.CoV.ToString();
            POLLING_AND_COV = Definitions.BacNetClient.ValueUpdateTypes.Polling_and_CoV.ToString();
            // Runs after the names are assigned, so any text the resource lookup leaves unchanged
            // still holds the member name.
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager resManag = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());

            // Each text is passed by ref so the helper can overwrite the default from the
            // VisualRes resources.
            ResXHelper.GetString(resManag, "BACNETCLIENT_NONE", ref NONE);
            ResXHelper.GetString(resManag, "BACNETCLIENT_POLLING", ref POLLING);
            ResXHelper.GetString(resManag, "BACNETCLIENT_COV", ref COV);
            ResXHelper.GetString(resManag, "BACNETCLIENT_POLLING_AND_COV", ref POLLING_AND_COV);
        }

        #region implementation

        /// <summary>
        /// Non-string values are returned unchanged, and a string is also returned unchanged when
        /// there is no TranslationTable.
        /// </summary>
        protected override object ConvertValue(object value)
        {
            if (value == null)
            {
                return null;
            }

            if(value is string)
            { //in diesem Fall muss eine Übersetzung erfolgen
                if (TranslationTable != null)
                {
                    string strValue = (string)value;

                    //annehmen es wird direkt der vom System erwartete string genutzt
                    //-> bevor eine Übersetzung durchgeführt wird ist die Stringauflösung von
                    //   System.Enum.TryParse einmal zu überprüfen, dazu diese fallende länge zu ordnen
                    //-> und für die Prüfung das NatEnum indexieren
                    ArrayList pullTable = new ArrayList();
                    // This is an insertion sort by descending length of the translated text; for
                    // example, lengths 4, 7 and 3 end up ordered 7, 4, 3. An entry is inserted
                    // before existing entries of equal length.
                    foreach (Enum itemEnum in Enum.GetValues(PropertyType))
                    {
                        // pullTable füllen
                        int lIndex = 0;
                        while (lIndex < pullTable.Count && ((string)TranslationTable[pullTable[lIndex]]).Length > ((string)TranslationTable[itemEnum]).Length)
                        {
                            lIndex++;
                        }
                        if (lIndex >= pullTable.Count)
                        {
                            pullTable.Add(itemEnum);
                        }
                        else
                        {
                            pullTable.Insert(lIndex, itemEnum);
                        }
                    }
                    // The first member whose text matches exactly replaces the string with the
                    // member name. Without a match, the original string is kept and parsed as a
                    // name or number.
                    foreach (Enum itEnum in pullTable)
                    {
                        string strEntry = (string)TranslationTable[itEnum];
                        if (strEntry == (string)value)
                        { //der strEntry wird wie angegeben genutzt
                            strValue = itEnum.ToString();
                            break;
                        }
                    }

                    //Bindungsfehler bei Kommunikation abfangen, ansonsten ExeptionCrash
                    try
                    {
                        value = Enum.Parse(PropertyType, strValue);
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                        // When parsing fails, the error is traced and the member whose underlying
                        // value is 0 is used instead.
                        value = Enum.Parse(PropertyType, (0).ToString());
                    }
                }
            }

            return value;
        }       

        protected override void Initialize(Type AType, object value, object data)
        {     
            // The texts are listed in the same order in which the static constructor reads None,
            // Polling, CoV and Polling_and_CoV.
            if (data == null)
            {
                data = new string[]
                {
                    NONE,
                    POLLING,
                    COV,
                    POLLING_AND_COV
                };
            }

            base.Initialize(AType, value, data);
        }
        #endregion
    }
}
