/*
 * Lets the user choose when the file logger saves, from eight localized options covering immediate
 * saving, saving on received on/off states and timed or daily saving, and converts the chosen text
 * back to the enum member. The static constructor loads all eight texts before first use.
 * Initialize passes them as default data. ConvertValue resolves an incoming string against
 * TranslationTable, then by name or number, then falls back to zero.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Resources;
using System.Resources;

namespace Sydefen.Editors.FileLogger
{
	public class FileLoggerSaveTriggerEditorDescriptor : EditorDescriptorEnum
	{
		#region Static text resources
		/// <summary>
		/// Each field holds the localized text for the resource key of the same name and stays
		/// empty until InitStaticStrings writes it through ref.
		/// </summary>
		static string SAVE_IMMEDIATLY = "";
		static string SAVE_IF_ON_REVEIVED = "";
		static string SAVE_IF_OFF_REVEIVED = "";
		static string SAVE_IF_ON_OR_OFF_REVEIVED = "";
		static string SAVE_AUTOMATIC_15_MIN = "";
		static string SAVE_AUTOMATIC_30_MIN = "";
		static string SAVE_AUTOMATIC_60_MIN = "";
		static string SAVE_AUTOMATIC_DAILY = "";

		private static void InitStaticStrings()
		{
			ResourceManager resources = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());

            ResXHelper.GetString(resources, "SAVE_IMMEDIATLY", ref SAVE_IMMEDIATLY);
            ResXHelper.GetString(resources, "SAVE_IF_ON_REVEIVED", ref SAVE_IF_ON_REVEIVED);
            ResXHelper.GetString(resources, "SAVE_IF_OFF_REVEIVED", ref SAVE_IF_OFF_REVEIVED);
            ResXHelper.GetString(resources, "SAVE_IF_ON_OR_OFF_REVEIVED", ref SAVE_IF_ON_OR_OFF_REVEIVED);
            ResXHelper.GetString(resources, "SAVE_AUTOMATIC_15_MIN", ref SAVE_AUTOMATIC_15_MIN);
            ResXHelper.GetString(resources, "SAVE_AUTOMATIC_30_MIN", ref SAVE_AUTOMATIC_30_MIN);
            ResXHelper.GetString(resources, "SAVE_AUTOMATIC_60_MIN", ref SAVE_AUTOMATIC_60_MIN);
            ResXHelper.GetString(resources, "SAVE_AUTOMATIC_DAILY", ref SAVE_AUTOMATIC_DAILY);
        }

		static FileLoggerSaveTriggerEditorDescriptor()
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
            // Null and non-string values are returned unchanged; only display strings need
            // translating.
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
                    // The empty loop body only advances num to the first entry whose text is not
                    // longer than this member's. With texts of lengths 4, 12 and 8, the list grows
                    // as [4], then [12, 4], then [12, 8, 4].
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
                    // This is an exact match, so the length ordering decides only between members
                    // with identical texts. Here the later-declared member wins.
                    if (text2 == (string)value)
                    {
                        text = item.ToString();
                        break;
                    }
                }
                try
                {
                    // If no text matched, the original string is parsed as a member name or a
                    // number.
                    value = Enum.Parse(PropertyType, text);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // The parse error is logged and the zero value of the enum is returned instead
                    // of failing the edit.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Eight defaults are supplied only when the caller gives no data of its own.
            if (data == null)
                data = new string[] { SAVE_IMMEDIATLY, SAVE_IF_ON_REVEIVED, SAVE_IF_OFF_REVEIVED, SAVE_IF_ON_OR_OFF_REVEIVED, SAVE_AUTOMATIC_15_MIN, SAVE_AUTOMATIC_30_MIN, SAVE_AUTOMATIC_60_MIN, SAVE_AUTOMATIC_DAILY };
            base.Initialize(AType, value, data);
        }
	}
}
