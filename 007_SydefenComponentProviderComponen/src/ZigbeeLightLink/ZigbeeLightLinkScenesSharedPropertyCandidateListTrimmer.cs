/*
 * Brings the network points of Zigbee Light Link scene channels in line with a new channel list,
 * where each scene owns a call point and an active point. Trim first deletes the points of
 * channels that the candidate utilities report as removed. It then compares old and new channels,
 * copies the new data into the matching old entries and renames points whose channel or group name
 * changed. Last, it registers both points for channels that are new. oldList is updated in place
 * at every stage, so it mirrors what now has points.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.ZigbeeLightLink;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public class ZigbeeLightLinkScenesSharedPropertyCandidateListTrimmer
    {

        /// <summary>
        /// newList and oldList must hold ZigbeeLightLinkScene objects, since every candidate is
        /// cast to that type. Old names are built with oldGroupList and new names with
        /// newGroupList, because the same group number may carry a different name in each.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, 
                                ISharedPropertyBag spbag, 
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate callSceneReciveHandler, 
                                ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
                                ZigbeeLightLinkGroupList newGroupList, ZigbeeLightLinkGroupList oldGroupList, 
                                IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates    = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Both points of a removed channel are named from oldGroupList, because that is the
            // group naming they were created under.
            foreach (ISharedPropertyCandidate _candidate in RemoveCandidates)
            {
                ZigbeeLightLinkScene _scene = (ZigbeeLightLinkScene)_candidate;
                RemoveSp(_candidate, spbag, cfac, HelperFunctions.GetSceneSpName(_scene, "SpNameSuffixSceneCall", oldGroupList));
                RemoveSp(_candidate, spbag, cfac, HelperFunctions.GetSceneSpName(_scene, "SpNameSuffixSceneActive", oldGroupList));

                // Taking the candidate out of oldList here keeps the comparison pass from visiting
                // it.
                oldList.RemoveCandidate(_candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, 
                                                       spbag, newGroupList, oldGroupList);

            // NewCandidates is filled by the comparison pass with channels that oldList did not
            // contain.
            foreach (ISharedPropertyCandidate _candidate in NewCandidates)
            {
                ZigbeeLightLinkScene _scene = (ZigbeeLightLinkScene)_candidate;
                // The call point passes callSceneReciveHandler as its receive delegate and offers
                // object as its accepted type, so values arriving from the network reach that
                // handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSceneSpName(_scene, "SpNameSuffixSceneCall", newGroupList), (Type)null, new Type[] { typeof(object) }, callSceneReciveHandler, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false, false);
                // The active point is declared as bool and has no delegates.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSceneSpName(_scene, "SpNameSuffixSceneActive", newGroupList), typeof(bool), (Type[])null, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)null, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false, false);

                // Adding the candidate to oldList lets oldList track every channel that now has
                // points.
                oldList.AddCandidate(_candidate);
            }
        }

        /// <summary>
        /// Failures are logged and never thrown, so one missing or failing point does not stop the
        /// removal of the rest. The point is deleted from the network before it leaves the bag.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, 
                                     IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty _sp = spbag.GetSharedPropertyByInternalName(spName);
                if (_sp != null)
                {
                    cfac.DeleteSPFromNet(_sp);
                    spbag.RemoveSharedProperty(_sp);
                }
                else
                {
                    SimpleTrace.Error("Zigbee LightLink Scene Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Zigbee LightLink Scene Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
                                                                       List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
                                                                       ISharedPropertyBag spbag, ZigbeeLightLinkGroupList newGroupList, ZigbeeLightLinkGroupList oldGroupList)
        {
            // Renames whose target name is already taken are collected here, keyed by the old
            // point name. A later entry with the same key replaces an earlier one.
            Hashtable  swap = new Hashtable();
            IEnumerator oldenumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldenumerator.MoveNext())
            {
                ISharedPropertyCandidate _scOld = (ISharedPropertyCandidate)oldenumerator.Current;
                ISharedPropertyCandidate _scNew = newList.GetCandidate(_scOld); //gleichen Kanal holen
                if (_scNew != null)
                {
                    // The clones keep the pre-update state. _sceneOld is used to rebuild the old
                    // point names after CopyFrom has overwritten _scOld.
                    ZigbeeLightLinkScene _sceneOld = (ZigbeeLightLinkScene)((ZigbeeLightLinkScene)_scOld).Clone();
                    ZigbeeLightLinkScene _sceneNew = (ZigbeeLightLinkScene)((ZigbeeLightLinkScene)_scNew).Clone();

                    // The search is linear and takes the first group whose number matches. If no
                    // group matches, the group name counts as empty.
                    ZigbeeLightLinkGroup _groupOld = null;
                    foreach (ZigbeeLightLinkGroup _g in oldGroupList.Values)
                        if (_g.Number == _sceneOld.GroupNumber)
                        {
                            _groupOld = _g;
                            break;
                        }

                    ZigbeeLightLinkGroup _groupNew = null;
                    foreach (ZigbeeLightLinkGroup _g in newGroupList.Values)
                        if (_g.Number == _sceneNew.GroupNumber)
                        {
                            _groupNew = _g;
                            break;
                        }

                    string _oldGroupName = _groupOld != null ? _groupOld.Name : "";
                    string _newGroupName = _groupNew != null ? _groupNew.Name : "";


                    string _oldChannelName = _scOld.GetName();
                    string _newChannelName = _scNew.GetName();

                    // The old entry stays in oldList and takes over the new data, so it remains
                    // the object that the bag's points belong to.
                    _scOld.CopyFrom(_scNew);

                    // Points are renamed only when the channel name or the group name differs. For
                    // example, moving a scene from group "Kitchen" to "Hall" changes both point
                    // names, while editing other data alone renames nothing.
                    if (_oldChannelName != _newChannelName  ||
                        _oldGroupName   != _newGroupName)
                    {
                        // override shared property name
                        StringList _oldSPNameList = new StringList();
                        _oldSPNameList.Add(HelperFunctions.GetSceneSpName(_sceneOld, "SpNameSuffixSceneCall", oldGroupList));
                        _oldSPNameList.Add(HelperFunctions.GetSceneSpName(_sceneOld, "SpNameSuffixSceneActive", oldGroupList));

                        StringList _newSPNameList = new StringList();
                        _newSPNameList.Add(HelperFunctions.GetSceneSpName(_sceneNew, "SpNameSuffixSceneCall", newGroupList));
                        _newSPNameList.Add(HelperFunctions.GetSceneSpName(_sceneNew, "SpNameSuffixSceneActive", newGroupList));

                        // Index 0 is the call point and index 1 is the active point. Only names
                        // that actually change are touched.
                        for (int i = 0; i < _oldSPNameList.Count; i++)
                            if (_oldSPNameList[i] != _newSPNameList[i])
                            {
                                SharedProperty _olsSP = spbag.GetSharedPropertyByInternalName(_oldSPNameList[i]);
                                if (_olsSP != null)
                                {
                                    // If the target name is taken, the rename waits for SwapNames.
                                    // For example, when scenes "A" and "B" exchange names,
                                    // renaming "A" to "B" at once would clash with B's existing
                                    // point.
                                    if (spbag.ExistSharedProperty(_newSPNameList[i]))
                                    {
                                        SwapCandidate swapCandidate = SwapCandidate.Create(_olsSP.SPID, _olsSP.Name, _newSPNameList[i]);
                                        swap[_olsSP.Name] = swapCandidate;
                                    }
                                    else
                                        spbag.ChangeSharedPropertyName(_olsSP.SPID, _olsSP.Name, _newSPNameList[i]);
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + _oldSPNameList[i]);
                                }
                            }
                    }

                }
                else
                {
                    // Old channels without a match in newList are added to RemoveCandidates.
                    RemoveCandidates.Add(_scOld);
                }
            }

            // Deferred renames are applied only after every old channel has been compared.
            SharedPropertyCandidateUtils.SwapNames(spbag, swap);

            IEnumerator newenumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newenumerator.MoveNext())
            {
                ISharedPropertyCandidate _sc = (ISharedPropertyCandidate)newenumerator.Current;
                // This uses Contains rather than GetCandidate. A candidate counts as new only if
                // oldList does not report containing it.
                if (!oldList.Contains(_sc))
                {
                    NewCandidates.Add(_sc);
                }
            }

        }
    }
}
