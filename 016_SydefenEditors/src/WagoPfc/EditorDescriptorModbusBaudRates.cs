/*
 * Edits a baud-rate enum property through the labels 2400 to 115200. The static constructor calls
 * InitStaticStrings, which sets nothing, so the labels stay as their literals. Initialize offers
 * the labels as the default choices, and ConvertValue turns a chosen label back into an enum
 * value.
 */
using System;
using System.Linq;
using System.Resources;

using Sydefen.Resources;

using Sydefen.Definitions;

namespace Sydefen.Editors.WagoPfc
{
	public class EditorDescriptorModbusBaudRates:EditorDescriptorEnum
	{
        private static string BAUD2400 = "2400";
        private static string BAUD4800 = "4800";
        private static string BAUD9600 = "9600";
        private static string BAUD19200 = "19200";
        private static string BAUD38400 = "38400";
        private static string BAUD57600 = "57600";
        private static string BAUD115200 = "115200";

        private static void InitStaticStrings()
        {
        }
        static EditorDescriptorModbusBaudRates()
        {
            InitStaticStrings();
        }


        #region Overrides
        /// <summary>
        /// A non-string value, or any value while TranslationTable is null, is returned untouched;
        /// null stays null.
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
                // Orders the enum values by the length of their TranslationTable text, longest
                // first. Labels of equal length end up with the later GetValues item in front; for
                // example, "19200" and "38400" tie on length 5.
                foreach (Enum item in Enum.GetValues(PropertyType))
                {
                    int j = 0;
                    for (; j < enumNames.Count && ((String)TranslationTable[enumNames[j]]).Length > ((String)TranslationTable[item]).Length; j++) ;
                    if (j >= enumNames.Count)
                        enumNames.Add(item);
                    else
                        enumNames.Insert(j, item);
                }

                // The first entry whose text equals the input gives its enum name. Otherwise the
                // raw string, such as "9600", goes to Enum.Parse, which accepts names or numeric
                // text.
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
                    // When parsing throws, the error is logged and the value with underlying
                    // number 0 is returned instead.
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // The seven rates are used only when no data was passed in.
            if (data == null)
                data = new String[] { BAUD2400, BAUD4800, BAUD9600, BAUD19200, BAUD38400, BAUD57600, BAUD115200 };
            base.Initialize(AType, value, data);
        }
        #endregion

    }
}
