/*
 * Polls the _mbSecure client for the current states of partition members and of partitions named
 * in a caller-supplied id list, and pushes each reported state onto matching shared properties of
 * this component. Both methods follow the same path: one request, then for each returned state
 * entry the channel is looked up by id, a shared property name is built from that channel plus a
 * suffix key, and a value derived from the state text is sent if the property exists. Most
 * properties are tri-state: null for empty text, false for one reference word such as "off" or
 * "normal", true for anything else. Enumerated states are also fanned out into one boolean per
 * known value. A failed request is logged, and only return code 444 makes a method return false.
 * Exceptions inside one entry are logged with the raw response, and the loop moves on to the next
 * entry.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions.HoneywellMbSecure;
using System;
using Sydefen.DataPackets.HoneywellMbSecure;
using static Sydefen.ComponentProvider.Components.LCN.LcnComponent;
using NLog.LayoutRenderers;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.HoneywellMbSecure;
using System.Web;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
        /// <summary>
        /// Requests the states of the partition members in idList with one call and maps each
        /// returned entry onto shared properties of that member's channel. Returns false only when
        /// the request fails with return code 444. It returns true in every other case: when idList
        /// is null or empty and no request is made, when the request succeeds even if some entries
        /// were skipped or threw, and when the request fails with any other code.
        /// </summary>
        private bool UpdateStates_PartitionMembers(string idList)
        {
            // A null or empty list skips the request entirely and falls through to return true, so
            // nothing is sent and nothing is logged.
            if (!string.IsNullOrEmpty(idList))
            {
                // Left unassigned here because the client call below fills it through its out
                // parameter before any read.
                Utils.HoneywellMbSecure.PartitionMemberGetStateResponse.PartitionMember_GetStateResponse response;

                // PartitionMember_GetState reports success as its return value. It hands back the
                // parsed response, the URL it requested, the raw body and the return code through
                // out parameters. In this method the URL, body and code are only used for the log
                // messages in the catch and failure branches.
                if (_mbSecure.PartitionMember_GetState(idList, out response, out string requestUrl, out string responseData, out int returnCode))
                {
                    // A successful call can still yield no parsed response, or a response without
                    // a State list. Both cases end quietly with true and no log message, exactly
                    // like a response with zero entries.
                    if (response is not null)
                    {
                        if (response.State != null)
                        {
                            // Entries are handled independently, in the order the response lists
                            // them. An entry that cannot be matched, or that throws, affects only
                            // itself, and properties already sent for earlier entries stay sent.
                            foreach (Utils.HoneywellMbSecure.PartitionMemberGetStateResponse.State state in response.State)
                            {
                                // The channel is found by the id the response reports, not by
                                // position in idList. An entry therefore maps to its own channel
                                // even if the response order differs from the request order.
                                HoneywellMbSecureChannel channel = GetChannel(state.Id);

                                // Unknown ids are logged and skipped before the owner lookup, so
                                // channel is non-null in everything below this check.
                                if (channel == null)
                                {
                                    // Only the id is logged here, not the response body; the catch
                                    // branch below logs the body instead.
                                    PrintMessageToDebugSp("UpdateStates_PartitionMembers() channel with id " + state.Id.ToString() + "not found.", true, false, false);
                                    continue;
                                }

                                // The owning partition's channel is found through channel.Owner
                                // and passed, with the member channel, into every property name
                                // built below. It is not checked for null here, so a missing owner
                                // is handled, or not, by
                                // HelperFunctions.GetSpNameFromPartitionMemberChannelName.
                                HoneywellMbSecureChannel channelOfPartition = GetChannel(channel.Owner);

                                // Every read of the nested state objects is inside this try. If a
                                // nested object such as AlarmState or OmitState is null, the
                                // dereference throws and is caught below. Only this entry is
                                // abandoned, and any properties already sent for it before the
                                // throw keep their new values.
                                try
                                {
                                    // Initialised to "" because the smoke-detector branch reads it
                                    // again after its own lookup block. If the AlarmState property
                                    // is not found, stateString is still "" there, so the reset of
                                    // the per-type alarm flags is skipped.
                                    string stateString = "";

                                    // Reused for every lookup in this entry. Each lookup
                                    // overwrites it, and each send has its own null check, because
                                    // a channel need not own every property that a suffix key
                                    // could name.
                                    Sydefen.Component.Definitions.Communication.SharedProperty sharedPropertyState;

                                    // Only CO2 alarm detectors and smoke detectors get alarm
                                    // properties from a member state. Every other class goes
                                    // straight to the trouble, release, bypass and omit
                                    // properties. The CO2 branch uses the "Single" alarm suffix
                                    // and sends exactly one value, with no per-type reset.
                                    if (channel.ClassName == ClassNames.CO2AlarmDetector)
                                    {
                                        // The property name combines the member channel, its
                                        // owning partition channel and the suffix key, so the same
                                        // suffix yields a different property for each member.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_AlarmStateSingle"));

                                        if (sharedPropertyState != null)
                                        {
                                            // Tri-state mapping, traced: null or "" sends null,
                                            // "off" sends false, and any other text sends true.
                                            // The comparison is exact and case-sensitive, so "Off"
                                            // would send true.
                                            stateString = state.AlarmState.State;

                                            if (string.IsNullOrEmpty(stateString))
                                            {
                                                // Null rather than false keeps a missing or empty
                                                // state apart from a reported "off".
                                                sharedPropertyState.SendValue( null);
                                            }
                                            else
                                            {
                                                if (stateString == "off")
                                                {
                                                    sharedPropertyState.SendValue(false);
                                                }
                                                else
                                                {
                                                    sharedPropertyState.SendValue(true);
                                                }
                                            }
                                        }
                                    }
                                    else if (channel.ClassName == ClassNames.SmokeDetector)
                                    {
                                        // Smoke detectors use the plain AlarmState suffix, not the
                                        // Single one used for CO2 detectors. The mapping is the
                                        // same: null or "" gives null, "off" gives false, and
                                        // anything else gives true.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_AlarmState"));

                                        if (sharedPropertyState != null)
                                        {
                                            // Besides driving this property, the value read here
                                            // decides below whether the five per-type alarm flags
                                            // are reset.
                                            stateString = state.AlarmState.State;

                                            if (string.IsNullOrEmpty(stateString))
                                            {
                                                sharedPropertyState.SendValue( null);
                                            }
                                            else
                                            {
                                                if (stateString == "off")
                                                {
                                                    sharedPropertyState.SendValue(false);
                                                }
                                                else
                                                {
                                                    sharedPropertyState.SendValue(true);
                                                }
                                            }
                                        }

                                        // When the smoke detector reports "off", the five per-type
                                        // alarm properties (fire, panic, intruder, tamper,
                                        // technical) are all set to false. Any other value sends
                                        // nothing to them, so this block can only clear them,
                                        // never set them true. This method reads no per-type alarm
                                        // text for members. The test depends on stateString from
                                        // the block above, so moving that assignment or reordering
                                        // the blocks changes when the reset runs.
                                        if (stateString == "off")
                                        {
                                            // Each of the five lookups is independent, so a
                                            // missing property skips only its own send and the
                                            // others are still cleared.
                                            sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_AlarmStateFire"));

                                            if (sharedPropertyState != null)
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }

                                            // Same clearing step for the panic flag. Its position
                                            // among the five does not matter, since none of them
                                            // reads another's result.
                                            sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_AlarmStatePanic"));

                                            if (sharedPropertyState != null)
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }

                                            // Clearing step for the intruder flag, under the same
                                            // "off" condition as the others.
                                            sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_AlarmStateIntruder"));

                                            if (sharedPropertyState != null)
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }

                                            // Clearing step for the tamper flag.
                                            sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_AlarmStateTamper"));

                                            if (sharedPropertyState != null)
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }

                                            // Clearing step for the technical flag, the last of
                                            // the five reset together when the detector reports
                                            // "off".
                                            sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_AlarmStateTechnical"));

                                            if (sharedPropertyState != null)
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }
                                    }


                                    // Trouble state applies to every member class, including those
                                    // with no alarm properties. Traced: null or "" gives null,
                                    // "normal" gives false, and any other text gives true. Unlike
                                    // the alarm field, the reference word here is "normal", not
                                    // "off".
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_TroubleStateSingle"));

                                    if (sharedPropertyState != null)
                                    {
                                        // Overwrites stateString. This is safe for the
                                        // smoke-detector logic because the reset above has already
                                        // run by this point.
                                        stateString = state.TroubleState.State;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "normal")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Release state accepts two reference words: both "normal" and
                                    // "clear" send false, null or "" send null, and any other text
                                    // sends true. The partition-level release summary in
                                    // UpdateStates_Partitions only accepts "normal", so a "clear"
                                    // there sends true.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_ReleasesStateSingle"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReleaseState.State;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "normal" || stateString == "clear")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Bypass uses "normal" as its only reference word. The mapping
                                    // is the same tri-state one as the trouble field: null, false
                                    // or true.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_BypassState"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.BypassState.State;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "normal")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // The omit state is fanned out into seven one-hot flags, but
                                    // only when the text is non-empty. On null or "" none of the
                                    // seven properties receives anything in this poll, unlike the
                                    // tri-state fields above, which receive null. The property
                                    // lookups are inside this guard too, so an empty omit state
                                    // costs no lookups.
                                    if (!string.IsNullOrEmpty(state.OmitState.State))
                                    {
                                        // Each flag is true exactly when the text equals its own
                                        // value, and false otherwise. A recognised value therefore
                                        // sets one flag true and the other six false. Example:
                                        // "always" sets OmitStateOmitAlways true and the other six
                                        // false. An unrecognised text sets all seven false.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_OmitStateOmit"));

                                        if (sharedPropertyState != null)
                                        {
                                            // "omit" must match exactly; longer values such as
                                            // "omitWhenUnset" do not match here, because ==
                                            // compares the whole string.
                                            if (state.OmitState.State == "omit")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // The compared text is "unOmit" with a capital O; a
                                        // different casing would leave this flag false.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_OmitStateUnOmit"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.OmitState.State == "unOmit")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // The suffix key is OmitStateOmitAlways, but the text
                                        // compared is just "always".
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_OmitStateOmitAlways"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.OmitState.State == "always")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // True only for the exact text "omitWhenFullSet".
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_OmitStateOmitWhenFullSet"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.OmitState.State == "omitWhenFullSet")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // True only for "omitWhenUnset". This value is distinct
                                        // from "omitWhenUnsetOrPartSet", which drives the next
                                        // flag, and exact comparison keeps the two apart.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_OmitStateOmitWhenUnset"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.OmitState.State == "omitWhenUnset")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }


                                        // The suffix key says UnsetOrPartialSet while the compared
                                        // text is "omitWhenUnsetOrPartSet". The key must match the
                                        // property naming, and the text must match the response,
                                        // so each is kept separately.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.OmitState.State == "omitWhenUnsetOrPartSet")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // The text "overrideOmit" drives the property keyed
                                        // OmitStateOverride, the seventh and last omit flag.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionMemberChannelName(channel, channelOfPartition, "SpNameSuffix_OmitStateOverride"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.OmitState.State == "overrideOmit")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // Logs the member channel name together with the whole raw
                                    // response body, not just this entry, and then moves on to the
                                    // next entry. Exception details are not included in the
                                    // message, and the method's result stays true.
                                    PrintMessageToDebugSp("Exception request states of partition member " + channel.Name + ": " + responseData, false, false, false);
                                    continue;
                                }
                            }
                        }

                    }
                }
                else
                {
                    // Failure path: one formatted line with the return code, the raw body and the
                    // request URL, so a failed poll can be reproduced from the log alone.
                    PrintMessageToDebugSp(string.Format("Error request partition member states: ReturnCode = {0} -> {1}: uri = {2}", returnCode, responseData, requestUrl), false, false, false);

                    // Only return code 444 changes the result to false. Every other failure code
                    // is logged and still ends in true, so callers cannot tell those failures
                    // apart from success by the return value.
                    if (returnCode == 444)
                    {
                        return false;
                    }
                }
            }

            // Reached on an empty idList, on any successful request regardless of its content or
            // of exceptions per entry, and on failures other than 444.
            return true;
        }

        /// <summary>
        /// Partition counterpart of UpdateStates_PartitionMembers, with the same request, logging
        /// and return contract (false only on a failed request with code 444). Property names are
        /// built from the partition channel alone by GetSpNameFromPartitionsChannelName, with no
        /// owner channel. Each partition entry is spread over many more sub-fields: alarm, trouble,
        /// release and ready sub-states, omit, bypass and a set state, which is both forwarded as
        /// text and fanned out into flags.
        /// </summary>
        private bool UpdateStates_Partitions(string idList)
        {
            // A null or empty list makes no request and returns true, as in the member method.
            if (!string.IsNullOrEmpty(idList))
            {
                Utils.HoneywellMbSecure.PartitionGetStatesResponse.Partition_GetStatesResponse response;

                // Partition_GetState follows the same out-parameter pattern as the member call;
                // its URL, body and code are again used only for logging.
                if (_mbSecure.Partition_GetState(idList, out response, out string requestUrl, out string responseData, out int returnCode))
                {
                    if (response is not null)
                    {
                        // Null response or null State list ends quietly with true.
                        if (response.State != null)
                        {
                            foreach (Utils.HoneywellMbSecure.PartitionGetStatesResponse.State state in response.State)
                            {
                                // Matched by the reported id, as for members; an unknown id is
                                // logged and skipped, and the remaining entries are still
                                // processed.
                                HoneywellMbSecureChannel channel = GetChannel(state.Id);

                                if (channel == null)
                                {
                                    PrintMessageToDebugSp("UpdateStates_Partitions() channel with id " + state.Id.ToString() + "not found.", true, false, false);
                                    continue;
                                }

                                // As above, a null nested state object throws inside this try.
                                // Sends for this partition stop at that point, earlier sends
                                // stand, and the loop continues with the next partition.
                                try
                                {
                                    // Declared without a value, which is fine because every read
                                    // below follows an assignment in the same block; the
                                    // compiler's definite-assignment check enforces this if blocks
                                    // are moved.
                                    string stateString;

                                    // Summary alarm state: null or "" gives null, "off" gives
                                    // false, and any other text gives true. The six blocks from
                                    // here to the technical alarm all use "off" as the reference
                                    // word.
                                    Sydefen.Component.Definitions.Communication.SharedProperty sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmState"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.AlarmState.State;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // The Always sub-field of AlarmState, with the same "off"
                                    // mapping. Each alarm sub-field is read on its own, so the
                                    // summary and a sub-field can disagree, and each property
                                    // simply mirrors its own field.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateAlways"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.AlarmState.Always;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Fire alarm sub-field. Example: a Fire text of "off" sends
                                    // false, and any other non-empty text sends true.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateFire"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.AlarmState.Fire;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Intruder alarm sub-field, with the same tri-state mapping.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateIntruder"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.AlarmState.Intruder;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Panic alarm sub-field, with the same tri-state mapping.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStatePanic"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.AlarmState.Panic;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Tamper alarm sub-field, with the same tri-state mapping.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateTamper"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.AlarmState.Tamper;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Technical alarm sub-field, the last of the alarm group.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_AlarmStateTechnical"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.AlarmState.Technical;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // The trouble summary uses "normal" as its reference word,
                                    // while the trouble sub-fields below use "off". Traced:
                                    // "normal" gives false here, but "normal" in a sub-field such
                                    // as Informational gives true.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleState"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.TroubleState.State;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "normal")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Informational trouble sub-field, with reference word "off".
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStateInformational"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.TroubleState.Informational;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Trouble sub-field that blocks a full set; "off" gives false.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStatePreventFullSet"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.TroubleState.PreventFullSet;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Trouble sub-field that blocks a part set; "off" gives false.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStatePreventPartSet"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.TroubleState.PreventPartSet;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Trouble sub-field for the night part set; "off" gives false.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStatePreventPartSetNight"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.TroubleState.PreventPartSetNight;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Trouble sub-field that blocks an unset; "off" gives false.
                                    // This is the last of the trouble group.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_TroubleStatePreventUnset"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.TroubleState.PreventUnset;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // The partition release summary accepts only "normal" as
                                    // false. This differs from the member release mapping, which
                                    // also treats "clear" as false, so "clear" here sends true.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesState"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReleasesState.State;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "normal")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Release sub-fields mirror the trouble sub-fields one for one
                                    // and also use "off" as their reference word.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStateInformational"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReleasesState.Informational;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // PreventFullSet release sub-field; "off" gives false.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStatePreventFullSet"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReleasesState.PreventFullSet;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // PreventPartSet release sub-field; "off" gives false.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStatePreventPartSet"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReleasesState.PreventPartSet;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // PreventPartSetNight release sub-field; "off" gives false.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStatePreventPartSetNight"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReleasesState.PreventPartSetNight;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // PreventUnset release sub-field, the last of the release
                                    // group.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReleasesStatePreventUnset"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReleasesState.PreventUnset;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // For partitions the omit state collapses into a single
                                    // tri-state flag instead of the member method's seven one-hot
                                    // flags. Only "unOmit" gives false, null or "" gives null, and
                                    // every other text gives true. Example: "always" or
                                    // "overrideOmit" both send true.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_OmitState"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.OmitState.State;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "unOmit")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }


                                    // Bypass summary: "normal" gives false, null or "" gives null,
                                    // and anything else gives true.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_BypassState"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.BypassState.State;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "normal")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Ready sub-fields use "off" as their reference word. Each
                                    // sub-field is mapped to its own property, so readiness for
                                    // full set, part set, night part set and unset are reported
                                    // separately.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForFullSet"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReadyState.ReadyForFullSet;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Readiness for part set; "off" gives false.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForPartSet"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReadyState.ReadyForPartSet;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Readiness for the night part set; "off" gives false.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForPartSetNight"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReadyState.ReadyForPartSetNight;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // Readiness for unset, the last of the ready group.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_ReadyStateReadyForUnset"));

                                    if (sharedPropertyState != null)
                                    {
                                        stateString = state.ReadyState.ReadyForUnset;

                                        if (string.IsNullOrEmpty(stateString))
                                        {
                                            sharedPropertyState.SendValue( null);
                                        }
                                        else
                                        {
                                            if (stateString == "off")
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                        }
                                    }

                                    // The set state is forwarded as raw text with no tri-state
                                    // mapping, so this property receives a string, or null or ""
                                    // exactly as reported, rather than a boolean. It is sent
                                    // before and independently of the flags below.
                                    sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetState"));

                                    if (sharedPropertyState != null)
                                    {
                                        sharedPropertyState.SendValue(state.SetState.State);
                                    }

                                    // A non-empty set state is also fanned out into ten one-hot
                                    // flags. Each flag is true only for an exact text match, so a
                                    // known value sets one flag and an unknown one sets all ten
                                    // false. On null or "" the flags receive nothing this poll,
                                    // while the raw property above still received that empty
                                    // value.
                                    if (!string.IsNullOrEmpty(state.SetState.State))
                                    {
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateAny"));

                                        if (sharedPropertyState != null)
                                        {
                                            // "any" drives SetStateAny.
                                            if (state.SetState.State == "any")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // The property keyed SetStateDefault is driven by the text
                                        // "prevState", not by a value named "default"; key and
                                        // text are matched independently.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateDefault"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "prevState")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // True only for "forceFullSet". A plain "fullSet" sets the
                                        // SetStateFullSet flag instead, because the comparison is
                                        // whole-string.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateForceFullSet"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "forceFullSet")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // True only for "forcePartSet".
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateForcePartSet"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "forcePartSet")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // True only for the exact text "fullSet", so "fullSetMax"
                                        // leaves this flag false.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateFullSet"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "fullSet")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // "fullSetMax" drives its own flag, kept apart from
                                        // "fullSet" by exact comparison.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateFullSetMax"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "fullSetMax")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // True only for the exact text "partSet". The longer
                                        // "partSetInstant" and "partSetNight" each drive their own
                                        // flag.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStatePartSet"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "partSet")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // "partSetInstant" drives SetStatePartSetInstant.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStatePartSetInstant"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "partSetInstant")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // "partSetNight" drives SetStatePartSetNight.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStatePartSetNight"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "partSetNight")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }

                                        // The compared text is "unSet" with a capital S; other
                                        // casings leave this flag false. This is the last of the
                                        // ten set flags.
                                        sharedPropertyState = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPartitionsChannelName(channel, "SpNameSuffix_SetStateUnset"));

                                        if (sharedPropertyState != null)
                                        {
                                            if (state.SetState.State == "unSet")
                                            {
                                                sharedPropertyState.SendValue(true);
                                            }
                                            else
                                            {
                                                sharedPropertyState.SendValue(false);
                                            }
                                        }
                                    }

                                }
                                catch (Exception)
                                {
                                    // Logs the partition channel name with the entire raw response
                                    // body, then continues with the next entry. The exception
                                    // itself is not logged, and the method's result stays true.
                                    PrintMessageToDebugSp("Exception request states of partition " + channel.Name + ": " + responseData, false, false, false);
                                    continue;
                                }
                            }
                        }

                    }
                }
                else
                {
                    // Same failure logging as the member method: return code, raw body and request
                    // URL in one line.
                    PrintMessageToDebugSp(string.Format("Error request partition states: ReturnCode = {0} -> {1}: uri = {2}", returnCode, responseData, requestUrl), false, false, false);

                    // As in the member method, only 444 yields false; any other failure code is
                    // logged and ends in true.
                    if (returnCode == 444)
                    {
                        return false;
                    }
                }
            }

            // True on an empty idList, on any successful request, and on any failure whose code is
            // not 444.
            return true;
        }
    }
}
