/*
 * Offers the stop-bits enum through the labels "1" and "2". InitStaticStrings, called once by the
 * static constructor, sets nothing, so the labels stay literal. Initialize supplies them as
 * default choices, and ConvertValue maps a chosen label back to the enum through TranslationTable.
 */
using System;
using System.Linq;
using System.Resources;
using System.IO.Ports;

using Sydefen.Resources;

using Sydefen.Definitions;

namespace Sydefen.Editors.WagoPfc
{
	public class EditorDescriptorStopBits:EditorDescriptorEnum
	{
        private static string STOP_BITS_1 = "1";
        private static string STOP_BITS_2 = "2";

        private static void InitStaticStrings()
        {
        }
        static EditorDescriptorStopBits()
        {
            InitStaticStrings();
        }


        #region Overrides
        /// <summary>
        /// Null stays null, and non-strings pass straight through. A string is returned
        /// untranslated if TranslationTable is null.
        /// </summary>
        protected override object ConvertValue(object value)
        {
            if (value == null)
                return null;
            if (value is string == false)
                return value;
            if (TranslationTable != null)
            {
                String translatedValue = (String)value;
                System.Collections.ArrayList enumNames = new System.Collections.ArrayList();
                // Sorts the enum values longest label first. With labels "1" and "2" both of
                // length 1, the value GetValues yields second is placed first.
                foreach (Enum item in Enum.GetValues(PropertyType))
                {
                    int j = 0;
                    for (; j < enumNames.Count && ((String)TranslationTable[enumNames[j]]).Length > ((String)TranslationTable[item]).Length; j++) ;
                    if (j >= enumNames.Count)
                        enumNames.Add(item);
                    else
                        enumNames.Insert(j, item);
                }

                // The first label equal to the input sets the name to parse. Otherwise the input
                // itself is parsed, so a name or a numeric string also works.
                foreach (Enum enumName in enumNames)
                {
                    String transName = (String)TranslationTable[enumName];
                    if (transName == (String)value)
                    {
                        translatedValue = enumName.ToString();
                        break;
                    }
                }
                try
                {
                    value = Enum.Parse(PropertyType, translatedValue);
                }
                catch (Exception ex)
                {
                    // If parsing fails, the error is logged and the enum value 0 is returned.
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // These two labels apply only when the caller gives no data.
            if (data == null)
                data = new String[] { STOP_BITS_1, STOP_BITS_2 };
            base.Initialize(AType, value, data);
        }
        #endregion

	}
}
