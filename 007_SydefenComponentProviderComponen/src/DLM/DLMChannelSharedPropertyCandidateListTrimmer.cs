/*
 * Brings a DLM component's shared properties in line with a new channel list. Each channel is a
 * DLMStation, and it owns thirteen shared properties whose names are built from the channel name
 * and a suffix key. Trim first deletes the properties of channels that GetRemovedCandidates
 * reports and takes those channels out of oldList. CompareListsAndUpdateEqualSharedProperties then
 * refreshes matched channels in place, renames their properties when the channel name changed, and
 * collects channels that oldList lacks. Trim finally registers the thirteen properties for each
 * collected channel and adds it to oldList.
 */
using System;
using System.Collections;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;

using Sydefen.Definitions.DLM;
using Sydefen.Component.Definitions.Sample;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.DLM
{
  /// <summary>
  /// Holds no state; every call works only on the lists, bag, facade and delegates passed in, and
  /// changes oldList and spbag in place.
  /// </summary>
  public class DLMChannelSharedPropertyCandidateListTrimmer
  {
    /// <summary>
    /// Each handler is wired to one property, except spHandler_combinedCurrent, which serves all
    /// three combined-current properties. The order matters: removal runs before the comparison,
    /// and registration runs after it, once NewCandidates is filled.
    /// </summary>
    public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_StationDataReceived, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_transferedEnergy, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_isCharging, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_chargeCurrentSet, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_chargeCurrentPhase1, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_chargeCurrentPhase2, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_chargeCurrentPhase3, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_lock, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_prio, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_combinedCurrent, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
    {
      List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
      List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

      // Collected before the lists are compared, so these channels are already out of oldList when
      // the comparison walks it.
      RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

      
      foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
      {
        // The cast throws InvalidCastException for a candidate that is not a DLMStation; its Name
        // is the base of every property name below.
        DLMStation channel = (DLMStation)candidate;
        // Each RemoveSp call catches and logs its own failures, so a missing or failing property
        // does not stop the remaining removals or the RemoveCandidate call below.
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_IsCharging"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_Enable"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_Lock"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_ChargeCurrentSet"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_ChargeCurrentPhase1"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_ChargeCurrentPhase2"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_ChargeCurrentPhase3"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_TransferedEnergy"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_Prio"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_Station"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_CombinedMeassuredCurrentPhase1"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_CombinedMeassuredCurrentPhase2"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_CombinedMeassuredCurrentPhase3"));
        // Dropping the channel from oldList keeps the comparison below from matching it against
        // newList.
        oldList.RemoveCandidate(candidate);
      }

      // Updates and renames the matched channels, then fills NewCandidates with the channels of
      // newList that oldList does not contain.
      CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

      foreach (ISharedPropertyCandidate candidate in NewCandidates)
      {
        DLMStation dlmDatapoint = (DLMStation)candidate;

        // All thirteen names must use the same suffix keys as the removal and rename lists,
        // because later calls find these properties only by internal name; every registration ends
        // with null, false, false.
        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
          dlmDatapoint.Name, "SpSuffix_IsCharging"), null,
          new Type[] { typeof(bool) }, spHandler_isCharging, null,false,false);

        // Enable is the only property registered with no accepted types and no handler.
        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
          dlmDatapoint.Name, "SpSuffix_Enable"), typeof(bool),
          null, null, null, false, false);

        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
          dlmDatapoint.Name, "SpSuffix_Lock"), typeof(bool),
          new Type[] { typeof(bool) }, spHandler_lock, null, false, false);

        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
          dlmDatapoint.Name, "SpSuffix_ChargeCurrentSet"), typeof(float),
          new Type[] { typeof(float) }, spHandler_chargeCurrentSet, null,false, false);

        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
          dlmDatapoint.Name, "SpSuffix_ChargeCurrentPhase1"), null,
          new Type[] { typeof(float) }, spHandler_chargeCurrentPhase1, null, false, false);

        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
          dlmDatapoint.Name, "SpSuffix_ChargeCurrentPhase2"), null, 
          new Type[] { typeof(float) }, spHandler_chargeCurrentPhase2, null, false, false);

        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
          dlmDatapoint.Name, "SpSuffix_ChargeCurrentPhase3"), null, 
          new Type[] { typeof(float) }, spHandler_chargeCurrentPhase3, null, false, false);

        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
          dlmDatapoint.Name, "SpSuffix_TransferedEnergy"), null,
          new Type[] { typeof(float) }, spHandler_transferedEnergy, null, false, false);

        // Prio accepts two types, bool and byte, and both go to spHandler_prio.
        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
        dlmDatapoint.Name, "SpSuffix_Prio"), typeof(byte),
          new Type[] { typeof(bool), typeof(byte) }, spHandler_prio, null, false, false);

        // Station is typed as object and accepts object, so any value reaches
        // spHandler_StationDataReceived.
        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
        dlmDatapoint.Name, "SpSuffix_Station"), typeof(object),
          new Type[] { typeof(object) }, spHandler_StationDataReceived, null, false, false);

        // Combined Meassured Current
        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
        dlmDatapoint.Name, "SpSuffix_CombinedMeassuredCurrentPhase1"), null,
        new Type[] { typeof(float) }, spHandler_combinedCurrent, null, false, false);

        // Phase 2 and phase 3 use the same handler as phase 1.
        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
        dlmDatapoint.Name, "SpSuffix_CombinedMeassuredCurrentPhase2"), null,
          new Type[] { typeof(float) }, spHandler_combinedCurrent, null, false, false);

        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(
        dlmDatapoint.Name, "SpSuffix_CombinedMeassuredCurrentPhase3"), null,
          new Type[] { typeof(float) }, spHandler_combinedCurrent, null, false, false);

        // The channel is added only after its properties exist, so the next Trim call treats it as
        // already registered.
        oldList.AddCandidate(candidate);

      }
    }
    /// <summary>
    /// Looks the property up by internal name; when found, it is deleted from the network through
    /// cfac first and then from the bag. A missing property is only logged, and any exception is
    /// caught and logged with the channel and property name, so the caller never sees a failure.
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
          SimpleTrace.Error("DLM Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
        }
      }
      catch (Exception e)
      {
        SimpleTrace.Error("DLM Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
      }

    }
    /// <summary>
    /// Walks oldList once and looks up each old channel in newList with GetCandidate. Matched
    /// channels take the new data and get their properties renamed if the channel name changed;
    /// unmatched ones are appended to RemoveCandidates. Renames that clash with an existing name
    /// are held back and resolved together by SwapNames, and then channels of newList that oldList
    /// lacks go into NewCandidates.
    /// </summary>
    private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
    {
      // Keyed by the property's current name, with a SwapCandidate holding its SPID, current name
      // and target name as the value; assigning through the indexer replaces an earlier entry with
      // the same key instead of throwing.
      Hashtable swapNamesHashTable = new Hashtable();
      IEnumerator oldcandidatesEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();

      while (oldcandidatesEnumerator.MoveNext())
      {
        ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)oldcandidatesEnumerator.Current;
        ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);

        if (newcandidate != null) // update alte shared Property
        {

          // Read before CopyFrom, so the name in use until now is kept even if copying changes the
          // old candidate's name.
          string oldName = oldcandidate.GetName();
          string newName = newcandidate.GetName();

          // The old candidate object stays in oldList and only takes over the new data, so it
          // remains the object whose properties are registered.
          oldcandidate.CopyFrom(newcandidate);


          // Umbenennen der Shared Properties wenn sich in der Kanalkonfiguration der Name geändert hat.
          if (oldName != newName)
          {
            // Both lists are filled in the same suffix order, so index ii pairs the old and new
            // name of one property. Adding a suffix to one list at a different position would
            // rename properties to wrong names.
            StringList oldNames = new StringList();
            StringList newNames = new StringList();

            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_Station"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_ChargeCurrentSet"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_ChargeCurrentPhase1"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_ChargeCurrentPhase2"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_ChargeCurrentPhase3"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_IsCharging"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_Enable"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_Lock"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_TransferedEnergy"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_Prio"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_CombinedMeassuredCurrentPhase1"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_CombinedMeassuredCurrentPhase2"));
            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_CombinedMeassuredCurrentPhase3"));

            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_Station"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_ChargeCurrentSet"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_ChargeCurrentPhase1"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_ChargeCurrentPhase2"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_ChargeCurrentPhase3"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_IsCharging"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_Enable"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_Lock"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_TransferedEnergy"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_Prio"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_CombinedMeassuredCurrentPhase1"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_CombinedMeassuredCurrentPhase2"));
            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_CombinedMeassuredCurrentPhase3"));
            

            // Only pairs whose names differ are touched.
            for (int ii = 0; ii < oldNames.Count; ii++)
            {
              if (oldNames[ii] != newNames[ii])
              {
                SharedProperty sp_equ = spbag.GetSharedPropertyByInternalName(oldNames[ii]);

                if (sp_equ != null)
                {
                      // collision prüfen
                      if (spbag.ExistSharedProperty(newNames[ii]))
                      {
                        // collision -> temporären namen vergeben, für einen späteres "umbenennen" (siehe unten)
                        SwapCandidate swapCnadidate = SwapCandidate.Create(sp_equ.SPID, sp_equ.Name, newNames[ii]);
                        // A clash arises, for example, when channels A and B swap names: while A
                        // is handled, B's properties still carry the names A wants, because B
                        // comes later in the loop. The rename is therefore left to SwapNames after
                        // the loop instead of being done now.
                        swapNamesHashTable[sp_equ.Name] = swapCnadidate;
                      }
                      else
                      {
                        // The target name is free, so the property is renamed at once by SPID and
                        // current name.
                        spbag.ChangeSharedPropertyName(sp_equ.SPID, sp_equ.Name, newNames[ii]); //umbenennen
                      }

                }
                else
                {
                  // A missing property is only warned about; the rest of this channel's renames
                  // still run.
                  SimpleTrace.Warning("Shared Property not found: " + oldNames[ii]);
                }
              }
            }
          }
         
        }
        else
        {
          // The channel has no match in newList.
          RemoveCandidates.Add(oldcandidate);
        }
      }

      //!! Umbenennen
      SharedPropertyCandidateUtils.SwapNames(spbag, swapNamesHashTable);
      
      // Runs after the removal and the renames; matched channels were kept in oldList, so only
      // channels oldList does not contain count as new here.
      IEnumerator newcandidatesEnumerator = newList.GetSharedPropertyCandidateListEnumerator();

      while (newcandidatesEnumerator.MoveNext())
      {
        ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newcandidatesEnumerator.Current;

        if (!oldList.Contains(newCandidate))
        {
          // Trim registers the properties of these channels and then adds each of them to oldList.
          NewCandidates.Add(newCandidate);
        }
      }
    }
  }
}
