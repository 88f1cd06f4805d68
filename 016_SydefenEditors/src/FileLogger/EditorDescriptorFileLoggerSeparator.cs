/*
 * Offers the file logger's separator setting as three localized texts (semicolon, comma,
 * tabulator) and converts a picked text back into the enum value. The static constructor loads the
 * texts once, Initialize supplies them when no data is given, and ConvertValue looks the incoming
 * string up in TranslationTable.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Resources;
using System.Resources;

namespace Sydefen.Editors.FileLogger
{
	public class EditorDescriptorFileLoggerSeparator : EditorDescriptorEnum
	{
		#region Static text resources
		/// <summary>
		/// These are filled through ref by InitStaticStrings.
		/// </summary>
		static string SeparatorSemicolon = "";
		static string SeparatorComma = "";
		static string SeparatorTabulator = "";

		private static void InitStaticStrings()
		{
			ResourceManager resources = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString( resources, "FILELOGGER_SEPARATOR_SEMICOLON", ref SeparatorSemicolon );
            ResXHelper.GetString(resources, "FILELOGGER_SEPARATOR_COMMA", ref SeparatorComma);
            ResXHelper.GetString(resources, "FILELOGGER_SEPARATOR_TEBULATOR", ref SeparatorTabulator);
		}

		static EditorDescriptorFileLoggerSeparator()
		{
			InitStaticStrings();
		}
		#endregion

        protected override object ConvertValue(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (!(value is string))
            {
                return value;
            }
            if (TranslationTable != null)
            {
                string text = (string)value;
                System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
                foreach (Enum key in Enum.GetValues(PropertyType))
                {
                    int num;
                    // This finds the insertion point by stepping past entries whose text is
                    // longer. For texts of lengths 9, 5 and 3 arriving in any order, the list ends
                    // up ordered 9, 5, 3.
                    for (num = 0; num < arrayList.Count && ((string)TranslationTable[arrayList[num]]).Length > ((string)TranslationTable[key]).Length; num++)
                    {
                    }
                    if (num >= arrayList.Count)
                    {
                        arrayList.Add(key);
                    }
                    else
                    {
                        arrayList.Insert(num, key);
                    }
                }
                foreach (Enum item in arrayList)
                {
                    string text2 = (string)TranslationTable[item];
                    // The comparison is exact and case-sensitive. When nothing matches, text keeps
                    // the input, so Enum.Parse can still accept a member name or a numeric string.
                    if (text2 == (string)value)
                    {
                        text = item.ToString();
                        break;
                    }
                }
                try
                {
                    value = Enum.Parse(PropertyType, text);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // After logging the failure, the property falls back to the enum's zero value
                    // instead of throwing.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Data supplied by the caller takes precedence; the defaults are used only when data
            // is null.
            if (data == null)
                data = new string[] { SeparatorSemicolon, SeparatorComma, SeparatorTabulator };
            base.Initialize(AType, value, data);
        }
    }
}
