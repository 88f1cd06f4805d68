/*
 * Turns the parity enum into a list of localized labels NONE, EVEN and ODD for a choice editor.
 * The static constructor loads the labels from VisualRes once. Initialize uses them as the default
 * choices. ConvertValue finds the enum value behind a chosen label through TranslationTable.
 */
using System;
using System.Linq;
using System.Text;
using System.Resources;
using System.IO.Ports;

using Sydefen.Resources;

using Sydefen.Definitions;

namespace Sydefen.Editors.WagoPfc
{
	public class EditorDescriptorParity:EditorDescriptorEnum
	{
        private static string PARITY_NONE = "NONE";
        private static string PARITY_EVEN = "EVEN";
        private static string PARITY_ODD = "ODD";
        private static void InitStaticStrings()
        {
            // The fields are passed by ref so the resource lookup can overwrite the literal
            // defaults.
            ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "PARITY_NONE", ref PARITY_NONE);
            ResXHelper.GetString(rm, "PARITY_EVEN", ref PARITY_EVEN);
            ResXHelper.GetString(rm, "PARITY_ODD", ref PARITY_ODD);
        }
        static EditorDescriptorParity()
        {
            InitStaticStrings();
        }


        #region Overrides
        /// <summary>
        /// Non-string values, including null, come back as received; strings are left alone when
        /// TranslationTable is null.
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
                // Sorted insertion by label length, longest first; for tied lengths, such as
                // "EVEN" and "NONE", the later GetValues value ends up in front.
                foreach (Enum item in Enum.GetValues(PropertyType))
                {
                    int j = 0;
                    for (; j < enumNames.Count && ((String)TranslationTable[enumNames[j]]).Length > ((String)TranslationTable[item]).Length; j++) ;
                    if (j >= enumNames.Count)
                        enumNames.Add(item);
                    else
                        enumNames.Insert(j, item);
                }

                // Takes the enum name of the first exactly matching label. If none matches, the
                // input string goes to Enum.Parse as it is.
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
                    // Failed parsing is traced, and the enum's 0 value is returned instead.
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Used only when no data is passed, so explicit data overrides these labels.
            if (data == null)
                data = new String[] { PARITY_NONE, PARITY_EVEN,PARITY_ODD  };
            base.Initialize(AType, value, data);
        }
        #endregion
    }
}
