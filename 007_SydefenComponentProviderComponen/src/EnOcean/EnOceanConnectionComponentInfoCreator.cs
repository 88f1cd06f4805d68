/*
 * Builds the data-point table shown for an EnOcean connection. Create gives the
 * ConnectionComponentInfo six columns, adding each one to ColumnList and to the DPs DataTable in
 * the same order. It then adds one row per existing function point of each device and one row per
 * static shared property. AddExtraSPChannel adds a device row only when the component already
 * holds a shared property of that internal name. TranslateDynSpName turns that name into the shown
 * label, and GetDisplayName labels static points from the lazily loaded list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EnOcean;
using Sydefen.Definitions.EnOcean.DigitalConcepts;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.EnOcean
{
    using Driver = Sydefen.Definitions.EnOcean.Driver; // the enum, not the namespace Sydefen.Driver this assembly also holds
    public class EnOceanConnectionComponentInfoCreator
    {

        public static ConnectionComponentInfo Create(EnOceanComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            var cci = new ConnectionComponentInfo();

            // ndx numbers the ColumnList entries 0 to 5, and every row array below must list its
            // six values in this same column order, or Rows.Add puts them under the wrong
            // headings.
            var ndx = 0;
            cci.ColumnList.Add(new ColumnInfo(ndx++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME));
            var colname = new System.Data.DataColumn();
            colname.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            colname.ColumnName = "Name";
            colname.ReadOnly = true;
            colname.DataType = typeof(string);
            cci.DPs.Columns.Add(colname);

            cci.ColumnList.Add(new ColumnInfo(ndx++, int.MaxValue, DPTViewRes.DPTVIEW_ENOCEAN_DEVICENAME, true));
            var colname2 = new System.Data.DataColumn();
            colname2.Caption = DPTViewRes.DPTVIEW_ENOCEAN_DEVICENAME;
            colname2.ColumnName = "DeviceName";
            colname2.ReadOnly = true;
            colname2.DataType = typeof(string);
            cci.DPs.Columns.Add(colname2);

            cci.ColumnList.Add(new ColumnInfo(ndx++, int.MaxValue, DPTViewRes.DPTVIEW_ENOCEAN_DEVICEID, true));
            var colname3 = new System.Data.DataColumn();
            colname3.Caption = DPTViewRes.DPTVIEW_ENOCEAN_DEVICEID;
            colname3.ColumnName = "DeviceId";
            colname3.ReadOnly = true;
            colname3.DataType = typeof(string);
            cci.DPs.Columns.Add(colname3);

            cci.ColumnList.Add(new ColumnInfo(ndx++, int.MaxValue, DPTViewRes.DPTVIEW_ENOCEAN_EEP, true));
            var colname4 = new System.Data.DataColumn();
            colname4.Caption = DPTViewRes.DPTVIEW_ENOCEAN_EEP;
            colname4.ColumnName = "EEP";
            colname4.ReadOnly = true;
            colname4.DataType = typeof(string);
            cci.DPs.Columns.Add(colname4);

            cci.ColumnList.Add(new ColumnInfo(ndx++, int.MaxValue, DPTViewRes.DPTVIEW_ENOCEAN_SPTYPE, true));
            var colname5 = new System.Data.DataColumn();
            colname5.Caption = DPTViewRes.DPTVIEW_ENOCEAN_SPTYPE;
            colname5.ColumnName = "SPType";
            colname5.ReadOnly = true;
            colname5.DataType = typeof(string);
            cci.DPs.Columns.Add(colname5);

            // The SPID column holds the SharedPropertyID object itself rather than text, so each
            // row keeps the point's identity next to its labels.
            cci.ColumnList.Add(new ColumnInfo(ndx++, int.MaxValue, "SPID", false, false,false));
            var colname6 = new System.Data.DataColumn();
            colname6.Caption = "SPID";
            colname6.ColumnName = "SPID";
            colname6.ReadOnly = true;
            colname6.DataType = typeof(Definitions.IDs.SharedPropertyID);
            cci.DPs.Columns.Add(colname6);

            // Device rows come only from the ATTEMS driver; for any other driver this loop adds
            // nothing and the table holds only static points.
            foreach (EnOceanDevice channel in component._Property_Devices.Values)
            {
                if (component._Property_Connection.Driver == Driver.ATTEMS)
                {
                    // Groups are numbered from 1, because the index is raised before use; the
                    // trimmer numbers them the same way, so the names built here match the points
                    // it created.
                    int fGroupIndex = 0;
                    foreach (FunctionGroup fg in channel.FunctionGroups)
                    {
                        fGroupIndex++;
                        foreach (Function function in fg.functions)
                        {
                            // Each function yields at most two rows: the function point, labelled
                            // with its raw internal name because resKey is empty, and the
                            // value-meaning point, labelled through the resource key. The function
                            // key goes into the SPType column of both.
                            AddExtraSPChannel(HelperFunctions.GetDeviceFunctionSpName(channel, fGroupIndex, function.key), function.key, "", component, cci, channel);
                            AddExtraSPChannel(HelperFunctions.GetDeviceFunctionValueMeaningSpName(channel, fGroupIndex, function.key), function.key, "EnOcean.SpSuffixValueDescription", component, cci, channel);
                        }
                    }
                }
            }

            IEnumerator sharedProperties = component.GetSharedProperties();
            while (sharedProperties.MoveNext())
            {
                var sp = (Component.Definitions.Communication.SharedProperty)sharedProperties.Current;
                // Only static shared properties get a row here; they belong to no device, so the
                // four device columns read n.a.
                if (sp.IsStatic)
                {
                    // The first call forces the Lazy, so the list is loaded only if at least one
                    // static point exists.
                    var displayName = GetDisplayName(sp.SPID, lst);
                    cci.DPs.Rows.Add(new object[]
                    {
                            displayName,
                            "n.a.",
                            "n.a.",
                            "n.a.",
                            "n.a.",
                            sp.SPID
                    });
                }
            }

            return cci;
        }

        /// <summary>
        /// Finds the list entry whose SPID equals spid and returns its DisplayName, or &lt;Not
        /// found&gt; when no entry matches.
        /// </summary>
        static private string GetDisplayName(Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            var displayName = "<Not found>";
            var spinfo = lst.Value.Find(x => x.SPID == spid);
            if (spinfo != null)
            {
                displayName = spinfo.DisplayName;
            }

            return displayName;
        }

        /// <summary>
        /// Skips the row when no shared property has this internal name, so functions whose points
        /// do not exist leave no empty rows.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string spSuffix, string resKey, EnOceanComponent component, ConnectionComponentInfo cci, EnOceanDevice chan)
        {
            Component.Definitions.Communication.SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[]
                {
                        TranslateDynSpName(sSPName, resKey),
                        chan.EnOceanDeviceFriendlyId,
                        chan.EnOceanDeviceId,
                        chan.Eep,
                        spSuffix,
                        sp.SPID
                });
            }
        }

        /// <summary>
        /// With an empty resKey the name is returned unchanged. Otherwise the part after the last
        /// underscore is replaced by the resource text with two spaces between: for "Dev_1_Level"
        /// the result is "Dev_1", two spaces, then the text. A name without an underscore gives
        /// LastIndexOf -1, Substring throws, the error is traced and the unchanged name is
        /// returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string retval = spName;
            if (!string.IsNullOrEmpty(resKey))
            {
                try
                {
                    int ndx = spName.LastIndexOf("_", StringComparison.Ordinal);
                    
                    retval = spName.Substring(0, ndx) + " ";
                    retval = retval + " " + PDRes.GetString(resKey);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }

            return retval;
        }
    }
}
