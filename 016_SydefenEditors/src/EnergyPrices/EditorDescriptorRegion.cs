/*
 * Provides a property-editor descriptor for an enum-typed property whose values are shown with
 * localized region and grid-operator captions. A static constructor loads the captions once from
 * the VisualRes resources. Initialize passes them to the base when no data is given. ConvertValue
 * maps a caption string back to its enum member, and falls back to the zero value if the string
 * cannot be parsed.
 */
using Sydefen.Definitions;
using System;
using System.Collections;
using System.Resources;

namespace Sydefen.Editors.EnergyPrices
{
    /// <summary>
    /// TranslationTable, inherited from the base, is read with enum members as keys and caption
    /// strings as values.
    /// </summary>
    public class EditorDescriptorRegion : EditorDescriptorEnum
    {
        //-----------------------------------------------------------------------------
        #region string values from resource file
        //-----------------------------------------------------------------------------
        static string Germany = "Germany";
        static string Austria = "Austria";
        static string Luxemburg = "Luxemburg";
        static string GermanyLuxemburg = "GermanyLuxemburg";
        static string GermanyAustriaLuxemburg = "GermanyAustriaLuxemburg";
        static string FiftyHerz = "FiftyHerz";
        static string Amprion = "Amprion";
        static string TenneT = "TenneT";
        static string TransnetBw = "TransnetBw";
        static string APG = "APG";
        static string Creos = "Creos";
        //-----------------------------------------------------------------------------
        static void InitStaticStrings()
        {
            // The lookup keys are the field names prefixed with EnergyPrices_. A field the helper
            // does not overwrite keeps its initializer text, which equals its own name.
            ResourceManager resman = new ResourceManager("Sydefen.Resources.VisualRes", Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(resman, "EnergyPrices_Germany", ref EditorDescriptorRegion.Germany);
            ResXHelper.GetString(resman, "EnergyPrices_Austria", ref EditorDescriptorRegion.Austria);
            ResXHelper.GetString(resman, "EnergyPrices_Luxemburg", ref EditorDescriptorRegion.Luxemburg);
            ResXHelper.GetString(resman, "EnergyPrices_GermanyLuxemburg", ref EditorDescriptorRegion.GermanyLuxemburg);
            ResXHelper.GetString(resman, "EnergyPrices_GermanyAustriaLuxemburg", ref EditorDescriptorRegion.GermanyAustriaLuxemburg);
            ResXHelper.GetString(resman, "EnergyPrices_FiftyHerz", ref EditorDescriptorRegion.FiftyHerz);
            ResXHelper.GetString(resman, "EnergyPrices_Amprion", ref EditorDescriptorRegion.Amprion);
            ResXHelper.GetString(resman, "EnergyPrices_TenneT", ref EditorDescriptorRegion.TenneT);
            ResXHelper.GetString(resman, "EnergyPrices_TransnetBw", ref EditorDescriptorRegion.TransnetBw);
            ResXHelper.GetString(resman, "EnergyPrices_APG", ref EditorDescriptorRegion.APG);
            ResXHelper.GetString(resman, "EnergyPrices_Creos", ref EditorDescriptorRegion.Creos);
        }
        //-----------------------------------------------------------------------------
        #endregion

        static EditorDescriptorRegion()
        {
            // Runs once per type after the static field initializers, so the defaults are in place
            // before the resource lookup.
            InitStaticStrings();
        }
        //---------------------------------------------------------------------
        #region EditorDescriptorEnum Members
        //---------------------------------------------------------------------
        protected override object ConvertValue(object value)
        {
            // Null stays null, and any value that is not a string is returned without conversion.
            if (value == null) return null;
            if (!(value is string)) return value;

            if (TranslationTable != null)
            {
                string valueKey = (string)value;
                // The members are ordered by descending caption length. Each member is inserted
                // before the first entry whose caption is no longer than its own, so among equal
                // lengths the member Enum.GetValues lists later comes first.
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
                // The match is exact; if two members share a caption, the one Enum.GetValues lists
                // later wins because it sorts first.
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
                    // If no caption matched, valueKey is still the raw input, which parses only if
                    // it is a member name or a number (the comparison is case-sensitive).
                    value = Enum.Parse(PropertyType, valueKey);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                    // A string that cannot be parsed is logged and becomes the enum value zero,
                    // rather than raising an exception to the caller.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // The captions are used only when the caller passes null data, so the base never
            // receives null from this override.
            if (data == null)
            {
                data = new string[] { Germany, Austria, Luxemburg, GermanyLuxemburg, GermanyAustriaLuxemburg, FiftyHerz, Amprion, TenneT, TransnetBw, APG, Creos };
            }
            base.Initialize(AType, value, data);
        }
        //---------------------------------------------------------------------
        #endregion
    }


}
