/*
 * Brings an existing list of Fidelio room channels, and the shared properties each room owns in
 * the bag, into line with a newly supplied list. Trim first finds every old channel that newList
 * no longer matches. For each one it deletes the room's guest points and room points from the
 * network and the bag, then removes the channel from oldList.
 * CompareListsAndUpdateEqualSharedProperties then copies the new settings into each matched old
 * channel, adds or deletes guest points when the guest count changes, and renames points when the
 * room name changes; it also collects the new channels that oldList lacks. Trim finally creates
 * every point for those channels and adds them to oldList, so oldList keeps its updated original
 * objects plus the new ones.
 */
namespace Sydefen.ComponentProvider.Components.Fidelio
{
    /// <summary>
    /// Ein Algorithmus zum Trimmen einer FidelioChannelSharedPropertyCandidateList
    /// </summary>
    public class FidelioChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Schneidet eine übergebene alte SharedPropertyCandidateList oldList auf die neue SharedPropertyCandidateList newList entsprechend zu.
        /// Dabei werden
        /// Kandidaten aus der newList zur oldList hinzugefügt, wenn diese noch nicht existieren,
        /// Kandidaten aus der oldList entfernt wenn diese in der newList nicht mehr existieren,
        /// die Shared Properties in der oldList's Kandidaten auf die Werte in der newList's Shared Properties geändert, und
        /// die Shared Properties in der Shared Property Bag angepasst, wenn die Channels andere Namen haben.
        /// </summary>
        public static void Trim(
            Component.Definitions.Communication.GetComponentIDDelegate delcompid,
            Component.Definitions.Communication.ISharedPropertyBag spbag,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerGuestLocatorOff,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerGuestLocatorOnLocation,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerGuestLocatorRetriveRequest,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerMessageConfirm,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerRoomMaidPerson,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerRoomMaidState, 
            Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList, 
            Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
            Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            // Trim runs three stages whose order matters: removal, comparison, addition.
            // NewCandidates starts empty and is filled only by
            // CompareListsAndUpdateEqualSharedProperties; Trim reads it afterwards to learn which
            // channels need fresh points. A room owns MaxGuestsInRoom times 10 guest points plus
            // 13 room points, so a room with 3 guests has 3 * 10 + 13 = 43 shared properties to
            // delete or create.
            System.Collections.Generic.List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates = new System.Collections.Generic.List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate>();
            // RemoveCandidates holds the old channels that have no match in newList. Trim later
            // passes the same list object into the comparison, which can append to it, but Trim
            // does not read it again after that call.
            System.Collections.Generic.List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates = new System.Collections.Generic.List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate>();
            // Rooms that are gone from newList are collected first, and their points are removed
            // before the comparison renames any point, so a room renamed to a removed room's name
            // keeps its points. The comparison then renames and resizes the points of rooms that
            // still exist and fills the list for the add loop. oldList is never changed while its
            // enumerator is in use.
            System.Collections.IEnumerator re = oldList.GetSharedPropertyCandidateListEnumerator();
            while (re.MoveNext())
            {
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate oldisp = (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)re.Current;
                // A null result from GetCandidate is the only test for removal. Matching does not
                // depend on the name alone, because a matched pair may carry different names and
                // is then renamed by the comparison.
                if (newList.GetCandidate(oldisp) == null)
                {
                    RemoveCandidates.Add(oldisp);
                }
            }

            //Entferne Shared Properties
            foreach (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sp in RemoveCandidates)
            {
                // The explicit cast requires every removed candidate to be a FidelioChannel; any
                // other implementation of the interface makes it throw an InvalidCastException
                // here.
                Definitions.Fidelio.FidelioChannel fc = (Definitions.Fidelio.FidelioChannel)sp;
                // Guest indices are 1-based and run up to and including MaxGuestsInRoom, the same
                // range the add loop uses when it creates the points. With a count of 0 or less,
                // no guest point is looked up.
                for (int i = 1; i <= fc.MaxGuestsInRoom; i++)
                {

                    // Each point is looked up by its internal name, which is built from the
                    // channel name, the guest index and a suffix key. A point that is missing is
                    // skipped without error, so a room whose points were only partly created can
                    // still be deleted.
                    Component.Definitions.Communication.SharedProperty rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestFirstName"));
                    if (rsp != null)
                    {
                        // The point is first deleted from the network through the facade and then
                        // removed from the bag, with the same SharedProperty object passed to both
                        // calls.
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }
                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLanguage"));
                    if (rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }

                    // The ten guest suffixes deleted per index are the same set the add loop
                    // creates, listed in a different order; each lookup builds and uses its own
                    // name.
                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLocatorOff"));
                    if (rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }

                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLocatorOnLocation"));
                    if (rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }

                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLocatorRetriveAnswer"));
                    if (rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }

                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLocatorRetriveRequest"));
                    if (rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }

                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestName"));
                    if (rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }

                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestReservationNumber"));
                    if (rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }

                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestArrivalDate"));
                    if (rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }
                    rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestDepartureDate"));
                    if(rsp != null)
                    {
                        cfac.DeleteSPFromNet(rsp);
                        spbag.RemoveSharedProperty(rsp);
                    }
                }

                // The thirteen room-level points carry no guest index and are named by
                // GetSpNameFromChannelName. Each is removed once per room, after all guest indices
                // have been handled.
                Component.Definitions.Communication.SharedProperty rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixAtLeastOneGuestCheckedIn"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixClassOfServiceBarred"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixClassOfServiceLocal"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixClassOfServiceNational"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixClassOfServiceNoRestrictions"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }
                
                // The message points (confirm, text, timestamp date and time, receiver) belong to
                // the room as a whole, so they are deleted once and not per guest.
                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageConfirm"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageText"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageTimestampDate"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageTimestampTime"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageReceiver"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                // The three room-maid points close the set of thirteen room-level points that the
                // add loop creates for every room.
                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixRoomMaidStatusDoNotDisturb"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixRoomMaidStatusPerson"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }

                rspx = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixRoomMaidStatusState"));
                if (rspx != null)
                {
                    cfac.DeleteSPFromNet(rspx);
                    spbag.RemoveSharedProperty(rspx);
                }
                // A channel leaves oldList only after all of its points are gone. This happens
                // before the comparison enumerates oldList, so the comparison sees only channels
                // that newList still matches.
                oldList.RemoveCandidate(sp);
            }

            // The comparison updates matched channels in place and fills NewCandidates. It must
            // run after removal, because its rename step asks ExistSharedProperty whether a target
            // name is taken, and the deleted rooms' names must already be absent for a direct
            // rename to go through.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, delcompid, SPHandlerGuestLocatorOff, SPHandlerGuestLocatorOnLocation, SPHandlerGuestLocatorRetriveRequest, cfac);

            //Füge neue Shared Properties hinzu
            foreach (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sp in NewCandidates)
            {
                // Channels in NewCandidates come from newList, so the name and guest count used
                // here are the new ones.
                Definitions.Fidelio.FidelioChannel fc = (Definitions.Fidelio.FidelioChannel)sp;
                // For a new room with MaxGuestsInRoom 2, this loop creates 20 guest points: the
                // ten suffixes below for index 1 and again for index 2.
                for (int i = 1; i <= fc.MaxGuestsInRoom; i++)
                {
                    // Plain data points pass a single value type as the third argument and null
                    // for the type array and handler. Every point in this method is created with
                    // the final two arguments false.
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestName"), typeof(Definitions.DataPoint.DataPointStringExtendedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestFirstName"), typeof(Definitions.DataPoint.DataPointStringExtendedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLanguage"), typeof(Definitions.DataPoint.DataPointStringExtendedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestReservationNumber"), typeof(Definitions.DataPoint.DataPoint4OctetSignedValue), null, null, null, false, false);
                    // Points that have a handler pass null as the single type, then an array of
                    // two types and one of the handler delegates given to Trim. The locator-off
                    // and retrieve-request points share the bool and DataPointBooleanValue pair.
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLocatorOff"), null, new System.Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandlerGuestLocatorOff, null, false, false);
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLocatorOnLocation"), null, new System.Type[] { typeof(string), typeof(Definitions.DataPoint.DataPointStringExtendedValue) }, SPHandlerGuestLocatorOnLocation, null, false, false);
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLocatorRetriveAnswer"), typeof(Definitions.DataPoint.DataPointStringExtendedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestLocatorRetriveRequest"), null, new System.Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandlerGuestLocatorRetriveRequest, null, false, false);
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestArrivalDate"), typeof(Definitions.DataPoint.DataPointDateValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(fc.Name, i, "SpSuffixGuestDepartureDate"), typeof(Definitions.DataPoint.DataPointDateValue), null, null, null, false, false);
                }
                // Room-level points are created once per room after the guest loop, thirteen in
                // all, matching the set the removal loop deletes.
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixAtLeastOneGuestCheckedIn"), typeof(Definitions.DataPoint.DataPointBooleanValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixClassOfServiceBarred"), typeof(Definitions.DataPoint.DataPointValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixClassOfServiceLocal"), typeof(Definitions.DataPoint.DataPointValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixClassOfServiceNational"), typeof(Definitions.DataPoint.DataPointValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixClassOfServiceNoRestrictions"), typeof(Definitions.DataPoint.DataPointValue), null, null, null, false, false);
                // SPHandlerMessageConfirm, SPHandlerRoomMaidPerson and SPHandlerRoomMaidState are
                // used only in this loop. The comparison receives just the three guest locator
                // handlers, because the only points it creates are guest points.
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageConfirm"), null, new System.Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandlerMessageConfirm, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageText"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageTimestampDate"), typeof(Definitions.DataPoint.DataPointDateValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageTimestampTime"), typeof(Definitions.DataPoint.DataPointTimeValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixMessageReceiver"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixRoomMaidStatusDoNotDisturb"), typeof(Definitions.DataPoint.DataPointBooleanValue), null, null, null, false, false);
                // The person point lists DataPoint2OctetUnsignedValue before ushort in its type
                // array. That is the reverse of the other handler points, which put the plain type
                // first.
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixRoomMaidStatusPerson"), null, new System.Type[] { typeof(Definitions.DataPoint.DataPoint2OctetUnsignedValue), typeof(ushort) }, SPHandlerRoomMaidPerson, null, false, false);
                // The state point is the only one given a single type and a type array together
                // with its handler.
                spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(fc.Name, "SpSuffixRoomMaidStatusState"), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), new System.Type[] { typeof(byte), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue) }, SPHandlerRoomMaidState, null, false, false);
                // The candidate is added to oldList only after its points exist. The next Trim
                // call then treats this room as matched, so its points are not created a second
                // time.
                oldList.AddCandidate(sp);
            }
        }

        /// <summary>
        /// Vergleicht eine neue SharedPropertyCandidateList mit einer alten SharedPropertyCandidateList; aktualisiert Gleiche Shared Properties;
        /// Und gibt im Falle der Namensänderung einer SharedPropertyCandidateList in den Out-Parametern die neue SharedPropertyCandidateList
        /// und die alte SharedPropertyCandidateList mit den Shared Properties der neuen SharedPropertyCandidateList zurück
        /// </summary>
        /// <param name="newList">Die neue SharedPropertyCandidateList</param>
        /// <param name="oldList">Die alte SharedPropertyCandidateList</param>
        /// <param name="NewCandidates">Ein Candidate aus der newList soll hinzugefügt werden, weil er in der alten SharedPropertyCandidateList noch nicht existiert.</param>
        /// <param name="RemoveCandidates">Ein Candidate aus der oldList soll entfernt werden, weil der Candidate in der neuen SharedPropertyCandidateList nicht mehr existiert.</param>
        /// <param name="spbag">Die shared Property Bag mit den dazugehörigen Shared Properties.</param>
        private static void CompareListsAndUpdateEqualSharedProperties(
            Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList, 
            Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList, 
            System.Collections.Generic.List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates, 
            System.Collections.Generic.List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates, 
            Component.Definitions.Communication.ISharedPropertyBag spbag,
            Component.Definitions.Communication.GetComponentIDDelegate delcompid,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerGuestLocatorOff,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerGuestLocatorOnLocation,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandlerGuestLocatorRetriveRequest, 
            Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            // Walks oldList once to update each matched channel and its points, then walks newList
            // once to collect the channels oldList lacks. SwapHashTable maps a point's current
            // internal name to a SwapCandidate when the rename target is already taken. Because
            // entries are keyed by old name, a second entry for the same old name overwrites the
            // first.
            System.Collections.Hashtable SwapHashTable = new System.Collections.Hashtable();
            System.Collections.IEnumerator e = oldList.GetSharedPropertyCandidateListEnumerator();
            while (e.MoveNext())
            {
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate oldisp = (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)e.Current;
                // GetCandidate returns the counterpart of this old channel in newList, or null.
                // When a counterpart is found, the two channels may differ in both name and guest
                // count.
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate newisp = newList.GetCandidate(oldisp);
                if (newisp != null)
                {
                    // Names and guest counts are captured before CopyFrom writes new values into
                    // oldisp. The saved values are what locate the points that still carry the old
                    // name and the old index range.
                    string oldName = oldisp.GetName();
                    string newName = newisp.GetName();

                    Definitions.Fidelio.FidelioChannel oldfc = (Definitions.Fidelio.FidelioChannel)oldisp;
                    Definitions.Fidelio.FidelioChannel newfc = (Definitions.Fidelio.FidelioChannel)newisp;
                    // oldMax and newMax decide which guest indices change. Growing from 2 to 4
                    // adds indices 3 and 4, shrinking from 4 to 2 deletes indices 3 and 4, and
                    // equal counts touch no guest point.
                    int oldMax = oldfc.MaxGuestsInRoom;
                    int newMax = newfc.MaxGuestsInRoom;
                    // The old candidate object is kept and updated from the new one rather than
                    // replaced, so oldList keeps its original entries.
                    oldisp.CopyFrom(newisp);

                    //Max Guests in Room hat sich geändert
                    if (newMax > oldMax)
                    {
                        // New guest points are named with newName, so they need no rename when the
                        // room name changes as well.
                        for (int i = oldMax + 1; i <= newMax; i++)
                        {
                            // Each added index gets the same ten points, with the same types and
                            // handlers, that a guest index of a new room receives in Trim.
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestName"), typeof(Definitions.DataPoint.DataPointStringExtendedValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestFirstName"), typeof(Definitions.DataPoint.DataPointStringExtendedValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLanguage"), typeof(Definitions.DataPoint.DataPointStringExtendedValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestReservationNumber"), typeof(Definitions.DataPoint.DataPoint4OctetSignedValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLocatorOff"), null, new System.Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandlerGuestLocatorOff, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLocatorOnLocation"), null, new System.Type[] { typeof(string), typeof(Definitions.DataPoint.DataPointStringExtendedValue) }, SPHandlerGuestLocatorOnLocation, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLocatorRetriveAnswer"), typeof(Definitions.DataPoint.DataPointStringExtendedValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLocatorRetriveRequest"), null, new System.Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandlerGuestLocatorRetriveRequest, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestArrivalDate"), typeof(Definitions.DataPoint.DataPointDateValue), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestDepartureDate"), typeof(Definitions.DataPoint.DataPointDateValue), null, null, null, false, false);
                        }
                    }
                    //Max Gäste in Room wurde reduziert:
                    else if (newMax < oldMax)
                    {
                        // Surplus guest points are looked up with oldName, because they still
                        // carry the name the room had before this update; the rename step runs
                        // only after these deletions.
                        for (int i = newMax + 1; i <= oldMax ; i++)
                        {
                            // A missing point is skipped, and each point that is found is deleted
                            // from the network before it leaves the bag, as in Trim's removal
                            // loop.
                            Component.Definitions.Communication.SharedProperty rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestFirstName"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLanguage"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLocatorOff"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLocatorOnLocation"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLocatorRetriveAnswer"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLocatorRetriveRequest"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestName"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestReservationNumber"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestArrivalDate"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }

                            rsp = spbag.GetSharedPropertyByInternalName(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestDepartureDate"));
                            if (rsp != null)
                            {
                                cfac.DeleteSPFromNet(rsp);
                                spbag.RemoveSharedProperty(rsp);
                            }
                        }
                    }

                    //Namen haben sich geändert => Die anderen Shared Properties müssen einen anderen Namen bekommen.
                    if (oldName != newName)
                    {
                        // Two lists are built in the same order, one naming each point under
                        // oldName and one under newName, so entry i of both refers to the same
                        // point. With a guest count of 2, each list holds 2 * 10 + 13 = 33 names.
                        Definitions.Common.StringList sponamesListdiff = new Definitions.Common.StringList();
                        Definitions.Common.StringList spnamesListnew = new Definitions.Common.StringList();
                        // The guest count here is read from oldfc, the same object CopyFrom has
                        // just updated, not from the saved oldMax.
                        for (int i = 1; i <= oldfc.MaxGuestsInRoom; i++)
                        {
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestFirstName"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLanguage"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLocatorOff"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLocatorOnLocation"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLocatorRetriveAnswer"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestLocatorRetriveRequest"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestName"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestReservationNumber"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestArrivalDate"));
                            sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(oldName, i, "SpSuffixGuestDepartureDate"));
                        }
                        // In both lists the room-level names follow the guest names, in matching
                        // order.
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixAtLeastOneGuestCheckedIn"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixClassOfServiceBarred"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixClassOfServiceLocal"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixClassOfServiceNational"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixClassOfServiceNoRestrictions"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageConfirm"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageText"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageTimestampDate"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageTimestampTime"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageReceiver"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixRoomMaidStatusDoNotDisturb"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixRoomMaidStatusPerson"));
                        sponamesListdiff.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixRoomMaidStatusState"));


                        // This loop has the same bound as the one above, which keeps both lists
                        // the same length for the pairing by index below.
                        for (int i = 1; i <= oldfc.MaxGuestsInRoom; i++)
                        {
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestFirstName"));
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLanguage"));
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLocatorOff"));
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLocatorOnLocation"));
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLocatorRetriveAnswer"));
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestLocatorRetriveRequest"));
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestName"));
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestReservationNumber"));
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestArrivalDate")); 
                            spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetGuestSpecificSpNameFromChannelName(newName, i, "SpSuffixGuestDepartureDate"));
                        }
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixAtLeastOneGuestCheckedIn"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixClassOfServiceBarred"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixClassOfServiceLocal"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixClassOfServiceNational"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixClassOfServiceNoRestrictions"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageConfirm"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageText"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageTimestampDate"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageTimestampTime"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageReceiver"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixRoomMaidStatusDoNotDisturb"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixRoomMaidStatusPerson"));
                        spnamesListnew.Add(Definitions.Fidelio.HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixRoomMaidStatusState"));

                        // Pairs are compared by index. An entry whose old and new names are equal
                        // needs no rename and is skipped.
                        for (int i = 0; i < sponamesListdiff.Count; i++)
                        {
                            if (sponamesListdiff[i] != spnamesListnew[i])
                            {
                                // The old name is resolved to the existing point. Its SPID and
                                // current name are needed both for a direct rename and for a
                                // deferred swap.
                                Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(sponamesListdiff[i]);
                                if (sp != null)
                                {
                                    // If the target name is already in the bag, renaming now would
                                    // collide with it, so the rename is deferred. Otherwise the
                                    // point is renamed at once.
                                    if (spbag.ExistSharedProperty(spnamesListnew[i]))
                                    {
                                        //Die gewünschte SharedProperty existiert bereits (Original soll sich anders heissen) => Erstelle einen Swap Candidate, da Namen bereits vergeben sind
                                        Component.Definitions.SwapCandidate swapCandidate = Component.Definitions.SwapCandidate.Create(sp.SPID, sp.Name, spnamesListnew[i]);
                                        // The entry is keyed by the point's current name, so if
                                        // the same point is handled again, only the latest target
                                        // is kept.
                                        SwapHashTable[sp.Name] = swapCandidate;
                                    }
                                    else
                                    {
                                        //Ändere den Namen der SharedProperty
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, spnamesListnew[i]);
                                    }
                                }
                                else
                                {
                                    // A point expected under the old name that is not found is
                                    // reported as a warning, and processing continues with the
                                    // next name.
                                    Definitions.SimpleTrace.Warning("Shared Property not found: " + sponamesListdiff[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Rooms that no longer appear in newList are only collected here. Trim deletes
                    // the points of such rooms before the comparison runs.
                    RemoveCandidates.Add(oldisp);
                }
            }
            // Deferred renames are handed over together after every matched channel has been
            // processed, so the direct renames made for other rooms in this pass have already
            // taken effect. The table is passed even when it is empty, that is, when no target
            // name was taken.
            Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, SwapHashTable);
            // New rooms are found by asking oldList for each entry of newList. Removed candidates
            // have already left oldList at this point.
            System.Collections.IEnumerator enum2 = newList.GetSharedPropertyCandidateListEnumerator();
            // This second pass runs after all renames and copies, so Contains is checked against
            // the updated old candidates.
            while (enum2.MoveNext())
            {
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sp = (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)enum2.Current;
                // Contains decides whether a channel is new. Each channel missing from oldList is
                // appended to NewCandidates in the order newList enumerates them, and Trim then
                // creates its points and adds it to oldList.
                if (!oldList.Contains(sp))
                {
                    // NewCandidates is the list object Trim passed in, so the additions reach Trim
                    // without a return value.
                    NewCandidates.Add(sp);
                }
            }
        }
    }
}
