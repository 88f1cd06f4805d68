/*
 * Builds a ConnectionComponentInfo that shows a Husqvarna component's static shared properties as
 * a table. Create defines four columns, Name, DeviceName, Location and a SPID key, both as
 * ColumnInfo entries and as DataColumns of the DPs table. It then adds one row per static
 * property, with the display name looked up in the lazily loaded info list and empty device and
 * location cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Sydefen.Component.Definitions.Communication;

using Sydefen.ComponentModel;
using Sydefen.Definitions;

using Sydefen.Definitions.Husqvarna;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.Husqvarna
{
    public class HusqvarnaConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(HusqvarnaComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // The post-increment numbers the columns 0 to 3 in the order they are added, which
            // matches the DataColumn order and the layout of the row arrays.
            int iColumnNo = 0;

            cci.ColumnList.Add(new ColumnInfo(iColumnNo++,Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn col_Name = new DataColumn();
            col_Name.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            col_Name.ColumnName = "Name";
            col_Name.ReadOnly = true;
            col_Name.DataType = typeof(string);
            cci.DPs.Columns.Add(col_Name);

            cci.ColumnList.Add(new ColumnInfo(iColumnNo++, Int32.MaxValue, DPTViewRes.DPTVIEW_GARDENA_DEVNAME, true, true, true, null));
            DataColumn col_DeviceName = new DataColumn();
            col_DeviceName.Caption = DPTViewRes.DPTVIEW_GARDENA_DEVNAME;
            col_DeviceName.ColumnName = "DeviceName";
            col_DeviceName.ReadOnly = true;
            col_DeviceName.DataType = typeof(string);
            cci.DPs.Columns.Add(col_DeviceName);

            cci.ColumnList.Add(new ColumnInfo(iColumnNo++, Int32.MaxValue, DPTViewRes.DPTVIEW_GARDENA_LOACTION, true, true, true, null));
            DataColumn col_Location = new DataColumn();
            col_Location.Caption = DPTViewRes.DPTVIEW_GARDENA_LOACTION;
            col_Location.ColumnName = "Location";
            col_Location.ReadOnly = true;
            col_Location.DataType = typeof(string);
            cci.DPs.Columns.Add(col_Location);

            // nach SPID suchen und als key hinten anfügen
            cci.ColumnList.Add(new ColumnInfo(iColumnNo++, Int32.MaxValue, "SPID", false, false, false, null));
            DataColumn col_SP = new DataColumn();
            col_SP.Caption = "SPID";
            col_SP.ColumnName = "SPID";
            col_SP.ReadOnly = true;
            // Typed as SharedPropertyID, so each row carries the ID object itself as its key.
            col_SP.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(col_SP);

            IEnumerator enumSP = component.GetSharedProperties();
            while (enumSP.MoveNext())
            {
                Sydefen.Component.Definitions.Communication.SharedProperty sp = (Sydefen.Component.Definitions.Communication.SharedProperty)enumSP.Current;

                // Only static properties get a row; the others are skipped.
                if(sp.IsStatic == true)
                {
                    string displayName = GetDisplayName(sp.SPID, lst);
                    // The values follow the column order Name, DeviceName, Location, SPID.
                    cci.DPs.Rows.Add(new object[] { displayName, "", "", sp.SPID });
                }
            }

            return cci;
        }

        /// <summary>
        /// Returns "&lt;Not found&gt;" when the list holds no entry with this SPID.
        /// </summary>
        static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string res = "<Not found>";

            // Reading lst.Value loads the list on first use; each call then does a linear search
            // by SPID.
            SharedPropertyInfo spi = lst.Value.Find(delegate (SharedPropertyInfo x) { return x.SPID == spid; });
            if (spi != null)
                res = spi.DisplayName;

            return res;
        }

        static void AddExtraSPChannel(string sSPName, HusqvarnaComponent cmsc, ConnectionComponentInfo cci, HusqvarnaChannel chan, string sExtraName)
        {
            SharedProperty sp = cmsc.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] { TranslateDynSPName(sSPName, sExtraName), chan.Name, sp.SPID });
            }
        }

        /// <summary>
        /// Replaces everything after the last '#' with ResKey, or appends '#' and ResKey when there
        /// is none; "Zone#Online" with "Battery" gives "Zone#Battery". If an exception occurs, the
        /// input name is returned unchanged.
        /// </summary>
        static string TranslateDynSPName(string SPName, string ResKey)
        {
            string sName = string.Empty;
            try
            {
                int LastHash = SPName.LastIndexOf("#");
                if (LastHash != -1)
                {
                    sName = SPName.Substring(0, LastHash);
                }
                else
                {
                    sName = SPName;
                }

                sName = sName + "#" + ResKey;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                sName = SPName;
            }
            return sName;
        }
    }
}
