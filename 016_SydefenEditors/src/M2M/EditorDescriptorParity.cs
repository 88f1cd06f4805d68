/*
 * Offers the parity choices NONE, EVEN and ODD, with localizable texts, for an enum editor, and
 * maps a chosen text back to the enum value. The static constructor fills the texts, Initialize
 * supplies them as the default list, and ConvertValue resolves texts through the base's
 * TranslationTable.
 */
using System;
using System.Text;

using Sydefen.Definitions;

namespace Sydefen.Editors.M2M
{
    public class EditorDescriptorParity : EditorDescriptorEnum
    {
        #region "Public Strings"

        private static string PARITY_NONE;
        private static string PARITY_EVEN;
        private static string PARITY_ODD;

        #endregion

        #region "Big5 Variables"
        private static void InitStaticStrings()
        {
			// Resource lookups by key may replace the fixed texts, since each field is passed by
			// reference.
			System.Resources.ResourceManager MyResource = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString( MyResource, "PARITY_NONE", ref PARITY_NONE );
            ResXHelper.GetString(MyResource, "PARITY_EVEN", ref PARITY_EVEN );
            ResXHelper.GetString(MyResource, "PARITY_ODD", ref PARITY_ODD );
      
		}
		#endregion
       
        /// <summary>
        /// initialisiert statische Mehrspachen Werte
        /// </summary>
        static EditorDescriptorParity()
        {
            // Fixed texts are set first, so each field holds a value before the resource lookup
            // runs.
            PARITY_NONE = "NONE";
			PARITY_EVEN = "EVEN";
			PARITY_ODD = "ODD";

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

            // Only strings are converted; values of any other type pass through.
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
					// Orders members by descending translated-text length. If the table held NONE,
					// EVEN and ODD for members enumerated in that order, the list becomes EVEN,
					// NONE, ODD.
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
					// The comparison is exact, so a text differing only in case does not match and
					// goes to Enum.Parse as it is.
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
					// After logging, a failed parse falls back to the enum's zero value.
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
                data = new String[] {PARITY_NONE, PARITY_EVEN, PARITY_ODD };
            }

            base.Initialize(AType, value, data);
        }
    }
}
