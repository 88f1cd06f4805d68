/*
 * Handles group status reports from the Hue bridge: each reported group is mapped onto a
 * configured group, and its values are pushed out as shared properties. The bridge group number is
 * resolved through two lookup tables to a channel and then to the configured group, and groups
 * that miss any step are skipped. Light values (on/off, hue, saturation, brightness, color
 * temperature, RGB) are cached in _Groups under lockGroups and forwarded only after the delay
 * following the last sent command has passed. Descriptive values (alert, effect, type, name, color
 * mode, lights) are compared against the configured group object and forwarded without that delay.
 * FirstStartGroupInfos forces most values out on the first processed group list and is cleared
 * afterwards.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Utils;
using Sydefen.Utils.PhillipsHue;
using System;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public partial class PhillipsHueComponent : SydefenComponent
    {
        /// <summary>
        /// Handler fuer die Status-Infos vom HUE-Bridge
        /// </summary>
        /// <param name="Args"></param>
        private void _Hue_OnGroupStatusReceived(PhillipsHueGroupSatesReceivedEventArgs Args)
        {

            // The raw and formatted bridge replies are echoed with a local time stamp only when
            // the response text is non-empty and Verbose is set. This happens before, and
            // independently of, any group processing.
            if (Args.response != "")
            {
                //alle Antworten von der HUE-Bridge rausposaunen
                if (Verbose) _SPOutStatusUpdates.SendValue(DateTime.Now.ToLongTimeString() +
                    ":" + Environment.NewLine + Args.response);
                // The formatted text goes to its own shared property, so both variants can be
                // observed separately.
                if (Verbose) _SPOutStatusUpdatesFormated.SendValue(DateTime.Now.ToLongTimeString() +
                     ":" + Environment.NewLine + Args.responseFormated);
            }

            // A null group list skips all group handling and also leaves FirstStartGroupInfos set,
            // so the forced first send still happens on the next list that contains groups.
            if (Args.Groups != null)
            {
                // Groups are handled one after another in the order the bridge reported them. Each
                // group is looked up and forwarded independently of the others.
                foreach (Group AktItem in Args.Groups)
                {
                    // Any exception thrown while handling one group is logged by the catch at the
                    // end, and the loop moves on to the next group, so one failing group does not
                    // stop the others from being published.
                    try
                    {
                        //Wenn die Nummer im Mapping nicht enthalten ist
                        if (!_GroupIdToChannelIdMap.ContainsKey(AktItem.GetGroupNumber()))
                            continue;
                        //Die interne ID aus dem Mapping holen
                        string keyId = _GroupIdToChannelIdMap[AktItem.GetGroupNumber()];
                        //Den Channelnamen aus der internen ID holen
                        if (!_ChannelMapGroups.ContainsKey(keyId))
                            continue;
                        // Resolution runs in three steps: bridge group number to internal key,
                        // internal key to channel ID, channel ID to configured group. A miss at
                        // any step skips this group without an error or log entry.
                        string channelID = _ChannelMapGroups[keyId];
                        //group in den Properties vorhanden?
                        if (!_Property_Groups.Contains(channelID))
                            continue;

                        //PhillipsHueGroup selektieren
                        PhillipsHueGroup AktGroupSydefen = _Property_Groups[channelID];


                        //Sydefen liefert null, damit alle senden auf das Bus als erstes mal true ist                        
                        bool? previousStatus = null;
                        // These locals hold the values last forwarded for this group. They keep
                        // these defaults when the lock block below is not reached or fails before
                        // reading, so any non-zero reported value then counts as a change.
                        double lastHueReceived = 0.0;
                        double lastSaturationReceived = 0.0;
                        double lastBrightnessReceived = 0.0;
                        double lastColortemperatureReceived = 0.0;
                        double lastReportedX = 0;
                        double lastReportedY = 0;
                        double lastReportedBri = 0;

                        // ticks is the time stamp of the last command sent to this group, or 0
                        // when _Groups has no entry for the number; it feeds the guard check
                        // below.
                        int ticks = _Groups.ContainsKey(AktGroupSydefen.Number) ? _Groups[AktGroupSydefen.Number]._LastSendCommandTimeStamp : 0;

                        // Light values are processed only when FirstStartLightInfos is set, when
                        // the reported group's LastStateSentToSp is anything but false, or when
                        // the lamp stored under this group number is on.
                        if (FirstStartLightInfos || AktItem.LastStateSentToSp != false || _Lamps[AktGroupSydefen.Number].State)
                        {
                            //ist der StatusUpdate Guard abgelaufen?
                            if (TimeFunctions.IsTimeoutEllapsed(ticks, MinStatusUpdateDelayAfterSendCommand))
                            {
                                //exclusive Sperre
                                lock (lockGroups)
                                {
                                    // The catch below swallows any failure in this block. If
                                    // _Groups has no entry for this number, the first read throws,
                                    // the locals keep their defaults, and the ContainsKey check
                                    // after the lock prevents any sending.
                                    try
                                    {
                                        // Old values are captured before the new ones are written,
                                        // so the comparisons after the lock can tell what changed
                                        // since the last forwarded report.
                                        previousStatus = _Groups[AktGroupSydefen.Number].LastStateSentToSp;
                                        lastHueReceived = _Groups[AktGroupSydefen.Number].LastHueSentToSp;
                                        lastSaturationReceived = _Groups[AktGroupSydefen.Number].LastSaturationSentToSp;
                                        lastBrightnessReceived = _Groups[AktGroupSydefen.Number].LastBrightnessSentToSp;
                                        lastColortemperatureReceived = _Groups[AktGroupSydefen.Number].LastColortemperatureSentToSp;
                                        lastReportedX = _Groups[AktGroupSydefen.Number].LastReportedX;
                                        lastReportedY = _Groups[AktGroupSydefen.Number].LastReportedY;
                                        lastReportedBri = _Groups[AktGroupSydefen.Number].LastReportedBri;
                                        ticks = _Groups[AktGroupSydefen.Number]._LastSendCommandTimeStamp;

                                        // The new on/off state is already stored as last sent
                                        // here, while previousStatus still holds the old one for
                                        // the comparison below.
                                        _Groups[AktGroupSydefen.Number].LastStateSentToSp = AktItem.State;




                                        // With _Property_IgnoreBrightnessIfOff set, a switched-off
                                        // group leaves the lamp's stored brightness untouched, so
                                        // the level from before switching off is kept.
                                        if (!_Property_IgnoreBrightnessIfOff || AktItem.State)
                                        {
                                            _Lamps[AktGroupSydefen.Number].Brightness = AktItem.Brightness;
                                        }

                                        // The cache entry is overwritten with the bridge report on
                                        // every pass through the guard, whether or not anything is
                                        // forwarded afterwards.
                                        _Groups[AktGroupSydefen.Number].State = AktItem.State;
                                        _Groups[AktGroupSydefen.Number].Hue = AktItem.Hue;
                                        _Groups[AktGroupSydefen.Number].Saturation = AktItem.Saturation;
                                        _Groups[AktGroupSydefen.Number].Brightness = AktItem.Brightness;

                                        // The reported xy chromaticity and brightness are cached
                                        // for the next report's RGB change check. The current
                                        // check uses the values already copied into locals above.
                                        _Groups[AktGroupSydefen.Number].LastReportedX = AktItem.CIEx;
                                        _Groups[AktGroupSydefen.Number].LastReportedY = AktItem.CIEy;
                                        _Groups[AktGroupSydefen.Number].LastReportedBri = AktItem.Brightness;


                                        // The cache takes the report's ColorTemperature field
                                        // here, while the color temperature forwarding below
                                        // compares and sends the separate ct field.
                                        _Groups[AktGroupSydefen.Number].ColorTemperature = AktItem.ColorTemperature;

                                    }
                                    catch
                                    {
                                        //egal ...
                                    }
                                }

                                // Forwarding happens outside the lock. This check repeats the
                                // _Groups lookup because the lock block may have failed silently.
                                if (_Groups.ContainsKey(AktGroupSydefen.Number))
                                {
                                    //An die entsprechende Sydefen Gruppe weiter leiten
                                    //Nur wenn sich der Status seit dem letzten Mal geaendert hat
                                    if (FirstStartGroupInfos || previousStatus != AktItem.State)
                                    {
                                        // When previousStatus is null, the lifted comparison (null
                                        // != true, or null != false) is true, so the on/off state
                                        // is sent. The state property's internal name is built
                                        // from the group name and a suffix, and a property that is
                                        // not found (null) is skipped.
                                        SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromGroupName(
                                                AktGroupSydefen.Name, "SpNameSuffixGroupsOnOffState_"));
                                        if (AktSPGroupState != null)
                                            AktSPGroupState.SendValue(AktItem.State);

                                        // With _Property_ReflectOnBidirectionalDatapoints set, the
                                        // same value is also written to the bidirectional
                                        // property, whose suffix lacks State, so that datapoint
                                        // reflects the bridge's reported state too.
                                        if (_Property_ReflectOnBidirectionalDatapoints)
                                        {
                                            AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                                HelperFunctions.GetSpNameFromGroupName(
                                                    AktGroupSydefen.Name, "SpNameSuffixGroupsOnOff_"));
                                            if (AktSPGroupState != null)
                                                AktSPGroupState.SendValue(AktItem.State);
                                        }
                                    }

                                    //gab's eine Hue-Änderung?
                                    if (FirstStartGroupInfos || lastHueReceived != AktItem.Hue)
                                    {
                                        // Hue is converted with GetUnscaledHue before sending,
                                        // while the change check above compares the raw bridge
                                        // value.
                                        SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromGroupName(
                                                AktGroupSydefen.Name, "SpNameSuffixGroupsHueState_"));
                                        if (AktSPGroupState != null)
                                            AktSPGroupState.SendValue(HelperFunctions.GetUnscaledHue(AktItem.Hue));

                                        if (_Property_ReflectOnBidirectionalDatapoints)
                                        {
                                            AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                               HelperFunctions.GetSpNameFromGroupName(
                                                   AktGroupSydefen.Name, "SpNameSuffixGroupsHue_"));
                                            if (AktSPGroupState != null)
                                                AktSPGroupState.SendValue(HelperFunctions.GetUnscaledHue(AktItem.Hue));
                                        }
                                        // The last-sent hue is recorded after sending, outside the
                                        // lock, and whether or not either shared property was
                                        // found.
                                        _Groups[AktGroupSydefen.Number].LastHueSentToSp = AktItem.Hue;
                                    }

                                    //gabs eine Satuation-Änderung?
                                    if (FirstStartGroupInfos || lastSaturationReceived != AktItem.Saturation)
                                    {
                                        // Saturation follows the same pattern as hue, using
                                        // GetUnscaledSaturation and the suffixes exactly as
                                        // spelled.
                                        SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromGroupName(
                                            AktGroupSydefen.Name, "SpNameSuffixGroupsSatturationState_"));
                                        if (AktSPGroupState != null)
                                            AktSPGroupState.SendValue(HelperFunctions.GetUnscaledSaturation(AktItem.Saturation));

                                        if (_Property_ReflectOnBidirectionalDatapoints)
                                        {
                                            AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                                HelperFunctions.GetSpNameFromGroupName(
                                                AktGroupSydefen.Name, "SpNameSuffixGroupsSatturation_"));
                                            if (AktSPGroupState != null)
                                                AktSPGroupState.SendValue(HelperFunctions.GetUnscaledSaturation(AktItem.Saturation));
                                        }
                                        // This records the raw saturation, so the next comparison
                                        // is again made in bridge units.
                                        _Groups[AktGroupSydefen.Number].LastSaturationSentToSp = AktItem.Saturation;
                                    }

                                    //gabs eine Brightness-Änderung?
                                    if (FirstStartGroupInfos || lastBrightnessReceived != AktItem.Brightness)
                                    {
                                        // Brightness follows the same pattern. Its check uses
                                        // LastBrightnessSentToSp, not the LastReportedBri value
                                        // used for the RGB check further down.
                                        SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromGroupName(
                                            AktGroupSydefen.Name, "SpNameSuffixGroupsBrightnessState_"));
                                        if (AktSPGroupState != null)
                                            AktSPGroupState.SendValue(HelperFunctions.GetUnscaledBrightness(AktItem.Brightness));

                                        if (_Property_ReflectOnBidirectionalDatapoints)
                                        {
                                            AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                                HelperFunctions.GetSpNameFromGroupName(
                                                AktGroupSydefen.Name, "SpNameSuffixGroupsBrightness_"));
                                            if (AktSPGroupState != null)
                                                AktSPGroupState.SendValue(HelperFunctions.GetUnscaledBrightness(AktItem.Brightness));
                                        }
                                        // Stored after sending, like hue and saturation, so an
                                        // unchanged brightness on the next report sends nothing.
                                        _Groups[AktGroupSydefen.Number].LastBrightnessSentToSp = AktItem.Brightness;
                                    }

                                    //gabs eine Colirtemperature? / Mireds-Änderung?
                                    if (FirstStartGroupInfos || lastColortemperatureReceived != AktItem.ct)
                                    {
                                        // Color temperature is compared and sent from ct, not from
                                        // the ColorTemperature copied into the cache above.
                                        SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromGroupName(
                                            AktGroupSydefen.Name, "SpNameSuffixGroupStateColorTemperatureState"));
                                        if (AktSPGroupState != null)
                                        {
                                            double value = 0;
                                            // ct is treated as mireds and converted to kelvin. For
                                            // ct = 250 the value is 1000000 / 250 = 4000; ct = 0
                                            // leaves 0 instead of dividing by zero.
                                            if (AktItem.ct != 0) value = 1000000 / AktItem.ct;
                                            // The kelvin value is cast to UInt16 and wrapped in a
                                            // 2-octet unsigned datapoint, the format this shared
                                            // property is sent in.
                                            AktSPGroupState.SendValue(new DataPoint2OctetUnsignedValue((UInt16)value));
                                        }

                                        if (_Property_ReflectOnBidirectionalDatapoints)
                                        {
                                            AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                                HelperFunctions.GetSpNameFromGroupName(
                                                AktGroupSydefen.Name, "SpNameSuffixGroupStateColorTemperature"));
                                            if (AktSPGroupState != null)
                                            {
                                                // The bidirectional property gets the same kelvin
                                                // conversion, computed again from ct.
                                                double value = 0;
                                                if (AktItem.ct != 0) value = 1000000 / AktItem.ct;
                                                AktSPGroupState.SendValue(new DataPoint2OctetUnsignedValue((UInt16)value));
                                            }
                                        }

                                        // Both the configured group and the cache keep ct, so
                                        // later reports send only when it differs.
                                        AktGroupSydefen.ColorTemperature = AktItem.ct;
                                        _Groups[AktGroupSydefen.Number].LastColortemperatureSentToSp = AktItem.ct;
                                    }

                                    // RGB is recomputed when x, y or brightness moved. This check
                                    // is forced by FirstStartLightInfos rather than
                                    // FirstStartGroupInfos.
                                    if (FirstStartLightInfos || lastReportedX != AktItem.CIEx || lastReportedY != AktItem.CIEy || lastReportedBri != AktItem.Brightness)
                                    {

                                        // SetxyY hands the new xy and brightness to the cached
                                        // group. Red, Green and Blue are read from that group
                                        // afterwards, so this call must come first.
                                        _Groups[AktGroupSydefen.Number].SetxyY(AktItem.CIEx, AktItem.CIEy, AktItem.Brightness);

                                        // The three color channels are sent only to their state
                                        // properties. None of them is mirrored to a bidirectional
                                        // property.
                                        SharedProperty red = base.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromGroupName(
                                            AktGroupSydefen.Name, "SpNameSuffixGroupsRedState"));
                                        if (red != null)
                                            red.SendValue(_Groups[AktGroupSydefen.Number].Red);

                                        SharedProperty green = base.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromGroupName(
                                            AktGroupSydefen.Name, "SpNameSuffixGroupsGreenState"));
                                        if (green != null)
                                            green.SendValue(_Groups[AktGroupSydefen.Number].Green);

                                        SharedProperty blue = base.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromGroupName(
                                            AktGroupSydefen.Name, "SpNameSuffixGroupsBlueState"));
                                        if (blue != null)
                                            blue.SendValue(_Groups[AktGroupSydefen.Number].Blue);
                                    }
                                } //if (_Groups.ContainsKey(AktGroupSydefen.Number))
                            } //if (TimeFunctions.IsTimeoutEllapsed(ticks, MinStatusUpdateDelayAfterSendCommand))
                        } //if (FirstStartLightInfos || AktItem.LastStateSentToSp != false || _Lamps[AktGroupSydefen.Number].State)



                        //Alert gabs eine Änderung?

                        if (FirstStartGroupInfos || AktGroupSydefen.Alert != AktItem.Alert)
                        {
                            // Alert and the values below are compared with the configured group
                            // object, not the _Groups cache. They lie outside the command guard
                            // and the lock, so they are forwarded even right after a command.
                            SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromGroupName(
                                AktGroupSydefen.Name, "SpNameSuffixGroupStateAlert"));
                            if (AktSPGroupState != null)
                                AktSPGroupState.SendValue(AktItem.Alert);
                            // Storing the reported alert on the configured group means the next
                            // report sends it only when it differs.
                            AktGroupSydefen.Alert = AktItem.Alert;
                        }

                        //Effect-Änderung?
                        if (FirstStartGroupInfos || AktGroupSydefen.Effect != AktItem.Effect)
                        {
                            // Effect is handled like alert: sent on first start or on change, then
                            // remembered on the configured group.
                            SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromGroupName(
                                AktGroupSydefen.Name, "SpNameSuffixGroupStateLastEffect"));
                            if (AktSPGroupState != null)
                                AktSPGroupState.SendValue(AktItem.Effect);
                            AktGroupSydefen.Effect = AktItem.Effect;
                        }

                        //Gruppentyp
                        if (FirstStartGroupInfos || AktGroupSydefen.GroupType != AktItem.Type)
                        {
                            // The group type is forwarded the same way. Its value comes straight
                            // from the report's Type.
                            SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromGroupName(
                                AktGroupSydefen.Name, "SpNameSuffixGroupType"));
                            if (AktSPGroupState != null)
                                AktSPGroupState.SendValue(AktItem.Type);
                            AktGroupSydefen.GroupType = AktItem.Type;
                        }

                        //Gruppenname
                        if (FirstStartGroupInfos || AktGroupSydefen.GroupsName != AktItem.Name)
                        {
                            // The bridge's group name is compared against GroupsName, not against
                            // Name, which builds the shared property names. A rename on the bridge
                            // therefore does not change which properties are addressed.
                            SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromGroupName(
                                AktGroupSydefen.Name, "SpNameSuffixGroupName"));
                            if (AktSPGroupState != null)
                                AktSPGroupState.SendValue(AktItem.Name);
                            AktGroupSydefen.GroupsName = AktItem.Name;
                        }

                        //Colormode
                        if (FirstStartGroupInfos || AktGroupSydefen.ColorMode != AktItem.ColorMode)
                        {
                            // Color mode is forwarded as reported and remembered for the next
                            // comparison.
                            SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromGroupName(
                                AktGroupSydefen.Name, "SpNameSuffixGroupStateColorMode"));
                            if (AktSPGroupState != null)
                                AktSPGroupState.SendValue(AktItem.ColorMode);
                            AktGroupSydefen.ColorMode = AktItem.ColorMode;
                        }

                        //Lights
                        if (FirstStartGroupInfos || AktGroupSydefen.Lights != AktItem.Lights)
                        {
                            // Lights is sent as the report holds it and stored on the configured
                            // group for the next change check.
                            SharedProperty AktSPGroupState = base.SharedProperties.GetSharedPropertyByInternalName(
                                HelperFunctions.GetSpNameFromGroupName(
                                AktGroupSydefen.Name, "SpNameSuffixGroupLights"));
                            if (AktSPGroupState != null)
                                AktSPGroupState.SendValue(AktItem.Lights);
                            AktGroupSydefen.Lights = AktItem.Lights;
                        }

                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is logged. Processing continues with the next
                        // group, and values already sent for this group stay sent.
                        SimpleTrace.Error("Philips Hue - GroupStatusReceived Exception: " + ex.Message);
                    }

                } //foreach (Group AktItem in Args.Groups)

                // Cleared only after the whole list has been handled, so every group in the first
                // list gets the forced send. FirstStartLightInfos is not changed here.
                FirstStartGroupInfos = false;
            } //if (Args.Groups != null)
        }
    }
}
