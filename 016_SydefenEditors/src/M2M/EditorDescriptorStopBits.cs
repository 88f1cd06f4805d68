/*
 * Offers one and two stop bits as the default choices of an enum editor and maps a chosen text
 * back to the enum value. Initialize supplies the texts when no list is given, and ConvertValue
 * resolves them through the base's TranslationTable.
 */
using System;

using Sydefen.Definitions;

namespace Sydefen.Editors.M2M
{
    public class EditorDescriptorStopBits : EditorDescriptorEnum
    {
        #region "Public Strings"

        private static string STOP_BITS_1;
        private static string STOP_BITS_2;

        #endregion

        #region "Big5 Variables"
        /// <summary>
        /// Empty, so the texts "1" and "2" are never replaced.
        /// </summary>
        private static void InitStaticStrings()
        {
		}
		#endregion


        /// <summary>
        /// initialisiert statische Mehrspachen Werte
        /// </summary>
        static EditorDescriptorStopBits()
        {
            STOP_BITS_1 = "1";
			STOP_BITS_2 = "2";

			InitStaticStrings();
        }

        /// <summary>
        /// konvertiert den Wert
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override object ConvertValue(object value)
        {
            // A null value stays null rather than being parsed.
            if (value == null)
            {
                return null;
            }

            if ((value is string) == false)
            {
                return value;
            }

			if (this.TranslationTable != null)
			{
				String ForText = value as String;
				System.Collections.ArrayList AllValues = new System.Collections.ArrayList();
				foreach (Enum AllValue in Enum.GetValues(this.PropertyType))
				{
					Int32 I;
					// Finds the insertion point, which is the first entry whose text is not longer
					// than this member's text.
					for (I = 0; (I < AllValues.Count) && ((String)this.TranslationTable[AllValues[I]]).Length > ((String)this.TranslationTable[AllValue]).Length; I++)
					{
					}
					if (I >= AllValues.Count)
					{
						AllValues.Add(AllValue);
					}
					else
					{
						AllValues.Insert(I, AllValue);
					}
				}
				foreach (Enum I in AllValues)
				{
					String txt = (String)this.TranslationTable[I];
					// On a match, the member name replaces the text. Without one, the text is
					// parsed directly, so a number string such as "1" yields the enum value 1.
					if (txt == (String)value)
					{
						ForText = I.ToString();
						break;
					}
				}
				try
				{
					value = Enum.Parse(this.PropertyType, ForText);
				}
				catch (Exception Err)
				{
					SimpleTrace.Error(Err.ToString());
					// A logged failure falls back to the enum's zero value.
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
            return value;
        }

        /// <summary>
        /// Serielle Daten von Strings konvertieren
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        /// <param name="data"></param>
        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
                data = new String[] { STOP_BITS_1, STOP_BITS_2 };
            }

            base.Initialize(AType, value, data);
        }
    }
}
