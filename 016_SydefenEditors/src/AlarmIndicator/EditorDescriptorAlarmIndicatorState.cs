/*
 * Presents AlarmIndicatorState enum values in the property grid as five readable texts and turns a
 * chosen text back into an enum value. The static constructor first sets English defaults and then
 * lets InitStaticStrings overwrite them from the VisualRes resources. Initialize passes these five
 * strings to the base enum descriptor unless the caller supplies its own data. ConvertValue uses
 * the inherited TranslationTable, which maps enum values to texts, to find the enum value whose
 * text equals the incoming string.
 */
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using System;

namespace Sydefen.Editors.AlarmIndicator
{
    /// <summary>
    /// EnumDescriptor for Enum AlarmIndicatorState
    /// </summary>
    /// <remarks>
    /// Am besten diese Klasse kopieren und die Enums anpassen.
    /// </remarks>
    public class EditorDescriptorAlarmIndicatorState : EditorDescriptorEnum
    {
        private static string ALARMINDICATOR_STATE_UNDEFINED;

        private static string ALARMINDICATOR_STATE_ERROR_NOT_CONFIRMED;

        private static string ALARMINDICATOR_STATE_ERROR_CONFIRMED;

        private static string ALARMINDICATOR_STATE_NO_ERROR_NOT_CONFIRMED;

        private static string ALARMINDICATOR_STATE_NO_ERROR_CONFIRMED;

        private static void InitStaticStrings()
        {
            // Texts come from the "Sydefen.Resources.VisualRes" resource set in the assembly that
            // ResUtil returns, using the current UI culture.
            System.Resources.ResourceManager sm = new System.Resources.ResourceManager(
                "Sydefen.Resources.VisualRes",
                Sydefen.Resources.ResUtil.GetAssembly());
            // Each lookup passes its field by ref, so the resource text replaces the English
            // default that the static constructor already set.
            ResXHelper.GetString(sm, "ALARMINDICATOR_STATE_UNDEFINED", ref ALARMINDICATOR_STATE_UNDEFINED);
            ResXHelper.GetString(sm, "ALARMINDICATOR_STATE_ERROR_NOT_CONFIRMED", ref ALARMINDICATOR_STATE_ERROR_NOT_CONFIRMED);
            ResXHelper.GetString(sm, "ALARMINDICATOR_STATE_ERROR_CONFIRMED", ref ALARMINDICATOR_STATE_ERROR_CONFIRMED);
            ResXHelper.GetString(sm, "ALARMINDICATOR_STATE_NO_ERROR_NOT_CONFIRMED", ref ALARMINDICATOR_STATE_NO_ERROR_NOT_CONFIRMED);
            ResXHelper.GetString(sm, "ALARMINDICATOR_STATE_NO_ERROR_CONFIRMED", ref ALARMINDICATOR_STATE_NO_ERROR_CONFIRMED);
        }

        /// <summary>
        /// static Constructor
        /// </summary>
        static EditorDescriptorAlarmIndicatorState()
        {
            ALARMINDICATOR_STATE_UNDEFINED = "Undefined";
            ALARMINDICATOR_STATE_ERROR_NOT_CONFIRMED = "Error - Not confirmed";
            ALARMINDICATOR_STATE_ERROR_CONFIRMED = "Error - confirmed";
            ALARMINDICATOR_STATE_NO_ERROR_NOT_CONFIRMED = "No Error - Not confirmed";
            ALARMINDICATOR_STATE_NO_ERROR_CONFIRMED = "No Error - confirmed";

            // The defaults are assigned before this call, so any field the resource lookup does
            // not assign still holds readable text.
            InitStaticStrings();
        }

        /// <see cref="System.ComponentModel.TypeConverter.ConvertTo(object, Type)" />
        /// <remarks>Convert translated String to AlarmIndicatorState</remarks>
        protected override Object ConvertValue(Object value)
        {
            if (value == null)
            {
                return null;
            }
            // Non-string values, such as an enum value that is already converted, are returned
            // unchanged.
            if (!(value is string))
            {
                return value;
            }

            // Without a translation table, the string is returned as is and no parsing happens.
            if (TranslationTable != null)
            {
                String newValue = (String)value;
                System.Collections.ArrayList sortedList = new System.Collections.ArrayList();
                // The enum values are put in order by the length of their text, longest first. An
                // item is inserted before the first one whose text is not longer, so among texts
                // of equal length, later enum values come first. For texts 9, 21 and 17 characters
                // long, the order is 21, 17, 9.
                foreach (System.Enum e in System.Enum.GetValues(PropertyType))
                {
                    int i = 0;
                    while (i < sortedList.Count && ((String)TranslationTable[sortedList[i]]).Length > ((String)TranslationTable[e]).Length)
                    {
                        i++;
                    }
                    if (i >= sortedList.Count)
                    {
                        sortedList.Add(e);
                    }
                    else
                    {
                        sortedList.Insert(i, e);
                    }
                }
                foreach (System.Enum e in sortedList)
                {
                    String entryValue = (String)TranslationTable[e];
                    // The match must be exact, so the order above only decides which value wins
                    // when two values share the same text.
                    if (entryValue == (String)value)
                    {
                        newValue = e.ToString();
                        break;
                    }
                }

                // If nothing matched, newValue is still the incoming string, so an enum name or a
                // numeric string can still parse.
                try
                {
                    value = System.Enum.Parse(PropertyType, newValue);
                }
                catch (System.Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // When parsing fails, the value with underlying number 0 is used instead.
                    value = System.Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        protected override void Initialize(System.Type AType, object value, object data)
        {
            // The default strings are passed in declaration order. Data supplied by the caller is
            // passed through untouched.
            if (data == null)
            {
                data = new string[] { ALARMINDICATOR_STATE_UNDEFINED,
                                      ALARMINDICATOR_STATE_ERROR_NOT_CONFIRMED,
                                      ALARMINDICATOR_STATE_ERROR_CONFIRMED,
                                      ALARMINDICATOR_STATE_NO_ERROR_NOT_CONFIRMED,
                                      ALARMINDICATOR_STATE_NO_ERROR_CONFIRMED};
            }
            base.Initialize(AType, value, data);
        }
    }
}
