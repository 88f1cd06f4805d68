/*
 * Brings a stored list of Philips Hue channel candidates, and the shared properties registered for
 * them, in line with a freshly supplied list. Trim first calls
 * CompareListsAndUpdateEqualSharedProperties, which updates matching channels in place, renames
 * their shared properties when a channel name changed, and fills two work lists: channels to drop
 * and channels to add. Trim then deletes the shared properties of each dropped channel through
 * RemoveSp and takes the channel out of oldList. After that it registers properties for each added
 * channel and appends it to oldList. The property set per channel is tiered by its Type and
 * SupportColor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    /// <summary>
    /// Holds no state of its own: every member is static, and all data arrives through parameters,
    /// chiefly the property bag and the two candidate lists.
    /// </summary>
    public class PhillipsHueChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Entry point. delcompid is passed to every AddSharedProperty call, each of the twelve
        /// receive handlers is bound to exactly one writable property, and cfac is used only when
        /// deleting properties from the network. oldList is the list that gets changed: after the
        /// call it keeps the updated matching entries, loses the dropped ones and gains the new
        /// ones. Every candidate in both lists must be a PhillipsHueChannel, because each one is
        /// cast without a type check and a different type throws InvalidCastException.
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
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac
        )
        {
            // Both work lists start empty and are filled only by
            // CompareListsAndUpdateEqualSharedProperties; an empty newList puts every old channel
            // into RemoveCandidates.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // This must run before the two loops below, since it decides which channels end up in
            // each list and renames properties of channels that stay.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Removal pass: for each dropped channel, deletes the same tiered set of property
            // names that the addition pass below registers for that Type and SupportColor.
            foreach (ISharedPropertyCandidate removecandidate in RemoveCandidates)
            {
                // The channel's current Name, Type and SupportColor pick which property names are
                // built and deleted.
                PhillipsHueChannel removechannel = (PhillipsHueChannel) removecandidate;

                // These eight names exist for every channel, whatever its type, so they are
                // removed unconditionally.
                RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "ONOFF"));

                RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SP_NAME_SUFFIX_ONOFF_STATUS"));
                RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampStateReachable"));
                RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampType"));
                RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampCommonManufacturerName"));
                RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampCommonModelId"));
                RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampCommonSwVersion"));
                RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampCommonUniqueId"));

                // Exact, case-sensitive string comparison; a channel whose Type matches this text
                // owns only the eight base properties, so none of the names below are attempted
                // for it.
                if (removechannel.Type != "On/Off plug-in unit")
                {
                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "BRIGHTNESS"));
                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "BRIGHTNESS_STATUS"));
                    
                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampStateColorTemperature"));
                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampStateColorTemperature_Status"));

                    // The colour properties are nested inside the non-plug-in branch, so they are
                    // deleted only for a channel that is not a plug-in unit and reports
                    // SupportColor.
                    if (removechannel.SupportColor)
                    {
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "HUE"));
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SATTURATION"));
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "Red"));
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "Green"));
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "Blue"));

                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "HUE_STATUS"));
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SATTURATION_STATUS"));
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "StatusRed"));
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "StatusGreen"));
                        RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "StatusBlue"));

                    }

                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampStateAlert"));
                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampStateLastEffect"));
                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampStateColorMode"));

                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampAlertNone"));
                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampAlertSelect"));
                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampAlertLSelect"));

                    RemoveSp(removecandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(removechannel.Name, "SpNameSuffixLampEffectColorloop"));
                }


                // The candidate is taken out of oldList even when some RemoveSp calls failed,
                // because RemoveSp logs its errors and never rethrows.
                oldList.RemoveCandidate(removecandidate);
            }

            // Addition pass: registers properties for each new channel and then adds it to
            // oldList. The tiers give 8 properties for a plug-in unit, 19 for a non-plug-in
            // channel without colour, and 29 for one with colour.
            foreach (ISharedPropertyCandidate newcandidate in NewCandidates)
            {
                PhillipsHueChannel newchannel = (PhillipsHueChannel)newcandidate;

                // The ONOFF property carries a bool value, accepts bool input and routes received
                // values to onOffReceiveHandler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "ONOFF"),
                    typeof(bool),
                    new Type[] { typeof(bool) },
                    onOffReceiveHandler,
                    null, false, false);

                // Status-style entries are registered with a value type but with no accepted input
                // types and no receive handler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SP_NAME_SUFFIX_ONOFF_STATUS"),
                    typeof(bool),
                    null,
                    null,
                    null, false, false);


                // The reachability property holds a DataPointBooleanValue rather than a plain
                // bool.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampStateReachable"),
                    typeof(DataPointBooleanValue),
                    null,
                    null,
                    null, false, false);

                // This and the next four calls register string properties for the lamp type and
                // common details, with no input types or handler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampType"),
                    typeof(string),
                    null,
                    null,
                    null, false, false);

                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampCommonManufacturerName"),
                    typeof(string),
                    null,
                    null,
                    null, false, false);

                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampCommonModelId"),
                    typeof(string),
                    null,
                    null,
                    null, false, false);

                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampCommonSwVersion"),
                    typeof(string),
                    null,
                    null,
                    null, false, false);

                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampCommonUniqueId"),
                    typeof(string),
                    null,
                    null,
                    null, false, false);


                // Same Type test as in the removal pass and in the rename lists, so each place
                // agrees on which names a channel owns.
                if (newchannel.Type != "On/Off plug-in unit")
                {
                    // Brightness is a byte in both directions; its status twin at the next call
                    // has the same byte type but no handler.
                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "BRIGHTNESS"),
                        typeof(byte),
                        new Type[] { typeof(byte) },
                        brightnessReceiveHandler,
                        null, false, false);

                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "BRIGHTNESS_STATUS"),
                        typeof(byte),
                        null,
                        null,
                        null, false, false);
                    // Colour temperature uses DataPoint2OctetUnsignedValue for both the value and
                    // the accepted input, and routes to colortemperatureReceiveHandler.
                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampStateColorTemperature"),
                        typeof(DataPoint2OctetUnsignedValue),
                        new Type[] { typeof(DataPoint2OctetUnsignedValue) },
                        colortemperatureReceiveHandler,
                    null, false, false);

                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampStateColorTemperature_Status"),
                        typeof(DataPoint2OctetUnsignedValue),
                        null,
                        null,
                        null, false, false);

                    // Ten colour properties follow: five writable (HUE, SATTURATION, Red, Green,
                    // Blue) and five status entries.
                    if (newchannel.SupportColor)
                    {
                        // HUE is a ushort while SATTURATION, right below, is a byte; the matching
                        // status entries use the same types.
                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "HUE"),
                            typeof(ushort),
                            new Type[] { typeof(ushort) },
                            hueReceiveHandler,
                            null, false, false);

                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SATTURATION"),
                            typeof(byte),
                            new Type[] { typeof(byte) },
                            satturationReceiveHandler,
                            null, false, false);

                        // Red, Green and Blue are registered with a null value type but accept
                        // byte input, each routed to its own handler.
                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "Red"),
                            null,
                            new Type[] { typeof(byte) },
                            redReceiveHandler,
                            null, false, false);

                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "Green"),
                            null,
                            new Type[] { typeof(byte) },
                            greenReceiveHandler,
                            null, false, false);

                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "Blue"),
                            null,
                            new Type[] { typeof(byte) },
                            blueReceiveHandler,
                            null, false, false);

                        // The colour status entries mirror the writable ones and are registered
                        // with value types only.
                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "HUE_STATUS"),
                            typeof(ushort),
                            null,
                            null,
                            null, false, false);

                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SATTURATION_STATUS"),
                            typeof(byte),
                            null,
                            null,
                            null, false, false);

                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "StatusRed"),
                            typeof(byte),
                            null,
                            null,
                            null, false, false);

                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "StatusGreen"),
                            typeof(byte),
                            null,
                            null,
                            null, false, false);

                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "StatusBlue"),
                            typeof(byte),
                            null,
                            null,
                            null, false, false);
                    }

                    // This and the next two calls register read-side string properties for the
                    // alert, last effect and colour mode state.
                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampStateAlert"),
                        typeof(string),
                        null,
                        null,
                        null, false, false);

                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampStateLastEffect"),
                        typeof(string),
                        null,
                        null,
                        null, false, false);

                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampStateColorMode"),
                        typeof(string),
                        null,
                        null,
                        null, false, false);

                    // The three alert entries and the colour-loop entry take no value type and
                    // accept either a DataPointBooleanValue or a bool, each routed to its own
                    // handler.
                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampAlertNone"),
                        null,
                        new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                        alertNoneReceiveHandler,
                        null, false, false);

                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampAlertSelect"), 
                        null,
                        new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                        alertSelectReceiveHandler,
                        null, false, false);

                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampAlertLSelect"),
                        null,
                        new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                        alertLSelectReceiveHandler,
                        null, false, false);

                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(newchannel.Name, "SpNameSuffixLampEffectColorloop"),
                        null,
                        new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                        effectColorloopReceiveHandler,
                        null, false, false);
                }
                // Adding the channel only after its properties are registered keeps oldList in
                // step with the bag for later trims.
                oldList.AddCandidate(newcandidate);
            }
        }

        /// <summary>
        /// Deletes one shared property by its internal name: first from the network through cfac,
        /// then from the bag. A name not found in the bag is reported as an error and skipped, and
        /// any exception is caught and logged. Because of this, one failing name never stops the
        /// caller from deleting the remaining names.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // Lookup is by internal name, which is the form produced by
                // GetSpNameFromChannelName.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // Network deletion runs while the property is still registered in the bag; the
                    // bag entry is removed only after DeleteSPFromNet returns without throwing.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing name is not fatal; it is traced with the channel and property
                    // names so gaps can be found in the log.
                    SimpleTrace.Error("Philips Hue Lamp Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                // Catching here means an exception from the lookup, from DeleteSPFromNet or from
                // RemoveSharedProperty leaves the property in whatever state that step reached,
                // and only the message is traced.
                SimpleTrace.Error("Philips Hue Lamp Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Walks oldList and sorts every old channel into one of three outcomes: updated in place
        /// (match in newList with the same SupportColor), or queued in RemoveCandidates (no match,
        /// or colour support changed). It then walks newList and queues channels not in oldList
        /// into NewCandidates. Renames whose target name already exists in the bag are collected in
        /// a hashtable and applied together at the end through SwapNames.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Keyed by the old property name, with a SwapCandidate as value; a second entry under
            // the same key overwrites the first.
            Hashtable ht = new Hashtable();
            // oldList is only read during this walk; removals and additions are collected and
            // applied later by Trim, so oldList is not changed while this enumerator is in use.
            var enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate oldC = (ISharedPropertyCandidate)enumerator.Current;
                // GetCandidate finds the matching entry in newList for an old channel; null means
                // the channel is no longer present.
                ISharedPropertyCandidate newC = newList.GetCandidate(oldC);
                if (newC != null)
                {
                    PhillipsHueChannel oldLamp = (PhillipsHueChannel)oldC;
                    PhillipsHueChannel newLamp = (PhillipsHueChannel)newC;
                    // A change in colour support changes how many properties the channel owns (19
                    // versus 29), so instead of renaming, the old channel is queued for removal at
                    // the else branch below.
                    if(oldLamp.SupportColor == newLamp.SupportColor)
                    {
                    // Both names are read before CopyFrom, so oldname keeps its pre-copy value
                    // whatever the copy changes on oldC.
                    string oldname = oldC.GetName();
                    string newname = newC.GetName();

                    // The old object takes over the new data and stays in oldList, so registered
                    // properties and list membership are kept for this channel.
                    oldC.CopyFrom(newC);
                    // Properties are renamed only when the channel name differs; an unchanged name
                    // needs no property work after the copy.
                    if (oldname != newname)
                    {
                        // Builds every property name of the old channel. The newNames list below
                        // is built in exactly the same suffix order, so index i in both lists
                        // refers to the same property.
                        StringList oldNames = new StringList();
                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "ONOFF"));

                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SP_NAME_SUFFIX_ONOFF_STATUS"));
                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampStateReachable"));
                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampType"));
                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampCommonManufacturerName"));
                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampCommonModelId"));
                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampCommonSwVersion"));
                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampCommonUniqueId"));


                            // The tier test uses oldLamp here and in the newNames list, so both
                            // lists always get the same length and order; SupportColor matches on
                            // both sides at this point.
                            if (oldLamp.Type != "On/Off plug-in unit")
                        {
                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "BRIGHTNESS"));
                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "BRIGHTNESS_STATUS"));

                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampStateColorTemperature"));
                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampStateColorTemperature_Status"));
                                
                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampStateAlert"));
                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampStateColorMode"));
                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampStateLastEffect"));

                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampAlertLSelect"));
                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampAlertNone"));
                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampAlertSelect"));

                                oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLampEffectColorloop"));

                            if (oldLamp.SupportColor)
                            {
                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "HUE"));
                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SATTURATION"));

                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "Red"));
                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "Green"));
                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "Blue"));

                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "HUE_STATUS"));
                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SATTURATION_STATUS"));


                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "StatusRed"));
                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "StatusGreen"));
                                    oldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "StatusBlue"));
                            }
                        }

                        // Same suffixes and order as oldNames, only with the new channel name,
                        // giving a one-to-one rename map.
                        StringList newNames = new StringList();
                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "ONOFF"));

                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SP_NAME_SUFFIX_ONOFF_STATUS"));
                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampStateReachable"));
                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampType"));
                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampCommonManufacturerName"));
                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampCommonModelId"));
                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampCommonSwVersion"));
                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampCommonUniqueId"));

                            // Reading oldLamp here, not newLamp, is what guarantees newNames has
                            // exactly as many entries as oldNames, so the indexed loop below stays
                            // in range.
                            if (oldLamp.Type != "On/Off plug-in unit")
                        {
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "BRIGHTNESS"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "BRIGHTNESS_STATUS"));

                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampStateColorTemperature"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampStateColorTemperature_Status"));

                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampStateAlert"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampStateColorMode"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampStateLastEffect"));

                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampAlertLSelect"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampAlertNone"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampAlertSelect"));

                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLampEffectColorloop"));

                            if (oldLamp.SupportColor)
                            {
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "HUE"));
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SATTURATION"));

                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "Red"));
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "Green"));
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "Blue"));

                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "HUE_STATUS"));
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SATTURATION_STATUS"));


                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "StatusRed"));
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "StatusGreen"));
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "StatusBlue"));
                        }
                        }

                        // Example: renaming channel "Lamp1" to "Lamp2" pairs
                        // GetSpNameFromChannelName("Lamp1", "ONOFF") with
                        // GetSpNameFromChannelName("Lamp2", "ONOFF") at index 0, and so on through
                        // 8, 19 or 29 pairs depending on the tier.
                        for (var i = 0; i < oldNames.Count; i++)
                        {
                            // Pairs whose built names are already equal are left untouched.
                            if (oldNames[i] != newNames[i])
                            {
                                // A pair is handled only if the old property is actually
                                // registered; otherwise a warning is traced and that single name
                                // is skipped.
                                SharedProperty oldsp = spbag.GetSharedPropertyByInternalName(oldNames[i]);
                                if (oldsp != null)
                                {
                                    // If the target name is already taken, for example when two
                                    // channels exchange names, renaming at once would clash with
                                    // the property still holding that name, so the rename is
                                    // deferred.
                                    if (spbag.ExistSharedProperty(newNames[i]) == true)
                                    {
                                        // The deferred rename records the property's SPID, its
                                        // current name and the target name for SwapNames to
                                        // process after the loop.
                                        SwapCandidate sc = SwapCandidate.Create(oldsp.SPID, oldsp.Name, newNames[i]);
                                        ht[oldsp.Name] = sc;
                                    }
                                    else
                                    {
                                        // The target name is free, so the property is renamed
                                        // immediately by SPID.
                                        spbag.ChangeSharedPropertyName(oldsp.SPID, oldsp.Name, newNames[i]);
                                        }
                                    }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldNames[i]);
                                }
                                }
                        }
                    }
                    }
                    else
                    {
                         // Colour support changed: the old channel goes to RemoveCandidates, and
                         // Trim deletes all its properties by its current name.
                         RemoveCandidates.Add(oldC);
                }
                }
                else
                {
                    // The channel no longer appears in newList, so Trim deletes its properties and
                    // removes it from oldList.
                    RemoveCandidates.Add(oldC);
                }
            }
            // All deferred renames are applied in one call after every old channel has been
            // visited, once all direct renames are done; an empty table is passed when nothing was
            // deferred.
            SharedPropertyCandidateUtils.SwapNames(spbag, ht);

            // Second pass over newList; the variable is reused for the new enumerator.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate newC = (ISharedPropertyCandidate)enumerator.Current;
                // Any channel that oldList does not contain is treated as new, and Trim will
                // register its full property set and add it to oldList.
                if (oldList.Contains(newC) == false)
            {
                    NewCandidates.Add(newC);
            }
        }
        }
    }
}
