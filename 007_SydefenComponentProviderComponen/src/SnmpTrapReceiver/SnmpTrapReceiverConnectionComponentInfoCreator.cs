/*
 * Builds the data-point table that a connection view shows for an SNMP trap receiver component.
 * Six columns are declared first, then one row is added for each matching shared property. Channel
 * rows come first, in the order of the component's channel dictionary, and carry the channel's
 * object id, v1 trap number, device and enterprise OID. Static shared properties follow, with
 * empty trap fields. Rows are found by the same internal names the trimmer creates, so both must
 * keep one naming scheme.
 */
namespace Sydefen.ComponentProvider.Components.SnmpTrapReceiver {
    using Sydefen.Definitions;
    using Sydefen.Definitions.Info;
    using Sydefen.Definitions.Snmp;
    using Sydefen.Resources;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using Sydefen.Definitions.IDs;
    using System.Data;

    public class SnmpTrapReceiverConnectionComponentInfoCreator {
        public static ConnectionComponentInfo Create(SnmpTrapReceiverComponent component, Lazy<SharedPropertyInfoList> lst) {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            int n = 0;
            // Each column is declared twice: as a ColumnInfo with the running index n (0 to 5) and
            // as a matching DataColumn in DPs. The order of these pairs fixes the order of the
            // values in every object array added as a row below.
            cci.ColumnList.Add(new ColumnInfo(n++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn colname = new DataColumn();
            colname.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            colname.ColumnName = "Name";
            colname.ReadOnly = true;
            colname.DataType = typeof(string);
            cci.DPs.Columns.Add(colname);

            cci.ColumnList.Add(new ColumnInfo(n++, Int32.MaxValue, DPTViewRes.DPTVIEW_SNMP_TRAP_OBJECTID, false, true, true, null));
            DataColumn colobjid = new DataColumn();
            colobjid.Caption = DPTViewRes.DPTVIEW_SNMP_MIB_AGENT_OBJECTID;
            colobjid.ColumnName = "ObjectId";
            colobjid.ReadOnly = true;
            colobjid.DataType = typeof(string);
            cci.DPs.Columns.Add(colobjid);

            cci.ColumnList.Add(new ColumnInfo(n++, Int32.MaxValue, DPTViewRes.DPTVIEW_SNMP_TRAP_NUMBER, false, true, true, null));
            DataColumn coltrapnum = new DataColumn();
            coltrapnum.Caption = DPTViewRes.DPTVIEW_SNMP_TRAP_NUMBER;
            coltrapnum.ColumnName = "TrapNumber";
            coltrapnum.ReadOnly = true;
            coltrapnum.DataType = typeof(int);
            cci.DPs.Columns.Add(coltrapnum);

            // Device class and enterprise id are the only columns whose fourth ColumnInfo argument
            // is true.
            cci.ColumnList.Add(new ColumnInfo(n++, Int32.MaxValue, DPTViewRes.DPTVIEW_SNMP_DEVICECLASS, true, true, true, null));
            DataColumn coldevclass = new DataColumn();
            coldevclass.Caption = DPTViewRes.DPTVIEW_SNMP_DEVICECLASS;
            coldevclass.ColumnName = "DeviceClass";
            coldevclass.ReadOnly = true;
            coldevclass.DataType = typeof(string);
            cci.DPs.Columns.Add(coldevclass);

            cci.ColumnList.Add(new ColumnInfo(n++, Int32.MaxValue, DPTViewRes.DPTVIEW_SNMP_ENTERPRISEID, true, true, true, null));
            DataColumn colenterprid = new DataColumn();
            colenterprid.Caption = DPTViewRes.DPTVIEW_SNMP_ENTERPRISEID;
            colenterprid.ColumnName = "EnterpriseId";
            colenterprid.ReadOnly = true;
            colenterprid.DataType = typeof(string);
            cci.DPs.Columns.Add(colenterprid);

            // The SPID column stores the SharedPropertyID object itself. It is the only column
            // whose three ColumnInfo flags are all false.
            cci.ColumnList.Add(new ColumnInfo(n++, Int32.MaxValue, "SPID", false, false, false, null));
            DataColumn colspidname = new DataColumn();
            colspidname.Caption = "SPID";
            colspidname.ColumnName = "SPID";
            colspidname.ReadOnly = true;
            colspidname.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(colspidname);

            List<string> devlist = new List<string>();

            foreach (SnmpTrapReceiverChannel chann in component._Property_Channels.Values) {
                if (!devlist.Contains(chann.Device)) {
                    devlist.Add(chann.Device);
                }

                // Names follow the trimmer's scheme. A single-value channel "Temp" gives "Temp"
                // and "Temp_Source". A three-value channel gives "Temp (1)", "Temp (2)", "Temp
                // (3)" and "Temp_Source". With NumberOfValues below 1 the loop is skipped, and
                // only the source row is tried.
                if (chann.NumberOfValues == 1) {
                    AddExtraSPChannel(chann.GetName(), component, cci, chann);
                    AddExtraSPChannel(chann.GetName() + "_Source", component, cci, chann);
                }
                else {
                    for (int y = 1; y <= chann.NumberOfValues; y++) {
                        AddExtraSPChannel(chann.GetName() + " (" + y.ToString() + ")", component, cci, chann);
                    }
                    AddExtraSPChannel(chann.GetName() + "_Source", component, cci, chann);
                }
            }

            // Static shared properties have no channel, so their rows get empty strings and -1 as
            // the trap number. Non-static properties are skipped by this loop.
            IEnumerator otherenum = component.GetSharedProperties();

            while (otherenum.MoveNext()) {
                Sydefen.Component.Definitions.Communication.SharedProperty otherSP = (Sydefen.Component.Definitions.Communication.SharedProperty)otherenum.Current;
                if (otherSP.IsStatic) {
                    string strDisplayName = GetDisplayName(otherSP.SPID, lst);
                    cci.DPs.Rows.Add(new object[] { strDisplayName, "", -1, "", "", otherSP.SPID });
                }
            }

            return cci;
        }

        /// <summary>
        /// Searches the list for an entry with the given SPID and returns "&lt;Not found&gt;" when
        /// nothing matches. Reading lst.Value here is what builds the lazy list, and it happens
        /// only when a static property exists.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst) {
            string ret = "<Not found>";
            SharedPropertyInfo showobj = lst.Value.Find(x => x.SPID == spid);
            if (showobj != null) {
                ret = showobj.DisplayName;
            }
            return ret;
        }

        /// <summary>
        /// Adds one row for the property with the given internal name, taking the trap columns from
        /// the channel. The value array must follow the order of the six columns declared in
        /// Create. A missing property is traced as an error and adds no row, so the table can end
        /// up with fewer rows than the names tried.
        /// </summary>
        static private void AddExtraSPChannel(string sSPName, SnmpTrapReceiverComponent component, ConnectionComponentInfo cci, SnmpTrapReceiverChannel chan) {
            Sydefen.Component.Definitions.Communication.SharedProperty spch = component.GetSharedPropertyByInternalName(sSPName);
            if (spch != null) {
                cci.DPs.Rows.Add(new object[] { sSPName, chan.V23ObjectId, chan.V1TrapNumber, chan.Device, chan.V1EnterpriseOid, spch.SPID });
            }
            else {
                SimpleTrace.Error("TrapReceiver DPV Creator. SP " + sSPName + " not found");
            }
        }
    }
}
