using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.GlobalCache;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.GlobalCache
{
    /// <summary>
    /// Keeps the shared properties of Global Cache connectors in step with an edited list. An IR
    /// connector has one shared property for each code in the code list; a serial connector has
    /// two, one plain and one with the "Suffix_WithCrLf" suffix.
    /// </summary>
    public class GlobalCacheConnectorSharedPropertyCandidateListTrimmer
    {
      /// <summary>
      /// Trims a SP List by comparing an old list with a new list and applies all candidates which are new and all candidates which must be removed.
      /// </summary>
      public static void Trim
        (
          GetComponentIDDelegate delcompid,
          ISharedPropertyBag spbag,
          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate irTriggerHandler,
          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate serialTriggerHandler,
          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate serialCrTriggerHandler,
          ISharedPropertyCandidateList newList,
          ISharedPropertyCandidateList oldList,
          GlobalCacheIrCodeList codeList,
          IComponentCommunicationFacade cfac
        )
      {
        // first compare the new list with the old list and get the new and the removed candidates in two lists
        //compare the following : delete the candidate if it is missing in the newlist or if the connector type category has been changed
        System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
        System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();

        // Channels gone from the new list, or whose connector kind changed, lose their points first, before a kept channel can take over their names.
        System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
        while (removedEnumerator.MoveNext())
        {
          ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
          ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
          if (keptCandidate == null || (HelperFunctions.IsSerial(((GlobalCacheConnector)removedCandidate).ConnectorType) != HelperFunctions.IsSerial(((GlobalCacheConnector)keptCandidate).ConnectorType)) || (HelperFunctions.IsIr(((GlobalCacheConnector)removedCandidate).ConnectorType) != HelperFunctions.IsIr(((GlobalCacheConnector)keptCandidate).ConnectorType)))
          {
            RemoveCandidates.Add(removedCandidate);
          }
        }

        //remove all removecandidates from shared property bag
        foreach (ISharedPropertyCandidate cand in RemoveCandidates)
        {
          GlobalCacheConnector channel = (GlobalCacheConnector)cand;
          if (HelperFunctions.IsIr(channel.ConnectorType))
          {
            // Uses the current code list. A name built from a code the connector was never
            // registered with is not found, and RemoveSp only traces that.
            foreach (var code in codeList.Values)
            {
              string spName = HelperFunctions.GetIrCodeSpNameFromChannelName(channel, code);
              RemoveSp(cand, spbag, cfac, spName);
            }
          }
          else if (HelperFunctions.IsSerial(channel.ConnectorType))
          {
            string spName = HelperFunctions.GetSerialSpNameFromChannelName(channel, "");
            RemoveSp(cand, spbag, cfac, spName);
            spName = HelperFunctions.GetSerialSpNameFromChannelName(channel, "Suffix_WithCrLf");
            RemoveSp(cand, spbag, cfac, spName);
          }
          // The candidate leaves the old list even when some of its shared properties could not be
          // removed.
          oldList.RemoveCandidate(cand);
        }

        // Runs after the removals, so renamed points cannot collide with the points of removed channels.
        CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, codeList, spbag);

        //update the sharedpropertyBag with the new candidates
        foreach (ISharedPropertyCandidate cand in NewCandidates)
        {
          GlobalCacheConnector channel = (GlobalCacheConnector)cand;
          if (HelperFunctions.IsIr(channel.ConnectorType))
          {
            foreach (var code in codeList.Values)
            {
              // Trigger-only points: there is no send type, the receive type is object, and no
              // request handler is set.
              spbag.AddSharedProperty(delcompid, HelperFunctions.GetIrCodeSpNameFromChannelName(channel, code), null, new Type[] { typeof(Object) }, irTriggerHandler, null, false, false);
            }
          }
          else if (HelperFunctions.IsSerial(channel.ConnectorType))
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSerialSpNameFromChannelName(channel, ""), null, new Type[] { typeof(Object) }, serialTriggerHandler, null, false, false);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSerialSpNameFromChannelName(channel, "Suffix_WithCrLf"), null, new Type[] { typeof(Object) }, serialCrTriggerHandler, null, false, false);
          }
          oldList.AddCandidate(cand);
        }
      }

      /// <summary>
      /// Errors are traced, never thrown, so one missing or failing shared property does not stop
      /// the rest of the trim.
      /// </summary>
      private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
      {
        try
        {
          SharedProperty spdescription = spbag.GetSharedPropertyByInternalName(spName);
          if (spdescription != null)
          {
            cfac.DeleteSPFromNet(spdescription);
            spbag.RemoveSharedProperty(spdescription);
          }
          else
          {
            SimpleTrace.Error("GlobalCache Endpoint Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
          }
        }
        catch (Exception exc)
        {
          SimpleTrace.Error("GlobalCache Endpoint Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exc.Message);
        }
      }

      private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates, System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates, GlobalCacheIrCodeList codeList, ISharedPropertyBag spbag)
      {
        //Hashtable for Renaming Pairs
        System.Collections.Hashtable Renames = new System.Collections.Hashtable();

        System.Collections.IEnumerator iter = oldList.GetSharedPropertyCandidateListEnumerator();
        while (iter.MoveNext())
        {
          ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)iter.Current;
          ISharedPropertyCandidate NewCandidate = newList.GetCandidate(oldCandidate);

          if (NewCandidate != null)
          {
            // still in list
            string oldname = oldCandidate.GetName();
            string newname = NewCandidate.GetName();
            StringList oldspnames = new StringList();
            StringList newspnames = new StringList();

            GlobalCacheConnector oldChannel = (GlobalCacheConnector)oldCandidate;
            GlobalCacheConnector newChannel = (GlobalCacheConnector)NewCandidate;


            // sp-names of IR-type and serial-type are different -> consider that:
            if ((HelperFunctions.IsSerial(oldChannel.ConnectorType) != HelperFunctions.IsSerial(newChannel.ConnectorType)) ||
              (HelperFunctions.IsIr(oldChannel.ConnectorType) != HelperFunctions.IsIr(newChannel.ConnectorType)))
            {
              // Moving between the IR and serial families changes how many shared properties exist
              // and how they are named, so the connector is removed and added again instead of
              // renamed.
              RemoveCandidates.Add(oldCandidate);
              NewCandidates.Add(NewCandidate);
            }
            else
            {
              if (oldname != newname)
              {
                var channel = (GlobalCacheConnector)oldCandidate;
                if (HelperFunctions.IsIr(channel.ConnectorType))
                {
                  foreach (var code in codeList.Values)
                  {
                    // Old and new names are built from the same code in the same order, so each
                    // index pairs a shared property with its new name; for example, 3 codes give 3
                    // pairs.
                    oldspnames.Add(HelperFunctions.GetIrCodeSpNameFromChannelName(oldChannel, code));
                    newspnames.Add(HelperFunctions.GetIrCodeSpNameFromChannelName(newChannel, code));
                  }
                }
                else if (HelperFunctions.IsSerial(channel.ConnectorType))
                {
                  oldspnames.Add(HelperFunctions.GetSerialSpNameFromChannelName(oldChannel, ""));
                  oldspnames.Add(HelperFunctions.GetSerialSpNameFromChannelName(oldChannel, "Suffix_WithCrLf"));
                  newspnames.Add(HelperFunctions.GetSerialSpNameFromChannelName(newChannel, ""));
                  newspnames.Add(HelperFunctions.GetSerialSpNameFromChannelName(newChannel, "Suffix_WithCrLf"));
                }
                // compare all sp-names:
                for (int i = 0; i < oldspnames.Count; i++)
                {
                  // Pairs whose name did not change are skipped.
                  if (oldspnames[i] != newspnames[i])
                  {
                    // the sp name has be changed
                    SharedProperty spdef = spbag.GetSharedPropertyByInternalName(oldspnames[i]);
                    if (spdef != null)
                    {
                      // there is an sp -> update the name
                      if (spbag.ExistSharedProperty(newspnames[i]))
                      {
                        // Swap because we directly replace a sp
                        SwapCandidate swap = SwapCandidate.Create(spdef.SPID, spdef.Name, newspnames[i]);
                        // The new name is still taken in the bag, so the rename waits for
                        // SwapNames below; it is keyed by the current name, so a later entry for
                        // the same shared property replaces an earlier one.
                        Renames[spdef.Name] = swap;
                      }
                      else
                      {
                        spbag.ChangeSharedPropertyName(spdef.SPID, spdef.Name, newspnames[i]);
                      }
                    }
                    else
                    {
                      SimpleTrace.Warning("Shared Property not found: " + oldspnames[i]);
                    }
                  }
                }
              }

              // Copies the edited settings into the instance the old list holds, so that instance
              // stays in the old list.
              oldCandidate.CopyFrom(NewCandidate);
            }
          }
          else
          {
            // the old candidate could not found -> add candidate to list of removed
            RemoveCandidates.Add(oldCandidate);
          }
        }

        //Rename all Doubles
        SharedPropertyCandidateUtils.SwapNames(spbag, Renames);

        // iterate over the new list. look, if there are new candidates
        iter = newList.GetSharedPropertyCandidateListEnumerator();
        while (iter.MoveNext())
        {
          ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)iter.Current;
          // Unlike the HTTP trimmer, there is no direction check here; a change of type family was
          // already handled in the first pass.
          if (!oldList.Contains(newCandidate))
          {
            // new ones; add to the list
            NewCandidates.Add(newCandidate);
          }
        }
      }
    }
}
