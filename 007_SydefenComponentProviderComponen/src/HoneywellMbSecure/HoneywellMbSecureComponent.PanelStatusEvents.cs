/*
 * Turns one panel event, given as an event type and subtype string, into boolean or string updates
 * on the component's shared properties for the channel that raised it. HandleEvent checks the
 * channel's class type and class name against a series of independent blocks for partitions,
 * partition members and access points, doors, peripherals, inputs, outputs, PIRs and smoke
 * detectors, then matches the strings against fixed literals. Each matched case looks up a shared
 * property by an internal name built by a HelperFunctions method from the channel, sometimes its
 * owner channel, and a suffix key, and sends a value only when that lookup is non-null. Door
 * events go to HandleDoorEvent once for each linked access point. A local flag records whether any
 * case matched, and a debug message reporting handled or not handled is written last.
 */
using System;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.HoneywellMbSecure;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
        /// <summary>
        /// Routes one event to shared property updates for the given channel. Both strings are
        /// compared with ordinal, case-sensitive string.Equals, so the literals must match exactly.
        /// channel must be non-null because its Owner is read before any test, and eventType and
        /// eventSubType must be non-null wherever a branch compares them, because calling Equals on
        /// a null string throws NullReferenceException. The channel blocks are separate ifs rather
        /// than an else-if chain, so a channel that passes more than one test runs each of those
        /// blocks. Nothing is returned; the only outputs are shared property values and debug
        /// messages.
        /// </summary>
        private void HandleEvent(HoneywellMbSecureChannel channel, string eventType, string eventSubType)
        {
            // Set to true by each branch that recognises the type and subtype pair, and read only
            // at the end to choose which debug message is written. It stays false when no block
            // applies to the channel or when a known event type arrives with a subtype that no
            // branch lists.
            bool eventHandled = false;
            // One variable is reused for every lookup in the method. Each assignment replaces the
            // previous property before the next null check, so a property that is not found only
            // skips its own send and leaves the properties already written earlier in the same
            // branch as they are.
            SharedProperty sp = null;
            // The owner channel is resolved for every channel, but it is used only by the member
            // and access point naming calls below. Input, output, PIR and smoke detector blocks
            // resolve their own owner again, and the door block resolves owners through its access
            // points instead.
            HoneywellMbSecureChannel parentChannel = GetChannel(channel.Owner);

            //Channel is Partition
            if (channel.ClassType == ClassTypes.CT_PARTITIONS)
            {
                // Each partition alarm type follows the same pattern. estOn and estOff are the
                // only subtypes taken, one property per alarm category is chosen by its suffix
                // key, and the sent value is true exactly when the subtype is estOn. Any other
                // subtype with this event type is ignored and counts as not handled.
                if (eventType.Equals("ccEVAPPPartitionAlarm"))
                {
                    // This check is what sets eventHandled for the general alarm. A subtype such
                    // as estInformationalOn, which the fault type accepts, is not listed here and
                    // so leaves this alarm state untouched.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        // The internal property name comes from the partition channel together
                        // with a suffix key; the naming step is the same for every partition case,
                        // only the key changes. A property that does not exist for this partition
                        // yields null and the send is skipped.
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmState"));
                        // The null check keeps a partition without this property from throwing;
                        // the event still counts as handled because the flag is set before the
                        // lookup.
                        if (sp != null)
                        {
                            // One send carries both directions of the pair. For example estOn
                            // sends true and estOff sends false, since Equals("estOn") is false
                            // for estOff and only these two subtypes can reach this line.
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmFire"))
                {
                    // Fire alarm for the partition, same on/off mapping as the general alarm but
                    // written to the AlarmStateFire property. estOn sends true and estOff sends
                    // false; other subtypes leave the property as it was.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateFire"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmPanic"))
                {
                    // Panic alarm for the partition, written to AlarmStatePanic with the same
                    // estOn to true and estOff to false mapping.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStatePanic"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmIntruder"))
                {
                    // Intruder alarm for the partition, written to AlarmStateIntruder; estOn sends
                    // true, estOff sends false.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateIntruder"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmTamper"))
                {
                    // Tamper alarm for the partition, written to AlarmStateTamper with the same
                    // on/off mapping.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateTamper"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmTechnical"))
                {
                    // Technical alarm for the partition, written to AlarmStateTechnical; estOn
                    // sends true, estOff sends false.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateTechnical"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmAlways"))
                {
                    // The AlarmAlways type is mapped like the other categories, to
                    // AlarmStateAlways. These seven single-category alarm types each keep their
                    // own property, so an estOff for one category never clears another.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateAlways"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionFault"))
                {
                    // A partition fault carries several independent on/off pairs in its subtype.
                    // Each pair has its own TroubleState property, and the true value is whichever
                    // member of the pair ends in On, so the properties for the other pairs are not
                    // touched.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        // Plain estOn and estOff update the general trouble property; the
                        // informational and prevent pairs below keep their own properties and are
                        // not touched here.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                    else if (eventSubType.Equals("estInformationalOn") || eventSubType.Equals("estInformationalOff"))
                    {
                        // The informational pair maps estInformationalOn to true and
                        // estInformationalOff to false on the TroubleStateInformational property;
                        // the general trouble property is left unchanged by this pair.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStateInformational"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estInformationalOn")));
                        }
                    }
                    else if (eventSubType.Equals("estPreventPartSetOn") || eventSubType.Equals("estPreventPartSetOff"))
                    {
                        // The prevent-part-set pair sets TroubleStatePreventPartSet to true on
                        // estPreventPartSetOn and to false on estPreventPartSetOff.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStatePreventPartSet"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPreventPartSetOn")));
                        }
                    }
                    else if (eventSubType.Equals("estPreventPartSetNightOn") || eventSubType.Equals("estPreventPartSetNightOff"))
                    {
                        // Night part-set pair, written to TroubleStatePreventPartSetNight. The
                        // literal checked is estPreventPartSetNightOn, which is distinct from
                        // estPreventPartSetOn because Equals compares whole strings, so the two
                        // pairs never update each other's property.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStatePreventPartSetNight"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPreventPartSetNightOn")));
                        }
                    }
                    else if (eventSubType.Equals("estPreventFullSetOn") || eventSubType.Equals("estPreventFullSetOff"))
                    {
                        // Full-set pair, written to TroubleStatePreventFullSet;
                        // estPreventFullSetOn sends true and estPreventFullSetOff sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStatePreventFullSet"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPreventFullSetOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionRelease"))
                {
                    // The release type mirrors the fault type with its own ReleasesState
                    // properties, and adds a prevent-unset pair that the fault type does not have.
                    // Each pair again writes only its own property.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOn")));
                        }
                    }
                    else if (eventSubType.Equals("estInformationalOn") || eventSubType.Equals("estInformationalOff"))
                    {
                        // Informational release pair; estInformationalOn sends true to
                        // ReleasesStateInformational and estInformationalOff sends false. The same
                        // subtype strings arriving under the fault type go to the trouble property
                        // instead.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStateInformational"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estInformationalOn")));
                        }
                    }
                    else if (eventSubType.Equals("estPreventUnsetOn") || eventSubType.Equals("estPreventUnsetOff"))
                    {
                        // The prevent-unset pair exists only for releases; estPreventUnsetOn sends
                        // true and estPreventUnsetOff sends false to ReleasesStatePreventUnset.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStatePreventUnset"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPreventUnsetOn")));
                        }
                    }
                    else if (eventSubType.Equals("estPreventPartSetOn") || eventSubType.Equals("estPreventPartSetOff"))
                    {
                        // Part-set release pair, written to ReleasesStatePreventPartSet with the
                        // same On to true, Off to false rule.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStatePreventPartSet"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPreventPartSetOn")));
                        }
                    }
                    else if (eventSubType.Equals("estPreventPartSetNightOn") || eventSubType.Equals("estPreventPartSetNightOff"))
                    {
                        // Night part-set release pair, written to
                        // ReleasesStatePreventPartSetNight.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStatePreventPartSetNight"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPreventPartSetNightOn")));
                        }
                    }
                    else if (eventSubType.Equals("estPreventFullSetOn") || eventSubType.Equals("estPreventFullSetOff"))
                    {
                        // Full-set release pair, written to ReleasesStatePreventFullSet;
                        // estPreventFullSetOn sends true, estPreventFullSetOff sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStatePreventFullSet"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPreventFullSetOn")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionOmit"))
                {
                    // Omit uses estOmit and estUnOmit rather than On and Off. estOmit sends true
                    // and estUnOmit sends false to the partition's OmitState property; any other
                    // subtype is not handled.
                    if (eventSubType.Equals("estOmit") || eventSubType.Equals("estUnOmit"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_OmitState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOmit")));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionReadySetState"))
                {
                    //Reset all ready sps
                    if (eventSubType.Equals("estNotReadyToSet"))
                    {
                        // estNotReadyToSet writes false to all three ready-for-set properties in
                        // turn. The three ready subtypes below each set one property to true
                        // without clearing the others, so this reset is the only step that brings
                        // them back to false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForFullSet"));
                        if (sp != null)
                        {
                            // False is sent to the full-set readiness property; the part-set and
                            // night part-set properties follow in the next two lookups, and each
                            // is skipped on its own if it does not exist.
                            sp.SendValue(false);
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                             HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForPartSet"));
                        if (sp != null)
                        {
                            sp.SendValue(false);
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForPartSetNight"));
                        if (sp != null)
                        {
                            sp.SendValue(false);
                        }
                    }
                    //Now set only sp for event
                    else if (eventSubType.Equals("estReadyToPartSet"))
                    {
                        // Only the part-set readiness property is raised here. If the partition
                        // earlier reported estReadyToFullSet, that property stays true until an
                        // estNotReadyToSet arrives.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForPartSet"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    else if (eventSubType.Equals("estReadyToPartSetNight"))
                    {
                        // Raises only the night part-set readiness property; the other two
                        // readiness properties keep whatever value they had.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForPartSetNight"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    else if (eventSubType.Equals("estReadyToFullSet"))
                    {
                        // Raises only the full-set readiness property; part-set and night part-set
                        // readiness are left as they were.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForFullSet"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionReadyUnsetState"))
                {
                    // Every subtype of this type counts as handled, unlike the other partition
                    // types, because the property is written for any subtype rather than for a
                    // listed pair.
                    eventHandled = true;
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(
                        HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForUnset"));
                    if (sp != null)
                    {
                        // Sends true only for estReadyToUnset and false for every other subtype,
                        // so an unrecognised subtype also clears readiness to unset.
                        sp.SendValue(eventSubType.Equals("estReadyToUnset"));
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionSetState"))
                {
                    //Reset all setstate sps
                    if (eventSubType.Equals("estUnset") || eventSubType.Equals("estPartSet") || eventSubType.Equals("estPartSetInstant") || eventSubType.Equals("estPartSetNight") || eventSubType.Equals("estFullSet") || eventSubType.Equals("estFullSetMax"))
                    {
                        // The six set-state properties are written as a one-hot group. For
                        // estPartSetNight, for instance, SetStatePartSetNight receives true and
                        // Unset, PartSet, PartSetInstant, FullSet and FullSetMax each receive
                        // false, so a new state always clears the previous one. A subtype outside
                        // the six listed leaves all of them unchanged and is not handled.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateUnset"));
                        if (sp != null)
                        {
                            // Each of the six sends compares against a different literal, and
                            // exactly one of them matches the subtype that passed the guard above.
                            sp.SendValue(eventSubType.Equals("estUnset"));
                        }
                        // The part-set property matches only estPartSet; estPartSetInstant and
                        // estPartSetNight are separate literals and make this send false.
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStatePartSet"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estPartSet"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStatePartSetInstant"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estPartSetInstant"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStatePartSetNight"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estPartSetNight"));
                        }
                        // estFullSet and estFullSetMax are distinct literals, so a full-set-max
                        // event sends false here and true only on the next property.
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateFullSet"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estFullSet"));
                        }
                        // The last of the six sends; with the guard above, every one of the six
                        // properties has been written once by the time this block ends, apart from
                        // any whose lookup returned null.
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateFullSetMax"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estFullSetMax"));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmLocal"))
                {
                    //Reset all local alarm sps
                    if (eventSubType.Equals("estFire") || eventSubType.Equals("estPanic") || eventSubType.Equals("estIntruder") || eventSubType.Equals("estTamper") || eventSubType.Equals("estTechnical") || eventSubType.Equals("estAlways"))
                    {
                        // Local alarms use the same one-hot scheme over six categories. For
                        // estTamper, LocalAlarmStateTamper receives true and the fire, panic,
                        // intruder, technical and always properties each receive false. There is
                        // no subtype that clears all six at once; a subtype outside the list is
                        // not handled.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_LocalAlarmStateFire"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estFire"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_LocalAlarmStatePanic"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estPanic"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_LocalAlarmStateIntruder"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estIntruder"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_LocalAlarmStateTamper"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTamper"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_LocalAlarmStateTechnical"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTechnical"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_LocalAlarmStateAlways"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estAlways"));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmFull"))
                {
                    //Reset all full alarm sps
                    if (eventSubType.Equals("estFire") || eventSubType.Equals("estPanic") || eventSubType.Equals("estIntruder") || eventSubType.Equals("estTamper") || eventSubType.Equals("estTechnical") || eventSubType.Equals("estAlways"))
                    {
                        // Full alarms repeat the one-hot scheme of the local alarms on the
                        // FullAlarmState properties. For estFire, only FullAlarmStateFire receives
                        // true; the other five receive false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_FullAlarmStateFire"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estFire"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_FullAlarmStatePanic"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estPanic"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_FullAlarmStateIntruder"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estIntruder"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_FullAlarmStateTamper"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTamper"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_FullAlarmStateTechnical"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTechnical"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_FullAlarmStateAlways"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estAlways"));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionAlarmSilent"))
                {
                    //Reset all silent alarm sps
                    if (eventSubType.Equals("estFire") || eventSubType.Equals("estPanic") || eventSubType.Equals("estIntruder") || eventSubType.Equals("estTamper") || eventSubType.Equals("estTechnical") || eventSubType.Equals("estAlways"))
                    {
                        // Silent alarms repeat the same six-way one-hot write on the
                        // SilentAlarmState properties, independent of the local and full alarm
                        // groups, so a silent alarm event never changes the local or full alarm
                        // properties.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SilentAlarmStateFire"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estFire"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SilentAlarmStatePanic"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estPanic"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SilentAlarmStateIntruder"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estIntruder"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SilentAlarmStateTamper"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTamper"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SilentAlarmStateTechnical"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTechnical"));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SilentAlarmStateAlways"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estAlways"));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionSignalling"))
                {
                    if (eventSubType.Equals("estLocalSounderOn") || eventSubType.Equals("estLocalSounderOff"))
                    {
                        // Signalling carries three independent on/off pairs; the local sounder
                        // pair maps estLocalSounderOn to true and estLocalSounderOff to false on
                        // SounderLocal.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SounderLocal"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estLocalSounderOn"));
                        }
                    }
                    else if (eventSubType.Equals("estExternalSounderOn") || eventSubType.Equals("estExternalSounderOff"))
                    {
                        // External sounder pair, written to SounderExternal; the local sounder and
                        // flasher properties are not touched.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SounderExternal"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estExternalSounderOn"));
                        }
                    }
                    else if (eventSubType.Equals("estExternalFlasherOn") || eventSubType.Equals("estExternalFlasherOff"))
                    {
                        // External flasher pair, written to FlasherExternal; estExternalFlasherOn
                        // sends true and estExternalFlasherOff sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_FlasherExternal"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estExternalFlasherOn"));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionTest"))
                {
                    if (eventSubType.Equals("estWalkTestOn") || eventSubType.Equals("estWalkTestOff"))
                    {
                        // Walk test pair for the partition; estWalkTestOn sends true and
                        // estWalkTestOff sends false to WalkTestState.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_WalkTestState"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estWalkTestOn"));
                        }
                    }
                    // This is a separate if rather than else if, but the two subtype sets do not
                    // overlap, so at most one of the two branches runs for any subtype. The
                    // maintenance pair writes to the property with suffix key
                    // SpNameSuffix_Maintenence, spelled as the key requires.
                    if (eventSubType.Equals("estMaintenanceOn") || eventSubType.Equals("estMaintenanceOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_Maintenence"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estMaintenanceOn"));
                        }
                    }
                }

            }

            //Channel is partition member or access point
            if (channel.ClassName == ClassNames.CN_ACCESSPOINT || channel.ClassName == ClassNames.CN_MEMBER)
            {
                // Member and access point names are built from both the channel and its parent
                // partition channel, so parentChannel from the start of the method is passed to
                // every lookup in this block.
                if (eventType.Equals("ccEVAPPPartitionMemberState"))
                {
                    if (eventSubType.Equals("estAlarmOn") || eventSubType.Equals("estAlarmOff"))
                    {
                        // estAlarmOn sends true and estAlarmOff sends false to the member's single
                        // alarm property, which is separate from the per-category alarm properties
                        // written by the detector group branch further down.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateSingle"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estAlarmOn")));
                        }
                    }
                    else if (eventSubType.Equals("estFaultOn") || eventSubType.Equals("estFaultOff"))
                    {
                        // The fault pair writes the single trouble property first; for a partition
                        // member the off event then goes on to clear the alarm categories as well.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_TroubleStateSingle"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estFaultOn")));
                        }
                        // Only for members, not access points, a fault being cleared also sends
                        // false to the fire, panic, intruder, tamper and technical alarm
                        // properties. Those five are the same properties the detector group alarm
                        // branch below sets to true, so a member returning from fault does not
                        // keep a stale category alarm. There is no always property in this group.
                        if (channel.ClassName == ClassNames.CN_MEMBER && eventSubType.Equals("estFaultOff"))
                        {
                            //Also set alarm states to false
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateFire"));
                            if (sp != null)
                            {
                                // Each of the five resets has its own lookup and null check, so
                                // one missing category property does not stop the others from
                                // being cleared.
                                sp.SendValue(false);
                            }
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStatePanic"));
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateIntruder"));
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateTamper"));
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateTechnical"));
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }
                        }
                    }
                    else if (eventSubType.Equals("estRelease") || eventSubType.Equals("estNormal"))
                    {
                        // For a member, estRelease sends true and estNormal sends false to the
                        // single release property.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_ReleasesStateSingle"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estRelease")));
                        }
                    }
                    else if (eventSubType.Equals("estBypassOn") || eventSubType.Equals("estBypassOff"))
                    {
                        // Bypass pair; estBypassOn sends true and estBypassOff sends false to the
                        // member's BypassState property.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_BypassState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estBypassOn")));
                        }
                    }
                    else if (eventSubType.Equals("estAlarmIndication") || eventSubType.Equals("estAlarmFirst"))
                    {
                        // These two subtypes are marked handled so that they produce no
                        // not-handled message, and only a debug note is written; no property
                        // changes.
                        eventHandled = true;
                        PrintMessageToDebugSp("Ignoring event " + eventType + "/" + eventSubType, false, true, true);
                    }
                }
                // Omit is tested with a separate if, so it is evaluated independently of the
                // member state branch above. Since the two event types differ, only one of them
                // can match.
                if (eventType.Equals("ccEVAPPPartitionMemberOmit"))
                {
                    if (eventSubType.Equals("estUnOmit") || eventSubType.Equals("estUnset") || eventSubType.Equals("estPartSet") || eventSubType.Equals("estFullSet") || eventSubType.Equals("estAlways"))
                    {
                        // The five omit-mode properties are written one-hot. For estFullSet,
                        // OmitStateOmitWhenFullSet receives true and the UnOmit, OmitWhenUnset,
                        // OmitWhenUnsetOrPartialSet and OmitAlways properties receive false.
                        // estPartSet sets the OmitWhenUnsetOrPartialSet property.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_OmitStateUnOmit"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estUnOmit")));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_OmitStateOmitWhenUnset"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estUnset")));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPartSet")));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_OmitStateOmitWhenFullSet"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estFullSet")));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_OmitStateOmitAlways"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estAlways")));
                        }
                    }
                    else if (eventSubType.Equals("estAlwaysPartSet"))
                    {
                        // estAlwaysPartSet is acknowledged as handled with a debug note and leaves
                        // all five omit-mode properties as they were.
                        eventHandled = true;
                        PrintMessageToDebugSp("Ignoring event " + eventType + "/" + eventSubType, false, true, true);
                    }
                }
                //Handled by partition members and detector groups. (Detector group only works, if it is a detector with only 1 member.)
                //If it is an Access point, the fire/.../technical are handled with intruder.
                if (channel.ClassName == ClassNames.CN_MEMBER && eventType.Equals("ccEVAPPDetectorGroupAlarm"))
                {
                    // This branch runs only for members; an access point channel never reaches it
                    // even though it entered this block. The five categories are written one-hot:
                    // for estIntruder, AlarmStateIntruder receives true and fire, panic, tamper
                    // and technical receive false. estAlways is not in the list, so it is not
                    // handled here.
                    if (eventSubType.Equals("estFire") || eventSubType.Equals("estPanic") || eventSubType.Equals("estIntruder") || eventSubType.Equals("estTamper") || eventSubType.Equals("estTechnical"))
                    {
                        // These writes go to the same five properties that the member fault-off
                        // branch above clears, so a later detector group alarm overrides that
                        // reset, and a later fault-off clears the alarm again.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateFire"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estFire")));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStatePanic"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estPanic")));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateIntruder"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estIntruder")));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateTamper"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estTamper")));
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AlarmStateTechnical"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estTechnical")));
                        }
                    }
                }
                //Access Point related events
                if (channel.ClassName == ClassNames.CN_ACCESSPOINT)
                {
                    // Access point events are further separated by event type through independent
                    // ifs; the event types differ, so at most one of them matches.
                    if (eventType.Equals("ccEVAPPAccessPoint"))
                    {
                        // Lockout is a state pair: estLockoutOn sends true and estLockoutOff sends
                        // false to the Lockout property.
                        if (eventSubType.Equals("estLockoutOn") || eventSubType.Equals("estLockoutOff"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_Lockout"));
                            if (sp != null)
                            {
                                sp.SendValue((eventSubType.Equals("estLockoutOn")));
                            }
                        }
                        else if (eventSubType.Equals("estFailAttemptAlarm"))
                        {
                            // Trigger properties receive only true, never a matching false from
                            // this method. The fail-attempt alarm and the MPA timeout below each
                            // write true to their own trigger property whenever the subtype
                            // arrives.
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_FailAttemptTrigger"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estMPATimeout"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_MpaTimeoutTrigger"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                    }
                    // User events are triggers: estValid writes true to the valid trigger and
                    // estInvalid writes true to the invalid trigger. Other subtypes are not
                    // handled.
                    if (eventType.Equals("ccEVAPPAccessPointUser"))
                    {
                        if (eventSubType.Equals("estValid"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_UserValidTrigger"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estInvalid"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_UserInvalidTrigger"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                    }
                    // The main granted trigger receives the subtype string itself, not a boolean,
                    // and it is sent before any subtype check, so it fires for every subtype.
                    // eventHandled is set only for estNormal, estDuress and estMPA, so any other
                    // subtype updates this property and is still logged as not handled.
                    if (eventType.Equals("ccEVAPPAccessPointAccessGranted"))
                    {
                        //Always trigger main event
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessGrantedTrigger"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType);
                        }
                        // After the main trigger, one specific boolean trigger is chosen for the
                        // three known subtypes, so a listener can use either the string or the
                        // dedicated property.
                        if (eventSubType.Equals("estNormal"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                 HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessGrantedTriggerNormal"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estDuress"))
                        {
                            // Duress gets its own trigger, written only with true, separate from
                            // the normal and MPA triggers.
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                 HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessGrantedTriggerDuress"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estMPA"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                 HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessGrantedTriggerMpa"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                    }
                    // The denied path mirrors the granted path: the main trigger receives the
                    // subtype string for any subtype, then one of the dedicated reason triggers is
                    // chosen below. A subtype outside the listed reasons still reaches the main
                    // trigger but leaves eventHandled false.
                    if (eventType.Equals("ccEVAPPAccessPointAccessDenied"))
                    {
                        //Always trigger main event
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTrigger"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType);
                        }
                        // Each reason subtype maps one-to-one to a trigger property whose suffix
                        // key is AccessDeniedTrigger followed by the reason, and each writes only
                        // true.
                        if (eventSubType.Equals("estNoMatch"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerNoMatch"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estUserDisabled"))
                        {
                            // User-disabled reason; writes true to its dedicated denied trigger.
                            // The main trigger above has already received the string
                            // estUserDisabled.
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerUserDisabled"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estUserExpired"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerUserExpired"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estUserNotActiveYet"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerUserNotActiveYet"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estNoGroup"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerNoGroup"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estGroupDisabled"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerGroupDisabled"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estNoAccessPoint"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerNoAccessPoint"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estNoPartition"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerNoPartition"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estNoScheduleActive"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerNoScheduleActive"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estAPBError"))
                        {
                            // The APB error reason writes true to AccessDeniedTriggerAPBError; the
                            // property names for this and the MPA error follow the subtype
                            // spelling exactly.
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerAPBError"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estMPAError"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerMPAError"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estNoReadyState"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerNoReadyState"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estNoMacro"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerNoMacro"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estNoDoorCode"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerNoDoorCode"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estWrongToken"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerWrongToken"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estModeDisabled"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerModeDisabled"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estUserDifferent"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerUserDifferent"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estInputTimeout"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerInputTimeout"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estPartitionFullSet"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerPartitionFullSet"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estDoorLocking"))
                        {
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerDoorLocking"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                        else if (eventSubType.Equals("estUnknown"))
                        {
                            // estUnknown is an explicit subtype with its own trigger; it is not a
                            // fallback for unlisted reasons, which reach only the main trigger.
                            eventHandled = true;
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_AccessDeniedTriggerUnknown"));
                            if (sp != null)
                            {
                                sp.SendValue(true);
                            }
                        }
                    }
                    // The granted and denied set, unset and macro types carry no subtype check at
                    // all. Any subtype marks the event handled and writes true to the one trigger
                    // property for that type.
                    if (eventType.Equals("ccEVAPPAccessPointFullSetGranted"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_FullSetGranted"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    // Full-set denied trigger; set to true for any subtype.
                    if (eventType.Equals("ccEVAPPAccessPointFullSetDenied"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_FullSetDenied"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    // Part-set granted trigger; written with true whatever the subtype.
                    if (eventType.Equals("ccEVAPPAccessPointPartSetGranted"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_PartSetGranted"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    if (eventType.Equals("ccEVAPPAccessPointPartSetDenied"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_PartSetDenied"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    // Unset granted and denied follow the same subtype-independent pattern.
                    if (eventType.Equals("ccEVAPPAccessPointUnsetGranted"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_UnsetGranted"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    if (eventType.Equals("ccEVAPPAccessPointUnsetDenied"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_UnsetDenied"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    // Macro granted trigger, true for any subtype.
                    if (eventType.Equals("ccEVAPPAccessPointMacroGranted"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_MacroGranted"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    // Macro denied trigger, the last access point case; true for any subtype.
                    if (eventType.Equals("ccEVAPPAccessPointMacroDenied"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, parentChannel, "SpNameSuffix_MacroDenied"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                }
            }

            //Channel is Door
            if (channel.ClassName == ClassNames.CN_DOOR)
            {
                // A door forwards the event once for each of its two access points, each paired
                // with that access point's owning channel. When neither access point resolves to a
                // channel, HandleDoorEvent is not called and eventHandled stays false.
                HoneywellMbSecureChannel ap1Channel = GetChannel(channel.AP1);
                HoneywellMbSecureChannel ap2Channel = GetChannel(channel.AP2);
                HoneywellMbSecureChannel partit1 = null;
                HoneywellMbSecureChannel partit2 = null;
                if (ap1Channel != null)
                {
                    partit1 = GetChannel(ap1Channel.Owner);
                    // The first call sets the flag from HandleDoorEvent's return value.
                    eventHandled = HandleDoorEvent(channel, ap1Channel, partit1, eventType, eventSubType);
                }
                if (ap2Channel != null)
                {
                    partit2 = GetChannel(ap2Channel.Owner);
                    // The second call assigns the flag again rather than combining it, so when
                    // both access points exist the final debug message reflects only the second
                    // call's result.
                    eventHandled = HandleDoorEvent(channel, ap2Channel, partit2, eventType, eventSubType);
                }
            }


            //Channel is Peripheral
            if (channel.ClassName == ClassNames.CN_PERIPHERAL)
            {
                // Peripheral names are built from the peripheral channel alone, without an owner.
                // Each pair below is a state that sends true on the fault or active member and
                // false on its restore member.
                if (eventType.Equals("ccEVAPPVirtualPeripheral"))
                {
                    if (eventSubType.Equals("estOmit") || eventSubType.Equals("estUnOmit"))
                    {
                        // estOmit sends true and estUnOmit sends false to the peripheral's
                        // OmitState property.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_OmitState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOmit")));
                        }
                    }
                    else if (eventSubType.Equals("estMask") || eventSubType.Equals("estUnMask"))
                    {
                        // Masking pair; estMask sends true and estUnMask sends false to the Masked
                        // property.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_Masked"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estMask")));
                        }
                    }
                    else if (eventSubType.Equals("estACLoss") || eventSubType.Equals("estACLossRestore"))
                    {
                        // Loss of mains power sets PowerLoss. The delayed power-loss properties
                        // are raised only by the separate power event type below, so on restore
                        // they have to be cleared here as well.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_PowerLoss"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estACLoss")));
                        }
                        // On estACLossRestore both PowerLossDelayed and PowerLossDelayedHigh
                        // receive false, because the power event type has no restore subtype of
                        // its own for them. Without this reset they would stay true after power
                        // returned.
                        if (eventSubType.Equals("estACLossRestore"))
                        {
                            //Reset delay SP
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_PowerLossDelayed"));
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_PowerLossDelayedHigh"));
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }
                        }
                    }
                    else if (eventSubType.Equals("estCommFailure") || eventSubType.Equals("estCommRestore"))
                    {
                        // Communication pair; estCommFailure sends true and estCommRestore sends
                        // false to CommunicationError.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_CommunicationError"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estCommFailure"));
                        }
                    }
                    else if (eventSubType.Equals("estCoverContact") || eventSubType.Equals("estCoverContactRestore"))
                    {
                        // Cover contact pair; estCoverContact sends true and
                        // estCoverContactRestore sends false to CoverContactRemoved.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_CoverContactRemoved"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estCoverContact"));
                        }
                    }
                    else if (eventSubType.Equals("estJamSignal") || eventSubType.Equals("estJamSignalAbsent"))
                    {
                        // Jam signal pair; estJamSignal sends true and estJamSignalAbsent sends
                        // false to JamSignal.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_JamSignal"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estJamSignal"));
                        }
                    }
                    else if (eventSubType.Equals("estLowAccu") || eventSubType.Equals("estLowAccuRestore"))
                    {
                        // Low accumulator works like power loss: this pair sets LowAccu, while the
                        // delayed flag is raised only by estLowAccuDelayed under the power event
                        // type.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_LowAccu"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estLowAccu"));
                        }
                        // On restore LowAccuDelayed is cleared here, since nothing else in this
                        // method writes false to it.
                        if (eventSubType.Equals("estLowAccuRestore"))
                        {
                            //Reset delay SP
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_LowAccuDelayed"));
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }
                        }

                    }
                    else if (eventSubType.Equals("estLowBattery") || eventSubType.Equals("estLowBatteryRestore"))
                    {
                        // Low battery pair; estLowBattery sends true and estLowBatteryRestore
                        // sends false. No delayed property exists for the battery.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_LowBattery"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estLowBattery"));
                        }
                    }
                    else if (eventSubType.Equals("estSignalStrengthTooLow") || eventSubType.Equals("estSignalStrengthGood"))
                    {
                        // estSignalStrengthTooLow sends true and estSignalStrengthGood sends false
                        // to the property whose suffix key is SpNameSuffix_SignalStrengthToLow,
                        // spelled as the key requires.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_SignalStrengthToLow"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estSignalStrengthTooLow"));
                        }
                    }
                    else if (eventSubType.Equals("estTamper") || eventSubType.Equals("estTamperRestore"))
                    {
                        // Tamper pair for the peripheral; estTamper sends true and
                        // estTamperRestore sends false to TamperState.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_TamperState"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTamper"));
                        }
                    }
                    else if (eventSubType.Equals("estWireFault") || eventSubType.Equals("estWireFaultRestore"))
                    {
                        // Wire fault pair; estWireFault sends true and estWireFaultRestore sends
                        // false to WireFault.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_WireFault"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estWireFault"));
                        }
                    }
                    else if (eventSubType.Equals("estBootloader") || eventSubType.Equals("estBootloaderRestore"))
                    {
                        // Bootloader pair; estBootloader sends true and estBootloaderRestore sends
                        // false to BootloaderError.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_BootloaderError"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estBootloader"));
                        }
                    }
                    else if (eventSubType.Equals("estFirmwareIncompatible") || eventSubType.Equals("estFirmwareCompatible"))
                    {
                        // estFirmwareIncompatible sends true and estFirmwareCompatible sends false
                        // to FirmwareIncompatible.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_FirmwareIncompatible"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estFirmwareIncompatible"));
                        }
                    }
                    else if (eventSubType.Equals("estGeneralFault") || eventSubType.Equals("estGeneralFaultRestore"))
                    {
                        // The general fault pair writes to the property with suffix key
                        // SpNameSuffix_GereralFault, spelled as the key requires.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_GereralFault"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estGeneralFault"));
                        }
                    }
                    else if (eventSubType.Equals("estWalkTestOn") || eventSubType.Equals("estWalkTestOff"))
                    {
                        // Walk test pair for the peripheral; estWalkTestOn sends true and
                        // estWalkTestOff sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_WalkTestState"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estWalkTestOn"));
                        }
                    }
                }
                // Power events are a separate event type checked with its own if. The delayed
                // subtypes here only raise their properties; they are lowered by the restore
                // handling under the virtual peripheral type or by estLowAccu2Restore below.
                if (eventType.Equals("ccEVAPPVirtualPeripheralPower"))
                {
                    // estACLossDelayed writes true to PowerLossDelayed; it is cleared only when
                    // estACLossRestore arrives under the other event type.
                    if (eventSubType.Equals("estACLossDelayed"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_PowerLossDelayed"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    else if (eventSubType.Equals("estACLossDelayedHigh"))
                    {
                        // The high-level delayed power loss is set here and is likewise cleared
                        // only by estACLossRestore.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_PowerLossDelayedHigh"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    else if (eventSubType.Equals("estEarthGround") || eventSubType.Equals("estEarthGroundRestore"))
                    {
                        // Earth ground is a plain pair; estEarthGround sends true and
                        // estEarthGroundRestore sends false to EarthGroundFailure.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_EarthGroundFailure"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estEarthGround"));
                        }
                    }
                    else if (eventSubType.Equals("estLowAccuDelayed"))
                    {
                        // estLowAccuDelayed raises LowAccuDelayed, which is cleared by
                        // estLowAccuRestore in the virtual peripheral branch.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_LowAccuDelayed"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    else if (eventSubType.Equals("estLowAccu2"))
                    {
                        // The second accumulator has no pair form; estLowAccu2 and
                        // estLowAccu2Delayed each only raise their property, and a single restore
                        // subtype clears both.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_LowAccu2"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    else if (eventSubType.Equals("estLowAccu2Delayed"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_LowAccu2Delayed"));
                        if (sp != null)
                        {
                            sp.SendValue(true);
                        }
                    }
                    else if (eventSubType.Equals("estLowAccu2Restore"))
                    {
                        // estLowAccu2Restore sends false to LowAccu2 and then to LowAccu2Delayed,
                        // the only place either is lowered. Each lookup is checked separately, so
                        // a missing delayed property does not prevent the first reset.
                        eventHandled = true;
                        //Reset values
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_LowAccu2"));
                        if (sp != null)
                        {
                            sp.SendValue(false);
                        }
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_LowAccu2Delayed"));
                        if (sp != null)
                        {
                            sp.SendValue(false);
                        }
                    }
                    else if (eventSubType.Equals("estAccu1Bad") || eventSubType.Equals("estAccu1BadRestore"))
                    {
                        // Accumulator 1 bad pair; estAccu1Bad sends true and estAccu1BadRestore
                        // sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_Accu1Bad"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estAccu1Bad"));
                        }
                    }
                    else if (eventSubType.Equals("estAccu2Bad") || eventSubType.Equals("estAccu2BadRestore"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_Accu2Bad"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estAccu2Bad"));
                        }
                    }
                    else if (eventSubType.Equals("estAccu1Loss") || eventSubType.Equals("estAccu1LossRestore"))
                    {
                        // Accumulator loss pairs follow the same fault/restore mapping for
                        // accumulators 1 and 2 independently.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_Accu1Loss"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estAccu1Loss"));
                        }
                    }
                    else if (eventSubType.Equals("estAccu2Loss") || eventSubType.Equals("estAccu2LossRestore"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_Accu2Loss"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estAccu2Loss"));
                        }
                    }
                    else if (eventSubType.Equals("estBatteryLoss") || eventSubType.Equals("estBatteryLossRestore"))
                    {
                        // Battery loss pair; estBatteryLoss sends true and estBatteryLossRestore
                        // sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_BatteryLoss"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estBatteryLoss"));
                        }
                    }
                    else if (eventSubType.Equals("estBatteryOverload") || eventSubType.Equals("estBatteryNormalLoad"))
                    {
                        // Overload is paired with estBatteryNormalLoad rather than a Restore
                        // subtype; normal load sends false to BatteryOverload.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_BatteryOverload"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estBatteryOverload"));
                        }
                    }
                    else if (eventSubType.Equals("estBatteryOverTemp") || eventSubType.Equals("estBatteryOverTempRestore"))
                    {
                        // Over-temperature pair; estBatteryOverTemp sends true and its restore
                        // sends false to BatteryOverTemperature.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_BatteryOverTemperature"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estBatteryOverTemp"));
                        }
                    }
                    else if (eventSubType.Equals("estElectricCurrentBig") || eventSubType.Equals("estElectricCurrentBigRestore"))
                    {
                        // estElectricCurrentBig sends true and its restore sends false to
                        // ElectricCurrentBig.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_ElectricCurrentBig"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estElectricCurrentBig"));
                        }
                    }
                    else if (eventSubType.Equals("estPowerSupplyUnitLoss") || eventSubType.Equals("estPowerSupplyUnitLossRestore"))
                    {
                        // Power supply unit loss pair, written to PowerSupplyUnitLoss with the
                        // same fault to true, restore to false rule.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_PowerSupplyUnitLoss"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estPowerSupplyUnitLoss"));
                        }
                    }
                    else if (eventSubType.Equals("estVoltagePanelLow") || eventSubType.Equals("estVoltagePanelLowRestore"))
                    {
                        // The voltage cases form a low group and a loss group, each for the panel
                        // and three external supplies. Every subtype writes its own property,
                        // where the fault subtype sends true and its Restore form sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_VoltagePanelLow"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estVoltagePanelLow"));
                        }
                    }
                    else if (eventSubType.Equals("estVoltageExternal1Low") || eventSubType.Equals("estVoltageExternal1LowRestore"))
                    {
                        // External supply 1 low; the suffix key is spelled VoltageExtern1Low while
                        // the subtype uses External.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_VoltageExtern1Low"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estVoltageExternal1Low"));
                        }
                    }
                    else if (eventSubType.Equals("estVoltageExternal2Low") || eventSubType.Equals("estVoltageExternal2LowRestore"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_VoltageExtern2Low"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estVoltageExternal2Low"));
                        }
                    }
                    else if (eventSubType.Equals("estVoltageExternal3Low") || eventSubType.Equals("estVoltageExternal3LowRestore"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_VoltageExtern3Low"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estVoltageExternal3Low"));
                        }
                    }
                    else if (eventSubType.Equals("estVoltagePanelLoss") || eventSubType.Equals("estVoltagePanelLossRestore"))
                    {
                        // The loss group starts here; panel loss and the three external losses use
                        // properties separate from the low group, so a loss event does not change
                        // a low-voltage property.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_VoltagePanelLoss"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estVoltagePanelLoss"));
                        }
                    }
                    else if (eventSubType.Equals("estVoltageExternal1Loss") || eventSubType.Equals("estVoltageExternal1LossRestore"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_VoltageExtern1Loss"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estVoltageExternal1Loss"));
                        }
                    }
                    else if (eventSubType.Equals("estVoltageExternal2Loss") || eventSubType.Equals("estVoltageExternal2LossRestore"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_VoltageExtern2Loss"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estVoltageExternal2Loss"));
                        }
                    }
                    else if (eventSubType.Equals("estVoltageExternal3Loss") || eventSubType.Equals("estVoltageExternal3LossRestore"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPeripheralChannelName(channel, "SpNameSuffix_VoltageExtern3Loss"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estVoltageExternal3Loss"));
                        }
                    }
                }
            }

            //Channel is Input
            if (channel.ClassName == ClassNames.CN_INPUT)
            {
                // The owner channel is part of the input's property name, so it is resolved again
                // here rather than reusing parentChannel, although both come from GetChannel on
                // channel.Owner.
                HoneywellMbSecureChannel owner = GetChannel(channel.Owner);
                if (eventType.Equals("ccEVAPPVirtualInput"))
                {
                    // Omit pair for the input; estOmit sends true and estUnOmit sends false.
                    if (eventSubType.Equals("estOmit") || eventSubType.Equals("estUnOmit"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromInputChannelName(channel, owner, "SpNameSuffix_OmitState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOmit")));
                        }
                    }
                    else if (eventSubType.Equals("estRelease") || eventSubType.Equals("estNormal"))
                    {
                        // Release pair; estRelease sends true and estNormal sends false to
                        // ReleasesStateSingle.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromInputChannelName(channel, owner, "SpNameSuffix_ReleasesStateSingle"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estRelease")));
                        }
                    }
                    else if (eventSubType.Equals("estFault") || eventSubType.Equals("estFaultRestore"))
                    {
                        // General fault pair; estFault sends true and estFaultRestore sends false
                        // to TroubleState. Circuit break and short circuit below have their own
                        // properties.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromInputChannelName(channel, owner, "SpNameSuffix_TroubleState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estFault")));
                        }
                    }
                    else if (eventSubType.Equals("estBreak") || eventSubType.Equals("estBreakRestore"))
                    {
                        // Circuit break pair, written to TroubleCircuitBreak.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromInputChannelName(channel, owner, "SpNameSuffix_TroubleCircuitBreak"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estBreak")));
                        }
                    }
                    else if (eventSubType.Equals("estShortCircuit") || eventSubType.Equals("estShortCircuitRestore"))
                    {
                        // Short circuit pair, written to the property with suffix key
                        // SpNameSuffix_TroubleShortCirquit, spelled as the key requires.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromInputChannelName(channel, owner, "SpNameSuffix_TroubleShortCirquit"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estShortCircuit")));
                        }
                    }
                    else if (eventSubType.Equals("estWalkTestOn") || eventSubType.Equals("estWalkTestOff"))
                    {
                        // Two subtype pairs write the same WalkTestState property: on/off here and
                        // release/normal in the next branch. Whichever pair arrives last sets its
                        // value, for example estWalkTestOn then estWalkTestNormal leaves false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromInputChannelName(channel, owner, "SpNameSuffix_WalkTestState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estWalkTestOn")));
                        }
                    }
                    else if (eventSubType.Equals("estWalkTestRelease") || eventSubType.Equals("estWalkTestNormal"))
                    {
                        // estWalkTestRelease sends true and estWalkTestNormal sends false, to the
                        // same property as the on/off pair above.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromInputChannelName(channel, owner, "SpNameSuffix_WalkTestState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estWalkTestRelease")));
                        }
                    }
                }
            }

            //Channel is Output
            if (channel.ClassName == ClassNames.CN_OUTPUT)
            {
                // Outputs use their owner channel in the property name, resolved the same way as
                // for inputs.
                HoneywellMbSecureChannel owner = GetChannel(channel.Owner);
                if (eventType.Equals("ccEVAPPVirtualOutput"))
                {
                    // An output's on/off state is written to the ReleasesStateSingle property, the
                    // same suffix that inputs use for release; estOn sends true and estOff sends
                    // false.
                    if (eventSubType.Equals("estOn") || eventSubType.Equals("estOff"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromOutputChannelName(channel, owner, "SpNameSuffix_ReleasesStateSingle"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estOn"));
                        }
                    }
                    else if (eventSubType.Equals("estOmit") || eventSubType.Equals("estUnOmit"))
                    {
                        // Omit pair for the output; estOmit sends true and estUnOmit sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromOutputChannelName(channel, owner, "SpNameSuffix_OmitState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOmit")));
                        }
                    }
                }
            }

            //Channel is PIR
            if (channel.ClassName == ClassNames.CN_PIR)
            {
                // PIR events mirror the input handling for omit, release and both walk test pairs,
                // and add a tamper pair; the owner channel again forms part of each name.
                HoneywellMbSecureChannel owner = GetChannel(channel.Owner);
                if (eventType.Equals("ccEVAPPVirtualPIR"))
                {
                    if (eventSubType.Equals("estOmit") || eventSubType.Equals("estUnOmit"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPirChannelName(channel, owner, "SpNameSuffix_OmitState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOmit")));
                        }
                    }
                    else if (eventSubType.Equals("estRelease") || eventSubType.Equals("estNormal"))
                    {
                        // Release pair for the PIR; estRelease sends true and estNormal sends
                        // false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPirChannelName(channel, owner, "SpNameSuffix_ReleasesStateSingle"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estRelease"));
                        }
                    }
                    else if (eventSubType.Equals("estTamper") || eventSubType.Equals("estTamperRestore"))
                    {
                        // Tamper pair for the PIR; estTamper sends true and estTamperRestore sends
                        // false to TamperState.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPirChannelName(channel, owner, "SpNameSuffix_TamperState"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTamper"));
                        }
                    }
                    else if (eventSubType.Equals("estWalkTestOn") || eventSubType.Equals("estWalkTestOff"))
                    {
                        // As for inputs, the on/off pair and the release/normal pair both write
                        // WalkTestState, and the last event received sets its value.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPirChannelName(channel, owner, "SpNameSuffix_WalkTestState"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estWalkTestOn"));
                        }
                    }
                    else if (eventSubType.Equals("estWalkTestRelease") || eventSubType.Equals("estWalkTestNormal"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromPirChannelName(channel, owner, "SpNameSuffix_WalkTestState"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estWalkTestRelease"));
                        }
                    }
                }
            }

            //Channel is smoke det
            if (channel.ClassName == ClassNames.CN_SMOKEDETECTOR)
            {
                // Smoke detectors handle their own event type plus two other types that are only
                // acknowledged with a debug note.
                HoneywellMbSecureChannel owner = GetChannel(channel.Owner);
                if (eventType.Equals("ccEVAPPVirtualSmokeDetector"))
                {
                    if (eventSubType.Equals("estOmit") || eventSubType.Equals("estUnOmit"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, owner, "SpNameSuffix_OmitState"));
                        if (sp != null)
                        {
                            sp.SendValue((eventSubType.Equals("estOmit")));
                        }
                    }
                    else if (eventSubType.Equals("estRelease") || eventSubType.Equals("estNormal"))
                    {
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, owner, "SpNameSuffix_ReleasesStateSingle"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estRelease"));
                        }
                    }
                    else if (eventSubType.Equals("estLowSense") || eventSubType.Equals("estLowSenseRestore"))
                    {
                        // Low sensitivity is reported through the single trouble property:
                        // estLowSense sends true and estLowSenseRestore sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, owner, "SpNameSuffix_TroubleStateSingle"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estLowSense"));
                        }
                    }
                    else if (eventSubType.Equals("estTestPressed") || eventSubType.Equals("estTestReleased"))
                    {
                        // The test button pair writes TestState; estTestPressed sends true and
                        // estTestReleased sends false.
                        eventHandled = true;
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                            HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, owner, "SpNameSuffix_TestState"));
                        if (sp != null)
                        {
                            sp.SendValue(eventSubType.Equals("estTestPressed"));
                        }
                    }
                }
                else if (eventType.Equals("ccEVAPPPartitionTimer"))
                {
                    // Partition timer events on a smoke detector are marked handled so they
                    // produce no not-handled message, and otherwise change nothing.
                    eventHandled = true;
                    PrintMessageToDebugSp("Ignoring event " + eventType + "/" + eventSubType, false, true, true);
                }
                else if (eventType.Equals("ccEVAPPAccessPointUser"))
                {
                    // Same treatment for user events arriving on a smoke detector channel:
                    // handled, noted in debug output, and no property changes.
                    eventHandled = true;
                    //This event uses virtualSmokeDetector!
                    PrintMessageToDebugSp("Ignoring event " + eventType + "/" + eventSubType, false, true, true);
                }
            }

            // Runs after every block, so the message reflects all matching branches together; an
            // event that matched none of them, including a known type with an unlisted subtype,
            // reports not handled with the channel's name.
            if (eventHandled == false)
            {
                PrintMessageToDebugSp("Event (" + eventType + " / " + eventSubType + ") for channel " + channel.Name + " not handled.", false, false, false);
            }
            else
            {
                // Handled events are also reported, with the same text layout but different flag
                // arguments from the not-handled message.
                PrintMessageToDebugSp("Event (" + eventType + " / " + eventSubType + ") for channel " + channel.Name + " handled.", false, true, true);
            }
        }

    }
}
