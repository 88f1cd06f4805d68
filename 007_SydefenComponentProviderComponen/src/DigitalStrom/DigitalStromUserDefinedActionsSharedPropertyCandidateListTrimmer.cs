/*
 * Synchronises the shared properties of digitalSTROM user-defined actions with a new candidate
 * list. Each action owns two properties built from UdaName and UdaId: an unsuffixed one that
 * carries callActionHandler and a string-typed one with the "Name" suffix.
 * CompareListsAndUpdateEqualSharedProperties walks oldList and copies matching new data into each
 * old candidate. It renames both properties when UdaName changed, and it queues unmatched old
 * actions for removal and unknown new ones for addition. Trim then removes the queued actions'
 * properties from the network and the bag before adding properties for the new actions, updating
 * oldList as it goes.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.SharedPropertyCandidate;

using System;
using System.Collections;
using System.Collections.Generic;



namespace Sydefen.ComponentProvider.Components.DigitalStrom {
  public class DigitalStromUserDefinedActionsSharedPropertyCandidateListTrimmer {

    /// <summary>
    /// Unlike the state trimmers, spbag comes before the handler in the parameter list; newList is
    /// only read and oldList is updated in place.
    /// </summary>
    public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate callActionHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac) 
    {
      List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
      List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

      DigitalStromUserDefinedActionsSharedPropertyCandidateListTrimmer.CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
      // Removals are applied before additions so names freed by dropped actions are out of the bag
      // before new properties are created.
      foreach (ISharedPropertyCandidate candidate in RemoveCandidates) {
          DigitalStromUserDefinedAction uda = (DigitalStromUserDefinedAction)candidate;
          // The two properties are removed by separate RemoveSp calls, and each call logs its own
          // exceptions, so a failure on the unsuffixed property does not stop removal of the
          // "Name" property or of the list entry.
          RemoveSp(candidate, spbag, cfac, DigitalStromSPNameHelper.GetUserDefinedActionSpName(uda.UdaName, uda.UdaId, null));
          RemoveSp(candidate, spbag, cfac, DigitalStromSPNameHelper.GetUserDefinedActionSpName(uda.UdaName, uda.UdaId, "Name"));
          oldList.RemoveCandidate(candidate);
      }

      foreach(ISharedPropertyCandidate candidate in NewCandidates) {
        DigitalStromUserDefinedAction uda = (DigitalStromUserDefinedAction)candidate;
        try {
          // The action property is registered with callActionHandler and an object type array; the
          // "Name" property below gets typeof(string) and no handler.
          spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetUserDefinedActionSpName(uda.UdaName, uda.UdaId, null), null, new Type[] { typeof(object) }, callActionHandler, null);
          spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetUserDefinedActionSpName(uda.UdaName, uda.UdaId, "Name"), typeof(string), null, null, null);
          // Reached only when both adds returned, so an action whose add threw is not recorded in
          // oldList and a later Trim would queue it again.
          oldList.AddCandidate(candidate);

        }
        catch (Exception ex) {
          SimpleTrace.Error("Digitalstrom Exception adding SPs for channel " + uda.Name + ": " + ex.Message);
        }
      }

    }

    /// <summary>
    /// Deletes the named property from the network, then from the bag, if the bag has it;
    /// exceptions are logged under the candidate name, or "n.a." for null, and never rethrown.
    /// </summary>
    private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
    {
      string candidatename = "n.a.";
      if (candidate != null)
        candidatename = candidate.GetName();
      
      try {      
        SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
        if (sp != null) {
          cfac.DeleteSPFromNet(sp);
          spbag.RemoveSharedProperty(sp);
        }
      } catch (System.Exception ex) { 
        SimpleTrace.Error("Digitalstrom - Remove Exception for channel " + candidatename + ". SP = " + spName + " :" + ex.Message);
      }
    }

    /// <summary>
    /// Produces the add and remove queues for Trim and performs renames on the bag; renames blocked
    /// by an existing target name are collected in swapings and handed to SwapNames after the old
    /// list is walked.
    /// </summary>
    private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
    {
      Hashtable swapings = new Hashtable();

      IEnumerator oldListEnum = oldList.GetSharedPropertyCandidateListEnumerator();

      while (oldListEnum.MoveNext()) {

        ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListEnum.Current;
        ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);

        try {
          if (newCandidate != null) {

            Sydefen.Definitions.Common.StringList oldSpNames = new StringList();
            Sydefen.Definitions.Common.StringList newSpNames = new StringList();

            // Rename checks
            var oldState = (DigitalStromUserDefinedAction)((DigitalStromUserDefinedAction)oldCandidate).Clone();
            // Cloned before CopyFrom, which overwrites oldCandidate's UdaName and UdaId; the old
            // property names must come from the values held before the copy.
            var newState = (DigitalStromUserDefinedAction)((DigitalStromUserDefinedAction)newCandidate).Clone();

            string oldSpName = oldState.UdaName;
            string newSpName = newState.UdaName;

            oldCandidate.CopyFrom(newCandidate);

            // Only a change of UdaName starts a rename. Both sides then build their names from
            // their own UdaName and UdaId, giving index 0 for the unsuffixed property and index 1
            // for the "Name" property.
            if (oldSpName != newSpName)
            {
              oldSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedActionSpName(oldState.UdaName, oldState.UdaId, null));
              oldSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedActionSpName(oldState.UdaName, oldState.UdaId, "Name"));
              
              newSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedActionSpName(newState.UdaName, newState.UdaId, null));
              newSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedActionSpName(newState.UdaName, newState.UdaId, "Name"));
            }

            // Parallel lists: index i of oldSpNames is renamed to index i of newSpNames. For
            // example, UdaName "Open" becoming "Close" with the same UdaId gives two pairs, one
            // unsuffixed and one "Name". An exception on one pair is swallowed and the next pair
            // is tried.
            for (int i = 0; i < oldSpNames.Count; i++) {
              try {
                if (oldSpNames[i] != newSpNames[i]) {
                  SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                  if (sp != null) {
                    // A taken target name would clash, so the rename is stored as a SwapCandidate
                    // keyed by the property's current name and left to SwapNames.
                    if (spbag.ExistSharedProperty(newSpNames[i])) {
                      SwapCandidate scand = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[i]);
                      swapings[sp.Name] = scand;
                    }
                    else {
                      spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[i]);
                    }
                  }
                  else {
                    SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);
                  }
                }
              }
              catch {
              }
            }
          }
          else {
            SimpleTrace.Error("Channel " + oldCandidate.GetName() + " removed.");
            // Only queued; Trim later removes both properties and the oldList entry.
            RemoveCandidates.Add(oldCandidate);
          }
        }
        catch (System.Exception ex) {
          SimpleTrace.Error("DigitalsTrom Trimmer Exception while check for remove/rename of old channel " + oldCandidate.GetName() + ": " + ex.Message);
        }
      }

      // Applied once, after all direct renames, so pending swaps run against the fully renamed
      // bag.
      SharedPropertyCandidateUtils.SwapNames(spbag, swapings);

      IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();

      while (newListEnum.MoveNext()){

        ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListEnum.Current;

        // Evaluated after the rename pass; actions already in oldList are skipped, so only entries
        // oldList lacks are queued as new.
        if (!oldList.Contains(newCandidate)) {
          try {
            NewCandidates.Add(newCandidate);
          }
          catch (Exception) {
            SimpleTrace.Error("DS Trimmer Exception for " + newCandidate.GetName());
            continue;
          }
        }
      }
    }
  }
}
