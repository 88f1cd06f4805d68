/*
 * Provides a property-editor descriptor for an enum-typed property whose values are time
 * resolutions, from quarter hour up to year, shown with localized captions. The static constructor
 * loads the captions from the VisualRes resources. Initialize hands them to the base when no data
 * is given. ConvertValue turns a caption back into the enum member it belongs to, falling back to
 * the zero value.
 */
using Sydefen.Definitions;
using System;
using System.Collections;
using System.Resources;

namespace Sydefen.Editors.EnergyPrices
{
    /// <summary>
    /// The TranslationTable from the base is read here as a map from enum members to caption
    /// strings.
    /// </summary>
    public class EditorDescriptorResolution : EditorDescriptorEnum
    {
        //-----------------------------------------------------------------------------
        #region string values from resource file
        //-----------------------------------------------------------------------------
        static string Hour = "Hour";
        static string QuarterHour = "QuarterHour";
        static string Day = "Day";
        static string Week = "Week";
        static string Month = "Month";
        static string Year = "Year";
        //-----------------------------------------------------------------------------
        static void InitStaticStrings()
        {
            // Each field is looked up under EnergyPrices_ plus its name and keeps its initializer
            // text if the helper leaves it unchanged.
            ResourceManager resman = new ResourceManager("Sydefen.Resources.VisualRes", Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(resman, "EnergyPrices_Hour", ref EditorDescriptorResolution.Hour);
            ResXHelper.GetString(resman, "EnergyPrices_QuarterHour", ref EditorDescriptorResolution.QuarterHour);
            ResXHelper.GetString(resman, "EnergyPrices_Day", ref EditorDescriptorResolution.Day);
            ResXHelper.GetString(resman, "EnergyPrices_Week", ref EditorDescriptorResolution.Week);
            ResXHelper.GetString(resman, "EnergyPrices_Month", ref EditorDescriptorResolution.Month);
            ResXHelper.GetString(resman, "EnergyPrices_Year", ref EditorDescriptorResolution.Year);
        }
        //-----------------------------------------------------------------------------
        #endregion

        static EditorDescriptorResolution()
        {
            // Runs once per type, after the static field initializers have set the default
            // captions.
            InitStaticStrings();
        }
        //---------------------------------------------------------------------
        #region EditorDescriptorEnum Members
        //---------------------------------------------------------------------
        protected override object ConvertValue(object value)
        {
            // Non-string values, including enum members, are returned unchanged; null stays null.
            if (value == null) return null;
            if (!(value is string)) return value;

            if (TranslationTable != null)
            {
                string valueKey = (string)value;
                // The members are sorted by descending caption length, and on equal length the
                // member Enum.GetValues lists later goes first.
                ArrayList sortedEnum = new ArrayList();
                foreach (Enum item in Enum.GetValues(this.PropertyType))
                {
                    int i = 0;
                    for (; i < sortedEnum.Count; i++)
                    {
                        Enum sortKey = (Enum)sortedEnum[i];

                        if (((string)TranslationTable[sortKey]).Length <= ((string)TranslationTable[item]).Length) break;
                    }
                    if (i >= sortedEnum.Count)
                    {
                        sortedEnum.Add(item);
                    }
                    else
                    {
                        sortedEnum.Insert(i, item);
                    }
                }
                // A caption shared by two members resolves to the member that sorts first, which
                // is the one Enum.GetValues lists later.
                foreach (Enum item in sortedEnum)
                {
                    string dataTranslation = (string)TranslationTable[item];
                    if (dataTranslation == (string)value)
                    {
                        valueKey = item.ToString();
                        break;
                    }
                }
                //unbekannt, nicht in Translationtable mit eingetragene
                try
                {
                    // An unmatched input is parsed as a member name or number, case-sensitively.
                    value = Enum.Parse(PropertyType, valueKey);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                    // If parsing fails, the error is logged and the enum value zero is used
                    // instead of throwing.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Captions replace only null data, so the base always receives non-null data from this
            // override.
            if (data == null)
            {
                data = new string[] { Hour, QuarterHour, Day, Week, Month, Year };
            }
            base.Initialize(AType, value, data);
        }
        //---------------------------------------------------------------------
        #endregion
    }


}
