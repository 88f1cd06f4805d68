/*
 * Builds the connection view table for an Azure IoT Hub service component, with three columns:
 * Name, SPType and SPID. Each column is paired with a ColumnInfo entry at the same index. Create
 * fills the table only with the component's static shared properties, using display names from the
 * lazily loaded info list and leaving the type cell empty. Two private helpers form a row for a
 * named property: they keep the internal name up to its last '#' and append a translated suffix
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.AzureIotHubService;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Tasks;
using Sydefen.Definitions.Values;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.AzureIotHubService
{
    public class AzureIotHubServiceConnectionComponentInfoCreator 
    {
        /// <summary>
        /// Returns a new ConnectionComponentInfo on each call. The lazy list is only forced when a
        /// static shared property is found.
        /// </summary>
        public static ConnectionComponentInfo Create(AzureIotHubServiceComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            int iColumnIndex = 0;
            cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));

            DataColumn colName = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_NAME_NAME,
                ColumnName = "Name",
                ReadOnly = true,
                DataType = typeof(string)
            };

            cci.DPs.Columns.Add(colName);

            // Column order here fixes the three-value positional layout of every Rows.Add in this
            // class: name, type, SPID.
            cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, Int32.MaxValue, DPTViewRes.DPTVIEW_MQTT_SPTYPE, true, true, true));

            DataColumn colSPType = new DataColumn
            {
                Caption = DPTViewRes.DPTVIEW_MQTT_SPTYPE,
                ColumnName = "SPType",
                ReadOnly = true,
                DataType = typeof(string)
            };

            cci.DPs.Columns.Add(colSPType);

            cci.ColumnList.Add(new ColumnInfo(iColumnIndex++, Int32.MaxValue, "SPID", false, false, false));
            DataColumn colSPID = new DataColumn
            {
                Caption = "SPID",
                ColumnName = "SPID",
                ReadOnly = true,
                DataType = typeof(SharedPropertyID)
            };
            cci.DPs.Columns.Add(colSPID);

            // Only static shared properties become rows. Each row gets the display name, or "<Not
            // found>", an empty type string and the SPID.
            IEnumerator spEn = component.GetSharedProperties();
            while (spEn.MoveNext())
            {
                SharedProperty sp = (SharedProperty)spEn.Current;

                if (sp.IsStatic)
                {
                    string sName = GetDisplayName(sp.SPID, lst);
                    cci.DPs.Rows.Add(sName, "", sp.SPID);
                }
            }
            
            return cci;
        }

        /// <summary>
        /// Returns the first info entry whose SPID matches. If none matches it falls back to
        /// "&lt;Not found&gt;", so the name cell is never left unset by a failed lookup.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string sDisplayName = "<Not found>";
            SharedPropertyInfo spInfo = lst.Value.Find(x => x.SPID == spid);

            if (spInfo != null)
            {
                sDisplayName = spInfo.DisplayName;
            }

            return sDisplayName;
        }


        /// <summary>
        /// Adds a row only when the internal name resolves to a shared property. Both the Name cell
        /// and the SPType cell take their text from the resource entry for suffixResKey.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, AzureIotHubServiceComponent component, ConnectionComponentInfo cci, AzureIotHubServiceChannel chan)
        {

            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), PDRes.GetString(suffixResKey), sp.SPID);
            }
        }


        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the resource text. For
        /// example, "abc#def" gives pos 3, then "abc#", then "abc#" plus the resource text. A name
        /// without '#' gives pos -1, Substring throws, and the catch logs the error and returns the
        /// name unchanged; a null name ends the same way.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string title;
            try
            {
                int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                title = spName.Substring(0,pos) + "#";
                title = title + PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                title = spName;
            }

            return title;
        }
    }
}
