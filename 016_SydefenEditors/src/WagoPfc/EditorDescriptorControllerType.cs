/*
 * Edits the controller-type enum property through display labels. The static constructor loads
 * localized labels into the static fields once. Initialize offers those labels as the default
 * choice list, and ConvertValue maps a chosen label back to an enum value through
 * TranslationTable.
 */
using System;
using System.Linq;
using System.Text;
using System.Resources;

using Sydefen.Resources;

using Sydefen.Definitions;

namespace Sydefen.Editors.WagoPfc
{
    public class EditorDescriptorControllerType : EditorDescriptorEnum
    {
        private static string Wago_EthernetController_750_8xx = "Wago Ethernet 750-8xx";
        private static string Wago_PFC_750_82xx = "Wago PFC 750-82xx";

        /// <summary>
        /// Each field is passed by ref so ResXHelper.GetString can replace its literal default with
        /// the matching entry from VisualRes.
        /// </summary>
        private static void InitStaticStrings()
        {
            ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "WAGO_Ethernet_750_8xx", ref Wago_EthernetController_750_8xx);
            ResXHelper.GetString(rm, "WAGO_PFC_750_82xx", ref Wago_PFC_750_82xx);
        }

        /// <summary>
        /// statischer Konstruktor
        /// </summary>
        static EditorDescriptorControllerType()
        {
            InitStaticStrings();
        }


        #region Overrides
        /// <summary>
        /// Null returns null and a non-string value returns unchanged; a string also returns
        /// unchanged when TranslationTable is null.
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
                // Insertion sort by label length, longest first. An item goes ahead of already
                // placed items whose label is the same length, so if GetValues yields A and then B
                // with equal-length labels, the order is B, A.
                foreach (Enum item in Enum.GetValues(PropertyType))
                {
                    int j = 0;
                    for (; j < enumNames.Count && ((String)TranslationTable[enumNames[j]]).Length > ((String)TranslationTable[item]).Length; j++) ;
                    if (j >= enumNames.Count)
                        enumNames.Add(item);
                    else
                        enumNames.Insert(j, item);
                }

                // The first exact label match in that order wins. With no match the input string
                // is kept and parsed as an enum name or number.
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
                    // A failed parse is logged, and the result falls back to the enum value whose
                    // underlying number is 0.
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // The labels are supplied only when the caller passes no data of its own.
            if (data == null)
                data = new String[] { Wago_EthernetController_750_8xx, Wago_PFC_750_82xx };
            base.Initialize(AType, value, data);
        }
        #endregion

    }
}
