/*
 * Keeps a bag of shared properties in step with a changing list of candidates, using the old
 * candidate list as the record of what already exists. Trim first lets CompareLists update matched
 * old candidates in place, rename their properties and sort the rest into new and removed sets.
 * RemoveCollectedCandidates then deletes the removed ones from the network and the bag, and Trim
 * finally creates properties for the new ones. Each candidate owns three properties: a main one
 * found by its stored SPID, and two boolean companions found only by the candidate name plus
 * "_EmergencyMode" or "_BlockOutput".
 */
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.MaximumMonitor
{
    public class MaximumMonitorSharedPropertyTrimmer
    {
        /// <summary>
        /// The comparison has to run before removal and creation, because it fills both working
        /// lists and applies renames that the later steps look up by name. oldList is changed in
        /// place: removed candidates leave it and new ones join it.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec,
                                SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate EmergencySpRecievedHandler,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate BlockOutputSpRecievedHandler,
                                ISharedPropertyBag spbag,
                                ISharedPropertyCandidateList newList,
                                ISharedPropertyCandidateList oldList,
                                IComponentCommunicationFacade cfac)
        {

            //store Candiates to be removed added or replaced
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            //comapare the two lists and detect New and Removed
            CompareLists(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            //remove old sps
            RemoveCollectedCandidates(spbag, RemoveCandidates, cfac, oldList);

            //Add new sps
            foreach (ISharedPropertyCandidate NewCandidate in NewCandidates)
            {
                SharedProperty sp = null;

                //Add Current Status Feedback Sp
                System.Type sendTyps = NewCandidate.GetTypeSending();
                System.Type[] reciveTyps = NewCandidate.GetTypeReceiving();
                // Only the main property's result is kept, because later calls reach it through
                // its SPID. The two companions below are found again by name, so their results are
                // dropped. They have no send type and no request handler, and they only take bool
                // values, which go to the given handlers.
                sp = spbag.AddSharedProperty(delcompid, NewCandidate.GetName(), sendTyps, reciveTyps,
                                            vrec, vreq, false, false);

                //Add EmergencySp Sp
                spbag.AddSharedProperty(delcompid, NewCandidate.GetName() + "_EmergencyMode",
                                            null, new System.Type[] { typeof(bool) },
                                            EmergencySpRecievedHandler, null, false, false);

                //Add Block Output Sp
                spbag.AddSharedProperty(delcompid, NewCandidate.GetName() + "_BlockOutput",
                                            null, new System.Type[] { typeof(bool) },
                                            BlockOutputSpRecievedHandler, null, false, false);

                // Storing the SPID on the candidate lets RemoveCollectedCandidates and a later
                // CompareLists reach the main property through GetSharedProperty. Adding the
                // candidate to oldList makes it part of the record that the next call compares
                // against.
                NewCandidate.SetSPID(sp.SPID);
                oldList.AddCandidate(NewCandidate);
            }
        }

        /// <summary>
        /// For each removed candidate, the main property is deleted from the network before it is
        /// dropped from the bag, so the object passed to DeleteSPFromNet is still the bag's entry.
        /// The candidate then leaves oldList.
        /// </summary>
        private static void RemoveCollectedCandidates(ISharedPropertyBag spbag, List<ISharedPropertyCandidate> RemoveCandidates, IComponentCommunicationFacade cfac, ISharedPropertyCandidateList oldList)
        {
            foreach (ISharedPropertyCandidate removecandidate in RemoveCandidates)
            {
                SharedProperty sp = spbag.GetSharedProperty(removecandidate.GetSPID());
                cfac.DeleteSPFromNet(sp);
                spbag.RemoveSharedProperty(removecandidate.GetSPID());
                oldList.RemoveCandidate(removecandidate);

                //Remove EmergencySp
                string removename = removecandidate.GetName() + "_EmergencyMode";
                // Companions are looked up by suffixed internal name and removed only if found, so
                // a candidate without them is passed over without error.
                SharedProperty emerspoldname = spbag.GetSharedPropertyByInternalName(removename);
                if (emerspoldname != null)
                {
                    cfac.DeleteSPFromNet(emerspoldname);
                    spbag.RemoveSharedProperty(emerspoldname);
                }

                //Remove BlockOutput Sp
                removename = removecandidate.GetName() + "_BlockOutput";
                SharedProperty outspoldname = spbag.GetSharedPropertyByInternalName(removename);
                if (outspoldname != null)
                {
                    cfac.DeleteSPFromNet(outspoldname);
                    spbag.RemoveSharedProperty(outspoldname);
                }
            }
        }

        /// <summary>
        /// Walks oldList first to update and rename matched candidates, then walks newList to
        /// collect candidates that oldList does not contain. Old candidates with no match are only
        /// collected here. They are taken out of oldList later, after this enumeration of it has
        /// finished.
        /// </summary>
        private static void CompareLists(ISharedPropertyCandidateList newList, 
                                         ISharedPropertyCandidateList oldList, 
                                         List<ISharedPropertyCandidate> NewCandidates,
                                         List<ISharedPropertyCandidate> RemoveCandidates,
                                         ISharedPropertyBag spbag)
        {
            //Sps to swap
            Hashtable _swaps = new Hashtable();

            //Run through old list and update all because of name an display name changes
            IEnumerator olde = oldList.GetSharedPropertyCandidateListEnumerator();
            while (olde.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)olde.Current;
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    //old and new candidate need update. this includes especially name changes
                    string oldname = oldCandidate.GetName();
                    // The old name is captured before CopyFrom changes the old candidate. The main
                    // property is renamed to whatever oldCandidate.GetName() returns after
                    // copying, while the companions use newname.
                    string newname = newCandidate.GetName();

                    //update candidate in list
                    oldCandidate.CopyFrom(newCandidate);

                    //check for name change and do name change ignoring display names
                    if (oldname != newname)
                    {
                        //Name of the candidate changed, we need to update it in spbag
                        SharedProperty sp = spbag.GetSharedProperty(oldCandidate.GetSPID());

                        // A target name that is already in the bag cannot be given directly, so
                        // the rename is queued in _swaps, keyed by the property's current name.
                        // Otherwise the property is renamed at once. Example: if candidates T1 and
                        // T2 exchange names, each target still exists when it is checked, so both
                        // renames are queued and applied together by SwapNames.
                        if (sp != null)
                        {
                            //get already used SPs
                            if (spbag.ExistSharedProperty(oldCandidate.GetName()))
                            {
                                //SP name already exist, need to swap name
                                SwapCandidate swapCandidate = SwapCandidate.Create(sp.SPID, sp.Name, oldCandidate.GetName());
                                _swaps[sp.Name] = swapCandidate;
                            }
                            else
                            {
                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, oldCandidate.GetName());
                            }
                        }
                        else
                        {
                            Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found.");
                        }

                        // The EmergencyMode and BlockOutput companions are named after the channel too.
                        foreach (string suffix in new string[] { "_EmergencyMode", "_BlockOutput" })
                        {
                            // Companions follow the same queue-or-rename rule as the main
                            // property, with targets built from newname. A companion that is not
                            // found is skipped.
                            SharedProperty companion = spbag.GetSharedPropertyByInternalName(oldname + suffix);
                            if (companion == null)
                            {
                                continue;
                            }
                            if (spbag.ExistSharedProperty(newname + suffix))
                            {
                                _swaps[companion.Name] = SwapCandidate.Create(companion.SPID, companion.Name, newname + suffix);
                            }
                            else
                            {
                                spbag.ChangeSharedPropertyName(companion.SPID, companion.Name, newname + suffix);
                            }
                        }
                    }
                }
                else
                {
                    //old has not a pointer in new list, so it needs to be removed
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Queued renames are applied only after every old candidate has been visited, so all
            // collisions found in the loop are handled in one call.
            SharedPropertyCandidateUtils.SwapNames(spbag, _swaps);

            IEnumerator newe = newList.GetSharedPropertyCandidateListEnumerator();
            while (newe.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)newe.Current;
                // Only candidates that oldList does not already contain become new. Trim gives
                // them their three properties and adds them to oldList.
                if (!oldList.Contains(candidate))
                {
                    //pointer of new list is not present in the old list, so we need to add it
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
