/*
 * Builds a ConnectionComponentInfo that lists a Profibus component's data points as a five-column
 * table: name, channel, data unit, address and SPID. The same column layout is mirrored in
 * ColumnList. Create first defines the columns, then walks every channel and derives
 * shared-property names per value and, for bit-access channels, per bit. For each name the
 * component resolves, AddExtraSPChannel adds a row. Static shared properties follow as "global"
 * rows, named through the lazily loaded info list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Profibus;
using Sydefen.Resources;


 
namespace Sydefen.ComponentProvider.Components.Profibus
{
    public class ProfibusConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(ProfibusComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // nCount numbers ColumnList entries 0 to 4 in the same order the DataColumns are
            // added. The object arrays built for rows depend on this order, so adding or
            // reordering a column means changing both row arrays too.
            int nCount = 0;


            cci.ColumnList.Add(new ColumnInfo(nCount++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));

            System.Data.DataColumn dc = new System.Data.DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            dc.ReadOnly = true;
            dc.DataType = typeof(string);
            cci.DPs.Columns.Add(dc);

            cci.ColumnList.Add(new ColumnInfo(nCount++, Int32.MaxValue, DPTViewRes.DPTVIEW_PROFIBUS_CHANNEL_NAME, true, true, true));

            System.Data.DataColumn dc3 = new System.Data.DataColumn();
            dc3.Caption = DPTViewRes.DPTVIEW_PROFIBUS_CHANNEL_NAME;
            dc3.ColumnName = "ChannelName";
            dc3.ReadOnly = true;
            dc3.DataType = typeof(string);
            cci.DPs.Columns.Add(dc3);

            cci.ColumnList.Add(new ColumnInfo(nCount++, Int32.MaxValue, DPTViewRes.DPTVIEW_PROFIBUS_DATAUNIT, true, true, true));

            System.Data.DataColumn dc4 = new System.Data.DataColumn();
            dc4.Caption = DPTViewRes.DPTVIEW_PROFIBUS_DATAUNIT;
            dc4.ColumnName = "DataUnit";
            dc4.ReadOnly = true;
            dc4.DataType = typeof(int);
            cci.DPs.Columns.Add(dc4);


            cci.ColumnList.Add(new ColumnInfo(nCount++, Int32.MaxValue, DPTViewRes.DPTVIEW_PROFIBUS_REGISTERADDRESS, true, true, true));

            System.Data.DataColumn dc5 = new System.Data.DataColumn();
            dc5.Caption = DPTViewRes.DPTVIEW_PROFIBUS_REGISTERADDRESS;
            dc5.ColumnName = "Address";
            dc5.ReadOnly = true;
            dc5.DataType = typeof(int);
            cci.DPs.Columns.Add(dc5);
            
            
            // Externally not displayed SPID is the 5th column
            cci.ColumnList.Add(new ColumnInfo(nCount++, Int32.MaxValue, "SPID", false, false, false));

            System.Data.DataColumn dc2 = new System.Data.DataColumn();
            dc2.Caption = "SPID";
            dc2.ColumnName = "SPID";
            dc2.ReadOnly = true;
            // The column holds the SharedPropertyID value itself rather than text, so rows can be
            // mapped back to their shared property.
            dc2.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(dc2);


            foreach (ProfibusChannel chan in component._Property_Channels.Values)
            {
                if (!chan.BitAccess)
                {
                    // A single-count channel yields one unnumbered name. Otherwise names are
                    // numbered from 1 up to and including Count.
                    if (chan.Count == 1)
                    {
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixValue"), "Profibus.SpSuffixValue", component, cci, chan);
                    }
                    else // Multiple, add all as different SPs
                    {
                        for (int i = 1; i <= chan.Count; i++)
                        {
                            AddExtraSPChannel(HelperFunctions.GetMultiByteChannelName(chan.Name, i, "SpSuffixValue"), "Profibus.SpSuffixValue", component, cci, chan);
                        }
                    }
                }
                else // Channel contain bit level access
                {
                    // Each value name is followed by one name per bit, numbered 0 to BitCount-1.
                    // For example, Count 2 with BitCount 8 tries 2 value names plus 16 bit names,
                    // 18 lookups in all.
                    byte BitCount = component.GetBitCount(chan);
                    if (chan.Count == 1)
                    {
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixValue"), "Profibus.SpSuffixValue", component, cci, chan);
                        for (int Bit = 0; Bit < BitCount; Bit++)
                        {
                            // The empty resource key makes TranslateDynSpName return the bit name
                            // unchanged.
                            AddExtraSPChannel(HelperFunctions.GetBitAccessChannelName(chan.Name, Bit), "", component, cci, chan);
                        }
                    }
                    else // Multiple, add all as different SPs
                    {
                        for (int i = 1; i <= chan.Count; i++)
                        {
                            AddExtraSPChannel(HelperFunctions.GetMultiByteChannelName(chan.Name, i, "SpSuffixValue"), "Profibus.SpSuffixValue", component, cci, chan);
                            for (int Bit = 0; Bit < BitCount; Bit++)
                            {
                                AddExtraSPChannel(HelperFunctions.GetMultiByteBitAccessChannelName(chan.Name, i, Bit), "", component, cci, chan);
                            }
                        }
                    }
                }
            }

            // The enumerator is non-generic, so each item is cast before use.
            System.Collections.IEnumerator myenum = component.GetSharedProperties();

            while (myenum.MoveNext())
            {
                Sydefen.Component.Definitions.Communication.SharedProperty sp = (Sydefen.Component.Definitions.Communication.SharedProperty)myenum.Current;

                // Only static properties are added here. Their data unit and address are -1
                // because no channel backs them.
                if (sp.IsStatic)
                {
                    // The first static property forces the lazy list to load. If there are no
                    // static properties, the list is never loaded.
                    string DisplayName = GetDisplayName(sp.SPID, lst);

                    cci.DPs.Rows.Add(new Object[] { DisplayName, "global", -1, -1, sp.SPID });
                }
            }

            return cci;
        }

        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Returned when no info entry carries this SPID, so the row still gets a name.
            string DisplayName = "<Not found>";
            SharedPropertyInfo found = lst.Value.Find(x => x.SPID == spid);
            if (found != null)
                DisplayName = found.DisplayName;
            return DisplayName;
        }

        private static void AddExtraSPChannel(string sSPName, string suffixResKey, ProfibusComponent component, ConnectionComponentInfo cci, ProfibusChannel chan)
        {
            Sydefen.Component.Definitions.Communication.SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            // Names the component does not resolve produce no row at all, so the table may hold
            // fewer rows than names tried.
            if (sp != null)
            {
                cci.DPs.Rows.Add(new Object[] { TranslateDynSpName(sSPName, suffixResKey), chan.Name, chan.DatenBaustein, chan.RegisterAddress, sp.SPID });
            }
        }
        
        private static string TranslateDynSpName(string spName, string resKey)
        {
            // Bit-access names pass an empty key and are not translated.
            if (string.IsNullOrEmpty(resKey)) return spName;
            string translated;
            try
            {
                // The text up to and including the last "#" is kept and the localized suffix is
                // appended, so "Speed#Value" becomes "Speed#" plus the resource text. If there is
                // no "#", i is -1 and Substring throws. The catch then logs the error and keeps
                // the original name.
                int i = spName.LastIndexOf("#", StringComparison.Ordinal);
                translated = spName.Substring(0, i) + "#";
                translated += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                translated = spName;
            }
            return translated;
        }

    }
}
