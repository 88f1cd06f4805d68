/*
 * Edits a parity enum property through display strings. The static constructor sets NONE, EVEN and
 * ODD as literals, then passes each field by reference to ResXHelper.GetString with a key from the
 * VisualRes resources. Initialize offers these three strings as data unless the caller supplies
 * some. ConvertValue turns a chosen display string back into the enum value.
 */
using System;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Resources;
using Sydefen.Definitions;
using System.Resources;

namespace Sydefen.Editors.CMS
{
	public class EditorDescriptorParity : EditorDescriptorEnum
	{
        private static string PARITY_NONE;
        private static string PARITY_EVEN;
        private static string PARITY_ODD;
        private static void InitStaticStrings()
        {
            // The resource set is opened from the assembly returned by ResUtil.GetAssembly each
            // time this runs, which is once per type from the static constructor.
            ResourceManager res_man = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(res_man, "PARITY_NONE", ref PARITY_NONE);
            ResXHelper.GetString(res_man, "PARITY_EVEN", ref PARITY_EVEN);
            ResXHelper.GetString(res_man, "PARITY_ODD", ref PARITY_ODD);
        }

		#region Code for the Extended Designer

		/// <summary>
		/// The literals are set before InitStaticStrings so each ref field already holds a value
		/// when the resource lookup runs.
		/// </summary>
		static EditorDescriptorParity()
		{
            PARITY_NONE = "NONE";
            PARITY_EVEN = "EVEN";
            PARITY_ODD = "ODD";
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
                // PropertyType must be an enum, and each of its values needs a string in
                // TranslationTable for the length comparison below.
                foreach (Enum aEnum in Enum.GetValues(PropertyType))
                {

                    //Options in eienr neuen Liste ablegen
                    //Einfügen so das längere zuerst kommen 
                    //Danach erübrigt sich fallunterscheidungen
                    int index = 0;
                    // Each value goes before the first entry whose text is not longer, so the list
                    // is longest first; among equal lengths later enum values come first.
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

                    // Comparison is exact and case-sensitive; with no match strValue keeps the
                    // user text, which Enum.Parse may still accept as a member name or number.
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
                    // If parsing fails the result becomes the enum value with underlying 0, which
                    // Enum.Parse accepts for any enum type.
                    value = System.Enum.Parse(PropertyType, "0");
                }
            }
            //Parsing
            return value;
        }



        protected override void Initialize(Type AType, object value, object data)
        {
            // Data from the caller wins; the default order is none, even, odd.
            if (data == null)
            {
                data = new string[] { PARITY_NONE, PARITY_EVEN, PARITY_ODD };
            }
            base.Initialize(AType, value, data);
        }
    }
}
