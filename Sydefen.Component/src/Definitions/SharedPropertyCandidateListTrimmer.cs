using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Brings the shared properties of a component in line with an edited candidate list (one
    /// shared property per candidate, named like the candidate): properties of removed candidates
    /// are taken off their net and out of the bag, renamed candidates rename their property, new
    /// candidates get a new one. oldList is updated in place and ends up matching newList.
    /// </summary>
    public static class SharedPropertyCandidateListTrimmer
    {
        #region Methods
        public static void Trim(GetComponentIDDelegate delcompid,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq,
            ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();

            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag);

            foreach (ISharedPropertyCandidate candidate in removeCandidates)
            {
                RemoveSp(candidate, spbag, cfac);
                oldList.RemoveCandidate(candidate);
            }

            foreach (ISharedPropertyCandidate candidate in newCandidates)
            {
                SharedProperty sp = spbag.AddSharedProperty(delcompid, candidate.GetName(), candidate.GetTypeSending(),
                    candidate.GetTypeReceiving(), vrec, vreq, false, false);
                candidate.SetSPID(sp.SPID);
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// The shared property of a candidate, by its ID, else by its name.
        /// </summary>
        private static SharedProperty FindSp(ISharedPropertyCandidate candidate, string name, ISharedPropertyBag spbag)
        {
            SharedProperty sp = null;
            if (!candidate.GetSPID().IsEmpty())
            {
                sp = spbag.GetSharedProperty(candidate.GetSPID());
            }
            return sp ?? spbag.GetSharedPropertyByInternalName(name);
        }

        /// <summary>
        /// A missing property or a failed delete is traced, so one bad entry does not stop the
        /// other removals.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac)
        {
            try
            {
                SharedProperty sp = FindSp(candidate, candidate.GetName(), spbag);
                if (sp != null)
                {
                    // Off the net first: after RemoveSharedProperty the bag no longer knows it.
                    if (cfac != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                    }
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Warning("Trimmer: shared property not found: " + candidate.GetName());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Trimmer: remove of " + candidate.GetName() + " failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills removeCandidates with old entries missing from newList and newCandidates with new
        /// entries missing from oldList. Old entries still present take over the new entry's
        /// settings; a changed name renames their shared property.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> newCandidates, List<ISharedPropertyCandidate> removeCandidates, ISharedPropertyBag spbag)
        {
            Hashtable swaptable = new Hashtable();

            IEnumerator oldEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldEnum.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldEnum.Current;
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate == null)
                {
                    removeCandidates.Add(oldCandidate);
                    continue;
                }

                string oldName = oldCandidate.GetName();
                string newName = newCandidate.GetName();
                oldCandidate.CopyFrom(newCandidate);
                if (oldName == newName)
                {
                    continue;
                }

                SharedProperty sp = FindSp(oldCandidate, oldName, spbag);
                if (sp == null)
                {
                    SimpleTrace.Warning("Trimmer: shared property not found: " + oldName);
                }
                else if (spbag.ExistSharedProperty(newName))
                {
                    swaptable[sp.Name] = SwapCandidate.Create(sp.SPID, sp.Name, newName);
                }
                else
                {
                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newName);
                }
            }

            SharedPropertyCandidateUtils.SwapNames(spbag, swaptable);

            IEnumerator newEnum = newList.GetSharedPropertyCandidateListEnumerator();
            while (newEnum.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newEnum.Current;
                if (!oldList.Contains(newCandidate))
                {
                    newCandidates.Add(newCandidate);
                }
            }
        }
        #endregion Methods
    }
}
