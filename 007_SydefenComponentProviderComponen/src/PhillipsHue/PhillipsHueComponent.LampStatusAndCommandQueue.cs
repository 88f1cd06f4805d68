/*
 * Turns lamp status reports from the Hue client into shared-property updates, and feeds lamp,
 * group, alert, effect, scene and increment commands to the client from a background queue.
 * _Hue_OnLampStatusReceived resolves each reported lamp to its configured channel through
 * _LampIdToChannelIdMap, _ChannelMap and _Property_Channels, and publishes a value only when it
 * differs from the last one seen, unless FirstStartLightInfos forces a full send.
 * AddLampCommandDelayed and AddGroupCommandDelayed debounce requests in timestamp maps that
 * DelayCommandTaskFunction polls; due IDs go to AddCommand. AddCommand enqueues into
 * _CommandsToSend, and StartCommandTask runs SendCommandsTaskFunction, which drains that queue in
 * order through the client. A timer handler checks the connection and publishes its state.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.LocationInformation;

using Sydefen.Definitions;
using Sydefen.Definitions.PhillipsHue;

using Sydefen.Definitions.DataPoint;

using Sydefen.Utils;
using Sydefen.Utils.PhillipsHue;



namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public partial class PhillipsHueComponent : SydefenComponent
    {             
        #region PhillipsHum - Status Updates

        /// <summary>
        /// Handles one status report from the bridge client. Descriptive lamp properties are
        /// compared against the copy kept in the channel config. On/off, hue, saturation,
        /// brightness, colour temperature and RGB are compared against the last values stored in
        /// the _Lamps entry. Unchanged values therefore produce no output. FirstStartLightInfos
        /// forces every value out for one pass, and it is cleared only after a report that carries
        /// a lamp list.
        /// </summary>
        private void _Hue_OnLampStatusReceived(PhillipsHueLightSatesReceivedEventArgs Args)
        {
            // An empty response skips only the two diagnostic outputs; the lamp list below is
            // still processed.
            if (Args.response != "")
            {
                if (Verbose == true)
                {
                    // The raw and formatted responses are both published only while Verbose is
                    // set. Each starts with the local long time, then a colon and a line break,
                    // then the response text.
                    _SPOutStatusUpdates.SendValue(DateTime.Now.ToLongTimeString() + ":" + Environment.NewLine + Args.response);
                }
                if (Verbose == true)
                {
                    _SPOutStatusUpdatesFormated.SendValue(DateTime.Now.ToLongTimeString() + ":" + Environment.NewLine + Args.responseFormated);
                }
            }

            // With no lamp list, nothing is compared and FirstStartLightInfos is left unchanged. A
            // pending full send therefore waits for the next report that has lamps.
            if (Args.Lamps != null)
            {
                foreach (Lamp CurrentLamp in Args.Lamps)
                {
                    // The try wraps a single lamp. An exception for it, such as a missing _Lamps
                    // entry, is traced below, and the loop continues with the next lamp.
                    try
                    {
                        // Check lamp status changes
                        if (_LampIdToChannelIdMap.ContainsKey(CurrentLamp.GetLampNumber()) == true)
                        {
                            // The lookup runs from lamp number to channel id, then to channel
                            // name, then to channel config. If any link is missing, the lamp is
                            // skipped without any output or trace.
                            string ChannelId = _LampIdToChannelIdMap[CurrentLamp.GetLampNumber()];
                            if (_ChannelMap.ContainsKey(ChannelId) == true)
                            {
                                string ChannelName = _ChannelMap[ChannelId];

                                if (_Property_Channels.Contains(ChannelName) == true)
                                {
                                    PhillipsHueChannel ChannelConfig = _Property_Channels[ChannelName];

                                    // These locals receive a snapshot of the lamp entry's
                                    // last-sent values inside the lock further down. The change
                                    // checks compare against this snapshot because parts of the
                                    // entry are overwritten with the new report first. The
                                    // nullable ones stay null when nothing has been sent yet, or
                                    // when the locked block fails before reaching them.
                                    bool? LastStateSentToSp = null;
                                    double? HueLastSentToSp = null;
                                    double? SaturationLastSentToSp = null;
                                    double? BrightnessLastSentToSp = null;
                                    double? ColorTemperatureLastSentToSp = null;
                                    // The previous CIE x, y and brightness, used only to decide
                                    // whether RGB has to be recomputed and republished.
                                    double LastReportedX = 0;
                                    double LastReportedY = 0;
                                    double LastReportedBri = 0;
                                    // This is read from the lamp entry before the timeout check
                                    // further down, so the check compares against the lamp's real
                                    // last send time.
                                    int LastSendCommandTimeStamp = 0;

                                    // Check channel properties
                                    if ((FirstStartLightInfos == true) || (ChannelConfig.Alert != CurrentLamp.Alert))
                                    {
                                        // Update SP with the alert state (e.g. system busy or system search)
                                        SharedProperty ExportedSPLampStateAlert = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampStateAlert"));
                                        // GetSharedPropertyByInternalName returns null when no
                                        // property carries the derived name, so each send is
                                        // guarded. The channel config field is assigned either
                                        // way, which makes it the reference for the next change
                                        // check.
                                        if (ExportedSPLampStateAlert != null)
                                        {
                                            ExportedSPLampStateAlert.SendValue(CurrentLamp.Alert);
                                        }
                                        ChannelConfig.Alert = CurrentLamp.Alert;
                                    }

                                    // Effect, colour mode, type, manufacturer, model id, software
                                    // version and unique id follow the same rule as the alert.
                                    // Each is sent when FirstStartLightInfos is set or the
                                    // reported value differs from the one stored in the channel
                                    // config.
                                    if ((FirstStartLightInfos == true) || (ChannelConfig.Effect != CurrentLamp.Effect))
                                    {
                                        // Update SP with the effect state
                                        SharedProperty ExportedSPLampStateEffect = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampStateLastEffect"));
                                        if (ExportedSPLampStateEffect != null)
                                        {
                                            ExportedSPLampStateEffect.SendValue(CurrentLamp.Effect);
                                        }
                                        ChannelConfig.Effect = CurrentLamp.Effect;
                                    }

                                    if ((FirstStartLightInfos == true) || (ChannelConfig.ColorMode != CurrentLamp.ColorMode))
                                    {
                                        // Update SP with the colormode state
                                        SharedProperty ExportedSPLampStateColorMode = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampStateColorMode"));
                                        if (ExportedSPLampStateColorMode != null)
                                        {
                                            ExportedSPLampStateColorMode.SendValue(CurrentLamp.ColorMode);
                                        }
                                        ChannelConfig.ColorMode = CurrentLamp.ColorMode;
                                    }

                                    if ((FirstStartLightInfos == true) || (ChannelConfig.LampType != CurrentLamp.Type))
                                    {
                                        // Update SP with the lamp type state
                                        SharedProperty ExportedSPLampType = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampType"));
                                        if (ExportedSPLampType != null)
                                        {
                                            ExportedSPLampType.SendValue(CurrentLamp.Type);
                                        }
                                        ChannelConfig.LampType = CurrentLamp.Type;
                                    }

                                    if ((FirstStartLightInfos == true) || (ChannelConfig.Manufacturer != CurrentLamp.ManufacturerName))
                                    {
                                        // Update SP with the manufacturer name
                                        SharedProperty ExportedSPLampManufacturerName = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampCommonManufacturerName"));
                                        if (ExportedSPLampManufacturerName != null)
                                        {
                                            ExportedSPLampManufacturerName.SendValue(CurrentLamp.ManufacturerName);
                                        }
                                        ChannelConfig.Manufacturer = CurrentLamp.ManufacturerName;
                                    }

                                    if ((FirstStartLightInfos == true) || (ChannelConfig.ModelId != CurrentLamp.ModelId))
                                    {
                                        // Update SP with ModelID
                                        SharedProperty ExportedSPLampModelId = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampCommonModelId"));
                                        if (ExportedSPLampModelId != null)
                                        {
                                            ExportedSPLampModelId.SendValue(CurrentLamp.ModelId);
                                        }
                                        ChannelConfig.ModelId = CurrentLamp.ModelId;
                                        // The model id is also copied into the _Lamps entry for
                                        // this channel number. That indexer throws when no entry
                                        // exists; the per-lamp catch then ends processing of this
                                        // lamp.
                                        _Lamps[ChannelConfig.Number].ModelId = CurrentLamp.ModelId;
                                    }

                                    if ((FirstStartLightInfos == true) || (ChannelConfig.SwVersion != CurrentLamp.SwVersion))
                                    {
                                        // Update SP with SwVersion
                                        SharedProperty ExportedSPLampSwVersion = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampCommonSwVersion"));
                                        if (ExportedSPLampSwVersion != null)
                                        {
                                            ExportedSPLampSwVersion.SendValue(CurrentLamp.SwVersion);
                                        }
                                        ChannelConfig.SwVersion = CurrentLamp.SwVersion;
                                    }

                                    if ((FirstStartLightInfos == true) || (ChannelConfig.UniqueId != CurrentLamp.UniqueId))
                                    {
                                        // Update SP with UniqueId
                                        SharedProperty ExportedSPLampUniqueId = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampCommonUniqueId"));
                                        if (ExportedSPLampUniqueId != null)
                                        {
                                            ExportedSPLampUniqueId.SendValue(CurrentLamp.UniqueId);
                                        }
                                        ChannelConfig.UniqueId = CurrentLamp.UniqueId;
                                    }

                                    // Check if the lamp was unreachable and triggered so a complete update to send all statuses to the SPs, if it is reachable again.
                                    if(ChannelConfig.Reachable != CurrentLamp.Reachable)
                                    {
                                        // This is set after this lamp's descriptive properties
                                        // were already checked. For this lamp it forces only the
                                        // value properties below, while every later lamp in the
                                        // same report gets a full send. The flag is cleared again
                                        // once the report's lamp loop ends.
                                        FirstStartLightInfos = true;
                                    }

                                    // Reachability is sent only when it changes;
                                    // FirstStartLightInfos does not force it. The value is wrapped
                                    // as a boolean data point.
                                    if (ChannelConfig.Reachable != CurrentLamp.Reachable)
                                    {
                                        // Update SP with REACHABLE
                                        SharedProperty ExportedSPReachable = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampStateReachable"));
                                        if (ExportedSPReachable != null)
                                        {
                                            ExportedSPReachable.SendValue(new DataPointBooleanValue(CurrentLamp.Reachable));
                                        }
                                    }

                                    // The unreachable branch runs only when Reachable holds a bool
                                    // equal to false. Every other value falls through to the else
                                    // branch and is handled as reachable.
                                    if (CurrentLamp.Reachable.GetType() == typeof(bool))
                                    {
                                        if ((bool)CurrentLamp.Reachable == false)
                                        {
                                            // This is checked before ChannelConfig.Reachable is
                                            // overwritten. The null resets below therefore go out
                                            // once per transition to unreachable, not on every
                                            // report while the lamp stays away.
                                            if (ChannelConfig.Reachable != CurrentLamp.Reachable)
                                            {
                                                ChannelConfig.Reachable = CurrentLamp.Reachable;
                                                // We don't know the state anymore, lamp is not reachable

                                                // Update SPs
                                                SharedProperty ExportedSPOnOff = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SP_NAME_SUFFIX_ONOFF_STATUS"));
                                                // Each status property is set to null because the
                                                // lamp's actual state can't be known while it is
                                                // unreachable. The last-sent values in _Lamps are
                                                // not touched here. The full send forced by the next
                                                // reachability change refills every property once
                                                // the lamp is back.
                                                if (ExportedSPOnOff != null)
                                                {
                                                    ExportedSPOnOff.SendValue((object)null);
                                                }

                                                SharedProperty ExportedSPHue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "HUE_STATUS"));
                                                if (ExportedSPHue != null)
                                                {
                                                    ExportedSPHue.SendValue((object)null);
                                                }

                                                SharedProperty ExportedSPSaturation = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SATTURATION_STATUS"));
                                                if (ExportedSPSaturation != null)
                                                {
                                                    ExportedSPSaturation.SendValue((object)null);
                                                }

                                                SharedProperty ExportedSPBrightness = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "BRIGHTNESS_STATUS"));
                                                if (ExportedSPBrightness != null)
                                                {
                                                    ExportedSPBrightness.SendValue((object)null);
                                                }

                                                SharedProperty ExportedSPColortemperature = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampStateColorTemperature_Status"));
                                                if (ExportedSPColortemperature != null)
                                                {
                                                    ExportedSPColortemperature.SendValue((object)null);
                                                }

                                                // RGB
                                                SharedProperty ExportedSPredValue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "StatusRed"));
                                                // The RGB status properties are cleared as well.
                                                // Their bidirectional counterparts are not part of
                                                // the reset below, which covers on/off, hue,
                                                // saturation, brightness and colour temperature
                                                // only.
                                                if (ExportedSPredValue != null)
                                                {
                                                    ExportedSPredValue.SendValue((Byte?)null);
                                                }

                                                SharedProperty ExportedSPgreenValue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "StatusGreen"));
                                                if (ExportedSPgreenValue != null)
                                                {
                                                    ExportedSPgreenValue.SendValue((Byte?)null);
                                                }

                                                SharedProperty ExportedSPblueValue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "StatusBlue"));
                                                if (ExportedSPblueValue != null)
                                                {
                                                    ExportedSPblueValue.SendValue((Byte?)null);
                                                }

                                                // The bidirectional properties are cleared only
                                                // under _Property_ReflectOnBidirectionalDatapoints.
                                                // This is the same condition under which status
                                                // values are mirrored into them further down.
                                                if(_Property_ReflectOnBidirectionalDatapoints == true)
                                                {
                                                    // Reset also bidirectional SPs
                                                    SharedProperty BiSPNameSuffixLampStateOn = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "ONOFF"));
                                                    if (BiSPNameSuffixLampStateOn != null)
                                                    {
                                                        BiSPNameSuffixLampStateOn.SendValue((object)null);
                                                    }

                                                    SharedProperty BiSPNameSuffixLampStateHue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "HUE"));
                                                    if (BiSPNameSuffixLampStateHue != null)
                                                    {
                                                        BiSPNameSuffixLampStateHue.SendValue((object)null);
                                                    }

                                                    SharedProperty BiSPNameSuffixLampStateSattuaration = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SATTURATION"));
                                                    if (BiSPNameSuffixLampStateSattuaration != null)
                                                    {
                                                        BiSPNameSuffixLampStateSattuaration.SendValue((object)null);
                                                    }

                                                    SharedProperty BiSPNameSuffixLampStateBrightness = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "BRIGHTNESS"));
                                                    if (BiSPNameSuffixLampStateBrightness != null)
                                                    {
                                                        BiSPNameSuffixLampStateBrightness.SendValue((object)null);
                                                    }

                                                    SharedProperty BiSPNameSuffixLampStateColorTemperature = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampStateColorTemperature"));
                                                    if (BiSPNameSuffixLampStateColorTemperature != null)
                                                    {
                                                        BiSPNameSuffixLampStateColorTemperature.SendValue((object)null);
                                                    }

                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Storing reachability here means a lamp returning
                                            // from unreachable triggers the forced full send only
                                            // once, not again on the following report.
                                            ChannelConfig.Reachable = CurrentLamp.Reachable;

                                            // Check if there are new (different) lamp states to send to the SPs
                                            if (FirstStartLightInfos == true || CurrentLamp.LastStateSentToSp.HasValue == false || CurrentLamp.LastStateSentToSp == true || _Lamps[ChannelConfig.Number].State == true)                                                
                                            {
                                                // This delay keeps a status report from overwriting
                                                // values that were just commanded.
                                                if (_Lamps.ContainsKey(ChannelConfig.Number) == true)
                                                {
                                                    // The status block is skipped only when the pass is
                                                    // not a full send, the reported lamp's
                                                    // LastStateSentToSp is false, and the stored lamp
                                                    // state is off. If the channel number has no _Lamps
                                                    // entry, the timestamp stays 0 for the delay check.
                                                    LastSendCommandTimeStamp = _Lamps[ChannelConfig.Number]._LastSendCommandTimeStamp;
                                                }
                                                // A report arriving before
                                                // MinStatusUpdateDelayAfterSendCommand has passed is
                                                // discarded, not deferred. Nothing from it is
                                                // stored, so the next report after the delay carries
                                                // the values.
                                                if (TimeFunctions.IsTimeoutEllapsed(LastSendCommandTimeStamp, MinStatusUpdateDelayAfterSendCommand) == true)
                                                {
                                                    // The snapshot and the overwrite happen together
                                                    // under lockLamps. The lock covers only the _Lamps
                                                    // entry, and every property send below runs outside
                                                    // it. Any exception inside the block is discarded.
                                                    lock (lockLamps)
                                                    {
                                                        try
                                                        {
                                                            // Backup last sent to SP States to check detected changes
                                                            LastStateSentToSp = _Lamps[ChannelConfig.Number].LastStateSentToSp;
                                                            // The last-sent hue, saturation, brightness and
                                                            // colour temperature are only read here. Each is
                                                            // written later, and only when its property is
                                                            // actually sent.
                                                            HueLastSentToSp = _Lamps[ChannelConfig.Number].LastHueSentToSp;
                                                            SaturationLastSentToSp = _Lamps[ChannelConfig.Number].LastSaturationSentToSp;
                                                            BrightnessLastSentToSp = _Lamps[ChannelConfig.Number].LastBrightnessSentToSp;
                                                            ColorTemperatureLastSentToSp = _Lamps[ChannelConfig.Number].LastColorTemperatureSentToSp;

                                                            // The last reported x, y and brightness are
                                                            // overwritten a few lines below in the same lock.
                                                            // These copies are then the only record of the
                                                            // previous report.
                                                            LastReportedX = _Lamps[ChannelConfig.Number].LastReportedX;
                                                            LastReportedY = _Lamps[ChannelConfig.Number].LastReportedY;
                                                            LastReportedBri = _Lamps[ChannelConfig.Number].LastReportedBri;

                                                            LastSendCommandTimeStamp = _Lamps[ChannelConfig.Number]._LastSendCommandTimeStamp;

                                                            // Now write the new States
                                                            _Lamps[ChannelConfig.Number].LastStateSentToSp = CurrentLamp.State;
                                                            // With _Property_IgnoreBrightnessIfOff set, an off
                                                            // report leaves the stored Brightness at its
                                                            // previous value. LastReportedBri and the brightness
                                                            // status property still take the reported value.
                                                            if ((_Property_IgnoreBrightnessIfOff == false) || (CurrentLamp.State == true))
                                                            {
                                                                _Lamps[ChannelConfig.Number].Brightness = CurrentLamp.Brightness;
                                                            }
                                                            _Lamps[ChannelConfig.Number].State = CurrentLamp.State;
                                                            _Lamps[ChannelConfig.Number].Hue = CurrentLamp.Hue;
                                                            _Lamps[ChannelConfig.Number].Saturation = CurrentLamp.Saturation;
                                                            _Lamps[ChannelConfig.Number].LastReportedX = CurrentLamp.CIEx;
                                                            _Lamps[ChannelConfig.Number].LastReportedY = CurrentLamp.CIEy;
                                                            // LastReportedBri follows the bridge regardless of
                                                            // on state. RGB change detection therefore reacts to
                                                            // brightness changes even while Brightness itself is
                                                            // held.
                                                            _Lamps[ChannelConfig.Number].LastReportedBri = CurrentLamp.Brightness;
                                                            _Lamps[ChannelConfig.Number].ColorTemperature = CurrentLamp.ColorTemperature;
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }

                                                    // Without an entry, the locked block above already
                                                    // threw inside its try, so nothing is published for
                                                    // this lamp.
                                                    if (_Lamps.ContainsKey(ChannelConfig.Number) == true)
                                                    {
                                                        // Update ON/OFF state SP
                                                        if (FirstStartLightInfos == true || CurrentLamp.State.Equals(LastStateSentToSp) == false)
                                                        {
                                                            // Equals is called against the snapshot. A null
                                                            // snapshot differs from any non-null reported state,
                                                            // so the first report after startup publishes
                                                            // on/off. The reported state is then recorded as
                                                            // last-sent.
                                                            SharedProperty ExportedSPOnOff = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SP_NAME_SUFFIX_ONOFF_STATUS"));
                                                            if (ExportedSPOnOff != null)
                                                            {
                                                                ExportedSPOnOff.SendValue(CurrentLamp.State);
                                                            }
                                                            if(_Property_ReflectOnBidirectionalDatapoints == true)
                                                            {
                                                                // Reflect on bidirectional SP aswell
                                                                SharedProperty BiSPNameSuffixLampStateOn = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "ONOFF"));
                                                                if (BiSPNameSuffixLampStateOn != null)
                                                                {
                                                                    BiSPNameSuffixLampStateOn.SendValue(CurrentLamp.State);
                                                                }
                                                            }

                                                            _Lamps[ChannelConfig.Number].LastStateSentToSp = CurrentLamp.State;
                                                        }

                                                        // Update HUE SP
                                                        if (FirstStartLightInfos == true || CurrentLamp.Hue.Equals(HueLastSentToSp) == false)
                                                        {
                                                            // The status property and, when reflecting is
                                                            // enabled, the bidirectional one both receive the
                                                            // value converted by GetUnscaledHue. The raw bridge
                                                            // value is what gets stored as last-sent, so later
                                                            // comparisons stay in bridge units.
                                                            SharedProperty ExportedSPHue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "HUE_STATUS"));
                                                            if (ExportedSPHue != null)
                                                            {
                                                                ExportedSPHue.SendValue(HelperFunctions.GetUnscaledHue(CurrentLamp.Hue));
                                                            }

                                                            if (_Property_ReflectOnBidirectionalDatapoints == true)
                                                            {
                                                                SharedProperty BiSPNameSuffixLampStateHue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "HUE"));
                                                                if (BiSPNameSuffixLampStateHue != null)
                                                                {
                                                                    BiSPNameSuffixLampStateHue.SendValue(HelperFunctions.GetUnscaledHue(CurrentLamp.Hue));
                                                                }
                                                            }

                                                            // This is stored only after the send, so a report
                                                            // discarded by the command delay never marks a value
                                                            // as published.
                                                            _Lamps[ChannelConfig.Number].LastHueSentToSp = CurrentLamp.Hue;
                                                        }

                                                        // Update Saturation SP
                                                        if (FirstStartLightInfos == true || CurrentLamp.Saturation.Equals(SaturationLastSentToSp) == false)
                                                        {
                                                            // Saturation follows the hue pattern with
                                                            // GetUnscaledSaturation: the converted value goes
                                                            // out, and the raw one is kept for the next
                                                            // comparison.
                                                            SharedProperty ExportedSPSaturation = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SATTURATION_STATUS"));
                                                            if (ExportedSPSaturation != null)
                                                            {
                                                                ExportedSPSaturation.SendValue(HelperFunctions.GetUnscaledSaturation(CurrentLamp.Saturation));
                                                            }

                                                            // Reflect on bidirectional SP aswell
                                                            if (_Property_ReflectOnBidirectionalDatapoints == true)
                                                            {
                                                                SharedProperty BiSPNameSuffixLampStateSattuaration = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SATTURATION"));
                                                                if (BiSPNameSuffixLampStateSattuaration != null)
                                                                {
                                                                    BiSPNameSuffixLampStateSattuaration.SendValue(HelperFunctions.GetUnscaledSaturation(CurrentLamp.Saturation));
                                                                }
                                                            }

                                                            _Lamps[ChannelConfig.Number].LastSaturationSentToSp = CurrentLamp.Saturation;
                                                        }

                                                        // Update Brightness SP
                                                        if (FirstStartLightInfos == true || CurrentLamp.Brightness.Equals(BrightnessLastSentToSp) == false)
                                                        {
                                                            // This check ignores
                                                            // _Property_IgnoreBrightnessIfOff. A changed
                                                            // brightness in an off report is still published,
                                                            // converted by GetUnscaledBrightness.
                                                            SharedProperty ExportedSPBrightness = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "BRIGHTNESS_STATUS"));
                                                            if (ExportedSPBrightness != null)
                                                            {
                                                                ExportedSPBrightness.SendValue(HelperFunctions.GetUnscaledBrightness(CurrentLamp.Brightness));
                                                            }

                                                            if (_Property_ReflectOnBidirectionalDatapoints == true)
                                                            {
                                                                SharedProperty BiSPNameSuffixLampStateBrightness = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "BRIGHTNESS"));
                                                                if (BiSPNameSuffixLampStateBrightness != null)
                                                                {
                                                                    BiSPNameSuffixLampStateBrightness.SendValue(HelperFunctions.GetUnscaledBrightness(CurrentLamp.Brightness));
                                                                }
                                                            }

                                                            _Lamps[ChannelConfig.Number].LastBrightnessSentToSp = CurrentLamp.Brightness;
                                                        }

                                                        // Update Colortemperature SP
                                                        if (FirstStartLightInfos == true || ColorTemperatureLastSentToSp != CurrentLamp.ColorTemperature)
                                                        {
                                                            // The reported value is treated as mireds and turned
                                                            // into kelvin as 1000000 / mired; a reading of 250
                                                            // gives 4000. A zero reading is left as 0 to avoid a
                                                            // division by zero.
                                                            double ct = 0;

                                                            if (CurrentLamp.ColorTemperature != 0)
                                                            {
                                                                ct = 1000000 / CurrentLamp.ColorTemperature;
                                                            }

                                                            SharedProperty ExportedSPlampStateColorTemperature = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampStateColorTemperature_Status"));
                                                            if (ExportedSPlampStateColorTemperature != null)
                                                            {
                                                                // The result is cast to ushort for a two-octet
                                                                // unsigned data point, which drops any fraction. For
                                                                // example, 1000000 / 370 gives 2702.7, which is sent
                                                                // as 2702.
                                                                ExportedSPlampStateColorTemperature.SendValue(new DataPoint2OctetUnsignedValue((ushort)ct));
                                                            }

                                                            if (_Property_ReflectOnBidirectionalDatapoints == true)
                                                            {
                                                                SharedProperty BiSPNameSuffixLampStateColorTemperature = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "SpNameSuffixLampStateColorTemperature"));
                                                                if (BiSPNameSuffixLampStateColorTemperature != null)
                                                                {
                                                                    BiSPNameSuffixLampStateColorTemperature.SendValue(new DataPoint2OctetUnsignedValue((ushort)ct));
                                                                }
                                                            }

                                                            _Lamps[ChannelConfig.Number].LastColorTemperatureSentToSp = CurrentLamp.ColorTemperature;
                                                            // Unlike hue and saturation, colour temperature is
                                                            // also kept in the channel config.
                                                            ChannelConfig.ColorTemperature = CurrentLamp.ColorTemperature;
                                                        }

                                                        // Update RGB SP
                                                        if (FirstStartLightInfos == true || LastReportedX != CurrentLamp.CIEx || LastReportedY != CurrentLamp.CIEy || LastReportedBri != CurrentLamp.Brightness)
                                                        {
                                                            // Any change in x, y or brightness since the
                                                            // previous report recomputes colour. SetxyY receives
                                                            // the reported CIE x, y and brightness. Red, green
                                                            // and blue are then read back from the _Lamps entry,
                                                            // so they show that entry's own conversion.
                                                            _Lamps[ChannelConfig.Number].SetxyY(CurrentLamp.CIEx, CurrentLamp.CIEy, CurrentLamp.Brightness, false);

                                                            // Update RGB SPs
                                                            SharedProperty SPNameSuffixLampStateRed = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "StatusRed"));
                                                            if (SPNameSuffixLampStateRed != null)
                                                            {
                                                                // RGB has no bidirectional mirror here; only the
                                                                // three status properties are set.
                                                                SPNameSuffixLampStateRed.SendValue(_Lamps[ChannelConfig.Number].Red);
                                                            }

                                                            SharedProperty SPNameSuffixLampStateGreen = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "StatusGreen"));
                                                            if (SPNameSuffixLampStateGreen != null)
                                                            {
                                                                SPNameSuffixLampStateGreen.SendValue(_Lamps[ChannelConfig.Number].Green);
                                                            }

                                                            SharedProperty SPNameSuffixLampStateBlue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ChannelConfig.Name, "StatusBlue"));
                                                            if (SPNameSuffixLampStateBlue != null)
                                                            {
                                                                SPNameSuffixLampStateBlue.SendValue(_Lamps[ChannelConfig.Number].Blue);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch(Exception Ex)
                    {
                        // Only the exception message is traced, and processing continues with the
                        // next lamp in the report.
                        SimpleTrace.Error("Philips Hue - LampStatusReceived Exception: " + Ex.Message);
                    }
                }

                // The flag is cleared after the whole list, so a full send covers every lamp of
                // one report. Later reports go back to change-only updates.
                FirstStartLightInfos = false;
            }
        }

        #endregion

        #region Private Stuff - Communication

        /// <summary>
        /// All three event handlers are detached before closing, so no status callback reaches this
        /// component from a client being shut down. The reference is then dropped. A second call
        /// does nothing, and the send task and IsConnected both check for the null.
        /// </summary>
        private void CloseHue()
        {
            if (_Hue != null)
            {
                _Hue.OnLampStatusReceived -= _Hue_OnLampStatusReceived;
                _Hue.OnGroupStatusReceived -= _Hue_OnGroupStatusReceived;
                _Hue.OnSensorStatusReceived -= _Hue_OnSensorStatusReceived;

                _Hue.Close();
                _Hue = null;
            }
        }

        /// <summary>
        /// The result defaults to true. With no client, or when the client's own check throws, the
        /// connection is reported as valid. _ConnectionCheckIntervalMS is passed through to the
        /// client's check.
        /// </summary>
        private bool IsConnected()
        {
            bool ConnectionValid = true;

            if (_Hue != null)
            {
                try
                {
                    ConnectionValid = _Hue.IsConnected(_ConnectionCheckIntervalMS);
                }
                catch
                {

                }
            }
            return ConnectionValid;
        }

        /// <summary>
        /// The timer is stopped while the check runs, so a slow IsConnected can't overlap with the
        /// next tick. It is restarted only when no stop was requested. The result is published on
        /// every tick, changed or not. _ConnectionCheckTimerRunning marks that a check is in
        /// progress.
        /// </summary>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _ConnectionCheckTimerRunning = true;

            _CyclicCheckAndReconnectTimer.Stop();

            _Connected = IsConnected();

            _SPOutConnectionState.SendValue(_Connected);

            if (_StopRequestedConnectionTimer == false)
            {
                _CyclicCheckAndReconnectTimer.Start();

            }
            _ConnectionCheckTimerRunning = false;
        }

        /// <summary>
        /// Debounces lamp commands. Every call resets the lamp's timestamp to
        /// Environment.TickCount, so DelayCommandTaskFunction queues the lamp only after
        /// _CommandDelayMS passes with no further call for it. With a 100 ms delay and calls at 0,
        /// 60 and 130 ms, a single command is queued at about 230 ms.
        /// </summary>
        private void AddLampCommandDelayed(int lampNumberToSet)
        {
            lock (lockLampsToUpdateDelayed)
            {
                try
                {
                    // _LampsToUpdateDelayed decides whether the worker keeps looping, and the
                    // timestamp dictionary decides when each lamp is due. Both change only under
                    // lockLampsToUpdateDelayed, and repeated calls never add a lamp twice.
                    if (_LampsToUpdateDelayed.Contains(lampNumberToSet) == false)
                    {
                        _LampsToUpdateDelayed.Add(lampNumberToSet);
                    }

                    if (_LampsToUpdateDelayedTimestamps.ContainsKey(lampNumberToSet) == false)
                    {
                        _LampsToUpdateDelayedTimestamps.Add(lampNumberToSet, Environment.TickCount);
                    }
                    else
                    {
                        _LampsToUpdateDelayedTimestamps[lampNumberToSet] = Environment.TickCount;
                    }
                }
                catch
                {

                }
            }

            // The polling worker is started only when none is flagged as running. A running worker
            // handles this lamp on a later poll, or in the fresh run it starts after finishing.
            if (_DelayCommandTaskRunning == false)
            {
                // The worker runs through Task.Factory.StartNew. The task is not stored or
                // awaited, so errors surface only through the traces inside its loops.
                Task.Factory.StartNew(() =>
                {
                    DelayCommandTaskFunction();
                });

                _DelayCommandTaskRunning = true;
            }

        }

        /// <summary>
        /// Uses the same debounce as for lamps, on the group list and timestamp map under
        /// lockGroupsToUpdateDelayed. It shares one worker and the _DelayCommandTaskRunning flag
        /// with the lamp path.
        /// </summary>
        private void AddGroupCommandDelayed(int groupNumberToSet)
        {
            lock (lockGroupsToUpdateDelayed)
            {
                try
                {
                    if (_GroupsToUpdateDelayed.Contains(groupNumberToSet) == false)
                    {
                        _GroupsToUpdateDelayed.Add(groupNumberToSet);
                    }

                    if (_GroupsToUpdateDelayedTimestamps.ContainsKey(groupNumberToSet) == false)
                    {
                        _GroupsToUpdateDelayedTimestamps.Add(groupNumberToSet, Environment.TickCount);
                    }
                    else
                    {
                        _GroupsToUpdateDelayedTimestamps[groupNumberToSet] = Environment.TickCount;
                    }
                }
                catch
                {

                }
            }

            if (_DelayCommandTaskRunning == false)
            {
                Task.Factory.StartNew(() =>
                {
                    DelayCommandTaskFunction();
                });

                _DelayCommandTaskRunning = true;
            }
        }

        /// <summary>
        /// Runs in two phases. It polls the lamp map every 10 ms until the lamp list is empty, then
        /// does the same for groups. Group commands that fall due while lamps are still pending
        /// wait until the lamp phase ends. Due entries become SENDLAMPCOMMAND or SENDGROUPCOMMAND
        /// via AddCommand.
        /// </summary>
        private void DelayCommandTaskFunction()
        {
            bool RunDelayedCommands = true;
            List<int> CommandsToRemove = new List<int>();
            while (RunDelayedCommands == true)
            {
                // Lamps
                lock (lockLampsToUpdateDelayed)
                {
                    try
                    {
                        foreach (int lampID in _LampsToUpdateDelayedTimestamps.Keys)
                        {
                            // An entry whose timestamp was refreshed by a later
                            // AddLampCommandDelayed call is checked against the new time, so it is
                            // not yet due.
                            if (TimeFunctions.IsTimeoutEllapsed(_LampsToUpdateDelayedTimestamps[lampID], _CommandDelayMS) == true)
                            {
                                // Send update
                                AddCommand(Commands.SENDLAMPCOMMAND, lampID);
                                // IDs are collected and removed after the enumeration because a
                                // Dictionary can't be modified while its Keys are being
                                // enumerated. AddCommand above takes lockCommands while
                                // lockLampsToUpdateDelayed is held, so the delayed-list lock
                                // always comes first.
                                CommandsToRemove.Add(lampID);
                            }
                        }

                        foreach(int toRemove in CommandsToRemove)
                        {
                            if (_LampsToUpdateDelayed.Contains(toRemove) == true)
                            {
                                _LampsToUpdateDelayed.Remove(toRemove);
                            }

                            if (_LampsToUpdateDelayedTimestamps.ContainsKey(toRemove) == true)
                            {
                                _LampsToUpdateDelayedTimestamps.Remove(toRemove);
                            }
                        }

                        // This is read under the lock, so a lamp added between polls keeps the
                        // loop running.
                        RunDelayedCommands = _LampsToUpdateDelayed.Count > 0;
                    }
                    catch(Exception Ex)
                    {
                        SimpleTrace.Error("Philips Hue - DelayCommandTaskFunction Error: " + Environment.NewLine + Ex.Message);
                    }
                }

                // The sleep is outside the lock, which gives the add methods a window to insert or
                // re-time entries between polls.
                Thread.Sleep(10);
            }


            // Groups
            RunDelayedCommands = true;
            // A fresh list is needed because lamp IDs gathered above could share numbers with
            // groups and would otherwise remove those groups.
            CommandsToRemove = new List<int>();
            while (RunDelayedCommands == true)
            {
                lock (lockGroupsToUpdateDelayed)
                {
                    try
                    {
                        // The keys here are group numbers, sent as SENDGROUPCOMMAND.
                        foreach (int lampID in _GroupsToUpdateDelayedTimestamps.Keys)
                        {
                            if (TimeFunctions.IsTimeoutEllapsed(_GroupsToUpdateDelayedTimestamps[lampID], _CommandDelayMS) == true)
                            {
                                // Send update
                                AddCommand(Commands.SENDGROUPCOMMAND, lampID);
                                CommandsToRemove.Add(lampID);
                            }
                        }

                        foreach (int toRemove in CommandsToRemove)
                        {
                            if (_GroupsToUpdateDelayed.Contains(toRemove) == true)
                            {
                                _GroupsToUpdateDelayed.Remove(toRemove);
                            }

                            if (_GroupsToUpdateDelayedTimestamps.ContainsKey(toRemove) == true)
                            {
                                _GroupsToUpdateDelayedTimestamps.Remove(toRemove);
                            }
                        }

                        // As in the lamp phase, the group loop ends once _GroupsToUpdateDelayed is
                        // empty.
                        RunDelayedCommands = _GroupsToUpdateDelayed.Count > 0;
                    }
                    catch (Exception Ex)
                    {
                        SimpleTrace.Error("Philips Hue - DelayCommandTaskFunction Error: " + Environment.NewLine + Ex.Message);
                    }
                }

                Thread.Sleep(10);
            }

            _DelayCommandTaskRunning = false;

            // Entries added while the flag was still set are picked up by a new run.
            if ((_LampsToUpdateDelayed.Count > 0) || (_GroupsToUpdateDelayed.Count > 0))
            {
                if (_DelayCommandTaskRunning == false)
                {
                    _DelayCommandTaskRunning = true;

                    Task.Factory.StartNew(() =>
                    {
                        DelayCommandTaskFunction();
                    });
                }
            }
        }


        #endregion

        #region Private Stuff - Communication

        // Commands are send in separate thread
        private void AddCommand(Commands command, int objectNumnber, Object details = null)
        {
            // Commands are discarded, not kept, while _DriverOn is false. The queue is first-in
            // first-out, so the send task issues commands in the order they were added.
            if (_DriverOn == true)
            {
                lock (lockCommands)
                {
                    try
                    {                       
                        // CommandDetails bundles the command type, the lamp, group or other object
                        // number, and the optional Details object that some commands cast to
                        // string or int.
                        _CommandsToSend.Enqueue(new CommandDetails(command, objectNumnber, details));
                    }
                    catch
                    {

                    }
                }

                // Check if task is running. If not, then start it. Otherwise it is started earlier and sending the normal values will continue it time.
                StartCommandTask();
            }
        }

        /// <summary>
        /// The flag is set before the task is started and without a lock. Because of this, a
        /// second task can start if two callers race here.
        /// </summary>
        private void StartCommandTask()
        {
            // SendCommandsTaskFunction clears this flag once its queue is empty, which allows the
            // next AddCommand to start a new task.
            if (_SendTaskRunning == false)
            {
                _SendTaskRunning = true;

                // The task is not stored or awaited; errors per command are traced inside the task
                // itself.
                Task.Factory.StartNew(() =>
                {
                    SendCommandsTaskFunction();
                });
            }


        }

        /// <summary>
        /// Drains _CommandsToSend one command at a time until it is empty, then clears
        /// _SendTaskRunning. If no client exists when it starts, queued commands stay in the queue
        /// until a later AddCommand starts a new task. Successes are published to
        /// _SPOutSendResponses only when Verbose is set. Failures are always published there and
        /// also traced.
        /// </summary>
        private void SendCommandsTaskFunction()
        {
            if (_Hue != null)
            {
                string response = "";
                bool ok;
                System.Diagnostics.Stopwatch Watch = new System.Diagnostics.Stopwatch();
                CommandDetails CurrentCommand = null;

                while (_CommandsToSend.Count > 0)
                {
                    ok = false;

                    // If the queue was emptied between the count check and this call, TryDequeue
                    // sets CurrentCommand to null and the loop re-checks the count.
                    _CommandsToSend.TryDequeue(out CurrentCommand);
                    if (CurrentCommand != null)
                    {
                        // _Hue is checked for every command because CloseHue can clear it while
                        // the queue drains. The remaining commands are then dequeued and dropped.
                        if (_Hue != null)
                        {
                            try
                            {
                                Watch.Start();

                                // A command type with no case here leaves ok false and is reported
                                // as failed.
                                switch (CurrentCommand.Command)
                                {
                                    case Commands.SENDLAMPCOMMAND:
                                        {
                                            // A lamp number with no _Lamps entry sends nothing,
                                            // leaves ok false, and ends in the failure report.
                                            if (_Lamps.ContainsKey(CurrentCommand.ObjectNumber))
                                            {
                                                Lamp Lamp = _Lamps[CurrentCommand.ObjectNumber];
                                                // The current _Property_TransitionTime is applied to
                                                // the stored Lamp object right before sending, so a
                                                // changed setting takes effect on the next command.
                                                Lamp.SetTransitionTime(_Property_TransitionTime);
                                                ok = _Hue.SetLight(Lamp, out response);
                                            }
                                        }
                                        break;

                                    case Commands.SENDGROUPCOMMAND:
                                        {
                                            if (_Groups.ContainsKey(CurrentCommand.ObjectNumber))
                                            {
                                                Group Group = _Groups[CurrentCommand.ObjectNumber];

                                                // The per-lamp path is taken only when the group
                                                // changed to on and
                                                // _Property_SetIndividualLampOnGroupOn is set. Every
                                                // other group command, switching off included, goes
                                                // out as one SetGroup request.
                                                if ((Group.StateChanged == true) && (Group.State == true))
                                                {
                                                    if (_Property_SetIndividualLampOnGroupOn == true)
                                                    {
                                                        PhillipsHueGroup channelGroup = null;

                                                        // The key has the form name(number). For example, a
                                                        // group named Kitchen with number 3 is looked up as
                                                        // Kitchen(3) in _ChannelMapGroups.
                                                        string ChannelName = Group.Name + "(" + Group.GetGroupNumber().ToString() + ")"; 

                                                        if (_ChannelMapGroups.ContainsKey(ChannelName) && _Property_Groups.Contains(_ChannelMapGroups[ChannelName]))
                                                        {
                                                            // Without matching entries in both _ChannelMapGroups
                                                            // and _Property_Groups, no lamp is switched and no
                                                            // group request is sent for this command.
                                                            channelGroup = _Property_Groups[_ChannelMapGroups[ChannelName]];

                                                            // A copy is taken so that extending it for group 0
                                                            // leaves the configured group's lamp list unchanged.
                                                            List<int> listLampsToUpdate = new List<int>(channelGroup.Lamps);

                                                            if (channelGroup.Number == 0)
                                                            {
                                                                //Add ALL Lamps because the group number is 0
                                                                foreach(PhillipsHueChannel SingleChannel in _Property_Channels.Values)
                                                                {
                                                                    // Numbers already in the list are skipped, so a lamp
                                                                    // is never switched twice for one group command.
                                                                    if (listLampsToUpdate.Contains(SingleChannel.Number) == false)
                                                                    {
                                                                        listLampsToUpdate.Add(SingleChannel.Number);
                                                                    }                                                                
                                                                }

                                                            }


                                                            // Set the lamps inside the group on first, so switch ON action gets to the lamps
                                                            // This is required, because lamps in a group will not get different colors with a single group comand 
                                                            // Tested with CLCC001

                                                            foreach (int LampID in listLampsToUpdate)
                                                            {
                                                                // channelGroup.Lamps contains Lamp Numer, but LampID is the LampID... find the fitting channel with mathing lamp number
                                                                foreach (PhillipsHueChannel channelLamp in _Property_Channels.Values)
                                                                {
                                                                    // Only lamp numbers matching a configured channel
                                                                    // are switched. SetOn changes the _Lamps entry, and
                                                                    // AddCommand puts a lamp command into the very queue
                                                                    // this loop is draining, so it is sent later in this
                                                                    // same run.
                                                                    if (channelLamp.Number == LampID)
                                                                    {
                                                                        _Lamps[LampID].SetOn(true);
                                                                        AddCommand(Commands.SENDLAMPCOMMAND, LampID);

                                                                        // The on/off status property is set to true
                                                                        // immediately, before the bridge answers. The
                                                                        // bidirectional one is set too when reflecting is
                                                                        // enabled.
                                                                        SharedProperty ExportedSPLampOn = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelLamp.Name, "SP_NAME_SUFFIX_ONOFF_STATUS"));
                                                                        if (ExportedSPLampOn != null)
                                                                        {
                                                                            ExportedSPLampOn.SendValue(true);
                                                                        }

                                                                        if (_Property_ReflectOnBidirectionalDatapoints == true)
                                                                        {
                                                                            ExportedSPLampOn = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelLamp.Name, "ONOFF"));
                                                                            if (ExportedSPLampOn != null)
                                                                            {
                                                                                ExportedSPLampOn.SendValue(true);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // As for lamps, the transition time is set on the
                                                        // stored Group right before the request.
                                                        Group.SetTransitionTime(_Property_TransitionTime);
                                                        ok = _Hue.SetGroup(Group, out response);
                                                    }
                                                }
                                                else
                                                {
                                                    Group.SetTransitionTime(_Property_TransitionTime);
                                                    ok = _Hue.SetGroup(Group, out response);
                                                }
                                            }
                                        }
                                        break;

                                    case Commands.SENDLAMPALARM:
                                        {
                                            // Alert, effect and scene commands require Details to
                                            // hold a string, and the increment commands require an
                                            // int. Any other type throws InvalidCastException,
                                            // which is traced by the catch below.
                                            ok = _Hue.SetLampAlarm(CurrentCommand.ObjectNumber, (String)CurrentCommand.Details, out response);
                                        }
                                        break;

                                    case Commands.SENDLAMPEFFECT:
                                        {
                                            ok = _Hue.SetLampEffect(CurrentCommand.ObjectNumber, (String)CurrentCommand.Details, out response);
                                        }
                                        break;

                                    case Commands.SENDGROUPALARM:
                                        {
                                            ok = _Hue.SetGroupAlarm(CurrentCommand.ObjectNumber, (String)CurrentCommand.Details, out response);
                                        }
                                        break;

                                    case Commands.SENDGROUPEFFECT:
                                        {
                                            ok = _Hue.SetGroupEffect(CurrentCommand.ObjectNumber, (String)CurrentCommand.Details, out response);
                                        }
                                        break;

                                    case Commands.SENDSCENECOMMAND:
                                        {
                                            ok = _Hue.CallScene((String)CurrentCommand.Details, CurrentCommand.ObjectNumber, out response);
                                        }
                                        break;

                                    case Commands.SENDGROUPINCHUEUP:
                                        {
                                            // Each increment passes its own command value to
                                            // SendGroupIncrement, so one client method serves all
                                            // three increment kinds.
                                            ok = _Hue.SendGroupIncrement(Commands.SENDGROUPINCHUEUP, CurrentCommand.ObjectNumber, (int)CurrentCommand.Details, out response);
                                        }
                                        break;

                                    case Commands.SENDGROUPINCSATTUARATIONUP:
                                        {
                                            ok = _Hue.SendGroupIncrement(Commands.SENDGROUPINCSATTUARATIONUP, CurrentCommand.ObjectNumber, (int)CurrentCommand.Details, out response);
                                        }
                                        break;

                                    case Commands.SENDGROUPINCBRIGHTNESSUP:
                                        {
                                            ok = _Hue.SendGroupIncrement(Commands.SENDGROUPINCBRIGHTNESSUP, CurrentCommand.ObjectNumber, (int)CurrentCommand.Details, out response);
                                        }
                                        break;
                                }

                                Watch.Stop();

                                if (ok == true)
                                {
                                    if (Verbose == true)
                                    {
                                        _SPOutSendResponses.SendValue(DateTime.Now.ToLongTimeString() + ": Command (" + CurrentCommand.Command + " succeded in " + Watch.ElapsedMilliseconds + "ms. Response: " + response);
                                    }
                                }
                                else
                                {
                                    // The message holds the time, the command name and the
                                    // client's response on a new line. The same text goes to the
                                    // output property and to the trace.
                                    string errorMessage = DateTime.Now.ToLongTimeString() + ": Command (" + CurrentCommand.Command + " failed in " + Watch.ElapsedMilliseconds + "ms:" + Environment.NewLine + response;

                                    _SPOutSendResponses.SendValue(errorMessage);
                                    SimpleTrace.Error("PhillipsHue: " + errorMessage);
                                }
                            }
                            catch(Exception C)
                            {
                                // An exception from the client or from a cast ends only the
                                // current command; the loop continues with the next queued one.
                                SimpleTrace.Error("Philips Hue Send Task error - " + C.Message);
                            }
                        }
                    }
                }
            }
            // Cleared on both paths, including when no client existed, so StartCommandTask can
            // start a new task on the next AddCommand.
            _SendTaskRunning = false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the long time followed by the current millisecond, such as 14:03:07:45 in a
        /// culture whose long time format is HH:mm:ss. The millisecond is not zero-padded, so 45 ms
        /// shows as 45, not 045. DateTime.Now is read twice, so the two parts come from separate
        /// readings.
        /// </summary>
        private string GetTimeString()
        {
            return DateTime.Now.ToLongTimeString() + ":" + DateTime.Now.Millisecond.ToString();
        }

        #endregion
    }
}
