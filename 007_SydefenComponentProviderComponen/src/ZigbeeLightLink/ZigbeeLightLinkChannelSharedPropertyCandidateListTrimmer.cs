/*
 * Brings the shared points of Zigbee Light Link lamps in line with a new candidate list, keeping
 * oldList as the record of what exists. Trim first deletes the points of old lamps that are
 * missing from newList or whose SupportColor changed, and drops them from oldList.
 * CompareListsAndUpdateEqualSharedProperties then copies the new data into each remaining old
 * entry, renames its points when the lamp name changed, and collects the newList entries that
 * oldList lacks. Clashing renames are queued and swapped in one batch. Trim finally creates a full
 * point set for each collected entry and adds it to oldList. The order matters: removals free
 * names before renames run, and renames finish before new points are created.
 */
namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink {
    using System;
    using System.Collections.Generic;
    using Definitions.Common;
    using Definitions.SharedPropertyCandidate;
    using Definitions.ZigbeeLightLink;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.DataPoint;

    /// <summary>
    /// Holds only static methods and no state. Every lamp point name comes from
    /// HelperFunctions.GetLampSpName with a suffix key, so the same key sets appear in the removal,
    /// rename and creation paths. When a point kind is added or dropped, all three sets must be
    /// changed together, or points are created that are never removed or renamed.
    /// </summary>
    public class ZigbeeLightLinkChannelSharedPropertyCandidateListTrimmer {
        /// <summary>
        /// Takes one receive handler for each writable point kind and attaches it only when points
        /// are created. oldList is changed in place: entries are removed, updated by CopyFrom and
        /// added. Every entry of both lists must be a ZigbeeLightLinkChannel, since each is cast
        /// without a check and a wrong type throws InvalidCastException. With an empty oldList
        /// every newList entry is created; with an empty newList every old lamp is removed and
        /// nothing is added.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid, 
            ISharedPropertyBag spbag, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate onOffReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate brightnessReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate hueReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate satturationReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate redReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate greenReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate blueReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertNoneReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertSelectReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertLSelectReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate effectColorloopReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate colortemperatureReceiveHandler,
            ISharedPropertyCandidateList newList, 
            ISharedPropertyCandidateList oldList, 
            IComponentCommunicationFacade cfac) {
            // Filled by CompareListsAndUpdateEqualSharedProperties with the newList entries that
            // oldList lacks; Trim reads it only after that call returns, in the creation loop.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Collected in a first pass and acted on in a second, so that oldList is not changed
            // by RemoveCandidate while its enumerator is still walking it.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Lamps gone from the new list, or whose SupportColor changed, lose their points first, before a kept lamp can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext()) {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // The null test comes first and || short-circuits, so SupportColor is never read
                // from a missing keptCandidate. When SupportColor flips, the lamp needs ten color
                // points more or fewer, so it is rebuilt as a whole rather than renamed.
                if (keptCandidate == null || ((ZigbeeLightLinkChannel)removedCandidate).SupportColor != ((ZigbeeLightLinkChannel)keptCandidate).SupportColor) {
                    RemoveCandidates.Add(removedCandidate);
                }
            }
            // Removal uses the old entry's own LampType and SupportColor, so the names tried match
            // the set built for that kind of lamp: 8 for an On/Off plug-in unit, 19 for a lamp
            // without color and 29 for a color lamp.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates) {
                ZigbeeLightLinkChannel channel = (ZigbeeLightLinkChannel)candidate;
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixOnOff"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixOnOffStatus"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixLampStateReachable"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixLampType"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixManufacturerName"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixModelId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixSwVersion"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixUniqueId"));
                // The string comparison is ordinal and case-sensitive. Any other LampType text,
                // null included, is treated as a dimmable lamp and gets the brightness, color
                // temperature, alert and state points.
                if (channel.LampType != "On/Off plug-in unit") {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixBrightness"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixBrightnessStatus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixColorTemperature"));                  
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixColorTemperatureStatus"));
                    // Only color lamps have hue, saturation and RGB points. The color temperature
                    // points above exist for every lamp that is not a plug-in unit.
                    if (channel.SupportColor) {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixHue"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixSatturation"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixRed"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixGreen"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixBlue"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixHueStatus"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixSatturationStatus"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixRedStatus"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixGreenStatus"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixBlueStatus"));
                    }
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixStateAlert"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixStateLastEffect"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixStateColorMode"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixAlertNone"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixAlertSelect"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixAlertLSelect"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetLampSpName(channel, "SpNameSuffixEffectColorloop"));
                }
                // After this loop, oldList holds only lamps that are still in newList with an
                // unchanged SupportColor, which is exactly the set the compare step renames in
                // place.
                oldList.RemoveCandidate(candidate);
            }
            // Verlgeich old und new list und update die gleichen sp candidates mit dem neuen Device
            // Runs after the removals, so renamed points cannot collide with the points of removed lamps.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
            foreach (ISharedPropertyCandidate candidate in NewCandidates) {
                ZigbeeLightLinkChannel channel = (ZigbeeLightLinkChannel)candidate;
                // Writable points pass null as the value type, an array of accepted input types
                // and the matching receive handler. Status points, as on the next line, pass only
                // their value type and no handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixOnOff"), null, new Type[] { typeof(bool) }, onOffReceiveHandler);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixOnOffStatus"), typeof(bool), null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixLampStateReachable"), typeof(DataPointBooleanValue), null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixLampType"), typeof(string), null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixManufacturerName"), typeof(string), null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixModelId"), typeof(string), null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixSwVersion"), typeof(string), null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixUniqueId"), typeof(string), null, null);
                // This is the same split as in removal. A non-plug lamp adds 4 brightness and
                // color temperature points and 7 alert and state points, and a color lamp adds 10
                // more. For a color lamp that gives 8 + 4 + 7 + 10 = 29 points.
                if (channel.LampType != "On/Off plug-in unit") {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixBrightness"), null, new Type[] { typeof(byte) }, brightnessReceiveHandler);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixBrightnessStatus"), typeof(byte), null, null);
                    // Color temperature is exchanged as a DataPoint2OctetUnsignedValue, both for
                    // the writable point and for its status point.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixColorTemperature"), null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, colortemperatureReceiveHandler);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixColorTemperatureStatus"), typeof(DataPoint2OctetUnsignedValue), null, null);
                    if (channel.SupportColor) {
                        // Hue is carried as ushort, while saturation and the red, green and blue
                        // values are bytes, both as inputs and as status values.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixHue"), null, new Type[] { typeof(ushort) }, hueReceiveHandler);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixSatturation"), null, new Type[] { typeof(byte) }, satturationReceiveHandler);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixRed"), null, new Type[] { typeof(byte) }, redReceiveHandler);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixGreen"), null, new Type[] { typeof(byte) }, greenReceiveHandler);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixBlue"), null, new Type[] { typeof(byte) }, blueReceiveHandler);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixHueStatus"), typeof(ushort), null, null);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixSatturationStatus"), typeof(byte), null, null);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixRedStatus"), typeof(byte), null, null);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixGreenStatus"), typeof(byte), null, null);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixBlueStatus"), typeof(byte), null, null);
                    }
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixStateAlert"), typeof(string), null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixStateLastEffect"), typeof(string), null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixStateColorMode"), typeof(string), null, null);
                    // The alert and effect points accept either a DataPointBooleanValue or a plain
                    // bool as input.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixAlertNone"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, alertNoneReceiveHandler);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixAlertSelect"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, alertSelectReceiveHandler);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixAlertLSelect"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, alertLSelectReceiveHandler);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetLampSpName(channel, "SpNameSuffixEffectColorloop"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, effectColorloopReceiveHandler);
                }
                // The entry joins oldList only after its points exist. Afterwards oldList holds
                // the kept entries, updated by CopyFrom, plus each newly created lamp.
                oldList.AddCandidate(candidate);
            }       
        }

        /// <summary>
        /// Looks up the point by internal name and, if it is found, deletes it from the net through
        /// cfac and then removes it from the bag. A missing point or any exception is traced with
        /// the channel name and swallowed. One failing point therefore does not stop Trim from
        /// removing the rest of the lamp's points or the candidate itself.
        /// </summary>
        static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName) {
            try {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null) {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                } else {
                    SimpleTrace.Error("Zigbee LightLink Lamp Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            } catch (Exception e) {
                SimpleTrace.Error("Zigbee LightLink Lamp Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        // Alle Shared Properties, die in beiden Kandidatenlisten vorhanden sind, werden in Old durch New ersetzt.
        // Fuehrt dazu, dass im neuen Device das Device aus der Config mit der alten ID existiert, in den 
        // SharedProperties aber die neue.
        // Damit diese Sp's kompatibel bleiben, wird die Config mit dem alten Device und ID persistiert und
        // die alten Property-Werte sowie die Funktionsaufrufe von alten ID's auf das Benennungsschema der alten ID geändert,
        // anstatt im Device einen neuen Kanal mit der neuen ID einzutragen und die Properties entsprechend anzulegen.
        static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList, 
            ISharedPropertyCandidateList oldList,
            System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates,
            System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag) {

            // Maps an old point name to a SwapCandidate that holds its SPID, current name and
            // target name. Entries collect across all lamps and are applied together once the
            // whole list has been walked.
            System.Collections.Hashtable renameSPs = new System.Collections.Hashtable();

            // Trim has already cut oldList down to lamps with a newList counterpart of the same
            // SupportColor. Each of them takes over the new data through CopyFrom and, when the
            // lamp name differs, has each point renamed to the name the new data gives.
            System.Collections.IEnumerator oldListEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldListEnumerator.MoveNext()) {
                ISharedPropertyCandidate candOld = (ISharedPropertyCandidate)oldListEnumerator.Current;
                ISharedPropertyCandidate candNew = newList.GetCandidate(candOld);      // candidat bestimmt nur die id => nachdem die verglichen wurden (und gleich sind), können diese getauscht werden
                if (candNew != null) {
                    ZigbeeLightLinkChannel oldChannel = (ZigbeeLightLinkChannel)candOld;
                    ZigbeeLightLinkChannel newChannel = (ZigbeeLightLinkChannel)candNew;
                    // Nur Kanäle mit gleichem SupportColor Setting vergleichen, so bleiben VDC's valide
                    if(oldChannel.SupportColor == newChannel.SupportColor) {
                        // neuer Name = alter ID, neue ID, alter Name => gleich der alten ChannelId vom Device
                        string oldName = oldChannel.LampName;
                        string newName = newChannel.LampName;
                        // The clones and both names are taken before CopyFrom, so the old point
                        // names are still built from the lamp's state before it receives the new
                        // entry's data.
                        ZigbeeLightLinkChannel oldChannelC = (ZigbeeLightLinkChannel)oldChannel.Clone();
                        ZigbeeLightLinkChannel newChannelC = (ZigbeeLightLinkChannel)newChannel.Clone();
                        candOld.CopyFrom(candNew);
                        // aber nur, wenn alter und neuer Name unterschiedlich ist, ansonsten nix tun
                        if (oldName != newName) {
                            // Both name lists are built under the same conditions, read from
                            // oldChannel, so they have equal length and entry i in each belongs to
                            // the same suffix. The loop below relies on this when it indexes
                            // newSpNames up to oldSpNames.Count.
                            StringList oldSpNames = new StringList();
                            oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixOnOff"));
                            oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixOnOffStatus"));
                            oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixLampStateReachable"));
                            oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixLampType"));
                            oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixManufacturerName"));
                            oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixModelId"));
                            oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixSwVersion"));
                            oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixUniqueId"));
                            if (oldChannel.LampType != "On/Off plug-in unit") {
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixBrightness"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixBrightnessStatus"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixColorTemperature"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixColorTemperatureStatus"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixStateAlert"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixStateColorMode"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixStateLastEffect"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixAlertLSelect"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixAlertNone"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixAlertSelect"));
                                oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixEffectColorloop"));
                                if (oldChannel.SupportColor) {
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixHue"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixSatturation"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixRed"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixGreen"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixBlue"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixHueStatus"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixSatturationStatus"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixRedStatus"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixGreenStatus"));
                                    oldSpNames.Add(HelperFunctions.GetLampSpName(oldChannelC, "SpNameSuffixBlueStatus"));;
                                }
                            }                            
                            // Built from newChannelC, the clone of the new entry, in the same
                            // suffix order as oldSpNames, so each index pairs the current name
                            // with its target.
                            StringList newSpNames = new StringList();
                            newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixOnOff"));
                            newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixOnOffStatus"));
                            newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixLampStateReachable"));
                            newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixLampType"));
                            newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixManufacturerName"));
                            newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixModelId"));
                            newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixSwVersion"));
                            newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixUniqueId"));
                            if (oldChannel.LampType != "On/Off plug-in unit") {
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixBrightness"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixBrightnessStatus"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixColorTemperature"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixColorTemperatureStatus"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixStateAlert"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixStateColorMode"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixStateLastEffect"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixAlertLSelect"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixAlertNone"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixAlertSelect"));
                                newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixEffectColorloop"));
                                if (oldChannel.SupportColor) {
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixHue"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixSatturation"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixRed"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixGreen"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixBlue"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixHueStatus"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixSatturationStatus"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixRedStatus"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixGreenStatus"));
                                    newSpNames.Add(HelperFunctions.GetLampSpName(newChannelC, "SpNameSuffixBlueStatus"));
                                }
                            }
                            // A color lamp gives 29 pairs and a plug-in unit 8. Pairs with equal
                            // names are skipped. The others are renamed directly, or queued as a
                            // swap when the target name is already taken in the bag.
                            for (int i = 0; i < oldSpNames.Count; i++) {
                                if (oldSpNames[i] != newSpNames[i]) {
                                    SharedProperty spOldSpName = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                                    // spOldSpName ist die alte (von aussen vorhandene) sp => diese muss auf den neuen Namen umbenannt werden
                                    // Neue namen sind nur die neuen, abgeleiteten namen um die zuschätzlichen Kanäle zu geneieren => sp gibt es noch nicht

                                    // Prüfen, ob der SP existiert
                                    if (spOldSpName != null) {
                                        // ist sp schon umbenannt? =>neuer name gefunden, also swap
                                        if (spbag.ExistSharedProperty(newSpNames[i])) {
                                            // swap names
                                            SwapCandidate candidate = SwapCandidate.Create(spOldSpName.SPID, spOldSpName.Name, newSpNames[i]);
                                            // Indexer assignment is used rather than Add, so a
                                            // repeated key replaces the earlier entry instead of
                                            // throwing. The rename is deferred because the target
                                            // name is still held by another point, as when two
                                            // kept lamps trade names. Renaming either one first
                                            // would meet the other's existing name.
                                            renameSPs[spOldSpName.Name] = candidate;
                                        } else {
                                            // umbenennen da delta im namen
                                            spbag.ChangeSharedPropertyName(spOldSpName.SPID, spOldSpName.Name, newSpNames[i]);
                                        }
                                    } else {
                                        // A point that cannot be found is only warned about and
                                        // skipped. The remaining points of the lamp are still
                                        // renamed.
                                        SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);
                                    }
                                }
                            }
                        }
                    } else {
                        // A lamp whose SupportColor changed keeps the same identity but needs a
                        // different set of points, so it is not renamed in place. It goes on the
                        // removal list and all its points are deleted in Trim; the new entry goes
                        // on the new list so its points are created again.
                        RemoveCandidates.Add(candOld);
                        NewCandidates.Add(candNew);
                    }                    
                }else {
                    // An old entry with no counterpart in newList is only collected here. None of
                    // its points are renamed.
                    RemoveCandidates.Add(candOld);
                }
            }

            // Runs once, after all lamps have been walked, so every direct rename is finished
            // before the queued swaps are applied. With no clashing names the table is empty.
            SharedPropertyCandidateUtils.SwapNames(spbag, renameSPs);

            // Fills NewCandidates, which Trim reads after this method returns to create points.
            // Because this runs after the renames and swaps, the new points are added to a bag
            // whose kept points already carry their updated names.
            System.Collections.IEnumerator newListEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newListEnumerator.MoveNext()) {
                ISharedPropertyCandidate candOld = (ISharedPropertyCandidate)newListEnumerator.Current;
                // Removed lamps, and lamps whose SupportColor changed, are already gone from
                // oldList here, so their entries from the new list count as new.
                if (oldList.Contains(candOld) == false) {
                    NewCandidates.Add(candOld);
                }
            }
        }
    }
}
