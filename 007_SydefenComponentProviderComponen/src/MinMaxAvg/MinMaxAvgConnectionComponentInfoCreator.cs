/*
 * Builds the connection table for a MinMaxAvgComponent. Two columns, a display name and the SPID,
 * are declared both as ColumnInfo entries and as DataTable columns of DPs. One row is added for
 * each static shared property of the component, with its display name looked up by SPID in a
 * lazily built SharedPropertyInfoList.
 */
using System;
using System.Data;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.IDs;
using Sydefen.Component.Definitions.DataPackets.Data;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Forwarding;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Contract;
using Sydefen.Definitions.ContractID;
using Sydefen.Component.Definitions.Communication;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.MinMaxAvg
{
    public class MinMaxAvgConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(MinMaxAvgComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo connectionComponentInfo = new ConnectionComponentInfo();
            // num gives the ColumnInfo entries the consecutive indexes 0 and 1, matching the order
            // in which the DataColumns are added to DPs.
            int num = 0;
            ((List<ColumnInfo>)connectionComponentInfo.ColumnList).Add(new ColumnInfo(num++, 2147483647, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, (IntegerList)null));
            DataColumn val = new DataColumn();
            val.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            val.ColumnName = "Name";
            val.ReadOnly = true;
            val.DataType = typeof(string);
            connectionComponentInfo.DPs.Columns.Add(val);
            ((List<ColumnInfo>)connectionComponentInfo.ColumnList).Add(new ColumnInfo(num++, 2147483647, "SPID", false, false, false, (IntegerList)null));
            DataColumn val2 = new DataColumn();
            val2.Caption = "SPID";
            val2.ColumnName = "SPID";
            val2.ReadOnly = true;
            val2.DataType = typeof(SharedPropertyID);
            connectionComponentInfo.DPs.Columns.Add(val2);
            System.Collections.IEnumerator enumerator = component.GetSharedProperties();
            while (enumerator.MoveNext())
            {
                SharedProperty val3 = (SharedProperty)enumerator.Current;
                // Only static shared properties become rows; if there are none, lst.Value is never
                // read and the lazy list is never built.
                if (val3.IsStatic)
                {
                    string displayName = GetDisplayName(val3.SPID, lst);
                    connectionComponentInfo.DPs.Rows.Add(new object[2] { displayName, val3.SPID });
                }
            }
            return connectionComponentInfo;
        }


        /// <summary>
        /// Searches the list linearly for the first entry whose SPID compares equal with ==, and
        /// returns "&lt;Not found&gt;" when none does.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string result = "<Not found>";
            SharedPropertyInfo val = ((List<SharedPropertyInfo>)lst.Value).Find((Predicate<SharedPropertyInfo>)((SharedPropertyInfo x) => x.SPID == spid));
            if (val != null)
            {
                result = val.DisplayName;
            }
            return result;
        }

        /// <summary>
        /// Replaces everything from the last '#' onward with ResKey, e.g. "Room#ON" with "#OFF"
        /// gives "Room#OFF". A name without '#' is kept whole and gets ResKey appended. On an
        /// exception, such as one from a null SPName, the error is traced and SPName is returned
        /// unchanged.
        /// </summary>
        private static string TranslateDynSPName(string SPName, string ResKey)
        {
            string text = string.Empty;
            try
            {
                int num = SPName.LastIndexOf("#");
                text = ((num == -1) ? SPName : SPName.Substring(0, num));
                text += ResKey;
                return text;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                return SPName;
            }
        }
    }
}
