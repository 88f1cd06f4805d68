/*
 * Brings the boolean shared properties (points) of eKey scanner channels in line with a new
 * channel list, with oldList serving as the record of channels that already have points. Trim
 * first deletes, from the network and from the bag, the points of every channel that
 * GetRemovedCandidates reports as gone. CompareListsAndUpdateEqualSharedProperties then updates
 * the kept channels, renames their points when a channel name changed, and collects the channels
 * that are new. Trim finally creates points for those new channels. All three phases build names
 * from the same suffix sets, so a suffix added in one phase must be added in the others. oldList
 * is edited in place throughout.
 */
using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Definitions.eKey;



namespace Sydefen.ComponentProvider.Components.eKey
    {


        /// <summary>
        /// Holds no state; the only entry point is the static Trim, and every piece of data it
        /// works on comes in as a parameter.
        /// </summary>
        public class eKeyChannelSharedPropertyCandidateListTrimmer
            {
            /// <summary>
            /// Applies the difference between newList and oldList to spbag, using cfac to delete
            /// points from the network. New points are registered under the component identified by
            /// delcompid. When Trim returns, oldList no longer holds the channels removed in the
            /// first phase and does hold the new ones. Every candidate processed here is cast to
            /// eKeyScanner, so any other candidate type throws InvalidCastException.
            /// </summary>
            public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, eKeyUserList users, IComponentCommunicationFacade cfac)
                {
                // Starts empty and is filled only by CompareListsAndUpdateEqualSharedProperties.
                // It is read in the creation loop at the end of Trim.
                List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
                // Takes the channels to remove. CompareListsAndUpdateEqualSharedProperties later
                // appends old channels that have no match in newList, but by then the removal loop
                // below has already run.
                List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

                // Channels gone from the new list lose their points first, before a kept channel can take over their names.
                RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

                //remove old candidates
                foreach (ISharedPropertyCandidate rcand in RemoveCandidates)
                    {
                    // Only the channel Name is used. Every point name below is built from it.
                    eKeyScanner myeKey = (eKeyScanner)rcand;

                    // Reused for each lookup in turn. A lookup that returns null means the point
                    // does not exist, and the point is skipped without any message.
                    SharedProperty sp;
                    // Per-user points exist once for every user. With 3 users whose names parse,
                    // this loop makes 3 × 12 = 36 lookups for one channel.
                    foreach (eKeyUser u in users.Values)
                        {
                        int tmpID = -1;
                        // Users whose Name is not an integer are skipped, because no per-user
                        // points were ever created for them in the creation loop. A name such as
                        // "5" makes tmpID 5, and 5 is passed as the user number into the point
                        // name.
                        if (int.TryParse(u.Name, out tmpID))
                            {
                            // The same lookup-then-delete block repeats for the twelve per-user
                            // suffixes: Finger1 to Finger10, FingerCode and FingerRfid. This list
                            // must match the twelve names added in the creation loop and the
                            // twelve built in the rename code.
                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger1"));
                            if (sp != null)
                                {
                                // The point is deleted on the network while it is still in the
                                // bag, and it is removed from the bag right after that.
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger2"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger3"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger4"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }
                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger5"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger6"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger7"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger8"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger9"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger10"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFingerCode"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }

                            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFingerRfid"));
                            if (sp != null)
                                {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                                }
                            }
                        }

                    // The channel-level points are deleted once per channel, whether or not there
                    // are any users. There are four DigitalInputOrRelais points and four Key
                    // points, the same eight that the creation loop adds.
                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixDigitalInputOrRelais1"));
                    if (sp != null)
                        {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        }

                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixDigitalInputOrRelais2"));
                    if (sp != null)
                        {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        }

                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixDigitalInputOrRelais3"));
                    if (sp != null)
                        {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        }

                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixDigitalInputOrRelais4"));
                    if (sp != null)
                        {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        }

                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixKey1"));
                    if (sp != null)
                        {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        }

                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixKey2"));
                    if (sp != null)
                        {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        }

                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixKey3"));
                    if (sp != null)
                        {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        }

                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixKey4"));
                    if (sp != null)
                        {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        }


                    // Dropping the channel from oldList here means the comparison pass that
                    // follows no longer visits it, so it cannot be matched or renamed.
                    oldList.RemoveCandidate(rcand);
                    }

                // Runs after the removals, so renamed points cannot collide with the points of removed channels.
                CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, users, delcompid);

                //create new candidates
                foreach (ISharedPropertyCandidate rcand in NewCandidates)
                    {
                    // These are channels that are in newList but not in oldList, as collected by
                    // the second pass of CompareListsAndUpdateEqualSharedProperties.
                    eKeyScanner myeKey = (eKeyScanner)rcand;

                    foreach (eKeyUser u in users.Values)
                        {
                        int tmpID = -1;
                        // This uses the same integer filter as the removal loop, so removing a
                        // channel later finds exactly the per-user points created here. Users
                        // added after this call have no points on this channel until the channel
                        // is created again.
                        if (int.TryParse(u.Name, out tmpID))
                            {
                            // Each point is a bool registered under delcompid. Twelve are added
                            // for every user that has a numeric name.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger1"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger2"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger3"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger4"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger5"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger6"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger7"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger8"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger9"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFinger10"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFingerCode"), typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUserSpNameFromChannelName(myeKey.Name, "User", tmpID, "SpSuffixFingerRfid"), typeof(bool), null, null, null, false, false);
                            }
                        }

                    // The eight channel-level points are added once for each new channel,
                    // regardless of the user list.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixDigitalInputOrRelais1"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixDigitalInputOrRelais2"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixDigitalInputOrRelais3"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixDigitalInputOrRelais4"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixKey1"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixKey2"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixKey3"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(myeKey.Name, "SpSuffixKey4"), typeof(bool), null, null, null, false, false);

                    // From here on, oldList counts the channel as existing. A later Trim call will
                    // therefore compare against it rather than create its points a second time.
                    oldList.AddCandidate(rcand);
                    }
                }

        /// <summary>
        /// Walks oldList and looks up each channel in newList. A matched channel takes the new
        /// settings and has its points renamed if its name changed. An unmatched channel is
        /// appended to RemoveCandidates. A second pass then adds to NewCandidates every newList
        /// channel that oldList does not contain.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, eKeyUserList users, GetComponentIDDelegate delcompid)
            {
            // Maps the current name of a point to the SwapCandidate that records its pending
            // rename. Renames whose target name is already taken are only collected here during
            // the loop. SwapNames applies them together after the loop.
            Hashtable hashSwap = new Hashtable();


            IEnumerator enu = oldList.GetSharedPropertyCandidateListEnumerator();

            while (enu.MoveNext())
                {
                ISharedPropertyCandidate cand = (ISharedPropertyCandidate)enu.Current;
                // Returns the newList entry that matches this old channel, or null if none
                // matches. The match criterion belongs to the list implementation, not to the
                // name, because a matched channel may carry a different name.
                ISharedPropertyCandidate mycand = newList.GetCandidate(cand);

                if (mycand != null)
                    {
                    // Both names are read before CopyFrom, because the copy can overwrite the old
                    // candidate's name. After it, the change could no longer be detected.
                    string oldSpname = cand.GetName();
                    string newSpname = mycand.GetName();

                    // The kept candidate in oldList is updated in place, so oldList carries the
                    // new settings from this point on.
                    cand.CopyFrom(mycand);

                    // If the name is unchanged, no point needs renaming and only the copied
                    // settings differ.
                    if (oldSpname != newSpname)
                        {
                        
                        // The two lists are built in the same order from the same users and
                        // suffixes, so index i in oldNames and index i in newNames name the same
                        // point before and after the rename. With 2 users whose names parse, each
                        // list holds 2 × 12 + 8 = 32 names.
                        StringList oldNames = new StringList();
                        StringList newNames = new StringList();

                        foreach (eKeyUser u in users.Values)
                            {
                            int tmpID = -1;
                            // Users with non-numeric names are skipped for both lists at once,
                            // which keeps the two lists aligned.
                            if (int.TryParse(u.Name, out tmpID))
                                {
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger1"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger2"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger3"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger4"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger5"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger6"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger7"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger8"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger9"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFinger10"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFingerCode"));
                                oldNames.Add(HelperFunctions.GetUserSpNameFromChannelName(oldSpname, "User", tmpID, "SpSuffixFingerRfid"));

                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger1"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger2"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger3"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger4"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger5"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger6"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger7"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger8"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger9"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFinger10"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFingerCode"));
                                newNames.Add(HelperFunctions.GetUserSpNameFromChannelName(newSpname, "User", tmpID, "SpSuffixFingerRfid"));
                                }
                            }
                        // The eight channel-level names come after all the per-user names in both
                        // lists, which keeps the index pairing intact.
                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldSpname, "SpSuffixDigitalInputOrRelais1"));
                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldSpname, "SpSuffixDigitalInputOrRelais2"));
                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldSpname, "SpSuffixDigitalInputOrRelais3"));
                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldSpname, "SpSuffixDigitalInputOrRelais4"));
                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldSpname, "SpSuffixKey1"));
                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldSpname, "SpSuffixKey2"));
                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldSpname, "SpSuffixKey3"));
                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldSpname, "SpSuffixKey4"));

                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(newSpname, "SpSuffixDigitalInputOrRelais1"));
                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(newSpname, "SpSuffixDigitalInputOrRelais2"));
                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(newSpname, "SpSuffixDigitalInputOrRelais3"));
                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(newSpname, "SpSuffixDigitalInputOrRelais4"));
                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(newSpname, "SpSuffixKey1"));
                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(newSpname, "SpSuffixKey2"));
                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(newSpname, "SpSuffixKey3"));
                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(newSpname, "SpSuffixKey4"));


                        for (int i = 0; i < oldNames.Count; i++)
                            {
                            // A pair whose two built names are equal needs no rename and is left
                            // alone.
                            if (oldNames[i] != newNames[i])
                                {

                                // The point is looked up by its current internal name, which is
                                // built from the channel name as it was before this update.
                                SharedProperty oldSP = spbag.GetSharedPropertyByInternalName(oldNames[i]);

                                if (oldSP != null)
                                    {
                                    // Another point already holds the target name, for example
                                    // when two channels exchange names. Renaming directly would
                                    // create a duplicate, so this rename is deferred to SwapNames.
                                    if (spbag.ExistSharedProperty(newNames[i]))
                                        {
                                        // Alter SharedProperty ist nicht mehr eindeutig
                                        // wir machen jetzt einen Austausch der SpNamen

                                        SwapCandidate sc = SwapCandidate.Create(oldSP.SPID, oldSP.Name, newNames[i]);
                                        // Assigning through the Hashtable indexer replaces an
                                        // existing entry for the same old name instead of
                                        // throwing, so each point keeps at most one pending swap.
                                        hashSwap[oldSP.Name] = sc;
                                        }
                                    else
                                        {
                                        // The target name is free, so the point is renamed
                                        // immediately. This can happen while swaps collected for
                                        // other points are still pending.
                                        spbag.ChangeSharedPropertyName(oldSP.SPID, oldSP.Name, newNames[i]);
                                        }
                                    }
                                else
                                    {
                                    // Neither rename nor swap is possible for a point that is
                                    // missing from the bag. The warning is the only trace, and
                                    // processing continues with the next name.
                                    SimpleTrace.Warning("Shared Property not found: " + oldNames[i] + "");
                                    }
                                }
                            }
                        }
                    }
                else
                    {
                    // An old channel with no match in newList is only appended to the list here.
                    // Its points are neither deleted nor renamed in this method.
                    RemoveCandidates.Add(cand);
                    }
                }

            // hier werden alle Namenswechel durchgeführt
            SharedPropertyCandidateUtils.SwapNames(spbag, hashSwap);

            // This second pass runs after the renames. It adds to NewCandidates each newList
            // channel for which oldList.Contains returns false.
            enu = newList.GetSharedPropertyCandidateListEnumerator();

            while (enu.MoveNext())
                {
                ISharedPropertyCandidate cand = (ISharedPropertyCandidate)enu.Current;

                // Kept channels are already in oldList, and removed ones have already been taken
                // out by Trim. So only channels that were never recorded are collected here.
                if (!oldList.Contains(cand))
                    {
                    NewCandidates.Add(cand);
                    }
                }
            }
        }
    }
