/*
 * Builds a ConnectionComponentInfo that describes a CBusComponent's shared properties as a table.
 * Eight columns are each declared twice, as a ColumnInfo display entry and as a DataColumn in DPs,
 * and both use the same positions. Each channel's group type then decides which shared-property
 * names to build. Most names come from CBus HelperFunctions, but Switching concatenates directly.
 * AddExtraSPChannel looks up each name on the component and adds one row per property it finds, so
 * the table lists only properties the component has registered when Create is called.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Extensions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.WorkingState;
using System;
using System.Data;
using Sydefen.Resources;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.CBus;

namespace Sydefen.ComponentProvider.Components.CBus
{
    public class CBusConnectionComponentInfoCreator
    {
        /// <summary>
        /// Each call builds a new info object. Rows reflect the channel list and registered shared
        /// properties at that moment, and nothing is cached between calls.
        /// </summary>
        public static ConnectionComponentInfo Create(CBusComponent component, System.Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
        {
            var cci = new ConnectionComponentInfo();

            // The first ColumnInfo argument is the column position. It must match the order of
            // DataColumns added to DPs and of the values in the row array built in
            // AddExtraSPChannel.
            cci.ColumnList.Add(new ColumnInfo(0, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME,         false, true, true, null));
            DataColumn cn = new DataColumn();
            cn.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            cn.ColumnName = "Name";
            // In ADO.NET, ReadOnly blocks edits to a value once its row is in the table; it does
            // not stop Rows.Add from filling the column.
            cn.ReadOnly = true;
            cn.DataType = typeof(string);
            cci.DPs.Columns.Add(cn);

            cci.ColumnList.Add(new ColumnInfo(1, int.MaxValue, DPTViewRes.DPTVIEW_CBUS_NW_NAME, true, true, true, null));
            DataColumn dtnwn = new DataColumn();
            dtnwn.Caption = DPTViewRes.DPTVIEW_CBUS_NW_NAME;
            dtnwn.ColumnName = "NetworkName";
            dtnwn.ReadOnly = true;
            dtnwn.DataType = typeof(string);
            cci.DPs.Columns.Add(dtnwn);

            cci.ColumnList.Add(new ColumnInfo(2, int.MaxValue, DPTViewRes.DPTVIEW_CBUS_NW_ADDRESS, true, true, true, null));
            DataColumn dtnwa = new DataColumn();
            dtnwa.Caption = DPTViewRes.DPTVIEW_CBUS_NW_ADDRESS;
            dtnwa.ColumnName = "NetworkAddress";
            dtnwa.ReadOnly = true;
            // This column is typed int, so the NetworkNumber value in each row must convert to int
            // or DataTable rejects the row with an exception.
            dtnwa.DataType = typeof(int);
            cci.DPs.Columns.Add(dtnwa);

            cci.ColumnList.Add(new ColumnInfo(3, int.MaxValue, DPTViewRes.DPTVIEW_CBUS_APP_NAME, true, true, true, null));
            DataColumn dtappn = new DataColumn();
            dtappn.Caption = DPTViewRes.DPTVIEW_CBUS_APP_NAME;
            dtappn.ColumnName = "ApplicationName";
            dtappn.ReadOnly = true;
            dtappn.DataType = typeof(string);
            cci.DPs.Columns.Add(dtappn);

            cci.ColumnList.Add(new ColumnInfo(4, int.MaxValue, DPTViewRes.DPTVIEW_CBUS_APP_ADDRESS, true, true, true, null));
            DataColumn dtappa = new DataColumn();
            dtappa.Caption = DPTViewRes.DPTVIEW_CBUS_APP_ADDRESS;
            dtappa.ColumnName = "ApplicationAddress";
            dtappa.ReadOnly = true;
            dtappa.DataType = typeof(int);
            cci.DPs.Columns.Add(dtappa);

            cci.ColumnList.Add(new ColumnInfo(5, int.MaxValue, DPTViewRes.DPTVIEW_CBUS_GRP_NAME, true, true, true, null));
            DataColumn dtgroupn = new DataColumn();
            dtgroupn.Caption = DPTViewRes.DPTVIEW_CBUS_GRP_NAME;
            dtgroupn.ColumnName = "GroupName";
            dtgroupn.ReadOnly = true;
            dtgroupn.DataType = typeof(string);
            cci.DPs.Columns.Add(dtgroupn);

            cci.ColumnList.Add(new ColumnInfo(6, int.MaxValue, DPTViewRes.DPTVIEW_CBUS_GRP_ADDRESS, true, true, true, null));
            DataColumn dtgroupa = new DataColumn();
            dtgroupa.Caption = DPTViewRes.DPTVIEW_CBUS_GRP_ADDRESS;
            dtgroupa.ColumnName = "GroupAddress";
            dtgroupa.ReadOnly = true;
            dtgroupa.DataType = typeof(int);
            cci.DPs.Columns.Add(dtgroupa);

            // The caption is the literal "SPID" rather than a resource string. The column holds
            // SharedPropertyID objects, giving each row the identity of its shared property.
            cci.ColumnList.Add(new ColumnInfo(7, int.MaxValue, "SPID", false, false, false, null));
            DataColumn dtspid = new DataColumn();
            dtspid.Caption = "SPID";
            dtspid.ColumnName = "SPID";
            dtspid.ReadOnly = true;
            dtspid.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(dtspid);

            // Group types not tested below add no rows for their channel. For example, a Shutter
            // channel whose four properties are all registered yields four rows with the same
            // network, application and group values.
            foreach (var chan in component._Property_Channels.Values)
            {
                if (chan.GroupType == GroupTypes.Switching)
                {
                    // Unlike the other branches, this name is built by plain concatenation of Name
                    // and the suffix. It only gets a row if the component registered its property
                    // under exactly this string.
                    string sSPName = chan.Name + "#ON/OFF";
                    AddExtraSPChannel(sSPName, component, cci, chan);
                }
                else if (chan.GroupType == GroupTypes.Shutter)
                {
                    // Shutter channels produce up to four rows: position, angle, up/down and
                    // stop/angle.
                    string sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#POSITION");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#ANGLE");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#UP/DOWN");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#STOP/ANGLE");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                }
                else if (chan.GroupType == GroupTypes.Lighting)
                {
                    // Lighting channels produce up to four rows: on/off, dim, ramp and ramp stop.
                    string sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#ON/OFF");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#DIMM");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#RAMP");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#RAMP_STOP");
                    AddExtraSPChannel(sSPName, component, cci, chan);

                }
                else if (chan.GroupType == GroupTypes.NetworkVariable)
                {
                    string sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#SetNetworkVariable");
                    AddExtraSPChannel(sSPName, component, cci, chan);

                    // After the fixed set-variable name, each tag adds one more name, built with
                    // the flag false.
                    foreach(var key in chan.Tags.Keys)
                    {
                        sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetTagSpName(chan.GetName(), key, chan.Tags[key], false);
                        AddExtraSPChannel(sSPName, component, cci, chan);
                    }
                }
                else if (chan.GroupType == GroupTypes.Trigger)
                {
                    string sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#TriggerGroupAction");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#TriggerGroupMin");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#TriggerGroupMax");
                    AddExtraSPChannel(sSPName, component, cci, chan);
                    sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetSpName(chan.GetName(), "#TriggerGroupIndicatorKill");
                    AddExtraSPChannel(sSPName, component, cci, chan);

                    // Each trigger tag yields two names, one with the flag false and one with it
                    // true, so n tags can add up to 2n rows on top of the four fixed ones.
                    foreach (var key in chan.Tags.Keys)
                    {
                        sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetTagSpName(chan.GetName(), key, chan.Tags[key], false);
                        AddExtraSPChannel(sSPName, component, cci, chan);
                        sSPName = Sydefen.Definitions.CBus.HelperFunctions.GetTagSpName(chan.GetName(), key, chan.Tags[key], true);
                        AddExtraSPChannel(sSPName, component, cci, chan);
                    }
                }
            }

            return cci;
        }
        /// <summary>
        /// Reading lst.Value builds the lazy list on first use. Find is a linear search by SPID,
        /// and the placeholder "&lt;Not found&gt;" is returned when nothing matches.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, System.Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
        {
            string displayName = "<Not found>";

            var result = lst.Value.Find(x => x.SPID == spid);

            if(result != null)
            {
                displayName = result.DisplayName;
            }

            return displayName;
        }
        private static void AddExtraSPChannel(string sSPName, CBusComponent component, ConnectionComponentInfo cci, Sydefen.Definitions.CBus.CBusChannel chan)
        {
            // A name with no registered shared property adds no row, so a channel can have fewer
            // rows than names built for it.
            Sydefen.Component.Definitions.Communication.SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                // The values follow column positions 0 to 7, so the channel's network, application
                // and group data repeat on every row of that channel.
                cci.DPs.Rows.Add(new object[] { sSPName, chan.NetworkName, chan.NetworkNumber, chan.ApplicationName, chan.ApplicationAddress, chan.GroupName, chan.GroupAddress, sp.SPID });
            }
        }
    }
}
