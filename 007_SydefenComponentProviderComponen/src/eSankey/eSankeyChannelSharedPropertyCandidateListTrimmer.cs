/*
 * Reconciles a stored list of eSankey channel candidates with a freshly built one and keeps the
 * shared property bag in step. Trim first has CompareListsAndUpdateEqualSharedProperties walk the
 * old list, copy data from matching new candidates, rename their shared properties when a channel
 * name changed, and collect unmatched old and new candidates. Trim then deletes the shared
 * properties of the unmatched old candidates and creates shared properties for the unmatched new
 * ones. It edits oldList along the way, so that afterwards oldList holds the surviving and added
 * candidates.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.eSankey;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.eSankey
{
  public class eSankeyChannelSharedPropertyCandidateListTrimmer
  {
    public static void Trim(
      GetComponentIDDelegate delcompid,
      ISharedPropertyBag spbag,
      Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
      ISharedPropertyCandidateList newList,
      ISharedPropertyCandidateList oldList,
      IComponentCommunicationFacade cfac)
    {
      List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
      List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();
      // This call fills both lists before any changes are made, so oldList is never changed while
      // it is being enumerated.
      CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac, delcompid);
      foreach (ISharedPropertyCandidate candidate in removeCandidates)
      {
        // The cast assumes every candidate is an eSankeyChannel; any other type throws
        // InvalidCastException here.
        eSankeyChannel channel = (eSankeyChannel)candidate;
        string spNameFromChannelName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixValue");
        // RemoveSp logs failures instead of throwing, so the candidate leaves oldList even when
        // its property was missing or could not be deleted.
        RemoveSp(candidate, spbag, cfac, spNameFromChannelName);
        oldList.RemoveCandidate(candidate);
      }
      foreach (ISharedPropertyCandidate candidate in newCandidates)
      {
        eSankeyChannel channel = (eSankeyChannel)candidate;
        string spNameFromChannelName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixValue");
        // The new property is named from the channel name and uses the channel's sending and
        // receiving types and the given receive handler; the candidate is then added to oldList.
        spbag.AddSharedProperty(delcompid, spNameFromChannelName, channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null, false, false);
        oldList.AddCandidate(candidate);
      }
    }

    private static void RemoveSp(
      ISharedPropertyCandidate candidate,
      ISharedPropertyBag spbag,
      IComponentCommunicationFacade cfac,
      string spName)
    {
      try
      {
        Component.Definitions.Communication.SharedProperty sharedProperty = spbag.GetSharedPropertyByInternalName(spName);
        if (sharedProperty != null)
        {
          // If DeleteSPFromNet throws, the property stays in the bag and only the error is logged.
          cfac.DeleteSPFromNet(sharedProperty);
          spbag.RemoveSharedProperty(sharedProperty);
        }
        else
          SimpleTrace.Error("eSankey Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("eSankey Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
      }
    }

    private static void CompareListsAndUpdateEqualSharedProperties(
      ISharedPropertyCandidateList newList,
      ISharedPropertyCandidateList oldList,
      List<ISharedPropertyCandidate> NewCandidates,
      List<ISharedPropertyCandidate> RemoveCandidates,
      ISharedPropertyBag spbag,
      IComponentCommunicationFacade cfac,
      GetComponentIDDelegate delcompid)
    {
      Hashtable toSwap = new Hashtable();
      IEnumerator candidateListEnumerator1 = oldList.GetSharedPropertyCandidateListEnumerator();
      while (candidateListEnumerator1.MoveNext())
      {
        ISharedPropertyCandidate oldCand = (ISharedPropertyCandidate)candidateListEnumerator1.Current;
        // A null result means the old candidate has no match in the new list, so it is queued for
        // removal at the end of the loop.
        ISharedPropertyCandidate newCand = newList.GetCandidate(oldCand);
        if (newCand != null)
        {
          // Both names are read before CopyFrom overwrites the old candidate; otherwise a rename
          // could not be detected.
          string name1 = oldCand.GetName();
          string name2 = newCand.GetName();
          oldCand.CopyFrom(newCand);
          if (name1 != name2)
          {
            StringList stringList1 = new StringList();
            StringList stringList2 = new StringList();
            stringList1.Add(HelperFunctions.GetSpNameFromChannelName(name1, "SpNameSuffixValue"));
            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(name2, "SpNameSuffixValue"));
            // Each list holds a single name, so this runs once. Two different channel names can
            // still give the same property name, and in that case nothing is renamed.
            for (int index = 0; index < stringList1.Count; ++index)
            {
              if (stringList1[index] != stringList2[index])
              {
                Component.Definitions.Communication.SharedProperty propertyByInternalName = spbag.GetSharedPropertyByInternalName(stringList1[index]);
                if (propertyByInternalName != null)
                {
                  // If the target name is already in use, a direct rename would collide. The
                  // change is instead stored in toSwap, keyed by the property's current name, so a
                  // later entry with the same key replaces an earlier one.
                  if (spbag.ExistSharedProperty(stringList2[index]))
                  {
                    SwapCandidate swapCandidate = SwapCandidate.Create(propertyByInternalName.SPID, propertyByInternalName.Name, stringList2[index]);
                    toSwap[propertyByInternalName.Name] = swapCandidate;
                  }
                  else
                  {
                    spbag.ChangeSharedPropertyName(propertyByInternalName.SPID, propertyByInternalName.Name, stringList2[index]);
                  }
                }
                else
                  SimpleTrace.Warning("Shared Property not found: " + stringList1[index]);
              }
            }
          }
        }
        else
          RemoveCandidates.Add(oldCand);
      }
      // The stored swaps are applied only after all direct renames have been made.
      Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, toSwap);
      IEnumerator candidateListEnumerator2 = newList.GetSharedPropertyCandidateListEnumerator();
      while (candidateListEnumerator2.MoveNext())
      {
        ISharedPropertyCandidate newCand = (ISharedPropertyCandidate)candidateListEnumerator2.Current;
        // New candidates that oldList does not contain are handed back to Trim, which creates
        // their properties.
        if (!oldList.Contains(newCand))
          NewCandidates.Add(newCand);
      }
    }
  }
}
