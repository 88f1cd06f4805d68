/*
 * Offers seven baud rates as the default choices of an enum editor and turns a chosen text back
 * into a value of the edited enum type. The static constructor sets the texts, Initialize supplies
 * them when no list is given, and ConvertValue matches texts against the base's TranslationTable.
 */
using System;

using Sydefen.Definitions;

namespace Sydefen.Editors.M2M
{
    public class EditorDescriptorBaudRates : EditorDescriptorEnum
    {
        #region "Public Strings"

        private static string BAUD2400;
        private static string BAUD4800;
        private static string BAUD9600;
        private static string BAUD19200;
        private static string BAUD38400;
        private static string BAUD57600;
        private static string BAUD115200;

        #endregion

        #region "Big5 Variables"
        /// <summary>
        /// Empty, so the fixed rate texts set by the static constructor stay as they are.
        /// </summary>
        private static void InitStaticStrings()
        {
		}
		#endregion


        /// <summary>
        /// initialisiert statische Mehrspachen Werte
        /// </summary>
        static EditorDescriptorBaudRates()
        {
            BAUD2400 = "2400";
			BAUD4800 = "4800";
			BAUD9600 = "9600";
			BAUD19200 = "19200";
			BAUD38400 = "38400";
			BAUD57600 = "57600";
			BAUD115200 = "115200";

			InitStaticStrings();
        }

        /// <summary>
        /// konvertiert den Wert
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override object ConvertValue(object value)
        {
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
					// Keeps the list ordered by descending text length. If the table mapped
					// members declared in rising order to these rate texts, 115200 would come
					// first and the four-digit rates last, as 9600, 4800, 2400.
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
					// An exact match replaces the text with the member name; otherwise the text
					// itself is parsed.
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
					// Unparsable text, such as a rate with no member, is logged and becomes the
					// enum's zero value.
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
                // Default list in rising rate order, used only when the caller passes no data.
                data = new String[] {BAUD2400, BAUD4800, BAUD9600, BAUD19200, BAUD38400, BAUD57600, BAUD115200 };
            }

            base.Initialize(AType, value, data);
        }
    }
}
