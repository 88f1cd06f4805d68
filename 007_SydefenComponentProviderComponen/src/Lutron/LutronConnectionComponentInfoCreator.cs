/*
 * Builds the table of data points shown for one Lutron connection component, as a
 * ConnectionComponentInfo. Create declares four read-only columns (Name, Component, Type, SPID),
 * each both in ColumnList and in the DPs DataTable. It then adds three rows for each keypad button
 * or LED channel, and one row for each static shared property of the component. AddExtraSPChannel
 * only writes a row when the component really holds a property under the channel's derived
 * internal name. Display names come from a translated suffix resource for channel points, and from
 * the Lazy SharedPropertyInfoList for static points.
 */
using System;
using System.Data;
using System.Text;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Common;
using Sydefen.DataPackets.Target;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.Lutron
{
    public class LutronConnectionComponentInfoCreator
    {
        /// <summary>
        /// Column declaration order fixes the positional layout of every row array added later:
        /// name, component, type, SPID. Adding or reordering a column means updating both row
        /// builders in this file.
        /// </summary>
        public static ConnectionComponentInfo Create(LutronComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            var result = new ConnectionComponentInfo();

            // Post-incremented for each ColumnInfo, so the four columns get indices 0 to 3 in the
            // order they are declared.
            int iIndex = 0;

            result.ColumnList.Add(new ColumnInfo(iIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn dc = new DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            dc.ReadOnly = true;
            dc.DataType = typeof(string);
            result.DPs.Columns.Add(dc);

            result.ColumnList.Add(new ColumnInfo(iIndex++, int.MaxValue, DPTViewRes.DPTVIEW_LUTRON_COMPONENT_NAME, true, true, true, null));
            DataColumn dc2 = new DataColumn();
            dc2.Caption = DPTViewRes.DPTVIEW_LUTRON_COMPONENT_NAME;
            dc2.ColumnName = "Component";
            dc2.ReadOnly = true;
            dc2.DataType = typeof(string);
            result.DPs.Columns.Add(dc2);

            result.ColumnList.Add(new ColumnInfo(iIndex++, int.MaxValue, DPTViewRes.DPTVIEW_LUTRON_COMPONENT_TYPE, true, true, true, null));
            DataColumn dc12 = new DataColumn();
            dc12.Caption = DPTViewRes.DPTVIEW_LUTRON_COMPONENT_TYPE;
            dc12.ColumnName = "Type";
            dc12.ReadOnly = true;
            dc12.DataType = typeof(string);
            result.DPs.Columns.Add(dc12);

            // The SPID column is typed SharedPropertyID, not string, so the row keeps the ID
            // object itself and later code can look the property up again.
            result.ColumnList.Add(new ColumnInfo(iIndex++, int.MaxValue, "SPID", false, false, false, null));
            DataColumn dc1 = new DataColumn();
            dc1.Caption = "SPID";
            dc1.ColumnName = "SPID";
            dc1.ReadOnly = true;
            dc1.DataType = typeof(SharedPropertyID);
            result.DPs.Columns.Add(dc1);

            // Only keypad button and LED channels contribute rows, three each. A channel of any
            // other type, including Unknown, adds nothing here.
            foreach (Sydefen.Definitions.Lutron.LutronDeviceComponent item in component._Property_Devices.Values)
            {

                if (item.ComponentType == Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadButton)
                {
                    AddExtraSPChannel(Sydefen.Definitions.Lutron.HelperFunctions.GetSpNameFromChannelName(item, "SpSuffixButtonPressRelease"), "Lutron.SpSuffixButtonPressRelease", component, result, item);
                    AddExtraSPChannel(Sydefen.Definitions.Lutron.HelperFunctions.GetSpNameFromChannelName(item, "SpSuffixButtonHoldRelease"), "Lutron.SpSuffixButtonHoldRelease", component, result, item);
                    AddExtraSPChannel(Sydefen.Definitions.Lutron.HelperFunctions.GetSpNameFromChannelName(item, "SpSuffixButtonMultiTap"), "Lutron.SpSuffixButtonMultiTap", component, result, item);

                }
                else if (item.ComponentType == Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadLed)
                {
                    AddExtraSPChannel(Sydefen.Definitions.Lutron.HelperFunctions.GetSpNameFromChannelName(item, "SpSuffixLedOnOff"), "Lutron.SpSuffixLedOnOff", component, result, item);
                    AddExtraSPChannel(Sydefen.Definitions.Lutron.HelperFunctions.GetSpNameFromChannelName(item, "SpSuffixLedFlash"), "Lutron.SpSuffixLedFlash", component, result, item);
                    AddExtraSPChannel(Sydefen.Definitions.Lutron.HelperFunctions.GetSpNameFromChannelName(item, "SpSuffixLedFlashRapid"), "Lutron.SpSuffixLedFlashRapid", component, result, item);

                }
            }


            // Static properties are not tied to a channel, so their Component and Type cells get
            // the fixed texts "global" and "n.a." instead of a channel name and a type.
            var en = component.GetSharedProperties();
            while (en.MoveNext())
            {
                var sp = (SharedProperty)en.Current;
                if (sp.IsStatic)
                {
                    string sDisplay = GetDisplayName(sp.SPID, lst);
                    result.DPs.Rows.Add(new object[] { sDisplay, "global", "n.a.", sp.SPID });

                }
            }

            return result;
        }

        /// <summary>
        /// Falls back to "&lt;Not found&gt;" when no entry in the list has a matching SPID. Reading
        /// lst.Value is what first creates the lazy list, so it is built only if a static property
        /// actually exists.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string result = "<Not found>";

            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
            {
                result = spi.DisplayName;
            }


            return result;
        }

        /// <summary>
        /// A channel's point is skipped silently when the component has no property with that
        /// internal name. A missing property therefore leaves out just that one row and raises no
        /// error.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, LutronComponent component, ConnectionComponentInfo cci, Sydefen.Definitions.Lutron.LutronDeviceComponent chan)
        {
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                string dspname = TranslateDynSpName(sSPName, suffixResKey);
                cci.DPs.Rows.Add(new object[] { dspname, chan.Name, GetComponentTypeString(chan.ComponentType), sp.SPID });
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last "#" and swaps the rest for the translated
        /// resource text. For example, "A#B" becomes "A#" followed by the text stored under resKey.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            if (string.IsNullOrEmpty(resKey)) return spName;

            string result;

            try
            {
                // With no "#" in the name, LastIndexOf returns -1 and Substring throws. The catch
                // then logs the exception and returns the untranslated spName.
                int iSnStart = spName.LastIndexOf("#", StringComparison.Ordinal); // System.StringComparison.Ordinal wg. FxCop
                string name = spName.Substring(0, iSnStart) + "#";
                name += PDRes.GetString(resKey);
                result = name;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }

        /// <summary>
        /// Maps the channel type to the localized text shown in the Type column.
        /// </summary>
        private static string GetComponentTypeString(Sydefen.Definitions.Lutron.ComponentTypes dataDirection)
        {
            string information = string.Empty;

            switch (dataDirection)
            {
                case Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadButton:
                    information = InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_PANELBUTTON;
                    break;
                case Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadLed:
                    information = InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_PANELLED;
                    break;
                // The default label shares the Unknown branch, so any type other than button or
                // LED is shown with the unknown text.
                default:
                case Sydefen.Definitions.Lutron.ComponentTypes.Unknown:
                    information = InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_UNKNOWN;
                    break;
            }

            return information;
        }

    }
}
