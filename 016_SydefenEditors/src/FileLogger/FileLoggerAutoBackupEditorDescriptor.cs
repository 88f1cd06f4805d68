/*
 * Presents the file logger's automatic backup interval as five localized choices, from Never to
 * Yearly, and maps a selected text back to its enum member. The texts are loaded once by the
 * static constructor and given to the base class by Initialize. ConvertValue searches
 * TranslationTable for the incoming string before parsing it as an enum.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Resources;
using System.Resources;

namespace Sydefen.Editors.FileLogger
{
	public class FileLoggerAutoBackupEditorDescriptor : EditorDescriptorEnum
	{
		#region Static text resources
		static string Never = "";
		static string Dayly = "";
		static string Weekly = "";
		static string Monthly = "";
		static string Yearly = "";

		private static void InitStaticStrings()
		{
            // Unlike the other file logger descriptors, the resource keys here are the bare field
            // names.
            ResourceManager resources = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(resources, "Never", ref Never);
            ResXHelper.GetString(resources, "Dayly", ref Dayly);
            ResXHelper.GetString(resources, "Weekly", ref Weekly);
            ResXHelper.GetString(resources, "Monthly", ref Monthly);
            ResXHelper.GetString(resources, "Yearly", ref Yearly);
		}

		static FileLoggerAutoBackupEditorDescriptor()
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
            // Without a TranslationTable, a string is returned as it is, not parsed.
            if (TranslationTable != null)
            {
                string text = (string)value;
                System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
                foreach (Enum key in Enum.GetValues(PropertyType))
                {
                    // Each member goes in before the first entry whose text is not longer. Ties
                    // put the newcomer ahead: if A and then B both translate to texts of length 6,
                    // the list becomes B, A.
                    int num;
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
                    if (text2 == (string)value)
                    {
                        text = item.ToString();
                        break;
                    }
                }
                try
                {
                    // Enum.Parse accepts a member name or a number; a name that is not defined
                    // throws and goes to the catch.
                    value = Enum.Parse(PropertyType, text);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
                data = new string[] { Never, Dayly, Weekly, Monthly, Yearly };
            base.Initialize(AType, value, data);
        }
    }
}
