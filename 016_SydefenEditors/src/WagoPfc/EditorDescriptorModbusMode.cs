/*
 * Lets the Modbus serial mode enum be picked by its RTU or ASCII label. The static constructor
 * runs once to replace the labels with localized text from VisualRes. Initialize hands those
 * labels to the base as the choice list when none is given, and ConvertValue maps a selected label
 * back to the enum.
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
	public class EditorDescriptorModbusMode:EditorDescriptorEnum
	{
        private static string MODE_RTU = "RTU";
        private static string MODE_ASCII = "ASCII";

        private static void InitStaticStrings()
        {

            // The ref arguments allow the resource lookup to overwrite each default label in
            // place.
            ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "MODBUS_MODE_RTU", ref MODE_RTU);
            ResXHelper.GetString(rm, "MODBUS_MODE_ASCII", ref MODE_ASCII);
        }
        static EditorDescriptorModbusMode()
        {
            InitStaticStrings();
        }


        #region Overrides
        /// <summary>
        /// Only strings are translated; null returns null and other objects pass through. Without a
        /// TranslationTable the string is also returned as is.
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
                // Builds a list sorted by translated-text length, longest first, by scanning for
                // the first entry whose text is no longer than the new one and inserting there.
                foreach (Enum item in Enum.GetValues(PropertyType))
                {
                    int j = 0;
                    for (; j < enumNames.Count && ((String)TranslationTable[enumNames[j]]).Length > ((String)TranslationTable[item]).Length; j++) ;
                    if (j >= enumNames.Count)
                        enumNames.Add(item);
                    else
                        enumNames.Insert(j, item);
                }

                // An exact text match yields the enum name. If nothing matches, the input is kept
                // and parsed as a name or a number.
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
                    // On a parse error the exception is traced and the enum value with underlying
                    // number 0 is used.
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Supplying labels only for null data keeps any list the caller passed.
            if (data == null)
                data = new String[] { MODE_RTU, MODE_ASCII };
            base.Initialize(AType, value, data);
        }
        #endregion

    }
}
