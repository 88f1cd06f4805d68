/*
 * Brings a stored list of SMS channels in line with a new list and keeps each channel's six shared
 * properties in step with it: message, trigger, value, debug, error and location URL. Trim first
 * deletes every point of the channels that were dropped and takes those channels out of the old
 * list. CompareListsAndUpdateEqualSharedProperties then updates the channels that are still
 * present and moves their points to names built from a changed channel name. Trim ends by creating
 * the six points for channels that appear only in the new list and appending those channels to the
 * old list. The old list and the shared property bag are both changed in place.
 */
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.SMS;

namespace Sydefen.ComponentProvider.Components.SMS
{
    /// <summary>
    /// Holds no state; all three members are static and work only on their arguments.
    /// </summary>
    public class SMSChannelSharedPropertyCandidateListTrimmer
    {

        /// <summary>
        /// Cleans up the old list from shared properties and entries, which are not needed anymore.
        /// </summary>
        /// <param name="spbag">the shared property bag</param>
        /// <param name="SendMessageReceiveHandler">receive handler to get the values over the communication framework</param>
        /// <param name="SendMessageTriggerReceiveHandler">receive handler to get the values over the communication framework</param>
        /// <param name="newList">list with new entries</param>
        /// <param name="oldList">list with old entries</param>
        /// <param name="cfac">the needed communication facade</param>
        /// <param name="delcompid">the delegate to get component id</param>
        public static void Trim(
                  GetComponentIDDelegate delcompid,
                  ISharedPropertyBag spbag,
                  SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SendMessageReceiveHandler,
                  SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SendMessageTriggerReceiveHandler,
                  SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ValueReceivedHandler,
                  ISharedPropertyCandidateList newList,
                  ISharedPropertyCandidateList oldList,
                  IComponentCommunicationFacade cfac)
        {

            // Filled by the comparison step with channels of the new list that the old list does
            // not contain once the updates are done.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Seeded here and also passed to the comparison step, which appends old entries that
            // have no match in the new list.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));


            // second comparison: remove old, and add new candidates 
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // The cast throws InvalidCastException for a candidate that is not an SMSChannel.
                // Point names come from the channel name and a suffix, so the same six suffixes
                // used when the points were created must be listed here, or a point is left
                // behind.
                SMSChannel remChannel = (SMSChannel)candidate;
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(remChannel.Name, "SpSuffixMessage"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(remChannel.Name, "SpSuffixMessageTrigger"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(remChannel.Name, "SpSuffixValue"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(remChannel.Name, "SpSuffixMessageDebug"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(remChannel.Name, "SpSuffixMessageError"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(remChannel.Name, "SpSuffixMessageLocationUrl"));
                // Taking the channel out of the old list keeps the comparison step, which walks
                // the old list, from visiting it.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);
            // Each added channel gets its six points and is then appended to the old list, so the
            // next Trim treats it as an existing entry.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                SMSChannel newChannel = (SMSChannel)candidate;
                // The message point takes its sending and receiving types from the candidate and
                // delivers incoming values to SendMessageReceiveHandler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newChannel.Name, "SpSuffixMessage"),
                                                                 candidate.GetTypeSending(), candidate.GetTypeReceiving(),
                                                                 SendMessageReceiveHandler, null, false, false);
                // The trigger and value points send nothing and accept any object. Each routes
                // what it receives to its own handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newChannel.Name, "SpSuffixMessageTrigger"),
                                                                 null, new System.Type[] { typeof(object) },
                                                                 SendMessageTriggerReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newChannel.Name, "SpSuffixValue"),
                                                                null, new System.Type[] { typeof(object) },
                                                                ValueReceivedHandler, null, false, false);
                // The debug, error and location-URL points only send, as a string, a
                // DataPointBooleanValue and a string, and have no receive handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newChannel.Name, "SpSuffixMessageDebug"),
                                                                typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newChannel.Name, "SpSuffixMessageError"),
                                                                typeof(DataPointBooleanValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newChannel.Name, "SpSuffixMessageLocationUrl"),
                                                                typeof(string), null, null, null, false, false);
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Each failure is only logged, so the caller still tries the remaining suffixes and
        /// removes the channel from the list.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The network deletion runs first; if it throws, the catch skips the bag
                    // removal and the point stays in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                    SimpleTrace.Error("PushNotification Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
            catch (System.Exception e)
            {
                SimpleTrace.Error("PushNotification - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        static void CompareListsAndUpdateEqualSharedProperties(
                    ISharedPropertyCandidateList newList,
                    ISharedPropertyCandidateList oldList,
                    List<ISharedPropertyCandidate> NewCandidates,
                    List<ISharedPropertyCandidate> RemoveCandidates,
                    ISharedPropertyBag spbag,
                    IComponentCommunicationFacade cfac,
                    GetComponentIDDelegate delcompid)
        {
            // Maps a point's current name to its pending SwapCandidate; a second entry under the
            // same key overwrites the first.
            Hashtable swaptable = new Hashtable();

            IEnumerator old_enum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (old_enum.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)old_enum.Current;
                // A null result means the old channel has no counterpart in the new list, and it
                // is added to RemoveCandidates.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    string old_name = oldCandidate.GetName();
                    string new_name = newCandidate.GetName();

                    // first compare the identifers and if it equal the shared property name must changed
                    SMSChannel oldtmp = (SMSChannel)oldCandidate;
                    SMSChannel newtmp = (SMSChannel)newCandidate;
                    // The names were read before CopyFrom, so old_name keeps the value the
                    // existing points were named from, whatever CopyFrom overwrites.
                    oldCandidate.CopyFrom(newCandidate);
                    if (old_name != new_name)
                    {
                        // the input is an id for an sms shared property,
                        // so change it, but do first a table lookup, because the sp may already exits.
                        StringList old_sp_string_k = new StringList();
                        StringList new_sp_string_k = new StringList();
                        // The six suffixes are added in the same order for the old and the new
                        // name, so index i refers to the same point in both lists.
                        old_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(old_name, "SpSuffixMessage"));
                        old_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(old_name, "SpSuffixMessageTrigger"));
                        old_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(old_name, "SpSuffixValue"));
                        old_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(old_name, "SpSuffixMessageDebug"));
                        old_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(old_name, "SpSuffixMessageError"));
                        old_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(old_name, "SpSuffixMessageLocationUrl"));

                        new_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(new_name, "SpSuffixMessage"));
                        new_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(new_name, "SpSuffixMessageTrigger"));
                        new_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(new_name, "SpSuffixValue"));
                        new_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(new_name, "SpSuffixMessageDebug"));
                        new_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(new_name, "SpSuffixMessageError"));
                        new_sp_string_k.Add(HelperFunctions.GetSpNameFromChannelName(new_name, "SpSuffixMessageLocationUrl"));

                        // For example, i = 1 pairs the old and new trigger-point names; a pair
                        // that builds identical names is skipped.
                        for (int i = 0; i < old_sp_string_k.Count; i++)
                            if (old_sp_string_k[i] != new_sp_string_k[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(old_sp_string_k[i]);
                                if (sp != null)
                                {
                                    // If another point already holds the target name, renaming now
                                    // would clash, so the change waits in swaptable keyed by the
                                    // current name; otherwise the point is renamed at once under
                                    // the same SPID.
                                    if (spbag.ExistSharedProperty(new_sp_string_k[i]))
                                    {
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, new_sp_string_k[i]);
                                        swaptable[sp.Name] = sc;
                                    }
                                    else
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, new_sp_string_k[i]);
                                }
                                else
                                    SimpleTrace.Warning("Shared Property not found: " + old_sp_string_k[i]);
                            }
                    }
                }
                else
                    RemoveCandidates.Add(oldCandidate);
            }
            // Runs only after every old channel has been visited, so all clashing renames are
            // handed over together.
            SharedPropertyCandidateUtils.SwapNames(spbag, swaptable);
            // now find all new candidates
            IEnumerator new_enum = newList.GetSharedPropertyCandidateListEnumerator();
            while (new_enum.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)new_enum.Current;
                // After the removals and updates, any new channel that the old list does not
                // contain counts as added and gets its points in Trim.
                if (!oldList.Contains(newCandidate))
                    NewCandidates.Add(newCandidate);
            }
        }
    }
}
