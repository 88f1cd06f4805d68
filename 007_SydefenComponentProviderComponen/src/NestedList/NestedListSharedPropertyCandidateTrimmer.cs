using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.NestedList;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.NestedList
{
    /// <summary>
    /// Logic needed to delete and generate Shared Properties from Candidate lists
    /// </summary>
    public class NestedListSharedPropertyCandidateTrimmer
    {
        /// <summary>
        /// Checks the Candidate Lists. If Candidates differ between lists, delete or add Shared Properties
        /// </summary>
        /// <param name="delcompid">Delegate returning the component id</param>
        /// <param name="vrec">Handler for values received from the communication framework</param>
        /// <param name="vreq">Handler for value requests from the communication framework</param>
        /// <param name="spbag">Shared property bag of the component</param>
        /// <param name="newList">New candidate list</param>
        /// <param name="oldList">Current candidate list</param>
        /// <param name="cfac">Component communication facade</param>
        public static void Trim(GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Candidates that must become new shared properties; filled by CompareLists before
            // anything in the bag is touched.
            var NewCandidates = new List<ISharedPropertyCandidate>();
            // Candidates present only in the old list; their shared properties are deleted from
            // the network and the bag.
            var RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Comparison runs first so neither list is modified while it is being enumerated.
            CompareLists(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Deleted from the network before removal from the bag, because the lookup by
                // internal name needs the property still in the bag.
                // Without a runtime (cfac null) only the bag changes.
                if (cfac != null)
                {
                    cfac.DeleteSPFromNet(spbag.GetSharedPropertyByInternalName(candidate.GetName()));
                }
                spbag.RemoveSharedProperty(candidate.GetSPID());
                // Keeps the old list the current state, so a later Trim only sees real
                // differences.
                oldList.RemoveCandidate(candidate);
            }

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                SharedProperty sp = null;

                var t1 = candidate.GetTypeSending();
                var t2 = candidate.GetTypeReceiving();
                // Every candidate is cast to NestedListChannel, so any other candidate type throws
                // here. The channels of the control nodes: INOUT and Input receive, INONLY only
                // sends.
                if (((NestedListChannel)candidate).SPType == SharedPropertyBehaviour.Freigabe ||
                    ((NestedListChannel)candidate).SPType == SharedPropertyBehaviour.Wert ||
                    ((NestedListChannel)candidate).SPType == SharedPropertyBehaviour.INOUT ||
                    ((NestedListChannel)candidate).SPType == SharedPropertyBehaviour.Input)
                {
                    sp = spbag.AddSharedProperty(delcompid, candidate.GetName(), t1, t2, vrec, vreq, false);
                }
                else if (((NestedListChannel)candidate).SPType == SharedPropertyBehaviour.Anfrage ||
                         ((NestedListChannel)candidate).SPType == SharedPropertyBehaviour.INONLY)
                {
                    // Request-type properties get no received-value or request handler.
                    sp = spbag.AddSharedProperty(delcompid, candidate.GetName(), candidate.GetTypeSending(), null, false);
                }

                // Any other SPType leaves sp null, and this line throws a NullReferenceException.
                candidate.SetSPID(sp.SPID);
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Fills NewCandidates and RemoveCandidates and updates matching old candidates in place
        /// from the new list, renaming their shared properties when the name changed.
        /// </summary>
        private static void CompareLists(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            {
                var enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
                while (enumerator.MoveNext())
                {
                    var seiteA = (ISharedPropertyCandidate)enumerator.Current;

                    //get coresponding item of new Candidates List
                    var seiteB = newList.GetCandidate(seiteA);
                    if (seiteB != null)
                    {
                        var oldName = seiteA.GetName();
                        var neuerName = (seiteB).GetName();

                        // Copies the new settings into the old candidate, which stays in the old
                        // list and keeps its SPID; oldName is read first because CopyFrom may
                        // overwrite it.
                        seiteA.CopyFrom((seiteB));
                        if (oldName != neuerName)
                        {
                            //candidate exists but name differs -> change name of shared property
                            var sp = spbag.GetSharedProperty(seiteA.GetSPID());
                            if (sp != null)
                            {
                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, seiteA.GetName());
                            }
                            else
                            {
                                // The candidate is still updated; only the shared property rename
                                // is skipped.
                                Sydefen.Definitions.SimpleTrace.Warning($"Shared Property not found.");
                            }
                        }
                    }
                    else
                    {
                        // Collected only here; removing inside this loop would change the list the
                        // enumerator is walking.
                        RemoveCandidates.Add(seiteA);
                    }
                }
            }
            {
                var enumerator = newList.GetSharedPropertyCandidateListEnumerator();
                while (enumerator.MoveNext())
                {
                    var seiteA = (ISharedPropertyCandidate)enumerator.Current;

                    //candidate could not be found in the old candidate list => it has to be added as a new shared property
                    if (!oldList.Contains(seiteA))
                    {
                        NewCandidates.Add(seiteA);
                    }
                }
            }
        }
    }
}
