/*
 * Turns incoming Zigbee Light Link switch button codes and group status reports into values on
 * shared properties. HandleSwitchEvent decodes a raw button event according to the sensor type. It
 * looks up each target shared property by a name built from the sensor and a suffix, sends boolean
 * or 3-bit dimming values, and for the second light switch type starts or stops a dim timer keyed
 * by the sensor name. _OnGroupStatusReceived publishes the report text and then passes each
 * reported group to HandleGroupState. That method follows group number to channel to group
 * definition, copies the reported state into the matching _Groups entry under lockGroups and
 * updates the group's status properties.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.ZigbeeLightLink;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.Utils;
using System;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public partial class ZigbeeLightLinkComponent : SydefenComponent
    {
        /// <summary>
        /// Decodes one raw buttonevent for a sensor and fires the shared properties tied to it. The
        /// sensor's type picks the decoding, and codes that match no branch send nothing. A lookup
        /// that returns null is skipped by the null-conditional send, so a missing property never
        /// stops the later updates in the same branch.
        /// </summary>
        private void HandleSwitchEvent(ZigbeeLightLinkSensor sensorChannel, int buttonevent)
        {
            // While _BootupIgnore is set, the event is only logged. LastState is not updated
            // either, because the return comes before the assignment at the end.
            if (_BootupIgnore)
            {
                PrintMessageToDebugSp($"Ignoring switch events during bootup for switch {sensorChannel.Name}: {buttonevent}");
                return;
            }
            if (sensorChannel.SensorType == SensorTypes.ZHASwitch)
            {
                // The thousands part is the button and the remainder is the action. For example,
                // 2003 gives sensorNum 2 and sensorSubNum 3, so button 2's release-after-hold
                // properties fire. For non-negative codes, dividing as float and flooring gives
                // the same result as integer division.
                int sensorNum = (int)Math.Floor((float)buttonevent / 1000);
                int sensorSubNum = buttonevent - (sensorNum * 1000);
                // The type id is fixed at 1 and the button number becomes the channel id, so the
                // names built by GetSensorSpName tell per-button properties apart by channel.
                int sensorTypeId = 1;
                int channelId = sensorNum;

                // Action 0 only raises the initial-press flag and changes no toggle or dimming
                // state.
                if (sensorSubNum == 0)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_InitialPress", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 2)
                {
                    // Action 2 fires the release-after-press flag and sends the per-button toggle.
                    // It then drives the switch and angle-style properties, some shared by all
                    // buttons and some per button.
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    // The value sent is whatever the sensor's ChangeToggleState returns for this
                    // type and channel, so that call decides the toggle value, not this method.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", sensorTypeId, channelId));
                    sp?.SendValue(sensorChannel.ChangeToggleState(sensorTypeId, channelId));
                    // Switch and StopAngle names are built without the channel id, so one property
                    // is shared by all buttons. Button 1 writes true to Switch and false to
                    // StopAngle, button 2 does the reverse, and any other button leaves both
                    // untouched.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Switch", sensorTypeId));
                    if (channelId == 1 && sp != null)
                    {
                        sp?.SendValue(new DataPointBooleanValue(true));
                    }
                    else if (channelId == 2 && sp != null)
                    {
                        sp?.SendValue(new DataPointBooleanValue(false));
                    }
                    // The per-button properties from here on get the same fixed values whichever
                    // button it is: SwitchOn true, SwitchOff false, StopAngleUp false and
                    // StopAngleDown true.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_SwitchOn", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_SwitchOff", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(false));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_StopAngle", sensorTypeId));
                    if (channelId == 1 && sp != null)
                    {
                        sp?.SendValue(new DataPointBooleanValue(false));
                    }
                    else if (channelId == 2 && sp != null)
                    {
                        sp?.SendValue(new DataPointBooleanValue(true));
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_StopAngleUp", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(false));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_StopAngleDown", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 1)
                {
                    // Action 1 sets Hold and LongPressActive, then sends dimming and move values,
                    // split between shared and per-button properties in the same way as the action
                    // 2 branch.
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Hold", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_LongPressActive", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    // The shared Dimm property gets DataPoint3BitControlledValue(true, 1, false)
                    // for button 1 and (false, 1, false) for button 2. Like Switch above, other
                    // buttons skip it.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Dimm", sensorTypeId));
                    if (channelId == 1 && sp != null)
                    {
                        sp?.SendValue(new DataPoint3BitControlledValue(true, 1, false));
                    }
                    else if (channelId == 2 && sp != null)
                    {
                        sp?.SendValue(new DataPoint3BitControlledValue(false, 1, false));
                    }
                    // DimmUp always receives the true form and DimmDown the false form, whichever
                    // button is held.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_DimmUp", sensorTypeId, channelId));
                    sp?.SendValue(new DataPoint3BitControlledValue(true, 1, false));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_DimmDown", sensorTypeId, channelId));
                    sp?.SendValue(new DataPoint3BitControlledValue(false, 1, false));
                    // The shared MoveUpDown gets false for button 1 and true for button 2. The
                    // per-button MoveUp and MoveDown get false and true for any button.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_MoveUpDown", sensorTypeId));
                    if (channelId == 1 && sp != null)
                    {
                        sp?.SendValue(new DataPointBooleanValue(false));
                    }
                    else if (channelId == 2 && sp != null)
                    {
                        sp?.SendValue(new DataPointBooleanValue(true));
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_MoveUp", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(false));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_MoveDown", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 3)
                {
                    // Action 3 sets LongPressActive back to false. Dimm, DimmUp and DimmDown all
                    // receive (true, 0, true), replacing the step-1 values the hold branch sent.
                    // The move properties are not reset here.
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_LongPressActive", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(false));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Dimm", sensorTypeId));
                    sp?.SendValue(new DataPoint3BitControlledValue(true, 0, true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_DimmUp", sensorTypeId, channelId));
                    sp?.SendValue(new DataPoint3BitControlledValue(true, 0, true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_DimmDown", sensorTypeId, channelId));
                    sp?.SendValue(new DataPoint3BitControlledValue(true, 0, true));
                }
                else if (sensorSubNum == 4)
                {
                    // Actions 4 to 10 each raise a single per-button flag; any action number above
                    // 10 sends nothing, although LastState is still stored.
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_DoublePress", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 5)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_TripplePress", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 6)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_QuadruplePress", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 7)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Shake", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 8)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Drop", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 9)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Tilt", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (sensorSubNum == 10)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_ManyPress", sensorTypeId, channelId));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
            }
            else if (sensorChannel.SensorType == SensorTypes.ZHASwitchLight)
            {
                // This type uses fixed codes instead of the thousands scheme. Codes 34, 16, 17 and
                // 18 map to TapButton1 to TapButton4, with only the suffix passed to
                // GetSensorSpName, and any other code is ignored.
                if (buttonevent == 34)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "TapButton1"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (buttonevent == 16)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "TapButton2"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (buttonevent == 17)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "TapButton3"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
                else if (buttonevent == 18)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "TapButton4"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                }
            }
            else if (sensorChannel.SensorType == SensorTypes.ZHASwitchLight2)
            {
                // The thousands digit selects the button: 1xxx codes drive the On properties, 4xxx
                // the Off properties, 2xxx Increase and 3xxx Decrease. Every handled code except
                // 2001 and 3001 calls StopDimmTimer for this sensor's name, while unlisted codes
                // leave a running timer alone.
                if (buttonevent == 1002)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorDimmswitchOnShortReleased"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    // Switch and StopAngle here are named without type or channel id: the on short
                    // release sends true and false, and 4002 below sends the opposite pair.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Switch"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_StopAngle"));
                    sp?.SendValue(new DataPointBooleanValue(false));
                    StopDimmTimer(sensorChannel.Name);
                }
                else if (buttonevent == 1003)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorDimmswitchOnLongReleased"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    // A long release of the on button sends (true, 0, true) to Dimm, the same
                    // value the ZHASwitch release-after-hold branch uses.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Dimm"));
                    sp?.SendValue(new DataPoint3BitControlledValue(true, 0, true));
                    StopDimmTimer(sensorChannel.Name);
                }
                else if (buttonevent == 4002)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorDimmswitchOffShortReleased"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Switch"));
                    sp?.SendValue(new DataPointBooleanValue(false));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_StopAngle"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    // Unlike the on short release, the off short release also sends (true, 0,
                    // true) to Dimm.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Dimm"));
                    sp?.SendValue(new DataPoint3BitControlledValue(true, 0, true));
                    StopDimmTimer(sensorChannel.Name);
                }
                else if (buttonevent == 4003)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorDimmswitchOffLongReleased"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    StopDimmTimer(sensorChannel.Name);
                }
                else if (buttonevent == 2002)
                {
                    // Short releases of increase and decrease only pulse their button flag and
                    // stop the timer, without touching Dimm.
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "DimmSwitchButtonIncrease"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    StopDimmTimer(sensorChannel.Name);
                }
                else if (buttonevent == 3002)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "DimmSwitchButtonDecrease"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    StopDimmTimer(sensorChannel.Name);
                }
                else if (buttonevent == 2001)
                {
                    // Holding increase sends Increase, Dimm (true, 1, false) and MoveUpDown false,
                    // then starts the dim timer for this sensor name with true. Code 3001 does the
                    // same with the opposite values and false.
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "DimmSwitchButtonIncrease"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Dimm"));
                    sp?.SendValue(new DataPoint3BitControlledValue(true, 1, false));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_MoveUpDown"));
                    sp?.SendValue(new DataPointBooleanValue(false));
                    StartDimmTimer(sensorChannel.Name, true);
                }
                else if (buttonevent == 3001)
                {
                    SharedProperty? sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "DimmSwitchButtonDecrease"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_Dimm"));
                    sp?.SendValue(new DataPoint3BitControlledValue(false, 1, false));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(sensorChannel, "SpNameSuffixSensorZhaSwitch_MoveUpDown"));
                    sp?.SendValue(new DataPointBooleanValue(true));
                    StartDimmTimer(sensorChannel.Name, false);
                }
                else if (buttonevent == 2003)
                {
                    // Releasing increase or decrease after a hold only stops the timer. No Dimm
                    // value is sent here, unlike codes 1003 and 4002.
                    StopDimmTimer(sensorChannel.Name);
                }
                else if (buttonevent == 3003)
                {
                    StopDimmTimer(sensorChannel.Name);
                }
                 
            }
                // Stored for every sensor type, including codes that matched no branch, so
                // LastState holds the last raw code received outside bootup.
                sensorChannel.LastState = buttonevent;
        }

        /// <summary>
        /// Handles one group status report: it publishes the report text with a local time stamp,
        /// then applies each reported group.
        /// </summary>
        private void _OnGroupStatusReceived(ZigbeeLightLinkGroupSatesReceivedEventArgs Args)
        {
            // An empty response skips both text properties. Otherwise the raw and formatted texts
            // are each prefixed with the current long time string, a colon and a line break.
            if (Args.response != "")
            {
                _SPOutStatusUpdates.SendValue($"{System.DateTime.Now.ToLongTimeString()}:{Environment.NewLine}{Args.response}");
                _SPOutStatusUpdatesFormated.SendValue($"{System.DateTime.Now.ToLongTimeString()}:{Environment.NewLine}{Args.responseFormated}");
            }
            // A null group list leaves FirstStartGroupInfos unchanged; a non-null list, even an
            // empty one, clears it after all groups are handled. HandleGroupState catches its own
            // exceptions, so one failing group does not stop the loop.
            if (Args.Groups != null)
            {
                foreach(var g in Args.Groups)
                {
                    HandleGroupState(g);
                }
                FirstStartGroupInfos = false;
            }

        }


        /// <summary>
        /// Applies one reported group to the component's state. The group is resolved in three
        /// steps: group number to channel id, channel id to group identifier, and identifier to
        /// group definition. A miss at any step returns without changes.
        /// </summary>
        private void HandleGroupState(Group group)
        {
            try
            {
                if (_GroupIdToChannelIdMap.ContainsKey(group.GetGroupNumber()))
                {
                    var chId = _GroupIdToChannelIdMap[group.GetGroupNumber()];
                    if (_ChannelMapGroups.ContainsKey(chId))
                    {
                        var groupIdent = _ChannelMapGroups[chId];
                        if (_Property_Groups.Contains(groupIdent))
                        {
                            var groupDef = _Property_Groups[groupIdent];
                            int lastSendCommandTimeStamp = 0;
                            // The copy of the reported values and the colour status updates depend
                            // on this timeout check. The membership, scene and name properties
                            // after the block are sent whether or not the check passes.
                            if (TimeFunctions.IsTimeoutEllapsed(lastSendCommandTimeStamp, MinStatusUpdateDelayAfterSendCommand))
                            {
                                // All fields of the _Groups entry are written under lockGroups, so
                                // code holding the same lock sees them change together. Brightness
                                // is stored twice, as Brightness and LastReportedBri.
                                lock (lockGroups)
                                {
                                    lastSendCommandTimeStamp = _Groups[groupDef.Number]._LastSendCommandTimeStamp;
                                    _Groups[groupDef.Number].State = group.State;
                                    _Groups[groupDef.Number].Hue = group.Hue;
                                    _Groups[groupDef.Number].Saturation = group.Saturation;
                                    _Groups[groupDef.Number].Brightness = group.Brightness;
                                    _Groups[groupDef.Number].LastReportedX = group.CIEx;
                                    _Groups[groupDef.Number].LastReportedY = group.CIEy;
                                    _Groups[groupDef.Number].LastReportedBri = group.Brightness;
                                    _Groups[groupDef.Number].ColorTemperature = group.ColorTemperature;
                                }

                                
                                if (_Groups.ContainsKey(groupDef.Number)) {
                                    // The status properties are sent after the lock is released.
                                    UpdateGroupSp(groupDef, "SpNameSuffixOnOffStatus", group.State);
                                    if (group.State == true)
                                    {
                                        // Hue, saturation and brightness are converted by the
                                        // HelperFunctions unscale methods before sending.
                                        UpdateGroupSp(groupDef, "SpNameSuffixHueStatus", HelperFunctions.GetUnscaledHue(group.Hue));
                                        UpdateGroupSp(groupDef, "SpNameSuffixSatturationStatus", HelperFunctions.GetUnscaledSaturation(group.Saturation));
                                        UpdateGroupSp(groupDef, "SpNameSuffixBrightnessStatus", HelperFunctions.GetUnscaledBrightness(group.Brightness));
                                        // Colour temperature is sent as 1,000,000 divided by ct,
                                        // so ct 250 gives 4000 and ct 500 gives 2000. A ct of zero
                                        // or less sends 0, so the division never uses zero.
                                        UpdateGroupSp(groupDef, "SpNameSuffixColorTemperatureStatus", group.ct > 0 ? new DataPoint2OctetUnsignedValue((ushort)(1000000.0 / group.ct)) : new DataPoint2OctetUnsignedValue((ushort)0));
                                        // Red, green and blue are recalculated only when x, y and
                                        // brightness are all reported. Even then, this happens
                                        // only while FirstStartLightInfos is set or when
                                        // groupDef.ValueChanged reports a change in one of them.
                                        if (group.CIEx != null)
                                        {
                                            if (group.CIEy != null)
                                            {
                                                if (group.Brightness != null)
                                                {
                                                    if (FirstStartLightInfos || groupDef.ValueChanged("ciex", group.CIEx) || groupDef.ValueChanged("ciey", group.CIEy) || groupDef.ValueChanged("cieb", group.Brightness))
                                                    {
                                                        // SetxyY converts the reported x, y and brightness
                                                        // into the entry's Red, Green and Blue, which are
                                                        // read back straight after.
                                                        _Groups[groupDef.Number].SetxyY((double)group.CIEx, (double)group.CIEy, (double)group.Brightness);
                                                        UpdateGroupSp(groupDef, "SpNameSuffixRedStatus", _Groups[groupDef.Number].Red);
                                                        UpdateGroupSp(groupDef, "SpNameSuffixGreenStatus", _Groups[groupDef.Number].Green);
                                                        UpdateGroupSp(groupDef, "SpNameSuffixBlueStatus", _Groups[groupDef.Number].Blue);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A group reported off has every colour status sent as 0,
                                        // while the _Groups entry keeps the reported hue,
                                        // saturation and brightness numbers.
                                        UpdateGroupSp(groupDef, "SpNameSuffixHueStatus", 0);
                                        UpdateGroupSp(groupDef, "SpNameSuffixSatturationStatus", 0);
                                        UpdateGroupSp(groupDef, "SpNameSuffixBrightnessStatus", 0);
                                        UpdateGroupSp(groupDef, "SpNameSuffixColorTemperatureStatus", 0);
                                        UpdateGroupSp(groupDef, "SpNameSuffixRedStatus", 0);
                                        UpdateGroupSp(groupDef, "SpNameSuffixGreenStatus", 0);
                                        UpdateGroupSp(groupDef, "SpNameSuffixBlueStatus", 0);
                                    }
                                
                                }
                            }
                            UpdateGroupSp(groupDef, "SpNameSuffixGroupAllLightsOn", group.AllLightsOn);
                            UpdateGroupSp(groupDef, "SpNameSuffixGroupAnyLightOn", group.AnyLightOn);
                            UpdateGroupSp(groupDef, "SpNameSuffixGroupActiveScene", group.ActiveScene);
                            // The activeSceneDummy key is used only for change tracking, so
                            // UpdateActiveSceneSp runs only when the scene changes, while the
                            // plain ActiveScene property above is sent on every report.
                            if (groupDef.ValueChanged("activeSceneDummy", group.ActiveScene))
                            {
                                UpdateActiveSceneSp(groupDef, group.ActiveScene);
                            }
                            UpdateGroupSp(groupDef, "SpNameSuffixStateAlert", group.Alert);
                            UpdateGroupSp(groupDef, "SpNameSuffixStateLastEffect", group.Effect);
                            UpdateGroupSp(groupDef, "SpNameSuffixStateColorMode", group.ColorMode);
                            UpdateGroupSp(groupDef, "SpNameSuffixGroupType", group.Type);
                            UpdateGroupSp(groupDef, "SpNameSuffixGroupName", group.Name);
                            UpdateGroupSp(groupDef, "SpNameSuffixGroupLights", group.Lights);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. This group is skipped, and the caller's
                // loop goes on to the next one.
                SimpleTrace.Error("ZigBeeLigthLink - GroupStatusReceived Exception: " + ex.Message);
            }
        }




    }

}
