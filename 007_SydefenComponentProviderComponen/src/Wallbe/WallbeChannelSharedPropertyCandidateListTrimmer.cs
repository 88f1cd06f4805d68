/*
 * Brings the shared properties in a bag into line with an updated channel list, where each channel
 * owns 33 properties whose names come from the channel name plus a fixed suffix. Trim first lets
 * CompareListsAndUpdateEqualSharedProperties walk the old list: matching channels take over the
 * new data and have their properties renamed if their name changed, and channels missing from the
 * new list are collected for removal. The new list is then scanned for channels the old list
 * lacks. Only after that comparison does Trim change anything: it deletes the properties of
 * removed channels through RemoveSp, creates typed properties for new ones, and updates oldList in
 * place.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.Wallbe
{
    /// <summary>
    /// Trimmen der SPs auf die Inhalte der aktualisierten Kanalliste
    /// Entfernen nicht mehr vorhandener Kanäle
    /// Hinzufügen neuer Kanäle
    /// Aktualisieren der Eigenschaften vorhandener Kanäle auf die des aktualisierten
    /// </summary>
    public class WallbeChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Entry point; oldList is changed in place and the bag and network side are changed
        /// through spbag and cfac. Every candidate in either list must be a WallbeChannel, because
        /// both loops cast without a type check, and a failed cast throws InvalidCastException out
        /// of Trim with some channels already processed.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by the comparison with the entries of newList that oldList does not contain;
            // their shared properties are created in the second loop below.
            var newCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            // Filled by the comparison with the entries of oldList that have no counterpart in
            // newList; their shared properties are deleted in the first loop below.
            var removeCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            // The comparison only collects candidates and renames properties, so oldList is not
            // added to or removed from while its enumerator is in use; the structural changes
            // happen in the loops that follow.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac, delcompid);

            // Removals run before additions, so a removed channel's property names are freed
            // before a new channel that derives the same names tries to add them.
            foreach (var removeCandidate in removeCandidates)
            {
                // The cast is needed only to reach channel.Name, from which each property name is
                // derived.
                Sydefen.Definitions.Wallbe.WallbeChannel channel = (Sydefen.Definitions.Wallbe.WallbeChannel)removeCandidate;

                // Each of the 33 calls derives one property name from the channel name and a
                // suffix and removes it. The same suffixes in the same order appear in the add
                // loop and in both rename lists, so a new suffix has to be added in all four
                // places.
                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixName"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixType"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixOperatingStatus"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixOperationalSince"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixEnergyCarrier"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStreet"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStreetNumber"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixZip"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCity"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCountry"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixGpsLon"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixGpsLat"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixGeoHash"));


                // From here the four status suffixes follow, then the serial and station class,
                // then the charging-process suffixes.
                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStatus"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStatusAvailable"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStatusOccupiedOrCharging"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStatusServiceOrError"));


                // The charging-process removals that follow run on even if earlier removals for
                // this channel logged an error, because RemoveSp catches its own failures.
                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixSerial"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingStationClass"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessShortId"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessStarted"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessEnded"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessStatus"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessMeterStart"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessMeterStop"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessTotalEnergy"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessCurrentEnergy"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessCurrentPower"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessCurrentStateOfCharge"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessTotalCost"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessTotalNetCost"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessPrivatecharging"));

                RemoveSp(
                    removeCandidate,
                    spbag, cfac,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessInitFailed"));

                // The candidate is taken out of oldList only after all its removal attempts,
                // whether or not they succeeded.
                oldList.RemoveCandidate(removeCandidate);
            }

            // Each new channel gets 33 freshly created properties, registered under the component
            // ID supplied by delcompid.
            foreach (var newCandidate in newCandidates)
            {
                // As in the removal loop, the cast is needed only to read channel.Name.
                Sydefen.Definitions.Wallbe.WallbeChannel channel = (Sydefen.Definitions.Wallbe.WallbeChannel)newCandidate;

                // Most properties are typed as string; the typed exceptions are marked at their
                // first occurrence below. A type change here has no match in the removal loop or
                // in the rename lists, which work only with names.
                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixName"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixType"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixOperatingStatus"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixOperationalSince"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixEnergyCarrier"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStreet"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStreetNumber"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixZip"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCity"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCountry"),
                    typeof(string), null, null, null, false, false);

                // The longitude and latitude properties are the only ones typed as double.
                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixGpsLon"),
                    typeof(double), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixGpsLat"),
                    typeof(double), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixGeoHash"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStatus"),
                    typeof(string), null, null, null, false, false);

                // The three status flags Available, OccupiedOrCharging and ServiceOrError are
                // bool, while the plain Status property above stays a string.
                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStatusAvailable"),
                    typeof(bool), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStatusOccupiedOrCharging"),
                    typeof(bool), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStatusServiceOrError"),
                    typeof(bool), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixSerial"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingStationClass"),
                    typeof(string), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessShortId"),
                    typeof(string), null, null, null, false, false);

                // The start and end of a charging process are the only DateTime properties.
                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessStarted"),
                    typeof(System.DateTime), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessEnded"),
                    typeof(System.DateTime), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessStatus"),
                    typeof(string), null, null, null, false, false);

                // Five consecutive properties, from MeterStart through CurrentPower, are typed as
                // long.
                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessMeterStart"),
                    typeof(long), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessMeterStop"),
                    typeof(long), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessTotalEnergy"),
                    typeof(long), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessCurrentEnergy"),
                    typeof(long), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessCurrentPower"),
                    typeof(long), null, null, null, false, false);

                // State of charge, total cost and total net cost are float; the two properties
                // after them are bool.
                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessCurrentStateOfCharge"),
                    typeof(float), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessTotalCost"),
                    typeof(float), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessTotalNetCost"),
                    typeof(float), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessPrivatecharging"),
                    typeof(bool), null, null, null, false, false);

                spbag.AddSharedProperty(
                    delcompid,
                    Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargingProcessInitFailed"),
                    typeof(bool), null, null, null, false, false);

                // The new candidate is added to oldList only after all 33 of its properties were
                // requested, so oldList then contains it and the next comparison treats it as an
                // existing channel.
                oldList.AddCandidate(newCandidate);
            }
        }

        /// <summary>
        /// Deletes one named property for the given channel. Failures are logged, never thrown, so
        /// Trim's sequence of 33 calls per channel always runs to the end. candidate is used only
        /// for its name in the log text.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            // The try spans the lookup, the network delete and the bag removal, so an exception
            // from any of them is turned into a log entry.
            try
            {
                // The lookup uses the internal name that GetSpNameFromChannelName produced, the
                // same name the property was added or renamed under.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);

                // A missing property, for example one an earlier rename could not map, is logged
                // and skipped rather than treated as a failure.
                if (sp != null)
                {
                    // The network delete comes first; if it throws, the catch below runs before
                    // RemoveSharedProperty, so the property stays in the bag and only the log
                    // records the problem.
                    cfac.DeleteSPFromNet(sp);
                    // After this the bag no longer holds the name, so a later AddSharedProperty
                    // with the same derived name does not collide with it.
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // Logged as an error even though execution continues; the text names both the
                    // channel and the property that was not found.
                    Sydefen.Definitions.SimpleTrace.Error("Wallbe Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (System.Exception ex)
            {
                // Only ex.Message is logged, not the stack trace, and the method returns normally
                // after logging.
                Sydefen.Definitions.SimpleTrace.Error("Wallbe Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// alte Pakete mit update aktualisieren
        /// alte die nicht mehr drin sind, raus
        /// neue die in alt nicht existieren rein
        /// </summary>
        /// <param name="newList"></param>
        /// <param name="oldList"></param>
        private static void CompareListsAndUpdateEqualSharedProperties(
                            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
                            System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates,
                            System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates,
                            ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Collects renames that cannot be done at once because their target name is still
            // taken. Keys are current property names and values are SwapCandidate entries; all of
            // them are handed to SwapNames after the loop.
            System.Collections.Hashtable swaps = new System.Collections.Hashtable();

            // The enumerator is only read here; oldList itself is not changed until Trim runs its
            // loops after this method returns.
            System.Collections.IEnumerator oldListEnum = oldList.GetSharedPropertyCandidateListEnumerator();

            // Each old candidate ends up in exactly one of two cases: it is updated from its match
            // in newList, or it is queued in RemoveCandidates.
            while (oldListEnum.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListEnum.Current;
                // The match is looked up by passing the old candidate to newList.GetCandidate;
                // null means the channel no longer exists in the new list.
                ISharedPropertyCandidate sameNewCandidate = newList.GetCandidate(oldCandidate);

                // A match keeps its existing properties, which are renamed below when needed
                // instead of being deleted and recreated.
                if (null != sameNewCandidate)
                {
                    string oldName = oldCandidate.GetName();
                    string newName = sameNewCandidate.GetName();

                    // The old name is read before CopyFrom because the copy can overwrite it with
                    // the new name; without the saved oldName the rename check below could not see
                    // the change.
                    oldCandidate.CopyFrom(sameNewCandidate);

                    // Properties only need renaming when the channel name changed. With equal
                    // names every derived name is the same and the whole block is skipped.
                    if (oldName != newName)
                    {
                        // The 33 names the properties carry now, built from oldName in the same
                        // suffix order used for newSpNames.
                        Definitions.Common.StringList oldSpNames = new Definitions.Common.StringList();

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixName"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixType"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixOperatingStatus"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixOperationalSince"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixEnergyCarrier"));

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixStreet"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixStreetNumber"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixZip"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixCity"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixCountry"));

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixGpsLon"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixGpsLat"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixGeoHash"));

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixStatus"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixStatusAvailable"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixStatusOccupiedOrCharging"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixStatusServiceOrError"));

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixSerial"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingStationClass"));

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessShortId"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessStarted"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessEnded"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessStatus"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessMeterStart"));

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessMeterStop"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessTotalEnergy"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessCurrentEnergy"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessCurrentPower"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessCurrentStateOfCharge"));

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessTotalCost"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessTotalNetCost"));

                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessPrivatecharging"));
                        oldSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixChargingProcessInitFailed"));

                        // The 33 target names built from newName. Position i in both lists must
                        // refer to the same suffix, because the loop below pairs them by index.
                        Definitions.Common.StringList newSpNames = new Definitions.Common.StringList();
                       
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixName"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixType"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixOperatingStatus"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixOperationalSince"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixEnergyCarrier"));

                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixStreet"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixStreetNumber"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixZip"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixCity"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixCountry"));

                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixGpsLon"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixGpsLat"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixGeoHash"));

                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixStatus"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixStatusAvailable"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixStatusOccupiedOrCharging"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixStatusServiceOrError"));

                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixSerial"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingStationClass"));

                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessShortId"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessStarted"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessEnded"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessStatus"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessMeterStart"));

                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessMeterStop"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessTotalEnergy"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessCurrentEnergy"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessCurrentPower"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessCurrentStateOfCharge"));

                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessTotalCost"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessTotalNetCost"));

                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessPrivatecharging"));
                        newSpNames.Add(Definitions.Wallbe.HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixChargingProcessInitFailed"));

                        // The loop takes its bound from oldSpNames and indexes newSpNames with it,
                        // which relies on both lists holding 33 entries.
                        for (int i = 0; i < oldSpNames.Count; i++)
                        {
                            // A pair whose derived names are equal is left alone, so only the
                            // properties whose names actually change are touched.
                            if (oldSpNames[i] != newSpNames[i])
                            {
                                // The property is looked up by its old internal name because that
                                // is the name it is still registered under at this point.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);

                                if (null != sp)
                                {
                                    // If a property with the target name already exists, renaming
                                    // at once would give two properties the same name. For
                                    // example, when channel A is renamed to B while channel B is
                                    // renamed to C, B's properties still hold the names A's
                                    // properties need, so this pair is deferred.
                                    if (spbag.ExistSharedProperty(newSpNames[i]))
                                    {
                                        // The SwapCandidate records the property's ID, its current
                                        // name and the target name, so SwapNames can rename it
                                        // once the target is free.
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[i]);
                                        // The indexer assignment overwrites an entry with the same
                                        // key instead of throwing, so only the last deferred
                                        // rename per current property name is kept.
                                        swaps[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // The target name is free, so the rename is done at once,
                                        // keyed by the property's ID and current name.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[i]);
                                    }
                                }
                                else
                                {
                                    // A missing property is only traced as a warning; the other
                                    // suffixes of this channel are still processed and no property
                                    // is created in its place.
                                    Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // old one is no longer in the new list and is removed
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Called once, after every old candidate has been visited, so all deferred renames are
            // applied together rather than one by one against a bag whose names are still
            // changing. It is also called when swaps is empty.
            SharedPropertyCandidateUtils.SwapNames(spbag, swaps);

            // Second pass, over the new list, to find channels that oldList does not contain; it
            // runs after the updates above but before Trim removes anything from oldList.
            System.Collections.IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();

            while (newListEnum.MoveNext())
            {
                ISharedPropertyCandidate newCanditae = (ISharedPropertyCandidate)newListEnum.Current;

                // Matched channels are skipped because they were updated in place in the first
                // pass, so only channels that oldList does not contain become new candidates.
                if (false == oldList.Contains(newCanditae))
                {
                    // Queued for Trim, which creates the new channel's 33 properties and then adds
                    // it to oldList.
                    NewCandidates.Add(newCanditae);
                }
            }

        }
    }
}
