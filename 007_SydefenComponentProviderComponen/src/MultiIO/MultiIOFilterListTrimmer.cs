using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MultiIO;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    /// <summary>
    /// Brings the old candidate list in line with a new one. Candidates gone from the new list are
    /// deleted from the net before being removed from the old list.
    /// </summary>
    public class MultiIOFilterListTrimmer
    {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
            foreach (ISharedPropertyCandidate spcx in RemoveCandidates)
            {
                cfac.DeleteSPFromNet(spbag.GetSharedPropertyByInternalName(spcx.GetName()));
                oldList.RemoveCandidate(spcx);
            }
            foreach (ISharedPropertyCandidate spcx in NewCandidates)
            {
                oldList.AddCandidate(spcx);
            }
        }

        /// <summary>
        /// Compares the new candidate list with the old one: candidates found in both
        /// are updated from the new list, candidates missing in the new list are collected
        /// for removal and candidates missing in the old list are collected as new ones.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag)
        {
            //1. Search for the old ID in the new list and give the candidate the same ID
            Hashtable NameMapping = new Hashtable();
            //on the fly iteration
            IEnumerator olde = oldList.GetSharedPropertyCandidateListEnumerator();
            while (olde.MoveNext())
            {
                ISharedPropertyCandidate old = (ISharedPropertyCandidate)olde.Current;
                //if SPC not existant in the new list then it is removed
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(old);
                if (newcandidate != null)
                {
                    string OldName = old.GetName();
                    string NewName = newcandidate.GetName();

                    StringList remlist = new StringList();
                    StringList newlist = new StringList();
                    
                    MultiIOFilterEntry candold = (MultiIOFilterEntry)old;
                    MultiIOFilterEntry newold = (MultiIOFilterEntry)newcandidate;

                    // Matching candidates take the new settings but stay the same object in the
                    // old list.
                    old.CopyFrom(newcandidate);

                    if (OldName != NewName)
                    {
                        remlist.Add(OldName);///react on the candidate, not on the shared property
                        newlist.Add(NewName);///react on the candidate, not on the shared property
                        SharedProperty sp = spbag.GetSharedPropertyByInternalName(OldName);
                        if (sp != null)
                        {
                            NameMapping[OldName] = SwapCandidate.Create(sp.SPID, sp.Name, NewName);
                        }
                    }
                    
                }
                else
                {
                    RemoveCandidates.Add(old);
                }
            }

            // NameMapping holds the old name to new name entries of the renamed candidates.
            SharedPropertyCandidateUtils.SwapNames(spbag, NameMapping);

            //2. Find candidates which are not inside the old list, update or add them
            IEnumerator newe = newList.GetSharedPropertyCandidateListEnumerator();
            while (newe.MoveNext())
            {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)newe.Current;
                // Runs after the removal pass, so only candidates the old list does not contain at
                // all become new.
                if (oldList.Contains(newcandidate) == false)
                {
                    NewCandidates.Add(newcandidate);
                }
            }
        }
    }
}
