/*
 * Edits a baud-rate enum property as a list of display strings. The static constructor fills seven
 * rate strings, and Initialize supplies them as data when the caller passes none. ConvertValue
 * maps a chosen display string back to an enum value by finding it in TranslationTable and parsing
 * the matched enum name. Null and non-string values pass through unchanged.
 */
using System;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using System.Resources;

namespace Sydefen.Editors.CMS
{
	public class EditorDescriptorBaudRates : EditorDescriptorEnum
	{
        private static string BAUD2400;
        private static string BAUD4800;
        private static string BAUD9600;
        private static string BAUD19200;
        private static string BAUD38400;
        private static string BAUD57600;
        private static string BAUD115200;

        private static void InitStaticStrings()
        {
        }

		#region Code for the Extended Designer

		/// <summary>
		/// Literals are assigned first; InitStaticStrings runs afterwards and is empty here, so the
		/// literals remain.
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

		#endregion

        //Wandelt eine Value zwischen der User Strings Repräsentation und internen Repräsentation um
        protected override object ConvertValue(object value)
        {
            if (value == null)
            {
                return null; //Leere Werte durchrutschen lassen wie sie sind
            }
            if (!(value is string))
            {
                return value; //Nur Strings wandeln
            }
            if (TranslationTable != null)
            {
                //Übersetzen
                String strValue = (String)value;
                ArrayList lstEnumValues = new ArrayList();
                // PropertyType must be an enum type for GetValues, and every value needs a string
                // entry in TranslationTable for the Length lookup below.
                foreach (Enum aEnum in Enum.GetValues(PropertyType))
                {

                    //Options in eienr neuen Liste ablegen
                    //Einfügen so das längere zuerst kommen 
                    //Danach erübrigt sich fallunterscheidungen
                    int index = 0;
                    // Inserts each value before the first entry whose text is not longer, giving
                    // longest-first order; texts of length 4, 4, 5 in enum order end up as 5,
                    // second 4, first 4.
                    for (; index < lstEnumValues.Count && ((string)TranslationTable[lstEnumValues[index]]).Length > ((string)TranslationTable[aEnum]).Length; index++)
                    {
                    }
                    if (index >= lstEnumValues.Count)
                    {
                        lstEnumValues.Add(aEnum);
                    }
                    else
                    {
                        lstEnumValues.Insert(index, aEnum);
                    }
                }
                //und Rückübersetzen 
                foreach (Enum aEnum in lstEnumValues)
                {
                    String strUserText = (String)TranslationTable[aEnum];

                    // Only an exact, case-sensitive match replaces strValue with the enum name;
                    // otherwise the raw input goes to Enum.Parse, which also accepts a member name
                    // or number.
                    if (strUserText == (String)value)
                    {
                        strValue = aEnum.ToString();
                        break;

                    }
                }
                //dann parsen
                try
                {
                    value = System.Enum.Parse(PropertyType, strValue);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                    // Parsing "0" succeeds for any enum and yields the value with underlying 0,
                    // even if no member has it.
                    value = System.Enum.Parse(PropertyType, "0");
                }
            }
            //Parsing
            return value;
        }



        protected override void Initialize(Type AType, object value, object data)
        {
            // Caller-supplied data takes precedence; the default list runs from 2400 to 115200 in
            // ascending order.
            if (data == null)
            {
                data = new string[] { BAUD2400,
                                      BAUD4800,
                                      BAUD9600,
                                      BAUD19200,
                                      BAUD38400,
                                      BAUD57600,
                                      BAUD115200 
                                      };
            }
            base.Initialize(AType, value, data);
        }
    }
}
