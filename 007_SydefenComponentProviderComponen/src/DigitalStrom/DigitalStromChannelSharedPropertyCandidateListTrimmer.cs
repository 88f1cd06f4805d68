/*
 * Keeps a bag of named data points in step with a changed DigitalStrom channel and meter
 * configuration. Trim first compares the old and new channel lists to find zones and zone groups
 * that vanished, appeared or changed name. For each rename it pairs the old and new data point
 * names. It then deletes the data points of removed channels and lets
 * CompareListsAndUpdateEqualSharedProperties rename or swap names and collect the new channels.
 * After that, zone, group, meter and channel data points are removed and added. RemoveSp is the
 * one deletion path, and every name comes from DigitalStromSPNameHelper, so an old and a new name
 * match only when built by the same helper call with the same arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using SharedPropertyCandidate = Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Common;


namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    /// <summary>
    /// Has no fields and every member is static, so all working state lives in the locals of one
    /// Trim call and in the bag and lists the caller passes in; two calls on the same bag act on
    /// the same data points.
    /// </summary>
    public class  DigitalStromChannelSharedPropertyCandidateListTrimmer
    {

        /// <summary>
        /// Applies the difference between oldList and newList to spbag. Both lists are cast to
        /// DigitalStromChannelList, so any other list type throws here. The steps run in a fixed
        /// order. First the zone and group differences are computed from the unchanged
        /// configurations. Next the removed channels lose their data points, and
        /// CompareListsAndUpdateEqualSharedProperties renames data points. Then removed groups and
        /// zones lose their data points and new ones gain them. Last come the meters and the new
        /// channels. On return, oldList holds the updated and the newly added candidates.
        /// </summary>
        public static void Trim(Sydefen.Component.Definitions.Communication.GetComponentIDDelegate  delcompid,
                                Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceOnOffReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceIncreaseReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceDecreaseReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceSaveSceneReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceCallSceneReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceUndoSceneReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceSetValueReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceSetAngleReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceCallSpecificScene,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceSaveSpecificScene,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceUpdateSceneValues,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate groupSaveSceneReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate groupCallSceneReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate groupUndoSceneReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate groupIncreaseReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate groupDecreaseReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate groupCallSpecificScene,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate groupSaveSpecificScene,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneSaveSceneReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneCallSceneReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneUndoSceneReceiveHandler,
				                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneSetValueReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneIncreaseReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneDecreaseReceiveHandler,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneCallSpecificScene,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneSaveSpecificScene,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneGroupSensorSetValue,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneHeatingControlTeperature,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zoneHeatingControlMode,
                                Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList, 
                                Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList, 
                                List<string> newMeters,
                                List<string> oldMeters,
                                Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac,
                                bool createSceneSps,
                                bool createDeviceSpecificSceneSps)
        {
            // Both lists start empty. RemoveCandidates is filled before the removals, and
            // NewCandidates by CompareListsAndUpdateEqualSharedProperties.
            List<SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates = new List<SharedPropertyCandidate.ISharedPropertyCandidate>();
            List<SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates = new List<SharedPropertyCandidate.ISharedPropertyCandidate>();



            #region union existing zones with new zones

            // Only ZoneId, ZoneName and Groups of each channel are read by the zone and group
            // passes that follow, so a change to any other channel property has no effect until
            // the removal, rename and add passes further down.
            DigitalStromChannelList dscOld = (DigitalStromChannelList) oldList;
            DigitalStromChannelList dscNew = (DigitalStromChannelList) newList;

            // Maps each zone id to the zone name of the first channel seen with that id, so a
            // later channel of the same zone with a different ZoneName is ignored. Example:
            // channels (zone 3, "Kitchen") then (zone 3, "Cook") give {3: "Kitchen"}, and only
            // "Kitchen" takes part in the rename check.
            Dictionary<int, string> dicOldZonesById = new Dictionary<int, string>();
            Dictionary<int, string> dicNewZonesById = new Dictionary<int, string>();
            // Paired rename lists: entry i of the old list is a current data point name and entry
            // i of the new list its target name, so both lists must receive the same helper calls
            // in the same order. CompareListsAndUpdateEqualSharedProperties walks them by index,
            // and an extra or missing entry on one side shifts every later pair onto the wrong
            // data point.
            StringList slOldZonesToRename = new StringList();
            StringList slNewZonesToRename = new StringList();


            foreach (DigitalStromChannel ds in dscOld.Values)
            {
                // ContainsKey guards Add, because Dictionary.Add throws on a duplicate key and
                // many channels usually share one zone; this guard is what makes the first name
                // win.
                if (!dicOldZonesById.ContainsKey(ds.ZoneId))
                {
                    dicOldZonesById.Add(ds.ZoneId, ds.ZoneName);
                }


            }

            // Builds the same first-name-wins map for the new configuration, so the two maps can
            // be compared key by key below.
            foreach (DigitalStromChannel ds in dscNew.Values)
            {
                if (!dicNewZonesById.ContainsKey(ds.ZoneId))
                {
                    dicNewZonesById.Add(ds.ZoneId, ds.ZoneName);
                }

            }


            // Filled below: zones found only in the old configuration, whose data points are
            // deleted near the end of Trim, and zones found only in the new one, whose data points
            // are created there. A zone present in both with an unchanged name needs no action and
            // appears in neither map.
            Dictionary<int, string> dicZonesMissingInNewConfig = new Dictionary<int, string>();
            Dictionary<int, string> dicNewZones = new Dictionary<int, string>();

            foreach (int key in dicOldZonesById.Keys)
            {
                // Zone id 0 is skipped here, so it never enters dicZonesMissingInNewConfig or the
                // zone rename lists; the later zone removal loop filters it out again as well.
                if (key != 0)
                {
                    if (!dicNewZonesById.ContainsKey(key))
                    {
                        // The old name is kept for the missing zone because the data point names
                        // to delete are built from it; the new configuration has no name for this
                        // id.
                        dicZonesMissingInNewConfig.Add(key, dicOldZonesById[key]);
                    }
                    else
                    {
                        // Same id with a different name: every zone data point name is built from
                        // the zone name, so all 424 names of the zone are queued, namely 6 base
                        // names, 3 × 128 scene names, 4 sensor names, 6 heating names and 3 × 8
                        // heating mode names. Example: zone 5 renamed from "Hall" to "Lobby" adds
                        // 424 old names here and 424 matching new names below.
                        if (dicOldZonesById[key] != dicNewZonesById[key])
                        {
                            // check the rename of the zone sp
                            slOldZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicOldZonesById[key], key, "_SAVE_SCENE")
                                );
                            slOldZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicOldZonesById[key], key, "_CALL_SCENE")
                                );
                            slOldZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicOldZonesById[key], key, "_CALL_SCENE_OUT")
                                );
                            slOldZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicOldZonesById[key], key, "_UNDO_SCENE")
                                );
                            slOldZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicOldZonesById[key], key, "_INCREASE")
                                );
                            slOldZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicOldZonesById[key], key, "_DECREASE")
                                );


                            // Scene ids 0 to 127, each adding a state, a call and a save name in
                            // that order; the new-name loop below must keep exactly this order so
                            // the pairs line up.
                            for (int sceneId = 0; sceneId < 128; sceneId++)
                            {
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(dicOldZonesById[key], key, sceneId)
                                );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneCallSceneSpNameFromChannelName(dicOldZonesById[key], key, sceneId)
                                );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSaveSceneSpNameFromChannelName(dicOldZonesById[key], key, sceneId)
                                );
                            }

                            // The sensor and heating names follow in fixed blocks (4 sensor, 6
                            // heating, then 8 control values, 8 mode states and 8 mode triggers);
                            // the new-name block further down repeats the blocks in the same
                            // order.
                            if (key != 0)
                            {
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicOldZonesById[key], key, "SpSuffixTemperature")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicOldZonesById[key], key, "SpSuffixHumidity")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicOldZonesById[key], key, "SpSuffixBrightness")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicOldZonesById[key], key, "SpSuffixCO2")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlMode")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlState")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_OperationMode")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_Temperature")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_NominalTemperature")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlValue")
                                    );

                                // Eight control value names, one per heating mode suffix in the
                                // order Comfort, Cooling, CoolingOff, Economy, Holiday, Night,
                                // NotUsed, Off; the state and trigger blocks use the same mode
                                // order.
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeComfort")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCooling")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeEconomy")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeHoliday")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNight")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNotUsed")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeOff")
                                    );

                                // Eight mode state names in the same mode order as the control
                                // values above.
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeComfort")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCooling")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeEconomy")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeHoliday")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNight")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNotUsed")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeOff")
                                    );

                                // Eight mode trigger names, again in the same mode order, closing
                                // the 424 old names of this zone.
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeComfort")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCooling")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeEconomy")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeHoliday")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNight")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNotUsed")
                                    );
                                slOldZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicOldZonesById[key], key, "SP_SUFFIX_Heating_ControlModeOff")
                                    );
                            }

                            // Target names are built with the new zone name, the same id and the
                            // same call order as the old block, so index i in both lists names one
                            // data point before and after the rename.
                            slNewZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZonesById[key], key, "_SAVE_SCENE")
                                );
                            slNewZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZonesById[key], key, "_CALL_SCENE")
                                );
                            slNewZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZonesById[key], key, "_CALL_SCENE_OUT")
                                );
                            slNewZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZonesById[key], key, "_UNDO_SCENE")
                                );
                            slNewZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZonesById[key], key, "_INCREASE")
                                );
                            slNewZonesToRename.Add(
                                DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZonesById[key], key, "_DECREASE")
                                );
                            // The same 128-step state, call and save sequence as for the old
                            // names, which keeps the scene pairs aligned.
                            for (int sceneId = 0; sceneId < 128; sceneId++)
                            {
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(dicNewZonesById[key], key, sceneId)
                                );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneCallSceneSpNameFromChannelName(dicNewZonesById[key], key, sceneId)
                                );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSaveSceneSpNameFromChannelName(dicNewZonesById[key], key, sceneId)
                                );
                            }
                            //zone sensors
                            if (key != 0)
                            {
                                // Sensor and heating targets, mirroring the old block entry for
                                // entry so the last of the 424 pairs also match.
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicNewZonesById[key], key, "SpSuffixTemperature")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicNewZonesById[key], key, "SpSuffixHumidity")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicNewZonesById[key], key, "SpSuffixBrightness")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicNewZonesById[key], key, "SpSuffixCO2")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlMode")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlState")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_OperationMode")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_Temperature")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_NominalTemperature")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlValue")
                                    );

                                // New control value names, same eight modes in the same order as
                                // the old control value block.
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeComfort")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCooling")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeEconomy")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeHoliday")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNight")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNotUsed")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeOff")
                                    );

                                // New mode state names, pairing with the old mode state block
                                // index for index.
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeComfort")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCooling")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeEconomy")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeHoliday")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNight")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNotUsed")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeOff")
                                    );

                                // New mode trigger names, pairing with the old mode trigger block
                                // index for index.
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeComfort")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCooling")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeEconomy")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeHoliday")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNight")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeNotUsed")
                                    );
                                slNewZonesToRename.Add(
                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZonesById[key], key, "SP_SUFFIX_Heating_ControlModeOff")
                                    );
                            }




                        }
                    }
                }
            }
            // Zones only in the new configuration. Unlike the loop above, id 0 is not filtered
            // here; the add pass later skips it instead.
            foreach (int key in dicNewZonesById.Keys)
            {
                if (!dicOldZonesById.ContainsKey(key))
                {
                    dicNewZones.Add(key, dicNewZonesById[key]);
                }
            }

            #endregion union existing zones with new zones






            #region union existing groups with new groups

            // compare the group id - group  of each zone. New/Removed keys -> remove/ add SharedProperties
            Dictionary<int, Dictionary<int, string>> dicOldZoneGroupDictByZoneIdAndGroupId = new Dictionary<int, Dictionary<int, string>>();
            // zone id → (group id → group name) for each configuration. Unlike the zone maps
            // above, these also hold zone 0, and they collect every group that any channel of the
            // zone belongs to.
            Dictionary<int, Dictionary<int, string>> dicNewZoneGroupDictByZoneIdAndGroupId = new Dictionary<int, Dictionary<int, string>>();

            // Zone names again, first channel wins, kept in step with the nested maps: a zone id
            // enters both in the same branch, so any id present in one map is present in the
            // other. The group rename and group add/remove passes rely on this when they index
            // these maps.
            Dictionary<int, string> dicOldZonesById2 = new Dictionary<int, string>();
            Dictionary<int, string> dicNewZonesById2 = new Dictionary<int, string>();


            foreach (DigitalStromChannel ds in dscOld.Values)
            {
                // Any exception while reading one channel is logged and the rest of that channel's
                // groups are skipped; entries already added from it and from earlier channels stay
                // in the maps.
                try
                {

                    if (!dicOldZoneGroupDictByZoneIdAndGroupId.ContainsKey(ds.ZoneId))
                    {
                        dicOldZoneGroupDictByZoneIdAndGroupId.Add(ds.ZoneId, new Dictionary<int, string>());
                        dicOldZonesById2.Add(ds.ZoneId, ds.ZoneName);
                    }
                    // Group keys are enumerated as long and narrowed to int, so the nested maps
                    // and all group name helpers work with int group ids.
                    foreach (long groupIDkey in ds.Groups.Keys)
                    {
                        int groupID = (int)groupIDkey;
                        // First name wins per zone and group id: a group shared by several
                        // channels of one zone is recorded once, with the name from the first such
                        // channel.
                        if (!dicOldZoneGroupDictByZoneIdAndGroupId[ds.ZoneId].ContainsKey(groupID))
                        {
                            dicOldZoneGroupDictByZoneIdAndGroupId[ds.ZoneId].Add(groupID, ds.Groups[groupID]);
                        }

                    }
                }
                catch (Exception)
                {
                    SimpleTrace.Error("DS search for unused zones exception.");
                }
            }

            // Same collection over the new configuration; its catch logs its own message, so trace
            // entries from the two passes can be told apart.
            foreach (DigitalStromChannel ds in dscNew.Values)
            {
                try
                {

                    if (!dicNewZoneGroupDictByZoneIdAndGroupId.ContainsKey(ds.ZoneId))
                    {
                        dicNewZoneGroupDictByZoneIdAndGroupId.Add(ds.ZoneId, new Dictionary<int, string>());
                        dicNewZonesById2.Add(ds.ZoneId, ds.ZoneName);
                    }
                    foreach (long groupIDkey in ds.Groups.Keys)
                    {
                        int groupID = (int)groupIDkey;
                        if (!dicNewZoneGroupDictByZoneIdAndGroupId[ds.ZoneId].ContainsKey(groupID))
                        {
                            dicNewZoneGroupDictByZoneIdAndGroupId[ds.ZoneId].Add(groupID, ds.Groups[groupID]);
                        }

                    }
                }
                catch (Exception)
                {
                    SimpleTrace.Error("DS search for new zones exception.");
                }

            }

            // Results of the group comparison: groups whose data points must be deleted and groups
            // whose data points must be created, each keyed by zone id, then group id, with the
            // group name. Renamed groups go to the paired string lists instead.
            Dictionary<int, Dictionary<int, string>> dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag = new Dictionary<int, Dictionary<int, string>>();
            Dictionary<int, Dictionary<int, string>> dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag = new Dictionary<int, Dictionary<int, string>>();
            Dictionary<int, Dictionary<int, Dictionary<string, string>>> dicZoneGroupDictByZoneIdAndGroupIdToRenameInSPBag = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();


            // Paired old and new group data point names, aligned index for index and consumed the
            // same way as the zone rename lists.
            StringList slOldGroupsToRename = new StringList();
            StringList slNewGroupsToRename = new StringList();





            // Zone 0 is skipped, so groups of zone 0 are never removed, added or renamed by this
            // code.
            foreach (int zoneId in dicOldZoneGroupDictByZoneIdAndGroupId.Keys)
            {
                if (zoneId != 0)
                {
                    try
                    {

                        // The whole zone is missing from the new configuration, so every group it
                        // had is queued for removal with its old group name.
                        if (!dicNewZoneGroupDictByZoneIdAndGroupId.ContainsKey(zoneId))
                        {

                            dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag.Add(zoneId, new Dictionary<int, string>());

                            // new list does not contain any group of this zone
                            foreach (int groupId in dicOldZoneGroupDictByZoneIdAndGroupId[zoneId].Keys)
                            {
                                dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId].Add(groupId,
                                                                                                dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId]);
                            }
                        }
                        else
                        {
                            // search for group changes 
                            string storeOldZoneName = dicOldZonesById2[zoneId];
                            // Both lookups succeed because the zone id is in both nested maps and
                            // the *2 name maps always hold the same ids as them. Group data point
                            // names also contain the zone name, which is why a zone rename alone
                            // renames the groups too.
                            string storeNewZoneName = dicNewZonesById2[zoneId];

                            foreach (int groupId in dicOldZoneGroupDictByZoneIdAndGroupId[zoneId].Keys)
                            {
                                // The group id no longer occurs in this zone: queue its removal,
                                // creating the zone's entry in the removal map the first time it
                                // is needed.
                                if (!dicNewZoneGroupDictByZoneIdAndGroupId[zoneId].ContainsKey(groupId))
                                {
                                    // remove the group sp
                                    if (!dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag.ContainsKey(zoneId))
                                    {
                                        dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag.Add(zoneId, new Dictionary<int, string>());
                                    }
                                    dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId].Add(groupId,
                                                                                                    dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId]);
                                }
                                else
                                {
                                    // Rename when either the zone name or the group name changed.
                                    // Example: zone 3 stays "Kitchen" while group 1 goes from
                                    // "Light" to "Lamps", so the condition is true and 454 names
                                    // are queued on each side: 6 base names plus, for ids 0 to
                                    // 127, a state, call and save name and, for ids 0 to 63, a
                                    // scene name.
                                    if ((storeOldZoneName != storeNewZoneName) || dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId] != dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId])
                                    {
                                        // check the rename of the group sp
                                        slOldGroupsToRename.Add(
                                            DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeOldZoneName,
                                                                                                   zoneId,
                                                                                                   dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                   groupId,
                                                                                                   "_SAVE_SCENE"));
                                        slOldGroupsToRename.Add(
                                           DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeOldZoneName,
                                                                                                  zoneId,
                                                                                                  dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                  groupId,
                                                                                                  "_CALL_SCENE"));
                                        slOldGroupsToRename.Add(
                                          DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeOldZoneName,
                                                                                                 zoneId,
                                                                                                 dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                 groupId,
                                                                                                 "_CALL_SCENE_OUT"));
                                        slOldGroupsToRename.Add(
                                          DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeOldZoneName,
                                                                                                 zoneId,
                                                                                                 dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                 groupId,
                                                                                                 "_UNDO_SCENE"));
                                        slOldGroupsToRename.Add(
                                          DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeOldZoneName,
                                                                                                 zoneId,
                                                                                                 dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                 groupId,
                                                                                                 "_INCREASE"));
                                        slOldGroupsToRename.Add(
                                          DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeOldZoneName,
                                                                                                 zoneId,
                                                                                                 dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                 groupId,
                                                                                                 "_DECREASE"));
                                        // For each scene id the order is scene name (ids 0 to 63
                                        // only), then state, call and save; the new-name loop
                                        // repeats this order so the pairing holds across all 454
                                        // entries.
                                        for (int sceneId = 0; sceneId < 128; sceneId++)
                                        {
                                            if (sceneId <= 63)
                                            {
                                                slOldGroupsToRename.Add(
                                                DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(storeOldZoneName,
                                                                                                                zoneId,
                                                                                                                dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                                groupId,
                                                                                                                sceneId));
                                            }
                                            slOldGroupsToRename.Add(
                                                DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(storeOldZoneName,
                                                                                                                  zoneId,
                                                                                                                  dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                                  groupId,
                                                                                                                  sceneId));
                                            slOldGroupsToRename.Add(
                                                DigitalStromSPNameHelper.GetGroupCallSceneSpNameFromChannelName(storeOldZoneName,
                                                                                                                zoneId,
                                                                                                                dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                                groupId,
                                                                                                                sceneId));
                                            slOldGroupsToRename.Add(
                                                DigitalStromSPNameHelper.GetGroupSaveSceneSpNameFromChannelName(storeOldZoneName,
                                                                                                                zoneId,
                                                                                                                dicOldZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                                groupId,
                                                                                                                sceneId));
                                        }

                                        // Target group names built from the new zone and group
                                        // names with the same call order as the old block above.
                                        slNewGroupsToRename.Add(
                                            DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeNewZoneName,
                                                                                                   zoneId,
                                                                                                   dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                   groupId,
                                                                                                   "_SAVE_SCENE"));
                                        slNewGroupsToRename.Add(
                                           DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeNewZoneName,
                                                                                                  zoneId,
                                                                                                  dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                  groupId,
                                                                                                  "_CALL_SCENE"));
                                        slNewGroupsToRename.Add(
                                          DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeNewZoneName,
                                                                                                 zoneId,
                                                                                                 dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                 groupId,
                                                                                                 "_CALL_SCENE_OUT"));
                                        slNewGroupsToRename.Add(
                                          DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeNewZoneName,
                                                                                                 zoneId,
                                                                                                 dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                 groupId,
                                                                                                 "_UNDO_SCENE"));
                                        slNewGroupsToRename.Add(
                                          DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeNewZoneName,
                                                                                                 zoneId,
                                                                                                 dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                 groupId,
                                                                                                 "_INCREASE"));
                                        slNewGroupsToRename.Add(
                                          DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(storeNewZoneName,
                                                                                                 zoneId,
                                                                                                 dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                 groupId,
                                                                                                 "_DECREASE"));
                                        // Same scene order as the old group loop, including the
                                        // scene name only for ids 0 to 63.
                                        for (int sceneId = 0; sceneId < 128; sceneId++)
                                        {
                                            if (sceneId <= 63)
                                            {
                                                slNewGroupsToRename.Add(
                                                    DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(storeNewZoneName,
                                                                                                                    zoneId,
                                                                                                                    dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                                    groupId,
                                                                                                                    sceneId));
                                            }
                                            slNewGroupsToRename.Add(
                                                DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(storeNewZoneName,
                                                                                                                  zoneId,
                                                                                                                  dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                                  groupId,
                                                                                                                  sceneId));
                                            slNewGroupsToRename.Add(
                                                DigitalStromSPNameHelper.GetGroupCallSceneSpNameFromChannelName(storeNewZoneName,
                                                                                                                zoneId,
                                                                                                                dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                                groupId,
                                                                                                                sceneId));
                                            slNewGroupsToRename.Add(
                                                DigitalStromSPNameHelper.GetGroupSaveSceneSpNameFromChannelName(storeNewZoneName,
                                                                                                                zoneId,
                                                                                                                dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId],
                                                                                                                groupId,
                                                                                                                sceneId));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // An error for one zone is logged and that zone's remaining groups are
                        // skipped; the loop continues with the next zone.
                        SimpleTrace.Error("DS search for unused group exception.");
                    }
                }
            }

            // Mirror pass over the new configuration to find groups that need data points created;
            // zone 0 is again skipped.
            foreach (int zoneId in dicNewZoneGroupDictByZoneIdAndGroupId.Keys)
            {
                if (zoneId != 0)
                {
                    try
                    {
                        // A zone that did not exist before gets all of its groups queued for
                        // creation.
                        if (!dicOldZoneGroupDictByZoneIdAndGroupId.ContainsKey(zoneId))
                        {
                            dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag.Add(zoneId, new Dictionary<int, string>());

                            foreach (int groupId in dicNewZoneGroupDictByZoneIdAndGroupId[zoneId].Keys)
                            {
                                dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId].Add(groupId,
                                                                                           dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId]);
                            }

                        }
                        else
                        {
                            foreach (int groupId in dicNewZoneGroupDictByZoneIdAndGroupId[zoneId].Keys)
                            {
                                // A group id new to an existing zone is queued for creation, with
                                // the zone entry created on first need.
                                if (!dicOldZoneGroupDictByZoneIdAndGroupId[zoneId].ContainsKey(groupId))
                                {
                                    if (!dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag.ContainsKey(zoneId))
                                    {
                                        dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag.Add(zoneId, new Dictionary<int, string>());
                                    }
                                    dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId].Add(groupId,
                                                                                               dicNewZoneGroupDictByZoneIdAndGroupId[zoneId][groupId]);
                                }

                            }
                        }
                    }

                    catch (Exception)
                    {
                        SimpleTrace.Error("DS search for new group exception.");
                    }
                }
            }

            #endregion union existing groups with new groups



            // Channels gone from the new list lose their data points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(Sydefen.Component.Definitions.SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            #region REMOVE REMAINING OLD JUNK

            // At this point RemoveCandidates holds only the result of GetRemovedCandidates;
            // CompareListsAndUpdateEqualSharedProperties appends to it later. The loop has no try,
            // so a candidate that is not a DigitalStromChannel makes the cast throw out of Trim.
            foreach (ISharedPropertyCandidate spcand in RemoveCandidates)
            {
                // The cast gives access to ZoneId, ChannelType, Groups and the sensor fields that
                // decide which names the channel's data points were created under.
                DigitalStromChannel ds = (DigitalStromChannel)spcand;

                // The add pass gives a zone-0 channel at most one data point, the apartment sensor
                // for a sensor in group 0, and this branch mirrors that condition.
                if (ds.ZoneId == 0)
                {
                    if (ds.ChannelType == ChannelTypes.SENSOR && ds.Groups.ContainsKey(0))
                    {
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetAppartmentGroupSensorSpNameChannelName(ds, "_SpSuffixSensorValue")
                               );
                    }
                }
                else
                {
                    // A device channel loses the same name set the add pass creates for it: the
                    // fixed names, _ANGLE for group 2, the consumption and power values, two names
                    // per counted sensor and three per scene id.
                    if (ds.ChannelType == ChannelTypes.DEVICE)
                    {
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_ON/OFF")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_VALUE")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_UPDATE_SCENE_VALUES")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_INCREASE")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_DECREASE")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_SAVE_SCENE")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_CALL_SCENE")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_CALL_SCENE_OUT")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_UNDO_SCENE")
                                );

                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_Consumption[kWh]")
                                );
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_Power[W]")
                                );
                        // Checked with the same group 2 condition the add pass uses, so the _ANGLE
                        // name is only looked up where it would have been created.
                        if (ds.Groups.ContainsKey(2))
                        {
                            RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_ANGLE")
                                    );
                        }
                        // Sensor i has data points unless the type list length equals NoOfSensors
                        // and type i is 0xfd or 0x3e. Example: NoOfSensors 3 with types [5, 0xfd,
                        // 7] removes names for sensors 0 and 2; with only two types listed, the
                        // count check is true first and all three are removed without indexing the
                        // list.
                        for (int i = 0; i < ds.NoOfSensors; i++)
                        {
                            if (ds.SensorTypes.Count != ds.NoOfSensors || (ds.SensorTypes[i] != 0xfd && ds.SensorTypes[i] != 0x3e))
                            {
                                RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_Sensor_" + i.ToString())
                                        );
                                RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds,
                                                                                                                    "_SensorAlternative_" + i.ToString())
                                        );
                            }
                        }

                        // Scene names for ids 0 to 127 are removed whether or not scene data
                        // points were enabled; RemoveSp skips names that are not in the bag.
                        for (int sceneId = 0; sceneId < 128; sceneId++)
                        {
                            RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(ds, sceneId));
                            RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceCallSceneSpNameFromChannelName(ds, sceneId));
                            RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetDeviceSaveSceneSpNameFromChannelName(ds, sceneId));
                        }


                    }
                    else if (ds.ChannelType == ChannelTypes.SENSOR)
                    {
                        // A sensor channel outside zone 0 has one zone group sensor data point,
                        // which is all that is deleted for it.
                        RemoveSp(spcand, spbag, cfac, DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(ds, "_SpSuffixSensorValue")
                                );
                    }
                    // Only channels with a non-zero zone reach this line, so removed zone-0
                    // channels stay in oldList while CompareListsAndUpdateEqualSharedProperties
                    // enumerates it.
                    oldList.RemoveCandidate(spcand);
                }
            }

            #endregion REMOVE REMAINING OLD JUNK

            // update the sharedproperties of the sharedproperty list
            // Runs after the removals, so renamed data points cannot collide with the data points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, slOldGroupsToRename, slNewGroupsToRename, slOldZonesToRename, slNewZonesToRename, createSceneSps, createDeviceSpecificSceneSps);

            #region remove the old groups

            // Removed groups were never put into the rename lists, so their data points still
            // carry the old zone name even when the zone itself was renamed; the names are
            // therefore built from dicOldZonesById2.
            foreach (int zoneId in dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag.Keys)
            {
                if (zoneId != 0)
                {
                    foreach (int groupId in dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId].Keys)
                    {
                        // Each removal name is built with the old zone name, the zone id, the old
                        // group name from the removal map and the group id, matching the names the
                        // add pass used when the group was created.
                        string name1 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                              zoneId,
                                                                                              dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                              groupId,
                                                                                              "_SAVE_SCENE");
                        // A null candidate makes RemoveSp report "n.a." as the channel in its
                        // trace entry if the deletion fails.
                        RemoveSp(null, spbag, cfac, name1);

                        string name2 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                               zoneId,
                                                                                               dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                               groupId,
                                                                                               "_CALL_SCENE");
                        RemoveSp(null, spbag, cfac, name2);

                        string name3 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                               zoneId,
                                                                                               dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                               groupId,
                                                                                               "_CALL_SCENE_OUT");
                        RemoveSp(null, spbag, cfac, name3);

                        string name4 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                               zoneId,
                                                                                               dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                               groupId,
                                                                                               "_UNDO_SCENE");
                        RemoveSp(null, spbag, cfac, name4);

                        string name5 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                               zoneId,
                                                                                               dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                               groupId,
                                                                                               "_INCREASE");
                        RemoveSp(null, spbag, cfac, name5);

                        string name6 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                               zoneId,
                                                                                               dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                               groupId,
                                                                                               "_DECREASE");
                        RemoveSp(null, spbag, cfac, name6);

                        // remove all scenes
                        if (createSceneSps)
                        {
                            // Group scene data points are deleted only when createSceneSps is set,
                            // the same flag that controls their creation; scene names are again
                            // limited to ids 0 to 63.
                            for (int sceneId = 0; sceneId < 128; sceneId++)
                            {
                                if (sceneId <= 63)
                                {
                                    string name7 = DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                                                   zoneId,
                                                                                                                   dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                                                   groupId,
                                                                                                                   sceneId);
                                    RemoveSp(null, spbag, cfac, name7);
                                }

                                string name8 = DigitalStromSPNameHelper.GetGroupCallSceneSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                                               zoneId,
                                                                                                               dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                                               groupId,
                                                                                                               sceneId);
                                RemoveSp(null, spbag, cfac, name8);

                                string name9 = DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                                                 zoneId,
                                                                                                                 dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                                                 groupId,
                                                                                                                 sceneId);
                                RemoveSp(null, spbag, cfac, name9);

                                string name10 = DigitalStromSPNameHelper.GetGroupSaveSceneSpNameFromChannelName(dicOldZonesById2[zoneId],
                                                                                                                zoneId,
                                                                                                                dicZoneGroupDictByZoneIdAndGroupIdToRemoveFromSPBag[zoneId][groupId],
                                                                                                                groupId,
                                                                                                                sceneId);
                                RemoveSp(null, spbag, cfac, name10);
                            }
                        }
                    }
                }
            }

            #endregion remove the old groups


            #region add the new groups

            // New group data points are named with dicNewZonesById2, so their names agree with the
            // new configuration that the next comparison will treat as old.
            foreach (int zoneId in dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag.Keys)
            {
                if (zoneId != 0)
                {

                    foreach (int groupId in dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId].Keys)
                    {
                        string name1 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                              zoneId,
                                                                                              dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                              groupId,
                                                                                              "_SAVE_SCENE");
                        // Save scene passes null as the value type and registers byte and
                        // DataPoint8BitUnsignedValue with groupSaveSceneReceiveHandler.
                        spbag.AddSharedProperty(delcompid,
                                                name1,
                                                null,
                                                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                                groupSaveSceneReceiveHandler);



                        string name2 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                              zoneId,
                                                                                              dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                              groupId,
                                                                                              "_CALL_SCENE");
                        // Call scene differs from save scene by carrying typeof(byte) as its value
                        // type in addition to the same accepted types.
                        spbag.AddSharedProperty(delcompid,
                                                name2,
                                                typeof(byte),
                                                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                                groupCallSceneReceiveHandler);

                        string name3 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                              zoneId,
                                                                                              dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                              groupId,
                                                                                              "_CALL_SCENE_OUT");
                        // Call scene out is a plain byte data point with no accepted types and no
                        // receive handler.
                        spbag.AddSharedProperty(delcompid,
                                                name3,
                                                typeof(byte));


                        string name4 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                              zoneId,
                                                                                              dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                              groupId,
                                                                                              "_UNDO_SCENE");
                        // Undo, increase and decrease follow the save scene pattern, each with its
                        // own group handler.
                        spbag.AddSharedProperty(delcompid,
                                                name4,
                                                null,
                                                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                                groupUndoSceneReceiveHandler);

                        string name5 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                              zoneId,
                                                                                              dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                              groupId,
                                                                                              "_INCREASE");
                        spbag.AddSharedProperty(delcompid,
                                                name5,
                                                null,
                                                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                                groupIncreaseReceiveHandler);

                        string name6 = DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                              zoneId,
                                                                                              dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                              groupId,
                                                                                              "_DECREASE");
                        spbag.AddSharedProperty(delcompid,
                                                name6,
                                                null,
                                                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                                groupDecreaseReceiveHandler);


                        // add all scenes
                        if (createSceneSps)
                        {
                            // Per-group scene data points exist only with createSceneSps: a string
                            // scene name for ids 0 to 63 and, for ids 0 to 127, a bool state plus
                            // call and save triggers accepting bool or
                            // DataPoint1BitControlledValue, so 64 + 3 × 128 = 448 data points per
                            // group.
                            for (int sceneId = 0; sceneId < 128; sceneId++)
                            {
                                if (sceneId <= 63)
                                {
                                    string name7 = DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                                                   zoneId,
                                                                                                                   dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                                                   groupId,
                                                                                                                   sceneId);
                                    spbag.AddSharedProperty(delcompid,
                                                            name7,
                                                            typeof(string));
                                }

                                string name8 = DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                                                 zoneId,
                                                                                                                 dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                                                 groupId,
                                                                                                                 sceneId);
                                spbag.AddSharedProperty(delcompid,
                                                        name8,
                                                        typeof(bool));

                                string name9 = DigitalStromSPNameHelper.GetGroupCallSceneSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                                               zoneId,
                                                                                                               dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                                               groupId,
                                                                                                               sceneId);
                                spbag.AddSharedProperty(delcompid,
                                                        name9,
                                                        null,
                                                        new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                                        groupCallSpecificScene);

                                string name10 = DigitalStromSPNameHelper.GetGroupSaveSceneSpNameFromChannelName(dicNewZonesById2[zoneId],
                                                                                                                zoneId,
                                                                                                                dicZoneGroupDictByZoneIdAndGroupIdToAddToSPBag[zoneId][groupId],
                                                                                                                groupId,
                                                                                                                sceneId);
                                spbag.AddSharedProperty(delcompid,
                                                        name10,
                                                        null,
                                                        new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                                        groupSaveSpecificScene);
                            }
                        }
                    }
                }
            }

            #endregion add the new groups


            #region remove the zone scenes

            // Zones that vanished lose all their data points, named from their last old name;
            // scene data points are deleted here regardless of createSceneSps, and names not in
            // the bag are ignored by RemoveSp.
            foreach (int zoneId in dicZonesMissingInNewConfig.Keys)
            {
                if (zoneId != 0)
                {
                    // The six base names come first, with the same suffixes the zone add pass
                    // uses.
                    RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                       zoneId,
                                                                                                       "_SAVE_SCENE")
                                );
                    RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                       zoneId,
                                                                                                       "_CALL_SCENE")
                                );
                    RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                       zoneId,
                                                                                                       "_CALL_SCENE_OUT")
                                );
                    RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                       zoneId,
                                                                                                       "_UNDO_SCENE")
                                );
                    RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                       zoneId,
                                                                                                       "_INCREASE")
                                );
                    RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                       zoneId,
                                                                                                       "_DECREASE")
                                );
                    // State, call and save names for each scene id 0 to 127, the same three
                    // helpers used by the zone rename lists.
                    for (int sceneId = 0; sceneId < 128; sceneId++)
                    {
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                     zoneId,
                                                                                                                     sceneId)
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneCallSceneSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                     zoneId,
                                                                                                                     sceneId)
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSaveSceneSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                    zoneId,
                                                                                                                    sceneId)
                                );

                    }
                    // zone sensors
                    if (zoneId != 0)
                    {
                        // Then the 4 sensor, 6 heating and 3 × 8 heating mode names, in the same
                        // blocks as the rename lists and the add pass.
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                    "SpSuffixTemperature")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                    "SpSuffixHumidity")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                    "SpSuffixBrightness")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                    "SpSuffixCO2")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                   "SP_SUFFIX_Heating_ControlMode")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                   "SP_SUFFIX_Heating_ControlState")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                   "SP_SUFFIX_Heating_OperationMode")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                   "SP_SUFFIX_Heating_Temperature")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                   "SP_SUFFIX_Heating_NominalTemperature")
                                );

                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                   zoneId,
                                                                                                                   "SP_SUFFIX_Heating_ControlValue")
                                );

                        // Control value names, one per heating mode.
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeComfort")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeCooling")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeEconomy")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeHoliday")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeNight")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeNotUsed")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeOff")
                                );

                        // Mode state names, one per heating mode.
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeComfort")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeCooling")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeEconomy")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeHoliday")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeNight")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeNotUsed")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeOff")
                                );

                        // Mode trigger names, one per heating mode, completing the zone's data
                        // point set.
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeComfort")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeCooling")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeCoolingOff")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeEconomy")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeHoliday")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeNight")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeNotUsed")
                                );
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicZonesMissingInNewConfig[zoneId],
                                                                                                                       zoneId,
                                                                                                                       "SP_SUFFIX_Heating_ControlModeOff")
                                );


                    }
                }
            }

            #endregion remove the zone scenes

            #region add the new zone scenes

            // New zones get their base data points always, scene data points only with
            // createSceneSps, and sensor and heating data points always. Id 0 is skipped here
            // because the collecting loop did not filter it.
            foreach (int zoneId in dicNewZones.Keys)
            {
                if (zoneId != 0)
                {
                    // Save scene passes null as the value type and accepts byte or
                    // DataPoint8BitUnsignedValue through zoneSaveSceneReceiveHandler.
                    spbag.AddSharedProperty(delcompid,
                                            DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZones[zoneId], zoneId, "_SAVE_SCENE"),
                                            null,
                                            new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                            zoneSaveSceneReceiveHandler);
                    // Call scene, and undo scene below, carry typeof(byte) as value type together
                    // with the accepted types and handler.
                    spbag.AddSharedProperty(delcompid,
                                            DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZones[zoneId], zoneId, "_CALL_SCENE"),
                                            typeof(byte),
                                            new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                            zoneCallSceneReceiveHandler);
                    spbag.AddSharedProperty(delcompid,
                                            DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZones[zoneId], zoneId, "_CALL_SCENE_OUT"),
                                            typeof(byte)
                                            );
                    spbag.AddSharedProperty(delcompid,
                                            DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZones[zoneId], zoneId, "_UNDO_SCENE"),
                                            typeof(byte),
                                            new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                            zoneUndoSceneReceiveHandler);
                    // Zone increase and decrease accept bool or DataPoint1BitControlledValue,
                    // while the group versions above accept byte or DataPoint8BitUnsignedValue.
                    spbag.AddSharedProperty(delcompid,
                                            DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZones[zoneId], zoneId, "_INCREASE"),
                                            null,
                                            new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                            zoneIncreaseReceiveHandler);
                    spbag.AddSharedProperty(delcompid,
                                            DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(dicNewZones[zoneId], zoneId, "_DECREASE"),
                                            null,
                                            new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                            zoneDecreaseReceiveHandler);

                    // 3 × 128 = 384 scene data points per zone: a bool state and bool call and
                    // save triggers for each id.
                    if (createSceneSps)
                    {
                        for (int sceneId = 0; sceneId < 128; sceneId++)
                        {
                            spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, sceneId),
                                                    typeof(bool)
                                                    );
                            spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneCallSceneSpNameFromChannelName(dicNewZones[zoneId], zoneId, sceneId),
                                                    null,
                                                    new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                                    zoneCallSpecificScene
                                                    );
                            spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneSaveSceneSpNameFromChannelName(dicNewZones[zoneId], zoneId, sceneId),
                                                    null,
                                                    new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                                    zoneSaveSpecificScene
                                                    );

                        }
                    }

                    if (zoneId != 0)
                    {
                        // Four float sensor data points with no receive handlers.
                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SpSuffixTemperature"),
                                                    typeof(float)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SpSuffixHumidity"),
                                                    typeof(float)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SpSuffixBrightness"),
                                                    typeof(float)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SpSuffixCO2"),
                                                    typeof(float)
                                                    );

                        // Control mode, control state and operation mode are byte data points;
                        // temperature, nominal temperature and control value below are float.
                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlMode"),
                                                    typeof(byte)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlState"),
                                                    typeof(byte)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_OperationMode"),
                                                    typeof(byte)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_Temperature"),
                                                    typeof(float)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_NominalTemperature"),
                                                    typeof(float)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlValue"),
                                                    typeof(float)
                                                    );

                        // Eight float control values, one per heating mode, all sharing
                        // zoneHeatingControlTeperature as the receive handler.
                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeComfort"),
                                                    typeof(float),
                                                    new Type[] { typeof(float) },
                                                    zoneHeatingControlTeperature
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeCooling"),
                                                    typeof(float),
                                                    new Type[] { typeof(float) },
                                                    zoneHeatingControlTeperature
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff"),
                                                    typeof(float),
                                                    new Type[] { typeof(float) },
                                                    zoneHeatingControlTeperature
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeEconomy"),
                                                    typeof(float),
                                                    new Type[] { typeof(float) },
                                                    zoneHeatingControlTeperature
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeHoliday"),
                                                    typeof(float),
                                                    new Type[] { typeof(float) },
                                                    zoneHeatingControlTeperature
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeNight"),
                                                    typeof(float),
                                                    new Type[] { typeof(float) },
                                                    zoneHeatingControlTeperature
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeNotUsed"),
                                                    typeof(float),
                                                    new Type[] { typeof(float) },
                                                    zoneHeatingControlTeperature
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeOff"),
                                                    typeof(float),
                                                    new Type[] { typeof(float) },
                                                    zoneHeatingControlTeperature
                                                    );

                        // Eight bool mode states without handlers, one per heating mode.
                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeComfort"),
                                                    typeof(bool)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeCooling"),
                                                    typeof(bool)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff"),
                                                    typeof(bool)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeEconomy"),
                                                    typeof(bool)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeHoliday"),
                                                    typeof(bool)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeNight"),
                                                    typeof(bool)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeNotUsed"),
                                                    typeof(bool)
                                                    );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeOff"),
                                                    typeof(bool)
                                                    );

                        // Eight mode triggers with a null value type that accept any object, all
                        // sharing zoneHeatingControlMode.
                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeComfort"),
                                                    null,
                                                    new Type[] { typeof(object) },
                                                    zoneHeatingControlMode
                            );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeCooling"),
                                                    null,
                                                    new Type[] { typeof(object) },
                                                    zoneHeatingControlMode
                            );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff"),
                                                    null,
                                                    new Type[] { typeof(object) },
                                                    zoneHeatingControlMode
                            );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeEconomy"),
                                                    null,
                                                    new Type[] { typeof(object) },
                                                    zoneHeatingControlMode
                            );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeHoliday"),
                                                    null,
                                                    new Type[] { typeof(object) },
                                                    zoneHeatingControlMode
                            );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeNight"),
                                                    null,
                                                    new Type[] { typeof(object) },
                                                    zoneHeatingControlMode
                            );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeNotUsed"),
                                                    null,
                                                    new Type[] { typeof(object) },
                                                    zoneHeatingControlMode
                            );

                        spbag.AddSharedProperty(delcompid,
                                                    DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(dicNewZones[zoneId], zoneId, "SP_SUFFIX_Heating_ControlModeOff"),
                                                    null,
                                                    new Type[] { typeof(object) },
                                                    zoneHeatingControlMode
                            );

                    }
                }
            }

            #endregion add the new zone scenes



            #region NEW METERS
            // Meter ids found only in oldMeters lose their two data points; any exception is
            // swallowed without a trace entry and the loop continues.
            foreach (string meter in oldMeters)
            {
                try
                {
                    if (!newMeters.Contains(meter))
                    {
                        // These are the same two names the add branch below creates for a meter.
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(meter, "_Energy"));
                        RemoveSp(null, spbag, cfac, DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(meter, "_Consumption"));
                    }
                }
                catch
                {

                }
            }

            // Meter ids found only in newMeters gain two float data points; a meter in both lists
            // keeps its existing data points untouched.
            foreach (string meter in newMeters)
            {
                try
                {
                    if (!oldMeters.Contains(meter))
                    {
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(meter, "_Energy"), typeof(float));
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(meter, "_Consumption"), typeof(float));
                    }
                }
                catch
                {

                }
            }
            #endregion NEW METERS






            #region ADD THE NEW UNKNOWN SENSORS

            Dictionary<int, List<int>> dicDeviceIdByNumberOfSensors = new Dictionary<int, List<int>>();

            // NewCandidates holds the channels of newList that oldList did not contain after the
            // comparison pass. Each channel runs in its own try, so a failure in one leaves the
            // others unaffected.
            foreach (ISharedPropertyCandidate spcand in NewCandidates)
            {
                DigitalStromChannel ds = (DigitalStromChannel)spcand;

                try
                {
                    // Zone-0 channels never get device or zone group sensor data points; at most a
                    // sensor in group 0 gets the apartment sensor data point.
                    if (ds.ZoneId == 0)
                    {
                        if (ds.ChannelType == ChannelTypes.SENSOR && ds.Groups.ContainsKey(0))
                        {
                            // The apartment sensor passes DataPoint4OctetFloatValue as value type,
                            // null accepted types and a trailing true that no other call in this
                            // class passes.
                            spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetAppartmentGroupSensorSpNameChannelName(ds,
                                                                                                                       "_SpSuffixSensorValue"
                                                                                                                      ),
                                                typeof(DataPoint4OctetFloatValue),
                                               null,
                                               true);
                        }
                        // continue skips oldList.AddCandidate at the end of the try, so this loop
                        // does not add zone-0 candidates to oldList.
                        continue;
                    }

                    // A device gets 9 fixed data points, _ANGLE when in group 2, consumption and
                    // power, two floats per counted sensor and, with both scene flags set, 384
                    // scene data points; this is the set removal and rename work with.
                    if (ds.ChannelType == ChannelTypes.DEVICE)
                    {
                        // On/off is a bool value that accepts bool through
                        // deviceOnOffReceiveHandler.
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_ON/OFF"),
                                                typeof(bool),
                                               new Type[] { typeof(bool) },
                                               deviceOnOffReceiveHandler);
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_INCREASE"),
                                                null,
                                               new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                               deviceIncreaseReceiveHandler);
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_DECREASE"),
                                                null,
                                               new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                               deviceDecreaseReceiveHandler);
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_SAVE_SCENE"),
                                                null,
                                               new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                               deviceSaveSceneReceiveHandler);
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_CALL_SCENE"),
                                                typeof(byte),
                                               new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                               deviceCallSceneReceiveHandler);
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_CALL_SCENE_OUT"),
                                                typeof(byte)
                                               );
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_UNDO_SCENE"),
                                                typeof(byte),
                                               new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                                               deviceUndoSceneReceiveHandler);
                        // The device value is a ushort data point that also accepts ushort through
                        // deviceSetValueReceiveHandler.
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_VALUE"),
                                                typeof(ushort),
                                               new Type[] { typeof(ushort) },
                                               deviceSetValueReceiveHandler);
                        // Update scene values has a null value type and accepts any object.
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_UPDATE_SCENE_VALUES"),
                                                null,
                                                new Type[] { typeof(object) },
                                                deviceUpdateSceneValues);
                        // Same group 2 condition as the removal and rename passes, so all three
                        // agree on whether _ANGLE exists.
                        if (ds.Groups.ContainsKey(2))
                        {
                            spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_ANGLE"),
                                                    typeof(byte),
                                                   new Type[] { typeof(byte) },
                                                   deviceSetAngleReceiveHandler);
                        }

                        // Consumption and power are float data points without handlers.
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_Consumption[kWh]"),
                                                typeof(float)
                                                 );
                        spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_Power[W]"),
                                                typeof(float)
                                                 );

                        // Same sensor rule as the removal pass: with types [5, 0xfd, 7] and
                        // NoOfSensors 3, sensors 0 and 2 get _Sensor_ and _SensorAlternative_
                        // float data points and sensor 1 gets none.
                        for (int i = 0; i < ds.NoOfSensors; i++)
                        {
                            if (ds.SensorTypes.Count != ds.NoOfSensors || (ds.SensorTypes[i] != 0xfd && ds.SensorTypes[i] != 0x3e))
                            {
                                spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_Sensor_" + i.ToString()),
                                                typeof(float)
                                                 );
                                spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(ds, "_SensorAlternative_" + i.ToString()),
                                                typeof(float)
                                                 );
                            }
                        }
                        // Per-device scene data points need both createSceneSps and
                        // createDeviceSpecificSceneSps.
                        if (createSceneSps && createDeviceSpecificSceneSps)
                        {
                            for (int sceneId = 0; sceneId < 128; sceneId++)
                            {
                                spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(ds, sceneId),
                                                    typeof(bool)
                                                    );
                                spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceCallSceneSpNameFromChannelName(ds, sceneId),
                                                    null,
                                                    new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                                    deviceCallSpecificScene
                                                    );
                                spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetDeviceSaveSceneSpNameFromChannelName(ds, sceneId),
                                                    null,
                                                    new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) },
                                                    deviceSaveSpecificScene
                                                    );

                            }
                        }
                    }
                    else if (ds.ChannelType == ChannelTypes.SENSOR)
                    {
                        // Only the first group key and the first sensor type decide how the sensor
                        // data point is created; -1 marks an empty collection and matches neither
                        // test. ElementAt(0) takes the first key in the enumeration order of
                        // Groups.
                        int subscribedGroupId = -1;
                        if (ds.Groups.Count > 0)
                        {
                            subscribedGroupId = (int)(ds.Groups.ElementAt(0).Key);
                        }

                        int sensorType = -1;
                        if (ds.SensorTypes.Count > 0)
                        {
                            sensorType = ds.SensorTypes[0];
                        }

                        // Only a first sensor type of 50 with first group 0 gives a data point
                        // with accepted types and zoneGroupSensorSetValue. Example: types [50]
                        // with groups {0} take this branch; types [50] with groups {1} take the
                        // else branch.
                        if (sensorType == 50 && subscribedGroupId == 0)
                        {
                            spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(ds,
                                                                                                                       "_SpSuffixSensorValue"
                                                                                                                       ),
                                                typeof(DataPoint4OctetFloatValue),
                                                new Type[] { typeof(DataPoint4OctetFloatValue) },
                                               zoneGroupSensorSetValue
                                               );

                        }
                        else
                        {
                            // Every other sensor gets a DataPoint4OctetFloatValue data point with
                            // no accepted types and no receive handler.
                            spbag.AddSharedProperty(delcompid, DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(ds,
                                                                                                                       "_SpSuffixSensorValue"
                                                                                                                       ),
                                                typeof(DataPoint4OctetFloatValue)
                                               );
                        }
                    }
                    // Reached only after every data point call for the channel succeeded; if one
                    // throws, the catch logs it, the channel stays out of oldList, and data points
                    // already created for it remain in the bag.
                    oldList.AddCandidate(spcand);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error("Digitalstrom Exception adding SPs for channel " + ds.Name + ": " + e.Message);
                }
            }


            #endregion ADD THE NEW UNKNOWN SENSORS




        }




        /// <summary>
        /// Deletes one data point by internal name from both the network facade and the bag. A null
        /// lookup result is skipped silently, so callers can pass whole name sets without knowing
        /// which names were created. Exceptions are logged and not rethrown, so one failed deletion
        /// does not stop a removal loop.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag, Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac, string spName)
        {
            // The candidate is used only for the trace text; zone, group and meter removals pass
            // null and are reported as "n.a.".
            string cname = "n.a.";
            if (candidate != null)
            {
                cname = candidate.GetName();
            }
            try
            {
                Sydefen.Component.Definitions.Communication.SharedProperty spd = spbag.GetSharedPropertyByInternalName(spName);
                // A null result means there is nothing to delete; the facade and the bag are then
                // left untouched.
                if (spd != null)
                {
                    // The facade is called first, while spd is still in the bag; if
                    // DeleteSPFromNet throws, the data point stays in the bag and the error is
                    // logged.
                    cfac.DeleteSPFromNet(spd);

                    spbag.RemoveSharedProperty(spd);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Digitalstrom - Remove Exception for channel " + cname + ". SP = " + spName + " :" + ex.Message);
            }

        }

        /// <summary>
        /// Matches each old candidate with its counterpart in newList, updates it in place and
        /// renames data points whose names depend on changed device or zone values. Renames whose
        /// target name is taken are collected and handed to SwapNames in one call after every
        /// direct rename, together with the zone and group renames. Old candidates without a
        /// counterpart go to RemoveCandidates, and new candidates absent from oldList go to
        /// NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
                                    ISharedPropertyCandidateList oldList,
                                    List<SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates,
                                    List<SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates,
                                    Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag,
                                    StringList slOldGroupsToRename,
                                    StringList slNewGroupsToRename,
                                    StringList slOldZonesToRename,
                                    StringList slNewZonesToRename,
                                    bool createSceneSps,
                                    bool createDeviceSpecificSceneSps)
        {
            // Keyed by the data point's current name, so a second swap queued for the same name
            // replaces the first.
            Hashtable htSwapCandidates = new Hashtable();
            Dictionary<int, List<int>> dicDeviceIdByNumberOfSensors = new Dictionary<int, List<int>>();

            #region swap happy candidates

            // The loop appends to RemoveCandidates, a separate list, instead of removing from
            // oldList while it is being enumerated.
            IEnumerator ie = oldList.GetSharedPropertyCandidateListEnumerator();
            while (ie.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)ie.Current;
                // A null result means the old channel has no counterpart in the new configuration
                // and leads to the removal branch at the end of the loop.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                try
                {
                    if (newCandidate != null)
                    {
                        StringList spListOldNames = new StringList();
                        StringList spListNewNames = new StringList();

                        // Both candidates are cloned before CopyFrom, so the comparisons below and
                        // the old names built from cOld use the values the old candidate had
                        // before the update.
                        DigitalStromChannel cOld = (DigitalStromChannel)((DigitalStromChannel)oldCandidate).Clone();
                        DigitalStromChannel cNew = (DigitalStromChannel)((DigitalStromChannel)newCandidate).Clone();

                        string oldDeviceName = cOld.DeviceName;
                        string newDeviceName = cNew.DeviceName;

                        oldCandidate.CopyFrom(newCandidate);

                        // Five changes decide whether names must be recomputed; a change in groups
                        // or sensors alone builds no name lists. Example: only DeviceName going
                        // from "Lamp" to "Desk lamp" sets spNameChangeRequired and yields one
                        // rename per device data point name.
                        bool spNameChangeRequired = (cOld.DeviceName != cNew.DeviceName);
                        bool zoneNameChange = (cOld.ZoneName != cNew.ZoneName);
                        bool zoneIDChange = (cOld.ZoneId != cNew.ZoneId);

                        bool deviceIDChange = (cOld.DeviceID != cNew.DeviceID);
                        bool deviceDSUIDChange = (cOld.DeviceDSUID != cNew.DeviceDSUID);

                        // Only a channel with at least one of these changes builds name lists;
                        // otherwise both lists stay empty and the rename loop below does nothing.
                        if (deviceIDChange || deviceDSUIDChange || spNameChangeRequired || zoneNameChange || zoneIDChange)
                        {
                            // The detected changes are written to standard output, separately from
                            // SimpleTrace.
                            if (deviceDSUIDChange)
                            {
                                System.Console.WriteLine("device DSUID of device " + cNew.DeviceName + " changed from " + cOld.DeviceDSUID + "    --->>>    " + cNew.DeviceDSUID);
                            }
                            if (deviceIDChange)
                            {
                                System.Console.WriteLine("device ID of device " + cNew.DeviceName + " changed from " + cOld.DeviceID + "    --->>>    " + cNew.DeviceID);
                            }
                            if (spNameChangeRequired)
                            {
                                System.Console.WriteLine("deviceName changed from " + oldDeviceName + "    --->>>    " + newDeviceName);
                            }
                            if (zoneNameChange)
                            {
                                System.Console.WriteLine("zoneName of device " + cNew.DeviceName + " changed from " + cOld.ZoneName + "    --->>>    " + cNew.ZoneName);
                            }
                            if (zoneIDChange)
                            {
                                System.Console.WriteLine("zoneId of device " + cNew.DeviceName + " changed from " + cOld.ZoneId + "    --->>>    " + cNew.ZoneId);
                            }


                            // The old clone's channel type selects the name set; the new names are
                            // built with the same helpers in the same order, so the two lists pair
                            // by index.
                            if (cOld.ChannelType == ChannelTypes.DEVICE)
                            {

                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_ON/OFF"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_INCREASE"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_DECREASE"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_SAVE_SCENE"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_CALL_SCENE"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_CALL_SCENE_OUT"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_UNDO_SCENE"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_VALUE"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_UPDATE_SCENE_VALUES"));
                                if (cNew.Groups.ContainsKey(2)) // shade group has angle
                                {
                                    // Both lists test cNew's groups for _ANGLE, so the name is
                                    // added to both or to neither and all later entries keep their
                                    // pairing.
                                    spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_ANGLE"));
                                }
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_Consumption[kWh]"));
                                spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_Power[W]"));

                                // Old sensor names follow the creation rule applied to the old
                                // channel's sensor count and types.
                                for (int i = 0; i < cOld.NoOfSensors; i++)
                                {
                                    if (cOld.SensorTypes.Count != cOld.NoOfSensors || (cOld.SensorTypes[i] != 0xfd && cOld.SensorTypes[i] != 0x3e))
                                    {
                                        spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_Sensor_" + i.ToString()));
                                        spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cOld, "_SensorAlternative_" + i.ToString()));
                                    }
                                }

                                // Old scene names are listed only when both scene flags are set.
                                if (createSceneSps && createDeviceSpecificSceneSps)
                                {
                                    for (int sceneId = 0; sceneId < 128; sceneId++)
                                    {
                                        spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(cOld, sceneId));
                                        spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceCallSceneSpNameFromChannelName(cOld, sceneId));
                                        spListOldNames.Add(DigitalStromSPNameHelper.GetDeviceSaveSceneSpNameFromChannelName(cOld, sceneId));
                                    }
                                }

                                // New names in the same order; an entry whose name is unchanged is
                                // skipped by the rename loop.
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_ON/OFF"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_INCREASE"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_DECREASE"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_SAVE_SCENE"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_CALL_SCENE"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_CALL_SCENE_OUT"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_UNDO_SCENE"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_VALUE"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_UPDATE_SCENE_VALUES"));
                                if (cNew.Groups.ContainsKey(2)) // shade group has angle
                                {
                                    spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_ANGLE"));
                                }
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_Consumption[kWh]"));
                                spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_Power[W]"));

                                // Iterates the old sensor count so each new sensor entry sits at
                                // the same index as its old one. The i >= cNew.NoOfSensors test
                                // short-circuits first, so the new SensorTypes is never indexed
                                // past the new sensor count.
                                for (int i = 0; i < cOld.NoOfSensors; i++)
                                {
                                    if (i >= cNew.NoOfSensors || cNew.SensorTypes.Count != cNew.NoOfSensors || (cNew.SensorTypes[i] != 0xfd && cNew.SensorTypes[i] != 0x3e))
                                    {
                                        spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_Sensor_" + i.ToString()));
                                        spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(cNew, "_SensorAlternative_" + i.ToString()));
                                    }
                                }
                                // New scene names depend on createSceneSps alone.
                                if (createSceneSps)
                                {
                                    for (int sceneId = 0; sceneId < 128; sceneId++)
                                    {
                                        spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(cNew, sceneId));
                                        spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceCallSceneSpNameFromChannelName(cNew, sceneId));
                                        spListNewNames.Add(DigitalStromSPNameHelper.GetDeviceSaveSceneSpNameFromChannelName(cNew, sceneId));
                                    }
                                }


                            }
                            else if (cOld.ChannelType == ChannelTypes.SENSOR)
                            {
                                // A sensor channel has a single name pair; oldName and newName
                                // feed the console line, and the same two names are built again
                                // for the lists.
                                string oldName = DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(cOld, "_SpSuffixSensorValue");
                                string newName = DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(cNew, "_SpSuffixSensorValue");

                                System.Console.WriteLine("-------------------->>>>>>>>>>>>>>>>>>>>>  from " + oldName + " ----to---->>> " + newName);

                                spListOldNames.Add(DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(cOld, "_SpSuffixSensorValue"
                                                                                                                    )
                                                    );
                                spListNewNames.Add(DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(cNew, "_SpSuffixSensorValue"
                                                                                                                    )
                                                    );
                            }
                        }

                        // Walks the pairs by index; any exception for one pair is swallowed by the
                        // empty catch and that pair is skipped without a trace entry.
                        for (int index = 0; index < spListOldNames.Count; index++)
                        {
                            try
                            {
                                // Equal names mean this data point is not affected by the change
                                // and keeps its name.
                                if (spListOldNames[index] != spListNewNames[index])
                                {
                                    Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spListOldNames[index]);
                                    if (sp != null)
                                    {
                                        // Example: devices "A" and "B" trade names. Renaming A's
                                        // _ON/OFF name to B's collides because B's data point
                                        // still exists, so a swap is queued; B's target, A's old
                                        // name, also still exists, so B is queued too and
                                        // SwapNames receives both.
                                        if (spbag.ExistSharedProperty(spListNewNames[index]))
                                        {
                                            // new name already taken --> swap needed
                                            Sydefen.Component.Definitions.SwapCandidate swapCandidate = Sydefen.Component.Definitions.SwapCandidate.Create(sp.SPID, sp.Name, spListNewNames[index]);
                                            // sp.Name serves both as the key and as the current
                                            // name recorded in the swap candidate, together with
                                            // the data point's SPID.
                                            htSwapCandidates[sp.Name] = swapCandidate;
                                        }
                                        else
                                        {
                                            // no sp name collision --> rename!
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, spListNewNames[index]);
                                        }
                                    }
                                    else
                                    {
                                        // A missing old data point is only traced; nothing is
                                        // created under the new name here.
                                        Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + spListOldNames[index]);
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }

                    }
                    else
                    {
                        // An old channel with no counterpart in the new list is queued for
                        // removal. Trim has already deleted its data points before this call.
                        Sydefen.Definitions.SimpleTrace.Error("Channel " + oldCandidate.GetName() + " removed.");
                        RemoveCandidates.Add(oldCandidate);
                    }
                }
                catch (Exception ex)
                {
                    // An exception for one channel, such as a failed cast to DigitalStromChannel,
                    // is logged and the loop moves on; renames already done for that channel stay
                    // done.
                    Sydefen.Definitions.SimpleTrace.Error("DigitalsTrom Trimmer Exception while check for remove/rename of old channel " + oldCandidate.GetName() + ": " + ex.Message);
                }
            }

            #region Zones
            // Zone renames run after all device renames and follow the same direct-rename-or-swap
            // rule. Scene names are always in these lists, so in a bag created without zone scene
            // data points those lookups have nothing to find.
            for (int index = 0; index < slOldZonesToRename.Count; index++)
            {
                try
                {
                    if (slOldZonesToRename[index] != slNewZonesToRename[index])
                    {
                        Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(slOldZonesToRename[index]);
                        if (sp != null)
                        {
                            if (spbag.ExistSharedProperty(slNewZonesToRename[index]))
                            {
                                // new name already taken --> swap needed
                                Sydefen.Component.Definitions.SwapCandidate swapCandidate = Sydefen.Component.Definitions.SwapCandidate.Create(sp.SPID, sp.Name, slNewZonesToRename[index]);
                                htSwapCandidates[sp.Name] = swapCandidate;
                            }
                            else
                            {
                                // no sp name collision --> rename!
                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, slNewZonesToRename[index]);
                            }
                        }
                        else
                        {
                            SimpleTrace.Warning("Shared Property not found: " + slOldZonesToRename[index]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Digitalstrom Channel Trimmer - Exception renaming the zone sp from " + slOldZonesToRename[index] + " to " + slNewZonesToRename[index] + ". Exception: " + ex.Message);
                }
            }
            #endregion Zones

            #region Groups
            // Group renames come last; a group affected by both its own and its zone's rename has
            // a single pair here, because the group pass folds both changes into one name pair.
            for (int index = 0; index < slOldGroupsToRename.Count; index++)
            {
                try
                {
                    if (slOldGroupsToRename[index] != slNewGroupsToRename[index])
                    {
                        Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(slOldGroupsToRename[index]);
                        if (sp != null)
                        {
                            if (spbag.ExistSharedProperty(slNewGroupsToRename[index]))
                            {
                                // new name already taken --> swap needed
                                Sydefen.Component.Definitions.SwapCandidate swapCandidate = Sydefen.Component.Definitions.SwapCandidate.Create(sp.SPID, sp.Name, slNewGroupsToRename[index]);
                                htSwapCandidates[sp.Name] = swapCandidate;
                            }
                            else
                            {
                                // no sp name collision --> rename!
                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, slNewGroupsToRename[index]);
                            }
                        }
                        else
                        {
                            SimpleTrace.Warning("Shared Property not found: " + slOldGroupsToRename[index]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Digitalstrom Channel Trimmer - Exception renaming the group sp from " + slOldGroupsToRename[index] + " to " + slNewGroupsToRename[index] + ". Exception: " + ex.Message);
                }
            }
            #endregion Groups

            // Swaps collected from devices, zones and groups are applied in a single call, after
            // every collision-free rename has been done.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, htSwapCandidates);

            #endregion swap happy candidates

            // Candidates of newList that oldList does not contain are collected for Trim's add
            // pass, which creates their data points and adds them to oldList.
            ie = newList.GetSharedPropertyCandidateListEnumerator();
            while (ie.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)ie.Current;
                if (!oldList.Contains(newCandidate))
                {
                    try
                    {
                        NewCandidates.Add(newCandidate);
                    }
                    catch (Exception)
                    {
                        SimpleTrace.Error("DS Trimmer Exception for " + newCandidate.GetName());
                    }
                }
            }
        }





    }
}
