/*
 * Builds the data point table for a Homematic connection component and keeps a component's shared
 * properties in step with a changed list of Homematic channels. Create defines eleven columns. It
 * then adds a row for each existing shared property of every Device, Controller or Sysvar channel,
 * and a row for each static shared property. Trim compares the old and new channel candidate
 * lists. Shared properties of channels that are gone are deleted from the network and the bag;
 * kept channels take the new data and get their shared properties renamed if their hierarchical
 * name changed; new channels get fresh shared properties. Afterwards oldList holds the merged
 * candidates.
 */
using System;
using System.Collections;
using System.Data;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Homematic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.Homematic
{
    /// <summary>
    /// Stateless helper: all members are static, and Create is the only public one.
    /// </summary>
    public class HomematicConnectionComponentInfoCreator
    {
        /// <summary>
        /// Each column is defined twice, as a ColumnInfo entry in ColumnList and as a DataColumn in
        /// DPs with the same caption. i numbers the ColumnInfo entries 0 to 10 in the order the
        /// DataColumns are added. Rows are filled by position, so a new column must be added here
        /// and at the same position in both Rows.Add calls.
        /// </summary>
        public static ConnectionComponentInfo Create(HomematicComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo DPTI = new ConnectionComponentInfo();
            int i = 0;

            // For channel rows this column holds the shared property's internal name; for static
            // rows it holds the display name taken from lst.
            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            var dc = new DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "SpName";
            dc.ReadOnly = true;
            dc.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc);

            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_HOMEMATIC_CHANNELNAME, false, true, true, null));
            var dc1 = new DataColumn();
            dc1.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_CHANNELNAME;
            dc1.ColumnName = "Name";
            dc1.ReadOnly = true;
            dc1.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc1);

            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_HOMEMATIC_INTERFACE, true, true, true, null));
            var dc2 = new DataColumn();
            dc2.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_INTERFACE;
            dc2.ColumnName = "Interface";
            dc2.ReadOnly = true;
            dc2.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc2);

            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue,DPTViewRes.DPTVIEW_HOMEMATIC_ROOM, true, true, true, null));
            var dc3 = new DataColumn();
            dc3.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_ROOM;
            dc3.ColumnName = "Room";
            dc3.ReadOnly = true;
            dc3.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc3);

            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_HOMEMATIC_FUNCTION, true, true, true, null));
            var dc4 = new DataColumn();
            dc4.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_FUNCTION;
            dc4.ColumnName = "Function";
            dc4.ReadOnly = true;
            dc4.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc4);

            // This column receives chan.ChannelType, while the next column, named ChannelType,
            // receives chan.ParentType (see the Rows.Add order in AddExtraSPChannel).
            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_HOMEMATIC_SYDEFENCHANNEL_TYPE, true, true, true, null));
            var dc10 = new DataColumn();
            dc10.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_SYDEFENCHANNEL_TYPE;
            dc10.ColumnName = "SydefenChannelType";
            dc10.ReadOnly = true;
            dc10.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc10);
            
            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_HOMEMATIC_CHANNEL_TYPE, true, true, true, null));
            var dc5 = new DataColumn();
            dc5.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_CHANNEL_TYPE;
            dc5.ColumnName = "ChannelType";
            dc5.ReadOnly = true;
            dc5.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc5);
          
            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_HOMEMATIC_TYPE, true, true, true, null));
            var dc6 = new DataColumn();
            dc6.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_TYPE;
            dc6.ColumnName = "Type";
            dc6.ReadOnly = true;
            dc6.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc6);
            
            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_HOMEMATIC_DATATYPE, true, true, true, null));
            var dc7 = new DataColumn();
            dc7.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_DATATYPE;
            dc7.ColumnName = "Datatype";
            dc7.ReadOnly = true;
            dc7.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc7);
  
            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_HOMEMATIC_SPTYPE, true, true, true, null));
            var dc8 = new DataColumn();
            dc8.Caption = DPTViewRes.DPTVIEW_HOMEMATIC_SPTYPE;
            dc8.ColumnName = "SPType";
            dc8.ReadOnly = true;
            dc8.DataType = typeof(string);
            DPTI.DPs.Columns.Add(dc8);
            
            // SPID holds the SharedPropertyID object itself rather than a string and is the last
            // value of every row.
            DPTI.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, "SPID", false, false, false, null));
            var dc9 = new DataColumn();
            dc9.Caption = "SPID";
            dc9.ColumnName = "SPID";
            dc9.ReadOnly = true;
            dc9.DataType = typeof(SharedPropertyID);
            DPTI.DPs.Columns.Add(dc9);

            // Only Device, Controller and Sysvar channels produce rows; channels of any other type
            // are skipped. A Device channel yields up to three rows, one per suffix, and each row
            // appears only if the component has a shared property with that derived name.
            foreach (HomematicDeviceChannel chan in component._Property_Channels.Values)
            {
                if (chan.ChannelType == ChannelType.Device)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannel(chan, "SpNameSuffixReachable"), component, DPTI, chan, "SpNameSuffixReachable");
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannel(chan, "SpNameSuffixRssiRx"), component, DPTI, chan, "SpNameSuffixRssiRx");
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannel(chan, "SpNameSuffixRssiTx"), component, DPTI, chan, "SpNameSuffixRssiTx");
                }
                else if (chan.ChannelType == ChannelType.Controller)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannel(chan, null), component, DPTI, chan, null);
                }
                else if (chan.ChannelType == ChannelType.Sysvar)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannel(chan, null), component, DPTI, chan, null);
                }
            }

            // Static shared properties are not tied to a channel, so their rows get "n.a." in the
            // nine descriptive columns. Non-static properties reach the table only through the
            // channel loop above.
            IEnumerator lstE = component.GetSharedProperties();
            while (lstE.MoveNext())
            {
                var spn = (SharedProperty)lstE.Current;
                if (spn.IsStatic)
                {
                    // Create reads lst only through this call, so when the component has no static
                    // shared properties the lazy list is never evaluated by this method.
                    var SPName = GetDisplayName(spn.SPID, lst);
                    // Eleven values, matching the column order above: the name, nine placeholders,
                    // then the SPID.
                    DPTI.DPs.Rows.Add(SPName, "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", spn.SPID);
                }
            }

            return DPTI;
        }

        /// <summary>
        /// Returns the DisplayName of the entry whose SPID equals spid, or the literal "&lt;Not
        /// found&gt;" when Find yields null.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string Name = "<Not found>";
            var spinfo = lst.Value.Find(x => x.SPID == spid);
            if (spinfo != null)
                Name = spinfo.DisplayName;

            return Name;
        }

        /// <summary>
        /// Adds a row only when the component owns a shared property with exactly this internal
        /// name, so a channel whose shared property was never created, or was already removed, is
        /// left out of the table without notice.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, HomematicComponent component, ConnectionComponentInfo info, HomematicDeviceChannel chan, string spNameSuffix)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // With a null suffix the key is just "Homematic.", because string concatenation
                // treats null as empty; the SPType column then shows whatever PDRes returns for
                // that key.
                var spSuffix = PDRes.GetString("Homematic." + spNameSuffix);

                // The value order must match the column order in Create: ChannelType goes to the
                // SydefenChannelType column and ParentType goes to the ChannelType column.
                info.DPs.Rows.Add(sSPName, chan.Name, chan.Interface, chan.Room, chan.Function, chan.ChannelType, chan.ParentType, chan.Type, TranslateDataType(chan.DataType), spSuffix, sp.SPID);
            }
        }

        /// <summary>
        /// Maps a type given as a name or as a numeric code string to a localized label. Matching
        /// is exact and case-sensitive, so "FLOAT", "4" and "6" all give the float label, while
        /// "float" or an unlisted code such as "3" is returned unchanged. A null input is also
        /// returned as null.
        /// </summary>
        private static string TranslateDataType(string dataType)
        {
            if (dataType == "FLOAT" || dataType == "4" || dataType == "6")
            {
                return PDRes.GetString("Homematic.DatatypeFloat");
            }
            if (dataType == "INTEGER" || dataType == "8" || dataType == "16")
            {
                return PDRes.GetString("Homematic.DatatypeInteger");
            }
            if (dataType == "BOOL" || dataType == "2")
            {
                return PDRes.GetString("Homematic.DatatypeBool");
            }
            if (dataType == "ENUM")
            {
                return PDRes.GetString("Homematic.DatatypeEnum");
            }
            if (dataType == "STRING")
            {
                return PDRes.GetString("Homematic.DatatypeString");
            }
            if (dataType == "ACTION")
            {
                return PDRes.GetString("Homematic.DatatypeAction");
            }
            else return dataType;
        }

        /// <summary>
        /// Replaces everything after the last '#' with the resource text for resKey, so "A#B#C"
        /// becomes "A#B#" plus that text. With no '#', LastIndexOf gives -1 and Substring(0, -1)
        /// throws; the catch logs the exception and returns spName unchanged. A null spName also
        /// ends in the catch and yields null.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string sn;

            try
            {
                int d = spName.LastIndexOf("#", StringComparison.Ordinal);
                sn = spName.Substring(0, d) + "#";
                sn = sn + PDRes.GetString(resKey);

            }
            catch (Exception _e_)
            {
                SimpleTrace.Error(_e_.ToString());
                sn = spName;
            }


            return sn;
        }
    }

    /// <summary>
    /// Static helper that brings the shared properties in a bag in line with a changed list of
    /// channel candidates.
    /// </summary>
    public class HomematicDeviceChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// oldList is updated in place: removed candidates are taken out, kept ones receive the new
        /// data through CopyFrom, and new ones are appended, so afterwards it mirrors newList.
        /// Candidates are matched with newList.GetCandidate. Each one is cast to
        /// HomematicDeviceChannel without a check, so a candidate of another type throws out of
        /// Trim in the removal or add loop.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            var NewCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            var RemoveCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                // Gone candidates are only collected here and are taken out of oldList in the next
                // loop, so oldList is not changed while its enumerator is running.
                if (newList.GetCandidate(removedCandidate) == null)
                {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            foreach (var item in RemoveCandidates)
            {
                var candItem = (HomematicDeviceChannel)item;
                // These branches derive the same shared property names as Create and the add loop
                // below, so all of them must stay in step whenever a channel type or suffix
                // changes.
                if (candItem.ChannelType == ChannelType.Device)
                {
                    RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromChannel(candItem, "SpNameSuffixReachable"));
                    RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromChannel(candItem, "SpNameSuffixRssiRx"));
                    RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromChannel(candItem, "SpNameSuffixRssiTx"));
                }
                else if (candItem.ChannelType == ChannelType.Controller)
                {
                    RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromChannel(candItem, null));
                }
                else if (candItem.ChannelType == ChannelType.Sysvar)
                {
                    RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromChannel(candItem, null));
                }

                // The candidate leaves oldList even if RemoveSp could not find or delete its
                // shared properties, because RemoveSp only logs such failures.
                oldList.RemoveCandidate(item);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // NewCandidates was filled by the comparison with the newList entries that oldList did
            // not contain after the removals and updates.
            foreach (var item in NewCandidates)
            {
                var candItem = (HomematicDeviceChannel)item;

                if (candItem.ChannelType == ChannelType.Device)
                {
                    // Device channels get three plain shared properties, one bool and two int,
                    // with no receive handler. Controller and Sysvar channels get one shared
                    // property whose sending and receiving types come from the channel and whose
                    // received values go to valueReciveHandler.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannel(candItem, "SpNameSuffixReachable"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannel(candItem, "SpNameSuffixRssiRx"), typeof(int), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannel(candItem, "SpNameSuffixRssiTx"), typeof(int), null, null, null, false, false);
                }
                else if (candItem.ChannelType == ChannelType.Controller)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannel(candItem, null), candItem.GetTypeSending(), candItem.GetTypeReceiving(), valueReciveHandler, null, false, false);
                }
                else if (candItem.ChannelType == ChannelType.Sysvar)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannel(candItem, null), candItem.GetTypeSending(), candItem.GetTypeReceiving(), valueReciveHandler, null, false, false);
                }

                // The candidate is added only after its shared properties exist, so oldList and
                // the bag agree for the next comparison.
                oldList.AddCandidate(item);
            }
        }

        /// <summary>
        /// Deletes the shared property from the network through cfac, then removes it from the bag.
        /// A missing name and any exception are logged with the channel name and not rethrown, so
        /// one failing name does not stop the removal of the others.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                var sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Homematic Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error("Homematic Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e1.Message);
            }
        }

        /// <summary>
        /// Works in two passes. First, each old candidate with a match in newList takes the new
        /// data; if its hierarchical name changed, that channel's shared properties are renamed,
        /// and renames whose target name is already taken are collected in swapHash and applied
        /// together by SwapNames. Second, every newList candidate that oldList does not contain is
        /// put into NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates, System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            var swapHash = new Hashtable();

            var ol = oldList.GetSharedPropertyCandidateListEnumerator();
            while (ol.MoveNext())
            {
                // Any exception while handling one candidate is swallowed and the loop moves on to
                // the next one. Changes already made for that candidate, such as CopyFrom or an
                // earlier rename, stay in place.
                try
                {
                    ISharedPropertyCandidate newcand, oldcand;

                    var i = (ISharedPropertyCandidate)ol.Current;
                    var j = newList.GetCandidate(i);
                    if (j != null)
                    {
                        // Check if only HierarchicalName has changed
                        var clone1 = (HomematicDeviceChannel)((HomematicDeviceChannel)i).Clone();
                        // The clones are taken before CopyFrom overwrites the old candidate, so
                        // clone1 keeps the old hierarchical name and channel type needed to derive
                        // the current shared property names.
                        var clone2 = (HomematicDeviceChannel)((HomematicDeviceChannel)j).Clone();
                        var clonen1 = clone1.HierarchicalName;
                        var clonen2 = clone2.HierarchicalName;

                        newcand = (ISharedPropertyCandidate)j;
                        oldcand = (ISharedPropertyCandidate)i;

                        // Only the hierarchical name decides whether renaming is needed; other
                        // changed fields are taken over by CopyFrom without touching the shared
                        // properties.
                        var trenn = clonen1 != clonen2;

                        oldcand.CopyFrom(newcand);

                        if (trenn)
                        {
                            StringList chanNames = new StringList();
                            StringList chanNames2 = new StringList();

                            if (clone1.ChannelType == ChannelType.Device)
                            {
                                chanNames.Add(HelperFunctions.GetSpNameFromChannel(clone1, "SpNameSuffixReachable"));
                                chanNames.Add(HelperFunctions.GetSpNameFromChannel(clone1, "SpNameSuffixRssiRx"));
                                chanNames.Add(HelperFunctions.GetSpNameFromChannel(clone1, "SpNameSuffixRssiTx"));
                            }
                            else if (clone1.ChannelType == ChannelType.Controller)
                            {
                                chanNames.Add(HelperFunctions.GetSpNameFromChannel(clone1, null));
                            }
                            else if (clone1.ChannelType == ChannelType.Sysvar)
                            {
                                chanNames.Add(HelperFunctions.GetSpNameFromChannel(clone1, null));
                            }

                            if (clone2.ChannelType == ChannelType.Device)
                            {
                                chanNames2.Add(HelperFunctions.GetSpNameFromChannel(clone2, "SpNameSuffixReachable"));
                                chanNames2.Add(HelperFunctions.GetSpNameFromChannel(clone2, "SpNameSuffixRssiRx"));
                                chanNames2.Add(HelperFunctions.GetSpNameFromChannel(clone2, "SpNameSuffixRssiTx"));
                            }
                            else if (clone2.ChannelType == ChannelType.Controller)
                            {
                                chanNames2.Add(HelperFunctions.GetSpNameFromChannel(clone2, null));
                            }
                            else if (clone2.ChannelType == ChannelType.Sysvar)
                            {
                                chanNames2.Add(HelperFunctions.GetSpNameFromChannel(clone2, null));
                            }

                            // Old and new names are paired by position. For example, a Device
                            // whose hierarchical name changed yields three pairs, one per suffix,
                            // and only pairs whose names differ are renamed. If the new channel
                            // type yields fewer names than the old one, chanNames2[k] throws and
                            // the catch below ends the work on this candidate.
                            for (int k = 0; k < chanNames.Count; k++)
                            {
                                if (chanNames[k] != chanNames2[k])
                                {
                                    // Rename Shared properties
                                    var sp = spbag.GetSharedPropertyByInternalName(chanNames[k]);
                                    if (sp != null)
                                    {
                                        // SPBag von HomematicComponent ist InProcSharedPropertyBag. Der ändert die Namen direkt im Set, es können also Kollisionen auftreten
                                        // das Umbenennen ist generell etwas problematisch, wenn zwei SpBags dieselbe Enum instanz verwenden (wie es z.B. Homematic und CYTEZA tun).

                                        // die Tauschlösung, wenn zwei SPs mit selben Namen auftreten, geht auch nimmer (durch Komplettumstellung auf basierend auf SPIDs), darum wird die Sache direkt an das Swappen delegiert

                                        if (spbag.ExistSharedProperty(chanNames2[k]))
                                        {
                                            // The target name is still held by another shared
                                            // property, possibly one that is itself renamed in
                                            // this pass. The rename is therefore recorded, keyed
                                            // by the current name, and left to SwapNames; a second
                                            // entry with the same current name would overwrite the
                                            // first.
                                            var sc = SwapCandidate.Create(sp.SPID, sp.Name, chanNames2[k]);
                                            swapHash[sp.Name] = sc;
                                        }
                                        else
                                        {
                                            // The target name is free, so the shared property is
                                            // renamed at once, identified by its SPID.
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, chanNames2[k]);
                                        }
                                    }
                                    else
                                    {
                                        SimpleTrace.Warning("Shared Property not found: " + chanNames[k]);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        RemoveCandidates.Add((ISharedPropertyCandidate)i);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Runs once after all candidates are handled, so every direct rename has already
            // happened when the recorded swaps are applied.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapHash);

            var nl = newList.GetSharedPropertyCandidateListEnumerator();
            while (nl.MoveNext())
            {
                var i = (ISharedPropertyCandidate)nl.Current;
                // Contains is checked after the removals and CopyFrom, so a candidate counts as
                // new only if no matching entry remains in oldList.
                if (!oldList.Contains(i)) NewCandidates.Add(i);
            }
        }

    }
}
