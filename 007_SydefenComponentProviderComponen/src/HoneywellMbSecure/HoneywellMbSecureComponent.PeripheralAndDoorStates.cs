/*
 * Polls the panel for the current state of peripheral and door objects and writes each reported
 * value into the component's shared properties. Both methods follow the same path. An empty id
 * list is skipped. Otherwise the matching _mbSecure query runs, each returned state is matched to
 * a local channel with GetChannel, and values are written to shared properties whose internal
 * names are built from that channel plus a suffix. Peripheral fields are mapped one by one here,
 * while each door state goes to SetStatus_Door once for each of the door's two peripheral sides.
 * Both methods return false only when the query fails with error code 444.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.Definitions.HoneywellMbSecure;
using Newtonsoft.Json;
using Sydefen.Utils.HoneywellMbSecure;
using DoorGetStateResponse = Sydefen.Utils.HoneywellMbSecure.DoorGetStateResponse;
using PeripheralGetStatusResponse = Sydefen.Utils.HoneywellMbSecure.PeripheralGetStatusResponse;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {

        #region Statusverwaltung
        
        /// <summary>
        /// Queries the states of the peripherals listed in idList and copies every field into that
        /// channel's shared properties. idList goes to Peripheral_GetState unchanged, so its format
        /// is whatever that call accepts. A property that was never created for a channel is looked
        /// up as null and skipped, so each channel only receives the values it has properties for.
        /// The bool result does not say whether anything was updated. It is false only for error
        /// code 444; empty input, empty responses, unknown ids and per-channel exceptions all end
        /// in true.
        /// </summary>
        private bool UpdateStates_Peripheral(string idList)
        {

            // A null or empty list makes no request at all and falls straight through to the final
            // return true.
            if (!string.IsNullOrEmpty(idList))
            {

                // The call reports success through its bool result and hands back the parsed
                // response, the request uri, the raw JSON text and an error code. uri and
                // errorCode are only read in the failure branch below. jsonResponse is also logged
                // when mapping a single channel throws.
                if (_mbSecure.Peripheral_GetState(idList, out PeripheralGetStatusResponse.Peripheral_GetStatusResponse t, out string uri, out string jsonResponse, out int errorCode))
                {

                    // A successful call can still carry no parsed body or no State list. Both
                    // cases end the method with true without touching any property.
                    if ((t != null) && (t.State != null))
                    {
                        // Entries are handled one after another and independently. An exception
                        // while mapping one entry is caught further down and the loop continues
                        // with the next entry. Properties already sent for the failing entry keep
                        // their new values.
                        foreach (PeripheralGetStatusResponse.State s in t.State)
                        {

                            // This lookup sits outside the try block, so an exception raised by
                            // GetChannel is not caught here and leaves the method.
                            var channel = GetChannel(s.Id);

                            // A state whose id has no local channel is logged and skipped. A
                            // response that lists more objects than are configured therefore does
                            // not stop the loop.
                            if (channel == null)
                            {
                                PrintMessageToDebugSp("UpdateStates_Peripheral() channel with id " + s.Id + "not found.", true);
                                continue;
                            }

                            try
                            {
                                // value holds the raw state text for the comparisons in each block
                                // and is reassigned before every use.
                                string value;

                                // One variable serves every lookup below. Each block assigns it
                                // before testing it for null, so a reference left over from an
                                // earlier block is never written to.
                                Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty;

                                // Alle Kanal-Eigenschaften neu setzen:

                                sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_TroubleStateSingle));

                                // A property for this suffix only exists when the channel was
                                // configured with it. When the lookup returns null, nothing is
                                // sent and the block is skipped.
                                if (sharedProperty != null)
                                {
                                    // The trouble state is sent as a tri-state. It is null when
                                    // the TroubleState object or its text is missing, false only
                                    // for the exact text "normal", and true for any other text.
                                    // The comparison is ordinal and case-sensitive, so "Normal"
                                    // also yields true.
                                    if (s.TroubleState == null)
                                    {
                                        sharedProperty.SendValue(null);
                                    }
                                    else
                                    {
                                        value = s.TroubleState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "normal")
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                    }
                                }

                                // Unlike the update-state and active-trouble blocks, the trouble,
                                // omit and bypass properties are written on every poll. A missing
                                // state object resets them to null instead of leaving the last
                                // value.
                                sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_OmitState));

                                if (sharedProperty != null)
                                {
                                    // For omit, the only false value is "unOmit". For example,
                                    // "omit" gives true, an empty text gives null, and a missing
                                    // OmitState object gives null.
                                    if (s.OmitState == null)
                                    {
                                        sharedProperty.SendValue(null);
                                    }
                                    else
                                    {
                                        value = s.OmitState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "unOmit")
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                    }
                                }

                                // The bypass property uses the same mapping as the trouble
                                // property: false only for exactly "normal", null for a missing
                                // object or empty text, and true for every other text.
                                sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_BypassState));

                                if (sharedProperty != null)
                                {
                                    if (s.BypassState == null)
                                    {
                                        sharedProperty.SendValue(null);
                                    }
                                    else
                                    {
                                        value = s.BypassState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "normal")
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                    }
                                }

                                // The update-state properties are only written when UpdateState is
                                // present. When it is missing, all seven keep the value they were
                                // last sent and are not reset to null, unlike the three properties
                                // above.
                                if (s.UpdateState != null)
                                {
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_UpdateState));

                                    if (sharedProperty != null)
                                    {
                                        // The raw state text is forwarded unchanged, including an
                                        // empty string, so this property carries the exact text.
                                        // The six properties below each reduce the same text to
                                        // one boolean.
                                        sharedProperty.SendValue(s.UpdateState.State);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_UpdateStateAbort));

                                    // Each flag below is true only when the text equals its own
                                    // keyword, false for any other non-empty text, and null for an
                                    // empty text. For "inProgress", this block sends false for
                                    // abort, the InProgress block sends true, and the other four
                                    // send false.
                                    if (sharedProperty != null)
                                    {
                                        value = s.UpdateState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "abort")
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                    }

                                    // Same rule with the keyword "error". Because every flag tests
                                    // the same text against a different keyword, at most one of
                                    // the six can be true after a poll.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_UpdateStateError));

                                    if (sharedProperty != null)
                                    {
                                        value = s.UpdateState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "error")
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                    }

                                    // Same rule with the keyword "finished". The comparison is
                                    // case-sensitive, so "Finished" would set this flag to false
                                    // while the raw property still shows the text.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_UpdateStateFinished));

                                    if (sharedProperty != null)
                                    {
                                        value = s.UpdateState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "finished")
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                    }

                                    // Same rule with the keyword "inProgress", compared ordinally.
                                    // The capital P must match for the flag to turn true.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_UpdateStateInProgress));

                                    if (sharedProperty != null)
                                    {
                                        value = s.UpdateState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "inProgress")
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                    }

                                    // Same rule with the keyword "preparing". Empty text gives
                                    // null here just as in the other flags, so a client can tell
                                    // "no state" from "not preparing".
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_UpdateStatePreparing));

                                    if (sharedProperty != null)
                                    {
                                        value = s.UpdateState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "preparing")
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                    }

                                    // Last flag, keyword "restartRequired". A text that matches
                                    // none of the six keywords, for example "idle", leaves all six
                                    // flags false while the raw update-state property still shows
                                    // "idle".
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_UpdateStateRestartRequired));

                                    if (sharedProperty != null)
                                    {
                                        value = s.UpdateState.State;
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            sharedProperty.SendValue(null);
                                        }
                                        else if (value == "restartRequired")
                                        {
                                            sharedProperty.SendValue(true);
                                        }
                                        else
                                        {
                                            sharedProperty.SendValue(false);
                                        }
                                    }

                                }

                                // Active-trouble values are sent exactly as they come from the
                                // response, with no conversion, one property per field. When
                                // ActiveTroubles is missing, this whole block is skipped and every
                                // such property keeps its last value.
                                if (s.ActiveTroubles != null)
                                {
                                    // Each block below reads only s.ActiveTroubles and writes one
                                    // property. Reordering the blocks does not change any value,
                                    // except that an exception stops every block after it for this
                                    // entry.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_TamperState));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.Tamper);
                                    }

                                    // If a channel's configuration only defines some of these
                                    // properties, the other lookups return null and only the
                                    // configured values are sent. For example, a channel with just
                                    // a tamper and a cover-contact property receives exactly those
                                    // two values.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_CoverContactRemoved));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.CoverContactRemoved);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_Masked));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.Masked);
                                    }

                                    // From here the blocks follow the same lookup-then-send
                                    // pattern. The suffix member passed to
                                    // GetSpNameFromPeripheralChannelName and the field read from
                                    // ActiveTroubles carry the same name in every block.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_CommunicationError));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.CommunicationError);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_SignalStrengthToLow));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.SignalStrengthToLow);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_JamSignal));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.JamSignal);
                                    }

                                    // The supply and battery related fields start here. Each is
                                    // forwarded independently, so delayed and immediate variants
                                    // such as PowerLoss and PowerLossDelayed are sent as separate
                                    // properties and are not combined.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_PowerLoss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.PowerLoss);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_LowAccu));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.LowAccu);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_LowBattery));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.LowBattery);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_RamError));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.RamError);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_RomError));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.RomError);
                                    }

                                    // The firmware and memory related fields are sent in the same
                                    // way. None of them is checked for null before sending, so a
                                    // null field reaches the property as null.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_BootloaderError));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.BootloaderError);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_FirmwareIncompatible));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.FirmwareIncompatible);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_WalkTestFailure));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.WalkTestFailure);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_CrcFailure));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.CrcFailure);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_WireFault));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.WireFault);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_GereralFault));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.GereralFault);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_PowerLossDelayed));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.PowerLossDelayed);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_PowerLossDelayedHigh));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.PowerLossDelayedHigh);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_EarthGroundFailure));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.EarthGroundFailure);
                                    }

                                    // The accumulator fields for the first and second unit follow.
                                    // Each delayed variant is written to its own suffix,
                                    // independent of its non-delayed counterpart.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_LowAccuDelayed));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.LowAccuDelayed);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_LowAccu2));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.LowAccu2);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_LowAccu2Delayed));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.LowAccu2Delayed);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_Accu1Bad));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.Accu1Bad);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_Accu2Bad));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.Accu2Bad);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_Accu1Loss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.Accu1Loss);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_Accu2Loss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.Accu2Loss);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_BatteryLoss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.BatteryLoss);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_BatteryOverload));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.BatteryOverload);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_BatteryOverTemperature));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.BatteryOverTemperature);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_ElectricCurrentBig));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.ElectricCurrentBig);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_PowerSupplyUnitLoss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.PowerSupplyUnitLoss);
                                    }

                                    // The voltage fields for the panel and the three external
                                    // supplies are forwarded one by one. "Low" and "Loss" are
                                    // separate fields and separate properties.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_VoltagePanelLow));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.VoltagePanelLow);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_VoltageExtern1Low));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.VoltageExtern1Low);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_VoltageExtern2Low));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.VoltageExtern2Low);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_VoltageExtern3Low));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.VoltageExtern3Low);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_VoltagePanelLoss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.VoltagePanelLoss);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_VoltageExtern1Loss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.VoltageExtern1Loss);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_VoltageExtern2Loss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.VoltageExtern2Loss);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_VoltageExtern3Loss));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.VoltageExtern3Loss);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_AccuTest));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.AccuTest);
                                    }

                                    // The network and communication fault fields are sent
                                    // unchanged like all the fields above.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_WifiFault));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.WifiFault);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_WanFault));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.WanFault);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_LanFault));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.LanFault);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_ZwaveFault));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.ZwaveFault);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_AudioFault));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.AudioFault);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_UsbotgFault));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.UsbotgFault);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_CallularFailure));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.CallularFailure);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_ReportingFailure));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.ReportingFailure);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_DownloaderFailure));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.DownloaderFailure);
                                    }

                                    // The door-locking fault is reported per peripheral channel
                                    // here. Door channels themselves are updated in
                                    // UpdateStates_Doors.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_DoorLockingError));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.DoorLockingError);
                                    }

                                    // The sense and head fields, followed by the two cell fields,
                                    // close the list. They follow the same lookup-then-send
                                    // pattern with no conversion.
                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_HighSense));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.HighSense);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_LowSense));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.LowSense);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_WrongHead));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.WrongHead);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_CellTrouble));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.CellTrouble);
                                    }

                                    sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPeripheralChannelName(channel, HelperFunctions.ChannelSpNameSuffixes.SpNameSuffix_CellEndOfLife));

                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(s.ActiveTroubles.CellEndOfLife);
                                    }
                                }

                            }
                            catch (System.Exception)
                            {
                                // The log names the channel and includes the whole JSON response
                                // but not the exception message. Values sent before the failure
                                // stay in place, and the properties after it are not updated for
                                // this entry on this poll.
                                PrintMessageToDebugSp("Exception request states of input " + channel.Name + ": " + jsonResponse, false);
                            }


                        }
                    }
                }
                else
                {
                    // A failed query is logged with its error code, the returned text and the
                    // request uri. No property is changed on this path.
                    PrintMessageToDebugSp(string.Format("Error request peripheral states: ReturnCode = {0} -> {1}: uri = {2}", errorCode, jsonResponse, uri), false);

                    // This is the only way the method returns false. Any other error code falls
                    // through to return true, so the caller sees the same result as after a
                    // successful poll.
                    if (errorCode == 444)
                    {
                        // Authentication Problem -> das wird sich auch nicht mehr ändern
                        return false;
                    }


                }

            
            }

            // Reached for every outcome except error code 444, including an empty id list, an
            // empty response, unknown ids and exceptions caught per channel.
            return true;
        }

        /// <summary>
        /// Queries the states of the doors listed in idList and hands each state to SetStatus_Door,
        /// once for each of the door's two peripheral sides. For each side, the call also gets the
        /// channel that owns that peripheral. It has the same entry rules as
        /// UpdateStates_Peripheral: an empty list makes no request, and false is returned only when
        /// the query fails with error code 444. This method writes no property itself; all value
        /// mapping happens in SetStatus_Door.
        /// </summary>
        private bool UpdateStates_Doors(string idList)
        {
            if (!string.IsNullOrEmpty(idList))
            {

                // Door_GetState uses the same out-parameter contract as the peripheral query: bool
                // success, parsed response, uri, raw JSON and error code.
                if (_mbSecure.Door_GetState(idList, out DoorGetStateResponse.Door_GetStateResponse t, out string uri, out string jsonResponse, out int errorCode))
                {

                    // A missing body or missing State list ends the method with true, and no door
                    // is updated.
                    if ((t != null) && (t.State != null))
                    {
                        // Each door state is processed independently. An exception for one door is
                        // logged and the loop moves on to the next one.
                        foreach (DoorGetStateResponse.State s in t.State)
                        {
                            
                            // As in the peripheral method, this lookup runs outside the try block.
                            // An unknown id is logged and skipped by the check below.
                            var door = GetChannel(s.Id);

                            if (door == null)
                            {
                                PrintMessageToDebugSp("UpdateStates_Doors() channel with id " + s.Id + "not found.", true);
                                continue;
                            }




                            if (door != null)
                            {
                                // AP1 and AP2 are resolved with GetChannel in the same way as
                                // s.Id. Either side can come back null, and that null is passed on
                                // to SetStatus_Door unchanged.
                                var PeripheralDoor1 = GetChannel(door.AP1);
                                var PeripheralDoor2 = GetChannel(door.AP2);

                                // The owner channels start as null, so a side whose peripheral
                                // channel was not found is passed with a null owner as well.
                                HoneywellMbSecureChannel PeripheralSystemDoor1 = null;
                                HoneywellMbSecureChannel PeripheralSystemDoor2 = null;

                                try
                                {

                                    // scheinbar muss am Doorobject nichts geändert werden.

                                    if (PeripheralDoor1 != null)
                                    {
                                        // The owner is looked up from the peripheral channel, not
                                        // from the door. Two doors whose peripherals share an
                                        // owner therefore get the same owner channel.
                                        PeripheralSystemDoor1 = GetChannel(PeripheralDoor1.Owner);
                                    }

                                    if (PeripheralDoor2 != null)
                                    {
                                        PeripheralSystemDoor2 = GetChannel(PeripheralDoor2.Owner);
                                    }

                                    // SetStatus_Door is called twice with the same door and the
                                    // same state s, once per side. If the first call throws, the
                                    // second side is not updated for this door on this poll.
                                    SetStatus_Door(door, PeripheralDoor1, PeripheralSystemDoor1, s);

                                    SetStatus_Door(door, PeripheralDoor2, PeripheralSystemDoor2, s);


                                }
                                catch (System.Exception ex)
                                {
                                    // Unlike the peripheral handler, this log includes the
                                    // exception message, the door's ObjectID and the whole JSON
                                    // response.
                                    PrintMessageToDebugSp("Exception setting states of door " + door.Name + "(" + door.ObjectID + "): " + jsonResponse + " -> " + ex.Message, false);
                                }



                            }

                        }
                    }
                }
                else
                {
                    // A failed door query is logged with code, returned text and uri, and no door
                    // is changed.
                    PrintMessageToDebugSp(string.Format("Error request door states: ReturnCode = {0} -> {1}: uri = {2}", errorCode, jsonResponse, uri), false);

                    // As in the peripheral method, only code 444 yields false. Other codes fall
                    // through to true.
                    if (errorCode == 444)
                    {
                        // Authentication Problem -> das wird sich auch nicht mehr ändern
                        return false;
                    }


                }

            }
            // Returned for every path other than error code 444, so true does not mean that any
            // door was found or updated.
            return true;
        }

        #endregion
    }
}
