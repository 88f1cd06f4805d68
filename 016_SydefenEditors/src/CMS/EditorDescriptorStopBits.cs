/*
 * Edits a stop-bits enum property through the display strings "1" and "2". The static constructor
 * sets them, and Initialize supplies them as data when none is given. ConvertValue finds a display
 * string in TranslationTable and parses the matching enum name, passing null and non-string values
 * through untouched.
 */
using System;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using System.Resources;

namespace Sydefen.Editors.CMS
{
	public class EditorDescriptorStopBits : EditorDescriptorEnum
	{
        private static string STOP_BITS_1;
        private static string STOP_BITS_2;
        private static void InitStaticStrings()
        {
        }

		#region Code for the Extended Designer

		/// <summary>
		/// InitStaticStrings is empty here, so the two literals stay as the display strings.
		/// </summary>
		static EditorDescriptorStopBits()
		{
            STOP_BITS_1 = "1";
            STOP_BITS_2 = "2";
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
                // GetValues requires PropertyType to be an enum type; every value needs a string
                // in TranslationTable or the Length call fails.
                foreach (Enum aEnum in Enum.GetValues(PropertyType))
                {

                    //Options in eienr neuen Liste ablegen
                    //Einfügen so das längere zuerst kommen 
                    //Danach erübrigt sich fallunterscheidungen
                    int index = 0;
                    // Builds the list longest text first; with both texts one character long, each
                    // new value is inserted at the front, reversing enum order.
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

                    // On an exact match strValue becomes the enum member name; unmatched text is
                    // parsed as given, e.g. "1" would be read as underlying value 1.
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
                    // A failed parse falls back to the enum value with underlying 0.
                    value = System.Enum.Parse(PropertyType, "0");
                }
            }
            //Parsing
            return value;
        }



        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
                data = new string[] { STOP_BITS_1, STOP_BITS_2 };
            }
            base.Initialize(AType, value, data);
        }
    }
}
