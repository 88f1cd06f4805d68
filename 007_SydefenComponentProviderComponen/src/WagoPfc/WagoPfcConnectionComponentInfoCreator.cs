/*
 * Builds a connection table that lists a WAGO PFC component's shared properties, with one column
 * definition list and one matching data table. Create adds seven read-only columns in a fixed
 * order, both as ColumnInfo entries in ColumnList and as DataColumns in DPs. It then walks the
 * channels and adds a row for each main or bit-access shared property that the component resolves
 * by internal name, using AddExtraSPChannel. Last, it adds a row for each static shared property,
 * named through GetDisplayName from the lazily loaded info list.
 */
using System.Collections;
using System.Data;

using Sydefen.Definitions.Info;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Component.WagoPfc;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.WagoPfc
{
    public class WagoPfcConnectionComponentInfoCreator
    {
        /// <summary>
        /// The lazy list is only evaluated in GetDisplayName, so it is never built when the
        /// component has no static shared properties.
        /// </summary>
        public static ConnectionComponentInfo Create(WagoPfcComponent component, System.Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // The post-increment hands out indexes 0 through 6 in the order the columns are added,
            // so every row's object array below must follow this same order.
            int iColIndex = 0;

            cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn colName = new DataColumn();
            colName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            colName.ColumnName = "Name";
            colName.ReadOnly = true;
            colName.DataType = typeof(string);
            cci.DPs.Columns.Add(colName);

            cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_WAGO_CHANNELNAME, true, true, true, null));
            DataColumn colChannelName = new DataColumn();
            colChannelName.Caption = DPTViewRes.DPTVIEW_WAGO_CHANNELNAME;
            colChannelName.ColumnName = "ChannelName";
            colChannelName.ReadOnly = true;
            colChannelName.DataType = typeof(string);
            cci.DPs.Columns.Add(colChannelName);

            cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_WAGO_VARIABLENAME, true, true, true, null));
            DataColumn colVariableName = new DataColumn();
            colVariableName.Caption = DPTViewRes.DPTVIEW_WAGO_VARIABLENAME;
            colVariableName.ColumnName = "VariableName";
            colVariableName.ReadOnly = true;
            colVariableName.DataType = typeof(string);
            cci.DPs.Columns.Add(colVariableName);

            cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_WAGO_DESCRIPTION, false, true, true, null));
            DataColumn colDescription = new DataColumn();
            colDescription.Caption = DPTViewRes.DPTVIEW_WAGO_DESCRIPTION;
            colDescription.ColumnName = "Description";
            colDescription.ReadOnly = true;
            colDescription.DataType = typeof(string);
            cci.DPs.Columns.Add(colDescription);

            cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_WAGO_DATA_TYPE, true, true, true, null));
            DataColumn colType = new DataColumn();
            colType.Caption = DPTViewRes.DPTVIEW_WAGO_DATA_TYPE;
            colType.ColumnName = "DataType";
            colType.ReadOnly = true;
            colType.DataType = typeof(string);
            cci.DPs.Columns.Add(colType);

            cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_WAGO_OBJECT_TYPE, true, true, true, null));
            DataColumn colObjType = new DataColumn();
            colObjType.Caption = DPTViewRes.DPTVIEW_WAGO_OBJECT_TYPE;
            colObjType.ColumnName = "ObjectType";
            colObjType.ReadOnly = true;
            colObjType.DataType = typeof(string);
            cci.DPs.Columns.Add(colObjType);

            // Unlike the other columns, this one holds SharedPropertyID values rather than
            // strings.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, "SPID", false, false, false, null));
            DataColumn colSPID = new DataColumn();
            colSPID.Caption = "SPID";
            colSPID.ColumnName = "SPID";
            colSPID.ReadOnly = true;
            colSPID.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(colSPID);

            // For each channel, the main-channel row comes first, followed by its bit-access rows
            // for indexes 0 up to GetBitAccessCount() minus one.
            foreach (WagoPfcChannel thisChannel in component._Property_Channels.Values)
            {
                //main channel name
                string channelname = Sydefen.Definitions.WagoPfc.HelperFunctions.GetMainChannelName(thisChannel.Name);
                AddExtraSPChannel(channelname, component, cci, thisChannel);

                //bit access channels
                for (int i = 0; i < thisChannel.GetBitAccessCount(); i++)
                {
                    channelname = Sydefen.Definitions.WagoPfc.HelperFunctions.GetBitAccessChannelName(thisChannel.Name, i);
                    AddExtraSPChannel(channelname, component, cci, thisChannel);
                }
            }

            // The non-generic enumerator yields objects, so each item is cast to SharedProperty;
            // an item of any other type would throw InvalidCastException.
            IEnumerator enumerator = component.GetSharedProperties();
            while (enumerator.MoveNext())
            {
                SharedProperty thisSP = (SharedProperty)enumerator.Current;

                // Non-static properties only get rows through the channel loop above; static ones
                // are listed here without channel details.
                if (thisSP.IsStatic)
                {
                    string sDisplayName = GetDisplayName(thisSP.SPID, lst);
                    // Empty strings fill ChannelName through ObjectType so the seven values line
                    // up with the seven columns.
                    cci.DPs.Rows.Add(new object[] { sDisplayName, "", "", "", "", "", thisSP.SPID });
                }
            }

            return cci;
        }

        private static string GetDisplayName(SharedPropertyID spid, System.Lazy<SharedPropertyInfoList> lst)
        {
            // This fallback text stays in place when the list has no entry with the given SPID.
            string sDisplayName = "<Not found>";

            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
            {
                sDisplayName = spi.DisplayName;
            }

            return sDisplayName;
        }

        private static void AddExtraSPChannel(string sSPName, WagoPfcComponent component, ConnectionComponentInfo cci, WagoPfcChannel thisChannel)
        {
            // When no shared property has this internal name, no row is added for it.
            SharedProperty csp = component.GetSharedPropertyByInternalName(sSPName);
            if (csp != null)
            {
                // Non-static names with two or more '#' parts are localized. For example,
                // "Ch1#BitValues#3" has "BitValues" second from the end, so that part is replaced,
                // while "Ch1#Value" has its last part replaced. Only one of the two replacements
                // is ever applied, and "BitValues" is checked first.
                string[] sParts = sSPName.Split(new char[] { '#' });
                string name = sSPName;

                if (!csp.IsStatic && sParts.Length >= 2)
                {
                    if (sParts[sParts.Length - 2].Equals("BitValues"))
                    {
                        sParts[sParts.Length - 2] = PDRes.GetString("WagoPcf.BitValues");
                    }
                    else if (sParts[sParts.Length - 1].Equals("Value"))
                    {
                        sParts[sParts.Length - 1] = PDRes.GetString("WagoPcf.Value");
                    }

                    // The parts are joined again with '#'. The separator is skipped while the
                    // result is still empty, so leading empty parts vanish; for example,
                    // "#A#Value" rejoins as "A#" plus the localized value text.
                    name = "";
                    foreach (string s in sParts)
                    {
                        if (!string.IsNullOrEmpty(name))
                        {
                            name += "#";
                        }
                        name += s;
                    }
                }

                // The Name column gets the possibly localized name, while ChannelName keeps the
                // raw channel name.
                cci.DPs.Rows.Add(new object[] { name, thisChannel.Name, thisChannel.VariableName, thisChannel.Description, thisChannel.DataType, thisChannel.ObjectType, csp.SPID });
            }
        }
    }
}
