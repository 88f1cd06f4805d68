/*
 * Keeps a server-checker component's shared properties in step with an edited channel list, where
 * each channel owns eight shared properties named from the channel name plus a fixed suffix. Trim
 * first deletes the properties of channels that are gone.
 * CompareListsAndUpdateEqualSharedProperties then copies edited settings onto kept channels and
 * renames their properties. Finally Trim creates properties for channels that are new. oldList is
 * updated in place, and the two helper lists live only for one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;

using Sydefen.Component.Definitions.Communication;

using static Sydefen.Component.Definitions.Communication.SharedProperty;

using Sydefen.Definitions;

using Sydefen.Definitions.Common;

using Sydefen.Definitions.DataPoint;

using Sydefen.Definitions.ServerChecker;

using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.ServerChecker
{

   public class ServerCheckerChannelSharedPropertyCandidateListTrimmer
   {

/// <summary>
/// The caller passes the current list as oldList and the edited one as newList. delcompid and
/// checkConnectionReceiveHandler are only used when new properties are created, and cfac only when
/// removed ones are deleted from the network.
/// </summary>
public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ReceivedValueFromCommunicationFrameworkDelegate checkConnectionReceiveHandler,
                      ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
      {
         // Filled by the compare step with channels found in newList but not in oldList; each of
         // them gets its eight properties in the last loop.
         List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
         List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
         // Channels gone from the new list lose their points first, before a kept channel can take over their names.
         RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

         foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
         {
            // The cast throws InvalidCastException if a candidate is not a ServerCheckerChannel,
            // so these lists must hold only channels.
            ServerCheckerChannel channel = (ServerCheckerChannel)candidate;
            SharedProperty sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpCheck"));

            // A point that is already absent is skipped without a warning, unlike in the rename
            // step, so a channel whose points were only partly created can still be removed.
            if (sp is not null)
            {
               cfac.DeleteSPFromNet(sp);
               spbag.RemoveSharedProperty(sp);
            }

            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpResult"));

            if (sp is not null)
            {
               cfac.DeleteSPFromNet(sp);
               spbag.RemoveSharedProperty(sp);
            }

            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixResponseTime"));

            if (sp is not null)
            {
               cfac.DeleteSPFromNet(sp);
               spbag.RemoveSharedProperty(sp);
            }

            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeen"));

            if (sp is not null)
            {
               cfac.DeleteSPFromNet(sp);
               spbag.RemoveSharedProperty(sp);
            }

            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeenDate"));

            if (sp is not null)
            {
               cfac.DeleteSPFromNet(sp);
               spbag.RemoveSharedProperty(sp);
            }

            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeenTime"));

            if (sp is not null)
            {
               cfac.DeleteSPFromNet(sp);
               spbag.RemoveSharedProperty(sp);
            }

            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastCheck"));

            if (sp is not null)
            {
               cfac.DeleteSPFromNet(sp);
               spbag.RemoveSharedProperty(sp);
            }
            sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixNextCheck"));

            if (sp is not null)
            {
               cfac.DeleteSPFromNet(sp);
               spbag.RemoveSharedProperty(sp);
            }

            // Dropping the channel here means the compare step no longer walks it.
            oldList.RemoveCandidate(candidate);
         }

         // Runs after the removals, so renamed points cannot collide with the points of removed channels.
         CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

         // Each channel here gets a full set of eight points, one per suffix used in the removal
         // and rename steps.
         foreach (ISharedPropertyCandidate candidate in NewCandidates)
         {
            ServerCheckerChannel channel = (ServerCheckerChannel)candidate;

            // Only the check point is given a receive handler and the types bool and
            // DataPointBooleanValue, so values received for it are passed to
            // checkConnectionReceiveHandler. The other seven each carry a single value type.
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpCheck"), null, new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, checkConnectionReceiveHandler, null, false, false);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpResult"), typeof(DataPointBooleanValue), null, null, null, false, false);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixResponseTime"), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeen"), typeof(DateTime), null, null, null, false, false);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeenDate"), typeof(DataPointDateValue), null, null, null, false, false);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeenTime"), typeof(DataPointTimeValue), null, null, null, false, false);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastCheck"), typeof(DateTime), null, null, null, false, false);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixNextCheck"), typeof(DateTime), null, null, null, false, false);

            // The channel is added only after its points exist, so oldList now also holds the new
            // channels.
            oldList.AddCandidate(candidate);
         }
      }

/// <summary>
/// Walks oldList against newList. Matched channels take the new settings and, when renamed, have
/// their points renamed. Unmatched ones are appended to RemoveCandidates. After that walk, channels
/// in newList that are absent from oldList are appended to NewCandidates.
/// </summary>
private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
                                                               List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
                                                               ISharedPropertyBag spbag)
      {
         // Maps a point's current name to a SwapCandidate for each rename whose target name is
         // still taken. These renames are applied together by SwapNames once the whole list has
         // been walked.
         Hashtable nametranslate = new Hashtable();
         /// Step 1 compare entries in list to check, if something has changed or if are simple identical
         /// For changed entries build a list of old- and new name to  apply the change to shared properties later on
         IEnumerator enumcheck = oldList.GetSharedPropertyCandidateListEnumerator();

         while (enumcheck.MoveNext())
         {
            ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)enumcheck.Current;
            // The match can carry a different name than oldcandidate, which the rename branch
            // below handles.
            ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);

            if (newcandidate != null)
            {
               // Both names are read before CopyFrom, which may overwrite the old channel's name
               // with the new one.
               string oldname = oldcandidate.GetName();
               string newname = newcandidate.GetName();
               ServerCheckerChannel chold = (ServerCheckerChannel)oldcandidate;
               ServerCheckerChannel chnew = (ServerCheckerChannel)newcandidate;

               oldcandidate.CopyFrom(newcandidate);

               if (oldname != newname)
               {
                  /// first create lists of sp names to be changed
                  StringList sps4old = new StringList();
                  // The eight suffixes must stay in the same order in both lists, since index i
                  // pairs an old point name with its new one.
                  sps4old.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpCheck"));
                  sps4old.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpResult"));
                  sps4old.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixResponseTime"));
                  sps4old.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLastSeen"));
                  sps4old.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLastSeenDate"));
                  sps4old.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLastSeenTime"));
                  sps4old.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLastCheck"));
                  sps4old.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixNextCheck"));

                  StringList sps4new = new StringList();
                  sps4new.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpCheck"));
                  sps4new.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpResult"));
                  sps4new.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixResponseTime"));
                  sps4new.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLastSeen"));
                  sps4new.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLastSeenDate"));
                  sps4new.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLastSeenTime"));
                  sps4new.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLastCheck"));
                  sps4new.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixNextCheck"));

                  /// change sp name
                  for (int i = 0; i < sps4old.Count; i++)
                  {
                     // Suffixes whose old and new point names come out equal need no rename.
                     if (sps4old[i] != sps4new[i])
                     {
                        SharedProperty sp4old = spbag.GetSharedPropertyByInternalName(sps4old[i]);

                        if (sp4old is not null)
                        {
                           // Example: channels A and B swap names. Renaming A's check point to B's
                           // name would clash while B's point still holds it, so the rename is
                           // recorded and left to SwapNames. A target name that is free is renamed
                           // at once.
                           if (spbag.ExistSharedProperty(sps4new[i]))
                           {
                              SwapCandidate candidate = SwapCandidate.Create(sp4old.SPID, sp4old.Name, sps4new[i]);
                              nametranslate[sp4old.Name] = candidate;
                           }
                           else
                           {
                              spbag.ChangeSharedPropertyName(sp4old.SPID, sp4old.Name, sps4new[i]);
                           }
                        }
                        else
                        {
                           // A missing old point is logged and skipped, so the channel's remaining
                           // points are still renamed.
                           SimpleTrace.Warning("Shared Property not found: " + sps4old[i]);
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

         // Runs after the loop, so every clashing rename across all channels is known before any
         // of them is applied.
         SharedPropertyCandidateUtils.SwapNames(spbag, nametranslate);

         enumcheck = newList.GetSharedPropertyCandidateListEnumerator();

         while (enumcheck.MoveNext())
         {
            ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)enumcheck.Current;

            // Channels already matched to an entry in oldList are left out by Contains.
            if (!oldList.Contains(newcandidate))
            {
               NewCandidates.Add(newcandidate);
            }
         }
      }

   }

}
