/*
 * Brings a stored list of SMS recipients in line with a new list and keeps each recipient's two
 * shared properties, a message point and a location-URL point, in step with it. Trim first deletes
 * the points of dropped recipients and takes those recipients out of the old list.
 * CompareListsAndUpdateEqualSharedProperties then updates the remaining old entries from their new
 * counterparts and renames their points when a name changed. Last, Trim creates points for
 * recipients that appear only in the new list. The old list is edited in place, and the bag is the
 * shared state both methods change.
 */
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.SMS;

namespace Sydefen.ComponentProvider.Components.SMS
{
    /// <summary>
    /// Holds no state; all three members are static and work only on their arguments.
    /// </summary>
    public class RecipientsSharedPropertyCandidateListTrimmer
    {

        /// <summary>
        /// Cleans up the old list from shared properties and entries, which are not needed anymore.
        /// </summary>
        /// <param name="spbag">the shared property bag</param>
        /// <param name="newList">list with new entries</param>
        /// <param name="oldList">list with old entries</param>
        /// <param name="cfac">the needed communication facade</param>
        /// <param name="delcompid">the delegate to get component id</param>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {

            // Filled by the comparison step with entries of the new list that the old list does
            // not contain once the updates are done.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));


            // second comparison: remove old, and add new candidates 
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // The cast throws InvalidCastException for a candidate that is not a Recipient.
                // Name and ID must produce the same point names as when the points were added,
                // because the lookup is by internal name.
                Recipient remRecipient = (Recipient)candidate;
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromRecipientName(remRecipient.Name, remRecipient.ID, "SpSuffixMessage"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromRecipientName(remRecipient.Name, remRecipient.ID, "LocationUrl"));
                // Taking the entry out of the old list keeps the comparison step, which walks the
                // old list, from visiting it.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);
            // Each added recipient is appended to the old list after its points exist, so the next
            // Trim treats it as an existing entry.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                Recipient newRecipient = (Recipient)candidate;
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromRecipientName(newRecipient.Name, newRecipient.ID, "SpSuffixMessage"),
                                                                 typeof(string), null,
                                                                 null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromRecipientName(newRecipient.Name, newRecipient.ID, "LocationUrl"),
                                                                 typeof(string), null,
                                                                 null, null, false, false);
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Each failure is only logged, so the caller still handles the remaining point and removes
        /// the list entry.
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
                    SimpleTrace.Error("SMS Recipient Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
            catch (System.Exception e)
            {
                SimpleTrace.Error("SMS Recipient - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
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
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    string old_name = oldCandidate.GetName();
                    string new_name = newCandidate.GetName();

                    // Unboxing cast: throws if the identifier is not a boxed int.
                    int old_id = (int)oldCandidate.GetIdentifier();
                    int new_id = (int)newCandidate.GetIdentifier();

                    // first compare the identifers and if it equal the shared property name must changed
                    Recipient oldtmp = (Recipient)oldCandidate;
                    Recipient newtmp = (Recipient)newCandidate;
                    // The names were read before CopyFrom, so old_name keeps the value the
                    // existing points were named from, whatever CopyFrom overwrites.
                    oldCandidate.CopyFrom(newCandidate);
                    if (old_name != new_name)
                    {
                        // the input is an id for an sms shared property,
                        // so change it, but do first a table lookup, because the sp may already exits.
                        StringList old_sp_string_k = new StringList();
                        StringList new_sp_string_k = new StringList();
                        old_sp_string_k.Add(HelperFunctions.GetSpNameFromRecipientName(old_name, old_id, "SpSuffixMessage"));
                        old_sp_string_k.Add(HelperFunctions.GetSpNameFromRecipientName(old_name, old_id, "LocationUrl"));
                        new_sp_string_k.Add(HelperFunctions.GetSpNameFromRecipientName(new_name, new_id, "SpSuffixMessage"));
                        new_sp_string_k.Add(HelperFunctions.GetSpNameFromRecipientName(new_name, new_id, "LocationUrl"));

                        // Index i pairs the same suffix under the old and new names, for example i
                        // = 0 for the message point; a pair that builds identical names is
                        // skipped.
                        for (int i = 0; i < old_sp_string_k.Count; i++)
                            if (old_sp_string_k[i] != new_sp_string_k[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(old_sp_string_k[i]);
                                if (sp != null)
                                {
                                    // If another point already holds the target name, renaming now
                                    // would clash, so the change waits in swaptable; otherwise the
                                    // point is renamed at once under the same SPID.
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
            // Runs only after every old entry has been visited, so all clashing renames are handed
            // over together.
            SharedPropertyCandidateUtils.SwapNames(spbag, swaptable);
            // now find all new candidates
            IEnumerator new_enum = newList.GetSharedPropertyCandidateListEnumerator();
            while (new_enum.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)new_enum.Current;
                // After the removals and updates, any new entry that the old list does not contain
                // counts as added.
                if (!oldList.Contains(newCandidate))
                    NewCandidates.Add(newCandidate);
            }
        }
    }
}
