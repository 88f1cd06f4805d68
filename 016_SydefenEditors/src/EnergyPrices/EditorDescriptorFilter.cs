/*
 * Provides a property-editor descriptor for an enum-typed property whose values are shown with
 * localized captions for electricity generation, consumption, price and forecast series. The
 * static constructor loads the caption fields once from the shared VisualRes resources. Initialize
 * passes those captions to the base descriptor when the caller supplies no data. ConvertValue
 * turns a caption string back into the enum member whose TranslationTable entry matches it, and
 * falls back to the zero value if the string cannot be parsed.
 */
using Sydefen.Definitions;
using System;
using System.Collections;
using System.Resources;

namespace Sydefen.Editors.EnergyPrices
{
    /// <summary>
    /// PropertyType and TranslationTable come from the base class; this class reads
    /// TranslationTable with enum members as keys and caption strings as values, so every member of
    /// PropertyType is expected to have a string entry.
    /// </summary>
    public class EditorDescriptorFilter : EditorDescriptorEnum
    {
        //-----------------------------------------------------------------------------
        #region string values from resource file
        //-----------------------------------------------------------------------------
        static string ElectricityGeneration_BrownCole = "ElectricityGeneration_BrownCole";
        static string ElectricityGeneration_Nuclear = "ElectricityGeneration_Nuclear";
        static string ElectricityGeneration_WindOffshore = "ElectricityGeneration_WindOffshore";
        static string ElectricityGeneration_Wather = "ElectricityGeneration_Wather";
        static string ElectricityGeneration_OtherConventional = "ElectricityGeneration_OtherConventional";
        static string ElectricityGeneration_OtherRenewable = "ElectricityGeneration_OtherRenewable";
        static string ElectricityGeneration_BioMass = "ElectricityGeneration_BioMass";
        static string ElectricityGeneration_WinOnshore = "ElectricityGeneration_WinOnshore";
        static string ElectricityGeneration_Photovoitaik = "ElectricityGeneration_Photovoitaik";
        static string ElectricityGeneration_HardCole = "ElectricityGeneration_HardCole";
        static string ElectricityGeneration_PumpStorage = "ElectricityGeneration_PumpStorage";
        static string ElectricityGeneration_NaturalGas = "ElectricityGeneration_NaturalGas";
        static string ElectricityConsumption_Total = "ElectricityConsumption_Total";
        static string ElectricityConsumption_Residual = "ElectricityConsumption_Residual";
        static string ElectricityConsumption_PumpStorage = "ElectricityConsumption_PumpStorage";
        static string Price_Germany = "Price_Germany";
        static string Price_Anrainer = "Price_Anrainer";
        static string Price_Belgium = "Price_Belgium";
        static string Price_Norway2 = "Price_Norway2";
        static string Price_Austria = "Price_Austria";
        static string Price_Denmark1 = "Price_Denmark1";
        static string Price_Denmark2 = "Price_Denmark2";
        static string Price_France = "Price_France";
        static string Price_ItalyNorht = "Price_ItalyNorht";
        static string Price_Netherlands = "Price_Netherlands";
        static string Price_Poland1 = "Price_Poland1";
        static string Price_Poland2 = "Price_Poland2";
        static string Price_Swizerland = "Price_Swizerland";
        static string Price_Slowania = "Price_Slowania";
        static string Price_Czechia = "Price_Czechia";
        static string Price_Hungary = "Price_Hungary";
        static string Forecast_Offshore = "Forecast_Offshore";
        static string Forecast_Onshore = "Forecast_Onshore";
        static string Forecast_Photovoitaik = "Forecast_Photovoitaik";
        static string Forecast_Other = "Forecast_Other";
        static string Forecast_WindAndPhotovoitaik = "Forecast_WindAndPhotovoitaik";
        static string Forecast_Total = "Forecast_Total";
        //-----------------------------------------------------------------------------
        static void InitStaticStrings()
        {
            // Each resource key is the field name prefixed with EnergyPrices_. The field is passed
            // by ref so the helper can overwrite the caption; if the helper leaves a field
            // untouched, the field keeps its initializer text, which is the same as its own name.
            ResourceManager resman = new ResourceManager("Sydefen.Resources.VisualRes", Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_BrownCole", ref EditorDescriptorFilter.ElectricityGeneration_BrownCole);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_Nuclear", ref EditorDescriptorFilter.ElectricityGeneration_Nuclear);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_WindOffshore", ref EditorDescriptorFilter.ElectricityGeneration_WindOffshore);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_Wather", ref EditorDescriptorFilter.ElectricityGeneration_Wather);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_OtherConventional", ref EditorDescriptorFilter.ElectricityGeneration_OtherConventional);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_OtherRenewable", ref EditorDescriptorFilter.ElectricityGeneration_OtherRenewable);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_BioMass", ref EditorDescriptorFilter.ElectricityGeneration_BioMass);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_WinOnshore", ref EditorDescriptorFilter.ElectricityGeneration_WinOnshore);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_Photovoitaik", ref EditorDescriptorFilter.ElectricityGeneration_Photovoitaik);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_HardCole", ref EditorDescriptorFilter.ElectricityGeneration_HardCole);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_PumpStorage", ref EditorDescriptorFilter.ElectricityGeneration_PumpStorage);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityGeneration_NaturalGas", ref EditorDescriptorFilter.ElectricityGeneration_NaturalGas);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityConsumption_Total", ref EditorDescriptorFilter.ElectricityConsumption_Total);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityConsumption_Residual", ref EditorDescriptorFilter.ElectricityConsumption_Residual);
            ResXHelper.GetString(resman, "EnergyPrices_ElectricityConsumption_PumpStorage", ref EditorDescriptorFilter.ElectricityConsumption_PumpStorage);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Germany", ref EditorDescriptorFilter.Price_Germany);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Anrainer", ref EditorDescriptorFilter.Price_Anrainer);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Belgium", ref EditorDescriptorFilter.Price_Belgium);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Norway2", ref EditorDescriptorFilter.Price_Norway2);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Austria", ref EditorDescriptorFilter.Price_Austria);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Denmark1", ref EditorDescriptorFilter.Price_Denmark1);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Denmark2", ref EditorDescriptorFilter.Price_Denmark2);
            ResXHelper.GetString(resman, "EnergyPrices_Price_France", ref EditorDescriptorFilter.Price_France);
            ResXHelper.GetString(resman, "EnergyPrices_Price_ItalyNorht", ref EditorDescriptorFilter.Price_ItalyNorht);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Netherlands", ref EditorDescriptorFilter.Price_Netherlands);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Poland1", ref EditorDescriptorFilter.Price_Poland1);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Poland2", ref EditorDescriptorFilter.Price_Poland2);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Swizerland", ref EditorDescriptorFilter.Price_Swizerland);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Slowania", ref EditorDescriptorFilter.Price_Slowania);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Czechia", ref EditorDescriptorFilter.Price_Czechia);
            ResXHelper.GetString(resman, "EnergyPrices_Price_Hungary", ref EditorDescriptorFilter.Price_Hungary);
            ResXHelper.GetString(resman, "EnergyPrices_Forecast_Offshore", ref EditorDescriptorFilter.Forecast_Offshore);
            ResXHelper.GetString(resman, "EnergyPrices_Forecast_Onshore", ref EditorDescriptorFilter.Forecast_Onshore);
            ResXHelper.GetString(resman, "EnergyPrices_Forecast_Photovoitaik", ref EditorDescriptorFilter.Forecast_Photovoitaik);
            ResXHelper.GetString(resman, "EnergyPrices_Forecast_Other", ref EditorDescriptorFilter.Forecast_Other);
            ResXHelper.GetString(resman, "EnergyPrices_Forecast_WindAndPhotovoitaik", ref EditorDescriptorFilter.Forecast_WindAndPhotovoitaik);
            ResXHelper.GetString(resman, "EnergyPrices_Forecast_Total", ref EditorDescriptorFilter.Forecast_Total);
        }
        //-----------------------------------------------------------------------------
        #endregion

        static EditorDescriptorFilter()
        {
            // Static field initializers run before this body, so the default captions already
            // exist when the lookup may replace them. The runtime runs this once per type, before
            // the first instance is created or a static member is used, so every Initialize call
            // sees the final captions.
            InitStaticStrings();
        }
        //---------------------------------------------------------------------
        #region EditorDescriptorEnum Members
        //---------------------------------------------------------------------
        protected override object ConvertValue(object value)
        {
            // A null value stays null, and any value that is not a string, such as a value that is
            // already an enum member, is returned as it is.
            if (value == null) return null;
            if (!(value is string)) return value;

            // Without a TranslationTable, a string is returned unchanged and stays a string rather
            // than becoming an enum member.
            if (TranslationTable != null)
            {
                string valueKey = (string)value;
                // This is an insertion sort: each member goes in front of the first listed member
                // whose caption is no longer than its own, so the list runs from the longest
                // caption to the shortest. Example with members A, B, C in Enum.GetValues order
                // and captions of length 3, 5, 5: A gives [A]; B stops at A (3 <= 5) and gives [B,
                // A]; C stops at B (5 <= 5) and gives [C, B, A].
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
                // The comparison is exact and case-sensitive. Equal captions have equal length,
                // and a later member is inserted ahead of earlier ties, so two members that share
                // one caption resolve to the one Enum.GetValues lists later (C in the example
                // above).
                foreach (Enum item in sortedEnum)
                {
                    string dataTranslation = (string)TranslationTable[item];
                    if (dataTranslation == (string)value)
                    {
                        // The member name replaces the caption so Enum.Parse can read it. When no
                        // caption matches, valueKey keeps the raw string, which still parses if it
                        // is a member name or a numeric string.
                        valueKey = item.ToString();
                        break;
                    }
                }
                //unbekannt, nicht in Translationtable mit eingetragene
                try
                {
                    // This Enum.Parse overload is case-sensitive, so a name that differs only in
                    // letter case goes to the catch branch.
                    value = Enum.Parse(PropertyType, valueKey);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                    // An unparsable string is logged and becomes the enum value zero, so callers
                    // receive a PropertyType value instead of an exception. For example, a caption
                    // missing from the table that matches no member name ends up as zero.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Only a null data argument is replaced by the built-in captions; data supplied by the
            // caller goes to the base unchanged. The array follows the field declaration order and
            // is rebuilt on every call from the current static values.
            if (data == null)
            {
                data = new string[] { ElectricityGeneration_BrownCole, ElectricityGeneration_Nuclear, ElectricityGeneration_WindOffshore, ElectricityGeneration_Wather, ElectricityGeneration_OtherConventional, ElectricityGeneration_OtherRenewable, ElectricityGeneration_BioMass, ElectricityGeneration_WinOnshore, ElectricityGeneration_Photovoitaik, ElectricityGeneration_HardCole, ElectricityGeneration_PumpStorage, ElectricityGeneration_NaturalGas, ElectricityConsumption_Total, ElectricityConsumption_Residual, ElectricityConsumption_PumpStorage, Price_Germany, Price_Anrainer, Price_Belgium, Price_Norway2, Price_Austria, Price_Denmark1, Price_Denmark2, Price_France, Price_ItalyNorht, Price_Netherlands, Price_Poland1, Price_Poland2, Price_Swizerland, Price_Slowania, Price_Czechia, Price_Hungary, Forecast_Offshore, Forecast_Onshore, Forecast_Photovoitaik, Forecast_Other, Forecast_WindAndPhotovoitaik, Forecast_Total };
            }
            // Because null was replaced above, the base never receives null data from this
            // override.
            base.Initialize(AType, value, data);
        }
        //---------------------------------------------------------------------
        #endregion
    }
}
