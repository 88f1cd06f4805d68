/*
 * Aligns the shared properties of digitalSTROM user-defined states with a new candidate list. Each
 * state owns four properties built from UdsName and UdsDisplayName: an unsuffixed bool property
 * that carries valueHandler, plus "Text", "Name" and "Value" properties.
 * CompareListsAndUpdateEqualSharedProperties walks oldList and copies new data into each matched
 * candidate. It renames all four properties when either name part changed, queues unmatched old
 * states for removal and queues new-list entries missing from oldList for addition. Trim then
 * deletes the queued removals from the network and the bag before adding properties for the new
 * states, keeping oldList in step.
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
  public class DigitalStromUserDefinedStatesSharedPropertyCandidateListTrimmer {

    /// <summary>
    /// newList is only read; oldList is modified in place and afterwards lists the states whose
    /// properties were handled.
    /// </summary>
    public static void Trim(GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueHandler, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac) 
    {
      List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
      List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

      DigitalStromUserDefinedStatesSharedPropertyCandidateListTrimmer.CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
      // Removal comes before addition so that names freed by dropped states are out of the bag
      // before new properties are created.
      foreach (ISharedPropertyCandidate candidate in RemoveCandidates) {
        DigitalStromUserDefinedState uds = (DigitalStromUserDefinedState)candidate;
        // Each of the four properties is removed by its own RemoveSp call, which catches and logs
        // its own exceptions, so one failure does not stop the other three or the oldList removal.
        RemoveSp(candidate, spbag, cfac, DigitalStromSPNameHelper.GetUserDefinedStateSpName(uds.UdsName, uds.UdsDisplayName, null));
        RemoveSp(candidate, spbag, cfac, DigitalStromSPNameHelper.GetUserDefinedStateSpName(uds.UdsName, uds.UdsDisplayName, "Text"));
        RemoveSp(candidate, spbag, cfac, DigitalStromSPNameHelper.GetUserDefinedStateSpName(uds.UdsName, uds.UdsDisplayName, "Name"));
        RemoveSp(candidate, spbag, cfac, DigitalStromSPNameHelper.GetUserDefinedStateSpName(uds.UdsName, uds.UdsDisplayName, "Value"));
        oldList.RemoveCandidate(candidate);
      }

      foreach (ISharedPropertyCandidate candidate in NewCandidates) {
        DigitalStromUserDefinedState uds = (DigitalStromUserDefinedState)candidate;
        try {
          // Only the unsuffixed property is registered with typeof(bool) and valueHandler; "Text"
          // and "Name" are typed string and "Value" object, and none of those three gets a
          // handler.
          spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetUserDefinedStateSpName(uds.UdsName, uds.UdsDisplayName, null), typeof(bool), new Type[] { typeof(bool) }, valueHandler, null);
          spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetUserDefinedStateSpName(uds.UdsName, uds.UdsDisplayName, "Text"), typeof(string), null, null, null);
          spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetUserDefinedStateSpName(uds.UdsName, uds.UdsDisplayName, "Name"), typeof(string), null, null, null);
          spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetUserDefinedStateSpName(uds.UdsName, uds.UdsDisplayName, "Value"), typeof(object), null, null, null);
          // Reached only when all four adds returned; if any add throws, the state is not recorded
          // in oldList and a later Trim would queue it as new again.
          oldList.AddCandidate(candidate);

        }
        catch (Exception ex) {
          SimpleTrace.Error("Digitalstrom Exception adding SPs for channel " + uds.Name + ": " + ex.Message);
        }
      }
    }

    /// <summary>
    /// Looks the property up by internal name; if present it is deleted from the network first and
    /// then from the bag. Any exception is logged with the candidate name, or "n.a." for a null
    /// candidate, and swallowed.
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
    /// Builds the add and remove queues for Trim and renames properties of matched states in the
    /// bag. A rename whose target already exists is collected in swapings and handed to SwapNames
    /// after the old list has been fully walked.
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
            var oldState = (DigitalStromUserDefinedState)((DigitalStromUserDefinedState)oldCandidate).Clone();
            // Both are cloned before CopyFrom because CopyFrom overwrites oldCandidate's UdsName
            // and UdsDisplayName, and the old property names need the pre-copy values.
            var newState = (DigitalStromUserDefinedState)((DigitalStromUserDefinedState)newCandidate).Clone();

            // Renames are checked when UdsName or UdsDisplayName changes, since the name helper
            // takes both.
            string oldSpName = oldState.UdsName;
            string newSpName = newState.UdsName;

            oldCandidate.CopyFrom(newCandidate);

            if (oldSpName != newSpName || oldState.UdsDisplayName != newState.UdsDisplayName)
            {
              // Four entries per list in a fixed order (unsuffixed, "Text", "Name", "Value"), so
              // index i of oldSpNames pairs with index i of newSpNames.
              oldSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedStateSpName(oldState.UdsName, oldState.UdsDisplayName, null));
              oldSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedStateSpName(oldState.UdsName, oldState.UdsDisplayName, "Text"));
              oldSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedStateSpName(oldState.UdsName, oldState.UdsDisplayName, "Name"));
              oldSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedStateSpName(oldState.UdsName, oldState.UdsDisplayName, "Value"));
              
              newSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedStateSpName(newState.UdsName, newState.UdsDisplayName, null));
              newSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedStateSpName(newState.UdsName, newState.UdsDisplayName, "Text"));
              newSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedStateSpName(newState.UdsName, newState.UdsDisplayName, "Name"));
              newSpNames.Add(DigitalStromSPNameHelper.GetUserDefinedStateSpName(newState.UdsName, newState.UdsDisplayName, "Value"));
            }

            // Pairs whose built names still come out equal are skipped by the check below. For
            // example, a change of UdsDisplayName alone gives four pairs, and only those whose
            // helper output differs are renamed. An exception on one pair is swallowed and the
            // loop continues.
            for (int i = 0; i < oldSpNames.Count; i++) {
              try {
                if (oldSpNames[i] != newSpNames[i]) {
                  SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                  if (sp != null) {
                    // A target name already in the bag would clash with a direct rename, so a
                    // SwapCandidate keyed by the current name is stored for SwapNames; a later
                    // entry for the same key replaces the earlier one.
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
            // Only queued; Trim later removes all four properties and the oldList entry.
            RemoveCandidates.Add(oldCandidate);
          }
        }
        catch (System.Exception ex) {
          SimpleTrace.Error("DigitalsTrom Trimmer Exception while check for remove/rename of old channel " + oldCandidate.GetName() + ": " + ex.Message);
        }


      }

      // Runs once after every direct rename, so swaps operate on a bag where those renames are
      // already in place.
      SharedPropertyCandidateUtils.SwapNames(spbag, swapings);

      IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();

      while (newListEnum.MoveNext()){

        ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListEnum.Current;

        // Checked after the rename pass, so states already in oldList are not queued twice; only
        // entries oldList does not contain become additions.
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
