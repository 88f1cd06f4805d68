/*
 * Shows an enum-typed file logger mode as a choice between two localized texts and turns a chosen
 * text back into the enum value. The static constructor loads both texts from the VisualRes
 * resources before any instance exists. Initialize hands them to the base class as default data.
 * ConvertValue maps an incoming string to a member through TranslationTable, falls back to the raw
 * name, and finally falls back to value 0.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Resources;
using System.Resources;

namespace Sydefen.Editors.FileLogger
{
	public class EditorDescriptorFileLoggerMode : EditorDescriptorEnum
	{
		#region Static text resources
		/// <summary>
		/// These start empty and are filled by InitStaticStrings through ref; every instance shares
		/// them.
		/// </summary>
		static string MODE_ALL_CHANNELS_IN_EACH_LINE = "";
		static string MODE_SEPARATE_LINES_PER_CHANNEL = "";

		private static void InitStaticStrings()
		{
			ResourceManager resources = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(resources, "FILELOGGER_MODE_ALL_CHANNELS_IN_EACH_LINE", ref MODE_ALL_CHANNELS_IN_EACH_LINE);
            ResXHelper.GetString(resources, "FILELOGGER_MODE_SEPARATE_LINES_PER_CHANNEL", ref MODE_SEPARATE_LINES_PER_CHANNEL);
		}

		static EditorDescriptorFileLoggerMode()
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
                // Members are insertion-sorted by descending length of their translated text.
                // Equal lengths put the later member first, so if two texts are identical the
                // later-declared member wins the match below.
                System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
                foreach (Enum key in Enum.GetValues(PropertyType))
                {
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
                    value = Enum.Parse(PropertyType, text);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // A string that matches no translation and is neither a member name nor a
                    // number ends up here; "0" parses to the enum's zero value even when no member
                    // is defined for it.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
                data = new string[] { MODE_ALL_CHANNELS_IN_EACH_LINE, MODE_SEPARATE_LINES_PER_CHANNEL };
            base.Initialize(AType, value, data);
        }
	}
}
