/*
 * Registers a set of named shared properties, under this component's id, for every Hue light
 * channel, group, scene and sensor the component holds. InitDynamicProperties runs the base
 * registration first. It then walks the channel, group, scene and sensor dictionaries in that
 * order, building each property name from the item's name plus a fixed suffix through the
 * HelperFunctions name builders. Entries that pass an accepted-type array also pass an SPHandler_
 * callback, which pairs a writable value with its handler method; the rest pass only a value type
 * and no handler. Which entries an item gets depends on its own data: a channel's Type and
 * SupportColor, and a sensor's SensorType.
 */
using System.Collections.Concurrent;
using System;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Components;
using Sydefen.Utils;
using Sydefen.Component.Communication.Facade.ClientServerRequestTranslation;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Communication.Facade.ClientServerRequestTranslation.Serialization;
using Sydefen.Definitions.Sonos;
using Sydefen.DataPackets.Elements.Sonos;
using Sydefen.Utils.Network;
using Sydefen.DataPackets.Sonos;
using Sydefen.Definitions.MusicCast;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Elements.Plex;
using Sydefen.Definitions.PhillipsHue;
using static Sydefen.Component.Definitions.Communication.SharedProperty;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Sydefen.Definitions.DataPoint;
using HelperFunctions = Sydefen.Definitions.PhillipsHue.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public partial class PhillipsHueComponent : SydefenComponent
    {
        #region Dynamic Properties
        /// <summary>
        /// Registers from whatever the four dictionaries hold at the moment of the call, so an item
        /// added to them later has no shared properties until this runs again. Empty dictionaries
        /// add nothing beyond the base entries. Worked count: two plug-in units (8 entries each),
        /// one colour lamp (29), one group (29) and three scenes (1 each) give 16 + 29 + 29 + 3 =
        /// 77 entries from this override.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base registration runs before the per-item loops, so whatever the base class
            // adds is in place first; moving this call below the loops would change the order in
            // which entries reach SharedProperties.
            base.InitDynamicProperties();

            //Channels
            foreach (PhillipsHueChannel plampe in _Property_Channels.Values)
            {
                // Every channel, whatever its Type, gets the first eight entries: the on/off pair
                // and six descriptive ones. This on/off input passes bool as its only accepted
                // type, with SPHandler_OnOffReceived as handler, while the next entry carries a
                // bool but no handler. The name depends only on the channel name and the suffix
                // text, so channel names that map to the same text give the same property name.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "ONOFF"),
                                                    typeof(bool),
                                                    new System.Type[] { typeof(bool) },
                                                    SPHandler_OnOffReceived,
                                                    null,
                                                    false, false);

                // The suffix is passed as literal text, so the registered name is built from
                // exactly this string; code that looks this property up or sets its value must use
                // the same name builder with the same suffix text.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SP_NAME_SUFFIX_ONOFF_STATUS"),
                                                    typeof(bool),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                // Reachability is registered as a DataPointBooleanValue rather than a plain bool
                // like the on/off status above, so anything reading this name must expect that
                // type.
                SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampStateReachable"),
                                                   typeof(DataPointBooleanValue),
                                                   null,
                                                   null,
                                                   null,
                                                   false, false);

                // This entry and the four after it are string values with no handler: lamp type,
                // manufacturer name, model id, software version and unique id.
                SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampType"),
                                                   typeof(string),
                                                   null,
                                                   null,
                                                   null,
                                                   false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampCommonManufacturerName"),
                                                   typeof(string),
                                                   null,
                                                   null,
                                                   null,
                                                   false, false);

                // Model id, like the other descriptive strings, takes no input types, so it is a
                // readable value only.
                SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampCommonModelId"),
                                                   typeof(string),
                                                   null,
                                                   null,
                                                   null,
                                                   false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampCommonSwVersion"),
                                                   typeof(string),
                                                   null,
                                                   null,
                                                   null,
                                                   false, false);

                // Unique id is the last entry a plug-in unit receives, so a channel whose Type
                // equals the plug-in string ends with eight entries.
                SharedProperties.AddSharedProperty(GetID,
                                                  HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampCommonUniqueId"),
                                                  typeof(string),
                                                  null,
                                                  null,
                                                  null,
                                                  false, false);

                // Only a Type exactly equal to "On/Off plug-in unit" skips this block; a null
                // Type, or one that differs in case or spacing, gets the full dimmable set. A
                // non-colour channel that passes ends with 8 + 11 = 19 entries, and a colour one
                // with 8 + 11 + 10 = 29.
                if (plampe.Type != "On/Off plug-in unit")
                {

                // Despite its shallower indentation, this call sits inside the if block, as do the
                // two after it. Brightness is a byte on both the input and the status entry, and
                // SPHandler_BrightnessReceived is paired with the input.
                SharedProperties.AddSharedProperty(GetID,
                                            HelperFunctions.GetSpNameFromChannelName(plampe.Name, "BRIGHTNESS"),
                                            typeof(byte),
                                            new System.Type[] { typeof(byte) },
                                            SPHandler_BrightnessReceived,
                                            null,
                                            false, false);
                // Status counterpart of brightness: the same byte type, no accepted types and no
                // handler, under a separate name built from the BRIGHTNESS_STATUS suffix.
                SharedProperties.AddSharedProperty(GetID,
                                            HelperFunctions.GetSpNameFromChannelName(plampe.Name, "BRIGHTNESS_STATUS"),
                                            typeof(byte),
                                            null,
                                            null,
                                            null,
                                            false, false);

                // Colour temperature is registered for every non-plug channel, not only colour
                // ones. It uses DataPoint2OctetUnsignedValue both as the value type and as the
                // only accepted type for SPHandler_ColorTemperaturepReceived.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampStateColorTemperature"),
                                                    typeof(DataPoint2OctetUnsignedValue),
                                                    new System.Type[] { typeof(DataPoint2OctetUnsignedValue) },
                                                    SPHandler_ColorTemperaturepReceived,
                                                    null,
                                                    false, false);

                    // The "_Status" text is joined to the suffix before the name builder runs, so
                    // this status name is derived from the combined suffix string rather than
                    // appended to the finished input name; any lookup must build it the same way.
                    SharedProperties.AddSharedProperty(GetID,
                                                HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampStateColorTemperature" + "_Status"),
                                                typeof(DataPoint2OctetUnsignedValue),
                                                null,
                                                null,
                                                null,
                                                false, false);

                    // Only channels whose SupportColor equals true get these ten extra entries:
                    // five inputs with handlers and five statuses. A channel without colour
                    // support still has colour temperature, alerts and the colour loop.
                    if (plampe.SupportColor == true)
                    {
                        // Hue uses ushort for both its value and its accepted type, wider than the
                        // byte used for saturation, and is paired with SPHandler_HueReceived.
                        SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "HUE"),
                                                   typeof(ushort),
                                                   new System.Type[] { typeof(ushort) },
                                                   SPHandler_HueReceived,
                                                   null,
                                                   false, false);

                        // The suffix text SATTURATION is used as it stands, and its status entry
                        // below uses SATTURATION_STATUS, so both names depend on that exact
                        // spelling.
                        SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SATTURATION"),
                                                   typeof(byte),
                                                   new System.Type[] { typeof(byte) },
                                                   SPHandler_SaturationReceived,
                                                   null,
                                                   false, false);

                        // Red, Green and Blue pass null as the value type while still giving byte
                        // as the accepted type and a handler, unlike HUE and SATTURATION, which
                        // carry a value type too. Their readable values live under separate
                        // StatusRed, StatusGreen and StatusBlue names.
                        SharedProperties.AddSharedProperty(GetID,
                                                  HelperFunctions.GetSpNameFromChannelName(plampe.Name, "Red"),
                                                   null,
                                                   new System.Type[] { typeof(byte) },
                                                   SPHandler_RedReceived,
                                                   null,
                                                   false, false);

                        // Same shape as Red: no value type, byte input, paired with
                        // SPHandler_GreenReceived.
                        SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "Green"),
                                                   null,
                                                   new System.Type[] { typeof(byte) },
                                                   SPHandler_GreenReceived,
                                                   null,
                                                   false, false);

                        // Same shape again for blue, paired with SPHandler_BlueReceived; this is
                        // the last colour input before the status entries.
                        SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromChannelName(plampe.Name, "Blue"),
                                                   null,
                                                   new System.Type[] { typeof(byte) },
                                                   SPHandler_BlueReceived,
                                                   null,
                                                   false, false);


                        // From here the colour block registers the five status entries that match
                        // the inputs above; HUE_STATUS keeps hue's ushort type and the other four
                        // are bytes.
                        SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "HUE_STATUS"),
                                                    typeof(ushort),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                        SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SATTURATION_STATUS"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                        // StatusRed, StatusGreen and StatusBlue are plain suffixes of their own,
                        // not derived from the Red, Green and Blue suffixes, so renaming one side
                        // does not carry over to the other.
                        SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "StatusRed"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                        SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "StatusGreen"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                        SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "StatusBlue"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);
                    }

                    // Back outside the colour check: alert, last effect and colour mode are string
                    // entries with no handler, present on every channel that reached the dimmable
                    // block.
                    SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampStateAlert"),
                                                    typeof(string),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampStateLastEffect"),
                                                    typeof(string),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                    // Colour mode is registered for non-colour channels too, because it sits after
                    // the SupportColor block closes.
                    SharedProperties.AddSharedProperty(GetID,
                                                HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampStateColorMode"),
                                                typeof(string),
                                                null,
                                                null,
                                                null,
                                                false, false);

                    // The alert and effect entries pass null as the value type and accept either a
                    // DataPointBooleanValue or a bool, so a sender may use either type. Each of
                    // the four suffixes is paired with its own handler.
                    SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampAlertNone"),
                                                    null,
                                                    new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                    SPHandler_LightAlertNoneReceived,
                                                    null,
                                                    false, false);


                    // Select has its own handler, separate from None, so the two suffixes reach
                    // different methods.
                    SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampAlertSelect"),
                                                    null,
                                                    new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                    SPHandler_LightAlertSelectReceived,
                                                    null,
                                                    false, false);

                    // LSelect is likewise distinct from Select and is paired with
                    // SPHandler_LightAlertLSelectReceived.
                    SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampAlertLSelect"),
                                                    null,
                                                    new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                    SPHandler_LightAlertLSelectReceived,
                                                    null,
                                                    false, false);



                    // The colour loop is the last entry of the dimmable block and, like the
                    // alerts, is registered whether or not the channel supports colour.
                    SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(plampe.Name, "SpNameSuffixLampEffectColorloop"),
                                                    null,
                                                    new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                    SPHandler_LightEffectColorloopReceived,
                                                    null,
                                                    false, false);
                }
            }

            //Groups
            foreach (PhillipsHueGroup pgroup in _Property_Groups.Values)
            {
                // Groups get one fixed set of 29 entries, with no condition on group type or
                // colour support: 15 paired with handlers and 14 without. Names come from
                // GetSpNameFromGroupName, a separate builder from the one used for channels.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsOnOff_"),
                                                    typeof(bool),
                                                    new System.Type[] { typeof(bool) },
                                                    SPHandler_GroupOnOffReceived,
                                                    null,
                                                    false, false);

                // Group brightness takes a byte, matching the lamp brightness type, and is paired
                // with SPHandler_GroupBrightnessReceived.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsBrightness_"),
                                                    typeof(byte),
                                                    new System.Type[] { typeof(byte) },
                                                    SPHandler_GroupBrightnessReceived,
                                                    null,
                                                    false, false);

                // Group hue is a ushort and group saturation below is a byte, the same split as
                // for lamps.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsHue_"),
                                                    typeof(ushort),
                                                    new System.Type[] { typeof(ushort) },
                                                    SPHandler_GroupHueReceived,
                                                    null,
                                                    false, false);

                // The suffix spelling Satturation recurs in the state and increment entries below,
                // and each builds its own name from its own literal.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsSatturation_"),
                                                    typeof(byte),
                                                    new System.Type[] { typeof(byte) },
                                                    SPHandler_GroupSaturationReceived,
                                                    null,
                                                    false, false);

                // As for channels, the group Red, Green and Blue inputs carry no value type, only
                // a byte input and a handler. Their readable values are the RedState, GreenState
                // and BlueState entries further down.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsRed_"),
                                                    null,
                                                    new System.Type[] { typeof(byte) },
                                                    SPHandler_GroupRedReceived,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsGreen_"),
                                                   null,
                                                   new System.Type[] { typeof(byte) },
                                                   SPHandler_GroupGreenReceived,
                                                   null,
                                                   false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsBlue_"),
                                                   null,
                                                   new System.Type[] { typeof(byte) },
                                                   SPHandler_GroupBlueReceived,
                                                   null,
                                                   false, false);

                // Group colour temperature uses DataPoint2OctetUnsignedValue for both value and
                // input, the same type as the lamp version, but under a group suffix.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupStateColorTemperature"),
                                                    typeof(DataPoint2OctetUnsignedValue),
                                                    new System.Type[] { typeof(DataPoint2OctetUnsignedValue) },
                                                    SPHandler_GroupColorTemperatureReceived,
                                                    null,
                                                    false, false);

                // The State entries from here through colour temperature mirror the eight inputs
                // above, with matching value types and no handlers.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsOnOffState_"),
                                                    typeof(bool),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsBrightnessState_"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsHueState_"),
                                                    typeof(ushort),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsSatturationState_"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsRedState"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsGreenState"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                // BlueState is the last colour state; the colour temperature state follows, under
                // its own suffix.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsBlueState"),
                                                    typeof(byte),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupStateColorTemperatureState"),
                                                    typeof(DataPoint2OctetUnsignedValue),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                // Increment entries pass null as the value type and accept a signed delta.
                // Brightness is a byte (0 to 255), so a short delta in the range -32768 to 32767
                // covers any step, for example -255 to take 255 down to 0.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsIncreaseBrightness"),
                                                    null,
                                                    new System.Type[] { typeof(short), typeof(DataPoint2OctetSignedValue) },
                                                    SPHandler_GroupIncrementBrightnessReceived,
                                                    null,
                                                    false, false);

                // The saturation increment accepts the same pair of types as brightness: a short
                // or a DataPoint2OctetSignedValue.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsIncreaseSatturation"),
                                                    null,
                                                    new System.Type[] { typeof(short), typeof(DataPoint2OctetSignedValue) },
                                                    SPHandler_GroupIncrementSatturationReceived,
                                                    null,
                                                    false, false);

                // Hue is a ushort (0 to 65535), and a full-range step of 65535 exceeds a short's
                // maximum of 32767. So this entry accepts an int or a DataPoint4OctetSignedValue
                // instead of the 16-bit types used for brightness and saturation.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupsIncreaseHue"),
                                                    null,
                                                    new System.Type[] { typeof(int), typeof(DataPoint4OctetSignedValue) },
                                                    SPHandler_GroupIncrementHueReceived,
                                                    null,
                                                    false, false);

                // Group alert, last effect and colour mode are string entries without handlers, as
                // they are for lamps.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupStateAlert"),
                                                    typeof(string),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupStateLastEffect"),
                                                    typeof(string),
                                                    null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupStateColorMode"),
                                                typeof(string),
                                                null,
                                                null,
                                                null,
                                                false, false);

                // Group alert entries are registered in the order LSelect, None, Select, unlike
                // the lamp block; names do not depend on this, only the order of registration
                // does.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupAlertLSelect"),
                                                    null,
                                                    new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                    SPHandler_GroupAlertLSelectReceived,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupAlertNone"),
                                                    null,
                                                    new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                    SPHandler_GroupAlertNoneReceived,
                                                    null,
                                                    false, false);

                // Select and None accept the same two input types but go to different group
                // handlers.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupAlertSelect"),
                                                    null,
                                                    new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                    SPHandler_GroupAlertSelectReceived,
                                                    null,
                                                    false, false);

                // The group colour loop accepts a DataPointBooleanValue or a bool, like its lamp
                // counterpart.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupEffectColorloop"),
                                                    null,
                                                    new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                    SPHandler_GroupEffectColorloopReceived,
                                                    null,
                                                    false, false);


                // The group's name, member lights and type are three string entries with no
                // handler; the lights are held in one string rather than a collection type.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupName"),
                                                    typeof(string),
                                                     null,
                                                    null,
                                                    null,
                                                    false, false);

                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupLights"),
                                                    typeof(string),
                                                     null,
                                                    null,
                                                    null,
                                                    false, false);

                // Group type is the last group entry, which brings each group to its fixed count
                // of 29.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromGroupName(pgroup.Name, "SpNameSuffixGroupType"),
                                                    typeof(string),
                                                     null,
                                                    null,
                                                    null,
                                                    false, false);
            }

            //Scenes
            foreach (PhillipsHueScene pscene in _Property_Scenes.Values)
            {
                // Each scene gets exactly one entry: no value type, bool as the accepted input and
                // SPHandler_SceneCall as handler, so nothing readable is registered for scenes.
                // Five scenes add five entries.
                SharedProperties.AddSharedProperty(GetID,
                                                    HelperFunctions.GetSpNameFromSceneName(pscene.Name, "SpNameSuffixSceneCall"),
                                                    null,
                                                    new System.Type[] { typeof(bool) },
                                                    SPHandler_SceneCall,
                                                    null,
                                                    false, false);
            }

            //Sensors
            foreach (PhillipsHueSensor ppsensor in _Property_Sensors.Values)
            {
                // The SensorType checks form an else-if chain, so each sensor reaches at most one
                // type-specific branch; the common-info check after the chain runs separately.
                // None of the sensor entries pass a handler. Worked count: a ZLLSwitch gets 7 + 4
                // = 11 entries and a ZLLTemperature 1 + 4 = 5.
                if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.ZGPSwitch)
                {
                    // A ZGPSwitch gets four DataPointBooleanValue entries, one per tap button,
                    // named from TapButton1 through TapButton4, for a total of 8 with the common
                    // entries.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "TapButton1"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "TapButton2"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "TapButton3"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "TapButton4"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.ZLLSwitch)
                {
                    // A ZLLSwitch gets seven entries: the on and off buttons with short and long
                    // release each, the increase and decrease buttons, and the battery level.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorDimmswitchOnShortReleased"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorDimmswitchOffShortReleased"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    // The long-release entries use separate suffixes from the short-release ones,
                    // so the two kinds of release appear under different names.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorDimmswitchOnLongReleased"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorDimmswitchOffLongReleased"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    // The increase and decrease buttons are booleans like the release entries, but
                    // they are named from DimmSwitchButton suffixes instead.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "DimmSwitchButtonIncrease"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "DimmSwitchButtonDecrease"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    // Battery is the only switch entry carried as a DataPoint8BitUnsignedValue
                    // rather than a boolean.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "DimmSwitchBattery"),
                                                        typeof(DataPoint8BitUnsignedValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.ZLLPresence)
                {
                    // Presence sensors get the current sensitivity and its maximum as 8-bit
                    // unsigned values, plus a boolean presence flag: three entries, or seven with
                    // the common ones.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorZLLPresence_Sensitivity"),
                                                        typeof(DataPoint8BitUnsignedValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorZLLPresence_SensitivityMax"),
                                                        typeof(DataPoint8BitUnsignedValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorZLLPresence_Presence"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.ZLLTemperature)
                {
                    // Temperature readings are carried as DataPoint2OctetFloatValue, the same type
                    // the CLIP temperature and humidity branches use below.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorZLLTemperature_Temperature"),
                                                        typeof(DataPoint2OctetFloatValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.ZLLLightLevel || ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.CLIPLightLevel)
                {
                    // ZLL and CLIP light level sensors share one branch and so the same three
                    // suffixes: a DataPoint2OctetUnsignedValue level plus dark and daylight
                    // booleans.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorLightLevel_LightLevel"),
                                                        typeof(DataPoint2OctetUnsignedValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorLightLevel_Dark"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);

                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorLightLevel_Daylight"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.CLIPOpenClose)
                {
                    // CLIP open/close, CLIP presence, ZLL daylight and CLIP generic flag sensors
                    // each get a single boolean entry.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCLIPOpenClose_Open"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.CLIPPresence)
                {
                    // CLIP presence uses a different suffix from the ZLLPresence presence entry,
                    // so the two sensor types publish presence under different names.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCLIPPresence_Presence"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.CLIPTemperature)
                {
                    // CLIP temperature likewise has its own suffix, distinct from the ZLL
                    // temperature one, though both use the same float type.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCLIPTemperature_Temperature"),
                                                        typeof(DataPoint2OctetFloatValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.CLIPHuntudity)
                {
                    // Sensors of type CLIPHuntudity get one DataPoint2OctetFloatValue entry under
                    // the suffix SpNameSuffixSensorCLIPHumidity_Humidity.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCLIPHumidity_Humidity"),
                                                        typeof(DataPoint2OctetFloatValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.ZLLDaylight)
                {
                    // ZLL daylight uses its own suffix, separate from the daylight entry in the
                    // light level branch.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorDaylight_Daylight"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.CLIPGenericFlag)
                {
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCLIPGenericFlag_Flag"),
                                                        typeof(DataPointBooleanValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
                else if (ppsensor.SensorType == Sydefen.Definitions.PhillipsHue.SensorTypes.CLIPGenericStatus)
                {
                    // Generic status is the only sensor entry typed as a signed
                    // DataPoint4OctetSignedValue, unlike the boolean generic flag.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCLIPGenericStatus_Status"),
                                                        typeof(DataPoint4OctetSignedValue),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }

                // This check sits outside the else-if chain, so any sensor whose SensorType is not
                // Undertermined gets the four common entries. A type no branch above matched
                // therefore ends with just these four, and an Undertermined sensor gets none at
                // all.
                if (ppsensor.SensorType != Sydefen.Definitions.PhillipsHue.SensorTypes.Undertermined)
                {
                    // Manufacturer, model id, software version and unique id mirror the lamp's
                    // common entries but use sensor suffixes and the sensor name builder.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCommonManufacturerName"),
                                                        typeof(string),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCommonModelId"),
                                                        typeof(string),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCommonSwVersion"),
                                                        typeof(string),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                    // Unique id is the last entry registered for a sensor, after which the loop
                    // moves to the next sensor.
                    SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromSensorName(ppsensor.Name, "SpNameSuffixSensorCommonUniqueId"),
                                                        typeof(string),
                                                        null,
                                                        null,
                                                        null,
                                                        false, false);
                }
            }
        }
        #endregion
    }
}
