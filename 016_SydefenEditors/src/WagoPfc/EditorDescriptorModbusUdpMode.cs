/*
 * Shows the Modbus UDP mode enum as a localized label in a choice editor. The static constructor
 * loads three label fields from VisualRes once. Initialize offers just the UDP label when the
 * caller passes no data, and ConvertValue maps a chosen label back to its enum value via
 * TranslationTable.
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
	public class EditorDescriptorModbusUdpMode:EditorDescriptorEnum
	{
        private static string MODE_UDP = "UDP_IP";
        private static string MODE_RTU_OVER_UDP = "RTU_OVER_UDP";
        private static string MODE_ASCII_OVER_UDP = "ASCII_OVER_UDP";

        private static void InitStaticStrings()
        {
            // Each ref field keeps its literal unless ResXHelper.GetString replaces it with the
            // resource text.
            ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "MODBUS_IP_MODE_UDP", ref MODE_UDP);
            ResXHelper.GetString(rm, "MODBUS_IP_MODE_RTU_OVER_UDP", ref MODE_RTU_OVER_UDP);
            ResXHelper.GetString(rm, "MODBUS_IP_MODE_ASCII_OVER_UDP", ref MODE_ASCII_OVER_UDP);
        }

	    static EditorDescriptorModbusUdpMode()
	    {
            InitStaticStrings();
	    }


        #region Overrides
        /// <summary>
        /// Null is returned as null, and non-strings are returned as given. With no
        /// TranslationTable a string is returned untranslated.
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
                // Places each enum value before the first already listed value whose label is not
                // longer, giving a longest-label-first order.
                foreach (Enum item in Enum.GetValues(PropertyType))
                {
                    int j = 0;
                    for (; j < enumNames.Count && ((String)TranslationTable[enumNames[j]]).Length > ((String)TranslationTable[item]).Length; j++) ;
                    if (j >= enumNames.Count)
                        enumNames.Add(item);
                    else
                        enumNames.Insert(j, item);
                }

                // The first label equal to the input selects its enum name; on no match the input
                // text itself is parsed.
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
                    // Parse errors are logged, and the result becomes the enum value whose
                    // underlying number is 0.
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // The single UDP label is the default list only when data is null.
            if (data == null)
                data = new String[] { MODE_UDP};
            base.Initialize(AType, value, data);
        }
        #endregion

    }
}
