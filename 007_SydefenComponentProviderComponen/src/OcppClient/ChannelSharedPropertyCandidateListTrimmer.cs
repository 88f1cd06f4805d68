/*
 * Brings the shared property bag and the old channel list into line with an edited channel list.
 * Trim first lets the compare step update matched channels, rename or swap their properties and
 * sort the rest into channels to add and channels to drop. It then deletes the dropped channels'
 * properties from the network and the bag and takes them out of the old list. Finally it registers
 * properties for the new channels and adds them to the old list. Property names join the parent
 * name, "#" and the child name, with "Modbus#" and trailing "*" variants, and root channels named
 * "Connector…" own three suffixed string properties.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.OcppClient;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.OcppClient
{
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// The compare step must run first because it fills both work lists. Both lists are cast to
        /// ChannelList and their items to Channel outside any try, so other list types throw out of
        /// Trim.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate modbusValueReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac, delcompid);

            // Root channels have ParentId -1. Dictionary.Add throws on a duplicate root ID. The
            // compare step has already copied new values into kept old channels, so this map holds
            // their updated data.
            Dictionary<int, Channel> parentDictOld = new Dictionary<int, Channel>();
            foreach (Channel c in ((ChannelList)oldList).Values)
            {
                if (c.ParentId == -1)
                {
                    parentDictOld.Add(c.ID, c);
                }

            }
            foreach (ISharedPropertyCandidate c in removeCandidates)
            {
                Channel ch = (Channel)c;
                if (ch.ParentId == -1)
                {
                    // Only connector roots own properties, so dropping any other root removes no
                    // property.
                    if (ch.Name.StartsWith("Connector"))
                    {
                        RemoveSp(c, spbag, cfac, ch.Name + "#SpNameSuffixCurrentIdTag");
                        RemoveSp(c, spbag, cfac, ch.Name + "#SpNameSuffixCurrentState");
                        RemoveSp(c, spbag, cfac, ch.Name + "#SpNameSuffixCurrentTxId");

                    }
                }
                else
                {
                    // A child is named after its parent. If the parent is not in the old list, no
                    // property is removed, but the channel still leaves the list.
                    if (parentDictOld.ContainsKey(ch.ParentId))
                    {
                        String spName = parentDictOld[ch.ParentId].Name + "#" + ch.Name;
                        RemoveSp(c, spbag, cfac, spName);
                        RemoveSp(c, spbag, cfac, "Modbus#" + spName);
                        // The "*" property exists only for channels with an external decoder, so
                        // for other channels RemoveSp logs a not-found error here.
                        RemoveSp(c, spbag, cfac, spName + "*");
                    }
                }
                // The channel leaves the old list even if removing its properties failed, since
                // RemoveSp never throws.
                oldList.RemoveCandidate(c);
            }

            // New children are named after their parent in the new list.
            Dictionary<int, Channel> parentDictNew = new Dictionary<int, Channel>();
            foreach (Channel c in ((ChannelList)newList).Values)
            {
                if (c.ParentId == -1)
                {
                    parentDictNew.Add(c.ID, c);
                }

            }

            // Each channel has its own try, so an exception skips only that channel, and it is
            // then not added to the old list.
            foreach (ISharedPropertyCandidate c in newCandidates)
            {
                try
                {
                    Channel ch = (Channel)c;
                    if (ch.ParentId == -1)
                    {
                        if (ch.Name.StartsWith("Connector"))
                        {
                            spbag.AddSharedProperty(delcompid, ch.Name + "#SpNameSuffixCurrentIdTag", typeof(System.String), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, ch.Name + "#SpNameSuffixCurrentState", typeof(System.String), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, ch.Name + "#SpNameSuffixCurrentTxId", typeof(System.String), null, null, null, false, false);

                        }
                    }
                    else
                    {
                        // A child whose parent is missing from the new list gets no properties but
                        // is still added to the old list.
                        if (parentDictNew.ContainsKey(ch.ParentId))
                        {
                            String spName = parentDictNew[ch.ParentId].Name + "#" + ch.Name;
                            try
                            {
                                // Only this main property receives values through
                                // valueReciveHandler. The Modbus mirror uses
                                // modbusValueReciveHandler, and the "*" property has no handler.
                                spbag.AddSharedProperty(delcompid, spName, ch.GetTypeSending(), ch.GetTypeReceiving(), valueReciveHandler, null, false, false);
                                spName = "Modbus#" + spName;
                                // The Modbus mirror is created only when no property of that name
                                // exists yet.
                                if (spbag.GetSharedPropertyByInternalName(spName) == null)
                                {
                                    // A one-register ModbusChannel with the channel's function and
                                    // value type supplies the mirror's sending and receiving
                                    // types.
                                    ModbusChannel mc = new ModbusChannel();
                                    mc.Count = 1;
                                    mc.Function = ch.Function;
                                    mc.ValueType = ch.ValueType;
                                    spbag.AddSharedProperty(delcompid, spName, mc.GetTypeSending(), mc.GetTypeReceiving(), modbusValueReciveHandler, null, false, false);
                                }
                                Type[] received = ch.GetTypeReceiving();
                                if (ch.ExternalDecoder && received != null)
                                {
                                    spName = parentDictNew[ch.ParentId].Name + "#" + ch.Name + "*";
                                    // The decoder property takes the first receiving type, so it
                                    // needs a non-null array.
                                    spbag.AddSharedProperty(delcompid, spName, received[0], null, null, null, false, false);
                                }

                            }
                            catch (Exception e)
                            {
                            }

                        }
                    }

                    oldList.AddCandidate(c);
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Deletes the property from the network before removing it from the bag. A missing name or
        /// an exception is only traced, never rethrown.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("OcppClient Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("OcppClient Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);

            }

        }

        /// <summary>
        /// Walks the old list and looks up each channel's match with newList.GetCandidate.
        /// Unmatched old channels go to RemoveCandidates, and new channels missing from the old
        /// list go to NewCandidates. Matched channels are updated in place unless a gained type
        /// makes them both removed and new.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Collects renames whose target name is already taken, keyed by the current property
            // name. They are applied together after the loop.
            Hashtable swapNames = new Hashtable();
            // Old parent names are kept as strings, since the update loop copies new names into
            // the old channels.
            Dictionary<int, String> parentNamesOld = new Dictionary<int, String>();
            foreach (Channel c in ((ChannelList)oldList).Values)
            {
                if (c.ParentId == -1)
                {
                    parentNamesOld.Add(c.ID, c.Name);
                }
            }
            IEnumerator iterator = oldList.GetSharedPropertyCandidateListEnumerator();
            // New names are built from the parent names in the new list.
            Dictionary<int, Channel> parentDict = new Dictionary<int, Channel>();
            foreach (Channel c in ((ChannelList)newList).Values)
            {
                if (c.ParentId == -1)
                {
                    parentDict.Add(c.ID, c);
                }

            }
            while (iterator.MoveNext())
            {
                try
                {
                    ISharedPropertyCandidate candidateOld = (ISharedPropertyCandidate)iterator.Current;
                    ISharedPropertyCandidate candidateNew = newList.GetCandidate(candidateOld);
                    Channel chOld = (Channel)candidateOld;
                    Channel chNew = (Channel)candidateNew;

                    if (candidateNew != null)
                    {
                        // A parent's name is its own name. A child's old name uses the old parent
                        // name, its new name the new parent name. A parent that is gone throws
                        // here, and the catch below then skips the channel.
                        String spNameOld = chOld.ParentId == -1 ? chOld.Name : parentNamesOld[chOld.ParentId] + "#" + chOld.Name;
                        String spNameNew = chNew.ParentId == -1 ? chNew.Name : parentDict[chNew.ParentId].Name + "#" + chNew.Name;
                        if (chNew.ParentId != -1)
                        {
                            if (parentDict.ContainsKey(chNew.ParentId))
                            {
                                //Add/Remove one SpName for decoding
                                String spNameExtend = parentDict[chNew.ParentId].Name + "#" + chNew.Name + "*";
                                Type[] recTyp = chNew.GetTypeReceiving();
                                // The decoder was switched on, so the "*" property is added. When
                                // it is switched off, the next check removes it.
                                if (!chOld.ExternalDecoder && chNew.ExternalDecoder && recTyp != null)
                                {
                                    spbag.AddSharedProperty(delcompid, spNameExtend, recTyp[0], null, null, null, false, false);
                                }
                                if (chOld.ExternalDecoder && !chNew.ExternalDecoder)
                                {
                                    RemoveSp(chOld, spbag, cfac, spNameExtend);
                                }
                                // Gaining a receiving or sending type moves the channel to both
                                // lists. Trim then deletes its properties and recreates them with
                                // the new types, and the continue skips CopyFrom. For example, an
                                // old receiving type of null and a new non-null one follows this
                                // path.
                                if ((chOld.GetTypeReceiving() == null && chNew.GetTypeReceiving() != null) ||
                                    (chOld.GetTypeSending() == null && chNew.GetTypeSending() != null))
                                {
                                    RemoveCandidates.Add(candidateOld);
                                    NewCandidates.Add(candidateNew);
                                    continue;
                                }
                            }
                        }

                        candidateOld.CopyFrom(candidateNew); // copy new values in old candidate list
                        // Example: renaming root "Connector1" to "Connector2" pairs
                        // "Connector1#SpNameSuffixCurrentIdTag" with
                        // "Connector2#SpNameSuffixCurrentIdTag", and likewise for State and TxId.
                        if (spNameOld != spNameNew)
                        {
                            StringList oldNames = new StringList();
                            StringList newNames = new StringList();
                            // Renames only happen for connector parents and user registers;
                            // otherwise both lists stay empty and no property is renamed.
                            if (chNew.ParentId == -1)
                            {
                                if (spNameOld.StartsWith("Connector") && spNameNew.StartsWith("Connector"))
                                {
                                    oldNames.Add(spNameOld + "#SpNameSuffixCurrentIdTag");
                                    newNames.Add(spNameNew + "#SpNameSuffixCurrentIdTag");
                                    oldNames.Add(spNameOld + "#SpNameSuffixCurrentState");
                                    newNames.Add(spNameNew + "#SpNameSuffixCurrentState");
                                    oldNames.Add(spNameOld + "#SpNameSuffixCurrentTxId");
                                    newNames.Add(spNameNew + "#SpNameSuffixCurrentTxId");
                                }
                            }
                            else if (chOld.UserRegister)
                            {
                                oldNames.Add(spNameOld);
                                newNames.Add(spNameNew);
                                oldNames.Add("Modbus#" + spNameOld);
                                newNames.Add("Modbus#" + spNameNew);
                                if (chOld.ExternalDecoder)
                                {
                                    oldNames.Add(spNameOld + "*");
                                }
                                if (chNew.ExternalDecoder)
                                {
                                    newNames.Add(spNameNew + "*");
                                }
                            }
                            // Old and new names are paired by index, and pairs that are already
                            // equal are skipped.
                            for (int i = 0; i < oldNames.Count; i++)
                            {
                                if (oldNames[i] != newNames[i])
                                {

                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldNames[i]);
                                    if (sp != null)
                                    {
                                        // If the target name is taken, perhaps by another channel
                                        // that is also being renamed, the rename is deferred as a
                                        // swap. Otherwise it is applied at once.
                                        if (spbag.ExistSharedProperty(newNames[i]))
                                        {
                                            SwapCandidate sc = (SwapCandidate)SwapCandidate.Create(sp.SPID, sp.Name, newNames[i]);
                                            swapNames[sp.Name] = sc;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newNames[i]);
                                        }

                                    }
                                    else
                                    {
                                        // A missing property is only warned about, and the
                                        // remaining pairs are still processed.
                                        SimpleTrace.Warning("Shared Property not found: " + oldNames[i]);
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        RemoveCandidates.Add(candidateOld);
                    }
                }
                catch (Exception e)
                {

                }
            }
            #region Swap Names

            // Runs after every direct rename, so names taken by properties that were renamed away
            // in the loop are free.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapNames);

            #endregion Swap Names
            // This second pass runs after the copies. A new channel that no old entry contains
            // counts as new, including ones whose matching old channel was skipped by an
            // exception.
            IEnumerator newIterator = newList.GetSharedPropertyCandidateListEnumerator();

            while (newIterator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)newIterator.Current;
                if (!oldList.Contains(candidate))
                {
                    NewCandidates.Add(candidate); // candidate wasn't found in old list
                }
            }
        }
    }
}
