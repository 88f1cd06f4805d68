/*
 * Provides an enum editor for BACnet max-segment values that shows localized captions and maps a
 * chosen caption back to an enum member. The static constructor first fills eight caption fields
 * with fallback names, then overwrites them from the VisualRes resources. Initialize passes those
 * captions as the editor data when the caller supplies none. ConvertValue matches a string against
 * the translation table's captions and parses the matching member name into PropertyType.
 */
using System;
using System.Collections;
using System.Resources;

using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.BacNetCommon
{
    public class EditorDescriptorMaxSegments : EditorDescriptorEnum
    {
        /// <summary>
        /// Caption fields are shared by all instances and filled once per type load by the static
        /// constructor.
        /// </summary>
        static private string MAX_SEG0;
        static private string MAX_SEG2;
        static private string MAX_SEG4;
        static private string MAX_SEG8;
        static private string MAX_SEG16;
        static private string MAX_SEG32;
        static private string MAX_SEG64;
        static private string MAX_SEG65;

        static void InitStaticStrings()
        {
            // Each lookup writes into its field by reference, after the fallback names have
            // already been assigned.
            ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());

            ResXHelper.GetString(rm, "BACNET_MAX_SEG0", ref MAX_SEG0);
            ResXHelper.GetString(rm, "BACNET_MAX_SEG2", ref MAX_SEG2);
            ResXHelper.GetString(rm, "BACNET_MAX_SEG4", ref MAX_SEG4);
            ResXHelper.GetString(rm, "BACNET_MAX_SEG8", ref MAX_SEG8);
            ResXHelper.GetString(rm, "BACNET_MAX_SEG16", ref MAX_SEG16);
            ResXHelper.GetString(rm, "BACNET_MAX_SEG32", ref MAX_SEG32);
            ResXHelper.GetString(rm, "BACNET_MAX_SEG64", ref MAX_SEG64);
            ResXHelper.GetString(rm, "BACNET_MAX_SEG65", ref MAX_SEG65);
        }
        static EditorDescriptorMaxSegments()
        {
            // Fallback names are assigned before the resource lookups run.
            MAX_SEG0 = "MAX_SEG0";
            MAX_SEG2 = "MAX_SEG2";
            MAX_SEG4 = "MAX_SEG4";
            MAX_SEG8 = "MAX_SEG8";
            MAX_SEG16 = "MAX_SEG16";
            MAX_SEG32 = "MAX_SEG32";
            MAX_SEG64 = "MAX_SEG64";
            MAX_SEG65 = "MAX_SEG65";

            InitStaticStrings();
        }

        override protected object ConvertValue(object value)
        {
            // A null value passes through unchanged.
            if (value == null)
            {
                return null;
            }

            // Non-string values are returned as they are, without any lookup.
            if (!(value is string))
            {
                return value;
            }

            // Without a translation table, the string itself is returned unconverted.
            if (TranslationTable != null)
            {
                string message = (string)value;

                // Enums absteigend nach der Länge / Text sortieren (längster zuerst)
                ArrayList sortedEnums = new ArrayList();
                foreach (Enum AEnum in Enum.GetValues(PropertyType))
                {
                    int pos;
                    // Insertion sort by caption length: it skips entries with longer captions. For
                    // example, with lengths 5 and 3 already present, a new length-4 caption stops
                    // at position 1 and the list becomes 5, 4, 3.
                    for (pos = 0; pos < sortedEnums.Count; pos++)
                    {
                        if (((string)TranslationTable[sortedEnums[pos]]).Length > ((string)TranslationTable[AEnum]).Length)
                        {
                            continue;
                        }
                        break;
                    }
                    if (pos >= sortedEnums.Count)
                    {
                        sortedEnums.Add(AEnum);
                    }
                    else
                    {
                        sortedEnums.Insert(pos, AEnum);
                    }
                }
                // -> Hier müssen die längsten Texte zuerst auf ersetzen geprüft werden
                foreach (Enum AEnum in sortedEnums)
                {
                    string caption = (string)TranslationTable[AEnum];
                    // The comparison is exact, so sorting only matters when captions repeat; the
                    // first member in sorted order wins. With no match, message keeps the original
                    // string.
                    if (caption == (string)value)
                    {
                        message = AEnum.ToString();
                        break;
                    }
                }

                try
                {
                    // Enum.Parse accepts either a member name or a numeric string.
                    value = Enum.Parse(PropertyType, message);
                }
                catch (Exception ex) // catch all to prevent crash
                {
                    SimpleTrace.Error(ex.ToString());
                    // If parsing fails, the error is logged and the value falls back to enum value
                    // 0.
                    value = Enum.Parse(PropertyType, "0");
                }
            }

            return value;
        }

        override protected void Initialize(Type AType,
                                                Object value,
                                                Object data)
        {
            if (data == null)
            {
                // When no caption list is given, the eight resource captions are passed in this
                // fixed order.
                data = new string[] { MAX_SEG0, MAX_SEG2, MAX_SEG4, MAX_SEG8, MAX_SEG16, MAX_SEG32, MAX_SEG64, MAX_SEG65 };
            }

            base.Initialize(AType, value, data);
        }
    }
}
