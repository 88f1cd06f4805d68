/*
 * Presents the Modbus IP mode enum as localized labels in a choice editor. The static constructor
 * runs InitStaticStrings once, filling four label fields from VisualRes. Initialize offers the
 * TCP, RTU-over-TCP and ASCII-over-TCP labels when no data is given. ConvertValue reverses the
 * mapping, turning a picked label into the enum value through TranslationTable.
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
	public class EditorDescriptorModbusTcpMode:EditorDescriptorEnum
	{
        private static string MODE_TCP_IP = "TCP_IP";
        private static string MODE_RTU_OVER_TCP = "RTU_OVER_TCP";
        private static string MODE_ASCII_OVER_TCP = "ASCII_OVER_TCP";
        private static string MODE_UDP_IP = "UDP_IP";

        private static void InitStaticStrings()
        {
            // Passing each field by ref lets ResXHelper.GetString swap the default text for the
            // resource string.
            ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "MODBUS_IP_MODE_TCP", ref MODE_TCP_IP);
            ResXHelper.GetString(rm, "MODBUS_IP_MODE_RTU_OVER_TCP", ref MODE_RTU_OVER_TCP);
            ResXHelper.GetString(rm, "MODBUS_IP_MODE_ASCII_OVER_TCP", ref MODE_ASCII_OVER_TCP);
            ResXHelper.GetString(rm, "MODBUS_IP_MODE_UDP", ref MODE_UDP_IP);
        }

	    static EditorDescriptorModbusTcpMode()
	    {
            InitStaticStrings();
	    }


        #region Overrides
        /// <summary>
        /// Returns null for null, and any non-string unchanged. A string is translated only when a
        /// TranslationTable exists.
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
                // Sorts the enum values by label length in descending order. On equal length the
                // newly visited value is placed before the earlier one, so later GetValues items
                // lead their tie group.
                foreach (Enum item in Enum.GetValues(PropertyType))
                {
                    int j = 0;
                    for (; j < enumNames.Count && ((String)TranslationTable[enumNames[j]]).Length > ((String)TranslationTable[item]).Length; j++) ;
                    if (j >= enumNames.Count)
                        enumNames.Add(item);
                    else
                        enumNames.Insert(j, item);
                }

                // Scans in that order for a label equal to the input and takes the enum name of
                // the first hit. Unmatched input stays as typed.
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
                    // Any Enum.Parse failure is traced, and the enum value 0 is returned in its
                    // place.
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Three labels form the default list; caller data, when present, is used unchanged.
            if (data == null)
                data = new String[] { MODE_TCP_IP, MODE_RTU_OVER_TCP, MODE_ASCII_OVER_TCP };
            base.Initialize(AType, value, data);
        }
        #endregion
    }
}
