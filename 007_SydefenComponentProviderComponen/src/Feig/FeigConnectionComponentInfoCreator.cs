/*
 * Builds the connection description for a Feig reader component: a ConnectionComponentInfo whose
 * DPs table lists one data point per row, with Name, Address, Port and SPID columns. Create first
 * declares four display columns and four DataColumns in the same order. It then adds one row for
 * each per-scanner shared property the component actually has, and finally one row for each static
 * shared property. Rows are positional object arrays, so every row must follow that column order.
 * Row names come from translated resource suffixes for scanner properties and from the lazily
 * loaded shared-property info list for static ones.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;

using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Feig;
#endregion

namespace Sydefen.ComponentProvider.Components.Feig
{
    /// <summary>
    /// Factory-Class to create ConnectionComponentInfo-Objects for Feig-Components (Components, which communicates with a Feig-Reader/Needing Feig-Readers)
    /// </summary>
    public class FeigConnectionComponentInfoCreator
    {
        /// <summary>
        /// Creates a connection-component info from the feig reader component
        /// </summary>
        /// <param name="component">feig-component/reader</param>
        /// <param name="lst">list with sharedproperty informations</param>
        /// <returns>the connection component info</returns>
        public static ConnectionComponentInfo Create(FeigComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo connectionInfo = new ConnectionComponentInfo();

            // iColID is post-incremented on each Add, so the ColumnList entries get IDs 0, 1, 2
            // and 3. These match the index of the DataColumn added right after each one.
            int iColID = 0;
            connectionInfo.ColumnList.Add(new ColumnInfo(iColID++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, (IntegerList)null));
            DataColumn dcName = new DataColumn();
            dcName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dcName.ColumnName = "Name";
            dcName.ReadOnly = true;
            dcName.DataType = typeof(string);
            // The Name column must stay first, because both row builders put the display name at
            // index 0 of their object arrays.
            connectionInfo.DPs.Columns.Add(dcName);

            connectionInfo.ColumnList.Add(new ColumnInfo(iColID++, int.MaxValue, DPTViewRes.DPTVIEW_FEIG_ADDRESS, true, true, true, (IntegerList)null));
            DataColumn dcAddress = new DataColumn();
            dcAddress.Caption = DPTViewRes.DPTVIEW_FEIG_ADDRESS;
            dcAddress.ColumnName = "Address";
            dcAddress.ReadOnly = true;
            dcAddress.DataType = typeof(string);
            connectionInfo.DPs.Columns.Add(dcAddress);

            connectionInfo.ColumnList.Add(new ColumnInfo(iColID++, int.MaxValue, DPTViewRes.DPTVIEW_FEIG_PORT, true, true, true, (IntegerList)null));
            DataColumn dcPort = new DataColumn();
            dcPort.Caption = DPTViewRes.DPTVIEW_FEIG_PORT;
            dcPort.ColumnName = "Port";
            dcPort.ReadOnly = true;
            // Port is typed int, so static rows can store -1 here while scanner rows store the
            // scanner's port.
            dcPort.DataType = typeof(int);
            connectionInfo.DPs.Columns.Add(dcPort);

            // SPID is the only column created with all three boolean flags false. It holds the
            // SharedPropertyID itself, which ties each row back to its shared property.
            connectionInfo.ColumnList.Add(new ColumnInfo(iColID++, int.MaxValue, "SPID", false, false, false, (IntegerList)null));
            DataColumn dcSPID = new DataColumn();
            dcSPID.Caption = "SPID";
            dcSPID.ColumnName = "SPID";
            dcSPID.ReadOnly = true;
            dcSPID.DataType = typeof(SharedPropertyID);
            connectionInfo.DPs.Columns.Add(dcSPID);


            // For each scanner, every suffix is combined with the scanner's name and address by
            // HelperFunctions to form an internal property name. The resource key passed alongside
            // is the same suffix prefixed with "Feig.". The call order fixes the row order per
            // scanner. A suffix the component has no property for adds no row.
            foreach (FeigScanner chan in component._Property_Scanner.Values)
            {
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderInvalidCardDetectedTrigger"), "Feig.SpSuffixReaderInvalidCardDetectedTrigger", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderInvalidCardDetectedCardUniqueId"), "Feig.SpSuffixReaderInvalidCardDetectedCardUniqueId", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderInvalidCardDetectedInternalUserId"), "Feig.SpSuffixReaderInvalidCardDetectedInternalUserId", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderInvalidCardDetectedInternalUserName"), "Feig.SpSuffixReaderInvalidCardDetectedInternalUserName", component, connectionInfo, chan);

                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderCardDetectedTrigger"), "Feig.SpSuffixReaderCardDetectedTrigger", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderCardDetectedCardUniqueId"), "Feig.SpSuffixReaderCardDetectedCardUniqueId", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderValidCardDetectedTrigger"), "Feig.SpSuffixReaderValidCardDetectedTrigger", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderValidCardDetectedCardUniqueId"), "Feig.SpSuffixReaderValidCardDetectedCardUniqueId", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderValidCardDetectedInternalUserId"), "Feig.SpSuffixReaderValidCardDetectedInternalUserId", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderValidCardDetectedInternalUserName"), "Feig.SpSuffixReaderValidCardDetectedInternalUserName", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderExportAllAccessData"), "Feig.SpSuffixReaderExportAllAccessData", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderExportAccessDataForInternalUserId"), "Feig.SpSuffixReaderExportAccessDataForInternalUserId", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderExportAccessDataForCardUniqueId"), "Feig.SpSuffixReaderExportAccessDataForCardUniqueId", component, connectionInfo, chan);

                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderConnectionState"), "Feig.SpSuffixReaderConnectionState", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderInputState1"), "Feig.SpSuffixReaderInputState1", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderInputState2"), "Feig.SpSuffixReaderInputState2", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderInputState3"), "Feig.SpSuffixReaderInputState3", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderInputState4"), "Feig.SpSuffixReaderInputState4", component, connectionInfo, chan);

                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderLastErrorCode"), "Feig.SpSuffixReaderLastErrorCode", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderStateCode"), "Feig.SpSuffixReaderStateCode", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderStateText"), "Feig.SpSuffixReaderStateText", component, connectionInfo, chan);

                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderOutputRelais"), "Feig.SpSuffixReaderOutputRelais", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderDeactivate"), "Feig.SpSuffixReaderDeactivate", component, connectionInfo, chan);

                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderCalendarEditor"), "Feig.SpSuffixReaderCalendarEditor", component, connectionInfo, chan);
                AddExtraSPChannel(HelperFunctions.GetScannerSpNameFromChannelName(chan.Name, chan.Address, "SpSuffixReaderCalendarEditorGroup"), "Feig.SpSuffixReaderCalendarEditorGroup", component, connectionInfo, chan);
            }

            // The enumerator is non-generic, so each element is cast to SharedProperty below. An
            // element of another type would throw InvalidCastException out of Create.
            IEnumerator enumSP = component.GetSharedProperties();
            while (enumSP.MoveNext())
            {
                SharedProperty p = (SharedProperty)enumSP.Current;

                // Only static properties are listed here. They get the fixed text "n.a." as
                // address and -1 as port, since they are not read from any scanner.
                if (p.IsStatic)
                {
                    // The first display-name lookup forces the Lazy list to be created. Later
                    // lookups reuse the same list instance.
                    string name = GetDisplayName(p.SPID, lst);
                    connectionInfo.DPs.Rows.Add(new object[] { name, "n.a.", -1, p.SPID });
                }
            }

            return connectionInfo;
        }

        /// <summary>
        /// Resolves an SPID to its display name by scanning the info list with Find. The result is
        /// "&lt;Not found&gt;" when Find yields null, so a row is still added for an SPID that has
        /// no info entry.
        /// </summary>
        static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string sRes = "<Not found>";
            SharedPropertyInfo info = lst.Value.Find((x) => { return x.SPID == spid; });
            if (null != info)
            {
                sRes = info.DisplayName;
            }
            return sRes;
        }

        private static void AddExtraSPChannelFinger(string sSPName, string suffixResKey, FeigComponent component, ConnectionComponentInfo cci, FeigScanner chan)
        {
        }

        /// <summary>
        /// Adds a row only when the component owns a shared property with exactly this internal
        /// name. A null lookup result skips the scanner's data point silently. The row carries the
        /// translated name, the scanner's address and port, and the property's SPID in column
        /// order.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, FeigComponent component, ConnectionComponentInfo cci, FeigScanner chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (null != sp)
            {
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), chan.Address, chan.Port, sp.SPID });
            }
        }


        /// <summary>
        /// Keeps everything up to and including the last '#' of the internal name and replaces the
        /// rest with the resource text for resKey. For "Gate#Raw" with resource text "State", the
        /// result is "Gate#State".
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string str;
            try
            {
                // Ordinal search avoids culture-dependent matching of '#'. If there is no '#',
                // index is -1 and Substring(0, -1) throws ArgumentOutOfRangeException, which leads
                // to the catch below.
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                str = spName.Substring(0, index) + "#";
                // Any exception raised while fetching the resource string is also handled by the
                // catch. A null spName fails earlier with NullReferenceException and ends up there
                // too.
                string sSuffix = PDRes.GetString(resKey);
                str += sSuffix;
            }
            catch (Exception error)
            {
                // The full exception text is traced and the untranslated internal name is
                // returned, so a failed translation still yields a usable row name instead of
                // aborting Create.
                SimpleTrace.Error(error.ToString());
                str = spName;
            }
            return str;
        }

    }
}
