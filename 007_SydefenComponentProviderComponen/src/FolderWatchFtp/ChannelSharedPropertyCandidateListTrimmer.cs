/*
 * Brings a live list of folder-watch channels in line with a newly edited list. Each channel owns
 * two string shared properties, named after the channel plus "ChangedFiles" and "CurrentFile".
 * Trim first deletes, from the network and from the bag, the properties of channels missing from
 * the new list. It then pairs the remaining channels, copies the new settings into the old entries
 * and renames their properties when a name changed. Finally it adds properties for channels found
 * only in the new list, so the old list ends up matching the new one.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EisSave;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.FolderWatchFtp
{
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Removed and new candidates are cast to FolderWatchFtpChannel, so another candidate type
        /// there throws InvalidCastException out of Trim. delcompid supplies the owning component
        /// ID for the properties created at the end.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                FolderWatchFtpChannel channel = (FolderWatchFtpChannel)candidate;

                StringList spList = new StringList();
                spList.Add(channel.Name + "ChangedFiles");
                spList.Add(channel.Name + "CurrentFile");

                foreach (string spName in spList)
                {
                    // A property that is missing or fails to delete is logged and skipped, so one
                    // bad entry does not stop the loop.
                    RemoveSp(candidate, spbag, cfac, spName);
                }

                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                FolderWatchFtpChannel channel = (FolderWatchFtpChannel)candidate;

                spbag.AddSharedProperty(delcompid, channel.Name + "ChangedFiles", typeof(string));
                spbag.AddSharedProperty(delcompid, channel.Name + "CurrentFile" , typeof(string));

                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Deletes the property from the network before removing it from the bag. A name not in the
        /// bag only logs an error.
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
                    SimpleTrace.Error("Gnuplot Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Gnuplot Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Pairs each old candidate with its counterpart from newList through GetCandidate. A pair
        /// whose names differ is a rename, so the pairing does not depend on names.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            System.Collections.Hashtable swaplist = new System.Collections.Hashtable();
            System.Collections.IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)enumerator.Current;
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);

                if (newcandidate != null)
                {
                    // Names are read before CopyFrom, so the comparison uses the old candidate's
                    // name from before the copy.
                    string oldName = oldcandidate.GetName();
                    string newName = newcandidate.GetName();
                    oldcandidate.CopyFrom(newcandidate);

                    if (oldName != newName)
                    {
                        StringList oldspnamelist = new StringList();
                        StringList newspnamelist = new StringList();
                        oldspnamelist.Add(oldName + "ChangedFiles");
                        oldspnamelist.Add(oldName + "CurrentFile");
                        newspnamelist.Add(newName + "ChangedFiles");
                        newspnamelist.Add(newName + "CurrentFile");
                        for (int i = 0; i < oldspnamelist.Count; i++)
                        {
                            if (oldspnamelist[i] != newspnamelist[i])
                            {
                                SharedProperty oldsp = spbag.GetSharedPropertyByInternalName(oldspnamelist[i]);
                                if (oldsp != null)
                                {
                                    // If the target name is already taken, renaming now would
                                    // collide, so the change is queued; otherwise it is applied at
                                    // once. Example: when channels A and B trade names,
                                    // "AChangedFiles" must become "BChangedFiles" while that name
                                    // still exists, so both renames are queued and SwapNames
                                    // applies them together.
                                    if (spbag.ExistSharedProperty(newspnamelist[i]))
                                    {
                                        SwapCandidate swapCandidate = SwapCandidate.Create(oldsp.SPID, oldsp.Name, newspnamelist[i]);
                                        // Keyed by the old property name, so each old property has
                                        // at most one queued rename.
                                        swaplist[oldsp.Name] = swapCandidate;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(oldsp.SPID, oldsp.Name, newspnamelist[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldspnamelist[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldcandidate);
                }
            }

            SharedPropertyCandidateUtils.SwapNames(spbag, swaplist);

            // Candidates that oldList does not contain after the pairing above are new, and Trim
            // creates their properties.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)enumerator.Current;
                if (!oldList.Contains(newcandidate))
                {
                    NewCandidates.Add(newcandidate);
                }
            }
        }
    }
}
