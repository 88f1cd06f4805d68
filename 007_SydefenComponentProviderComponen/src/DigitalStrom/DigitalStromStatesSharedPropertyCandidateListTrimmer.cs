/*
 * Keeps the shared properties of digitalSTROM state candidates in step with a freshly read
 * candidate list. Trim first calls CompareListsAndUpdateEqualSharedProperties, which walks the old
 * list. For a matched state it copies in the new data and renames its "Value" property if the Name
 * changed. An old state with no match is queued for removal, and a new-list entry that oldList
 * lacks is queued for addition. Trim then deletes the queued removals from the network and the bag
 * before creating properties for the additions, so oldList ends up mirroring what was applied.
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

  /// <summary>
  /// Holds no state: every member is static and works only on the lists, bag and facade passed in.
  /// </summary>
  public class DigitalStromStatesSharedPropertyCandidateListTrimmer {

    /// <summary>
    /// newList is only read, while oldList is changed in place through CopyFrom, RemoveCandidate
    /// and AddCandidate and afterwards reflects the properties in the bag.
    /// </summary>
    public static void Trim(GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueHandler, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac) 
    {
      List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
      List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

      DigitalStromStatesSharedPropertyCandidateListTrimmer.CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
      // Removals run before additions, so a property name freed by a dropped state is already out
      // of the bag, if removal succeeded, when a new state's property is created.
      foreach (ISharedPropertyCandidate candidate in RemoveCandidates) {
        DigitalStromState state = (DigitalStromState)candidate;
        RemoveSp(candidate, spbag, cfac, DigitalStromSPNameHelper.GetStateSpName(state.Name, "Value"));
        oldList.RemoveCandidate(candidate);
      }

      foreach (ISharedPropertyCandidate candidate in NewCandidates) {
        DigitalStromState state = (DigitalStromState)candidate;
        try {
          spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetStateSpName(state.Name, "Value"), null, new Type[] { typeof(object) }, valueHandler, null);
          // Reached only when AddSharedProperty returned, so a state whose add threw stays out of
          // oldList and would be queued as new again by a later Trim.
          oldList.AddCandidate(candidate);

        }
        catch (Exception ex) {
          SimpleTrace.Error("Digitalstrom Exception adding SPs for channel " + state.Name + ": " + ex.Message);
        }
      }
    }

    /// <summary>
    /// Looks the property up by internal name and, if found, deletes it from the network before
    /// removing it from the bag; a missing property is skipped silently. Exceptions are logged with
    /// the candidate name ("n.a." for a null candidate) rather than thrown, so the remaining
    /// removals still run.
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
    /// Fills NewCandidates and RemoveCandidates for Trim and applies renames to the bag directly; a
    /// rename whose target name is already taken goes into swapings and is applied after the whole
    /// old list has been walked.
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
            var oldState = (DigitalStromState)((DigitalStromState)oldCandidate).Clone();
            // Both states are cloned before CopyFrom because CopyFrom overwrites oldCandidate's
            // Name, and the old property name must be built from the value it had before the copy.
            var newState = (DigitalStromState)((DigitalStromState)newCandidate).Clone();

            string oldSpName = oldState.Name;
            string newSpName = newState.Name;

            oldCandidate.CopyFrom(newCandidate);

            if (oldSpName != newSpName)
            {
              // Only one rename action needed for state object. (The relevant internal name of the state depends on the name of the state object)
              oldSpNames.Add(DigitalStromSPNameHelper.GetStateSpName(oldSpName, "Value"));
              newSpNames.Add(DigitalStromSPNameHelper.GetStateSpName(newSpName, "Value"));
            }

            // oldSpNames and newSpNames are parallel, pairing index i's current name with its
            // target; with no Name change both stay empty and nothing is renamed. Example: a
            // rename from "Kitchen" to "Hall" gives one pair, GetStateSpName("Kitchen","Value") to
            // GetStateSpName("Hall","Value").
            for (int i = 0; i < oldSpNames.Count; i++) {
              // An exception for one pair is swallowed and the loop carries on with the next pair.
              try {
                if (oldSpNames[i] != newSpNames[i]) {
                  SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                  if (sp != null) {
                    // When the target name already exists, a direct rename would clash, so a
                    // SwapCandidate keyed by the property's current name is stored for SwapNames;
                    // a later entry under the same key replaces the earlier one.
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
            // Only queued here; the property and the oldList entry are removed later by Trim.
            RemoveCandidates.Add(oldCandidate);
          }
        }
        catch (System.Exception ex) {
          SimpleTrace.Error("DigitalsTrom Trimmer Exception while check for remove/rename of old channel " + oldCandidate.GetName() + ": " + ex.Message);
        }


      }

      // Runs once after every direct rename, so the swaps see the bag with all of those already
      // applied.
      SharedPropertyCandidateUtils.SwapNames(spbag, swapings);

      IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();

      while (newListEnum.MoveNext()){

        ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListEnum.Current;

        // Checked after the rename pass, so states already present in oldList are not queued
        // again; only entries missing from oldList become additions.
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
