/*
 * Turns incoming bus events into scene state on the component's shared properties, and records
 * each scene call in scene-history objects. The event handler parses the zone, group and scene
 * strings into integers, with -1 meaning missing. Under EventLock it then runs three passes in a
 * fixed order: the device named in the event source, the apartment and its groups when the zone is
 * 0, and the addressed zones with their groups. An undo event swaps the incoming scene for the
 * matching history's Last value. Scene-state booleans are sent only when they change, tracked in
 * _LastSceneSpValues. GetDeviceIdFromChannelName resolves the device IDs that zone groups pass to
 * SetValueForDevice.
 */
using System;
using System.Collections.Generic;

using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.DataPackets.DigitalStrom.Commands;
using Sydefen.Definitions.DigitalStrom;
using DSGroups = Sydefen.Definitions.DigitalStrom.DigitalStromGroup;
using DSGroupScene = Sydefen.Definitions.DigitalStrom.Scenes;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
    {
        #region DigitalStrom Types
        /// <summary>
        /// Handles one received bus event. The local intScene value flows through all three passes
        /// and is reassigned on undo, so a later pass sees the value an earlier pass put there.
        /// Failures are caught per pass, per zone and per group, so one bad entry does not stop the
        /// rest.
        /// </summary>
        private void _DigitalStrom_OnEventReceived(DigitalStromEventReceivedEventArgs Args)
        {
            // The diagnostic dump is wrapped in its own try with an empty catch, so a failure
            // while building or sending the log text never stops the scene handling below.
            try
            {
                _SPOutEvents.SendValue("Event received: " + Args.Event.Name + Environment.NewLine +
                    " Properties: zone = " + Args.Event.Properties.ZoneID + " ; group = " + Args.Event.Properties.GroupID + " ; scene = " + Args.Event.Properties.SceneID +
                    " ; origin device = " + Args.Event.Properties.OriginDeviceID + " ; call origin = " + Args.Event.Properties.callOrigin + " ; origin DSUID = " +
                    Args.Event.Properties.originDSUID + " ; origin token = " + Args.Event.Properties.OriginToken + Environment.NewLine +
                    " Source: group id = " + Args.Event.Source.groupID + " ; isApartment = " + Args.Event.Source.isApartment +
                    " ; isDevice = " + Args.Event.Source.isDevice + " ; isGroup = " + Args.Event.Source.isGroup + " ; set = " + Args.Event.Source.set + " ; zoneId = " + Args.Event.Source.zoneID);
            }
            catch
            {

            }

            // -1 marks a value that is absent or not numeric. For example, ZoneID "3" gives 3,
            // while "abc" or null gives -1.
            int intZoneId = -1;
            // intScene is nullable because null later means "no history entry to restore on undo".
            // tempScene exists because an out argument cannot bind to an int?.
            int? intScene = -1;
            int tempScene = -1;
            int intGroup = -1;
            if (Args.Event.Properties.ZoneID != null)
            {
                intZoneId = -1;
                // int.TryParse sets its out value to 0 on failure. 0 would read as the
                // apartment-wide zone, so the value is forced back to -1.
                if (!int.TryParse(Args.Event.Properties.ZoneID, out intZoneId))
                {
                    intZoneId = -1;
                }
            }
            if (Args.Event.Properties.GroupID != null)
            {
                intGroup = -1;
                // As with the zone, a failed parse would leave 0, which means "all groups" below,
                // so it is reset to -1.
                if (!int.TryParse(Args.Event.Properties.GroupID, out intGroup))
                {
                    intGroup = -1;
                }
            }
            if (Args.Event.Properties.SceneID != null)
            {
                intScene = -1;
                // On a failed parse the scene stays -1, which every pass below treats as "no scene
                // given".
                if (!int.TryParse(Args.Event.Properties.SceneID, out tempScene))
                {
                    intScene = -1;
                }
                else
                {
                    intScene = tempScene;
                }
            }

            // Every scene history and _LastSceneSpValues is read and changed inside this lock, so
            // two events handled at once cannot interleave their updates.
            lock (EventLock)
            {
                // undoScene is non-null only for undoScene events and then holds the parsed scene,
                // or -1 if none parsed. It serves both as the "this is an undo" flag and as the
                // value that must not be re-sent as a new call.
                int? undoScene = null;
                if (Args.Event.Name.Equals("undoScene"))
                {
                    undoScene = intScene;
                }

                try
                {
                    //device handling
                    SharedProperty sp = null;
                    try
                    {
                        // Device pass: only events whose source is flagged as a device and that
                        // carry a scene reach the per-device history.
                        if (Args.Event.Source != null)
                        {
                            if (Args.Event.Source.isDevice)
                            {
                                if (intScene != -1)
                                {
                                    // The device ID is cut from between the first "(" and the
                                    // first ")" of the source set. For example, "dsid(ABC)" gives
                                    // cutBegin 4 and cutEnd 8, so Substring(5, 3) yields "ABC".
                                    string set = Args.Event.Source.set;
                                    if (set.Contains("dsid"))
                                    {
                                        int cutBegin = set.IndexOf("(");
                                        int cutEnd = set.IndexOf(")");
                                        // IndexOf returns -1 when a bracket is absent, and
                                        // cutBegin > 0 also rejects a "(" at index 0, so only a
                                        // bracket after some text is used.
                                        if (cutBegin > 0 && cutEnd > 0)
                                        {
                                            string dsuid = set.Substring(cutBegin + 1, cutEnd - cutBegin - 1);
                                            string dsuidCheck = dsuid;
                                            // On undo, the scene becomes the device history's Last
                                            // value, or null when this device has no history yet.
                                            // This reassigned intScene is what the apartment and
                                            // zone passes start from.
                                            if (Args.Event.Name.Equals("undoScene"))
                                            {
                                                if (SceneHistory_Devices.ContainsKey(dsuidCheck))
                                                {
                                                    intScene = SceneHistory_Devices[dsuidCheck].Last;
                                                }
                                                else
                                                {
                                                    intScene = null;
                                                }
                                            }
                                            // The first event for a device creates its history
                                            // with Current set. Later events go through Add,
                                            // including a null scene after an undo with no
                                            // history.
                                            if (!SceneHistory_Devices.ContainsKey(dsuidCheck))
                                            {
                                                SceneHistory_Devices.Add(dsuidCheck, new SceneHistory() { Current = intScene });
                                            }
                                            else
                                            {
                                                SceneHistory_Devices[dsuidCheck].Add(intScene);
                                            }

                                            // The device gets the resolved scene together with
                                            // undoScene, so SetValueForDevice can tell an undo
                                            // from a normal call.
                                            SetValueForDevice(dsuidCheck, intScene, undoScene);
                                        }
                                    }
                                }

                            }
                        }
                    }
                    catch(Exception e)
                    {
                        // A device-pass failure is only logged, so the apartment and zone passes
                        // still run for this event.
                        PrintToDebugSp("Device Event Handling Exception: " + e.Message, true, false);
                    }
                    //Apartment Handling
                    if (intZoneId == 0)
                    {
                        // Zone 0 addresses the whole apartment. On undo, the undone scene goes out
                        // on the UndoScene property. The scene to restore then comes from the
                        // apartment history's Last value, which the group and zone passes below
                        // also inherit.
                        if (Args.Event.Name.Equals("undoScene"))
                        {
                            sp = this.SharedProperties.GetSharedPropertyByInternalName("UndoScene");
                            if (sp != null)
                            {
                                sp.SendValue(undoScene);
                            }
                            intScene = SceneHistory_Apartment.Last;
                        }

                        // The apartment history is appended on every zone-0 event, even when
                        // intScene is null.
                        SceneHistory_Apartment.Add(intScene);

                        // Nothing is published when there is no scene to restore (null) or when
                        // the resolved scene equals the scene being undone.
                        if (intScene != null && !intScene.Equals(undoScene))
                        {
                            // The null-conditional skips the send when no property with that
                            // internal name exists.
                            this.SharedProperties.GetSharedPropertyByInternalName("CallSceneOut")?.SendValue(intScene);

                            // With this option on, the called scene is also written back to the
                            // bidirectional CallScene property, so it reflects the current state.
                            if (_Property_ReflectStateOnBidirectionalDatapoints)
                            {
                                this.SharedProperties.GetSharedPropertyByInternalName("CallScene")?.SendValue(intScene);
                            }

                            // One boolean state property per scene, 0 to 127. The byte loop stops
                            // once scene reaches 128, so it does not wrap.
                            for (byte scene = 0; scene <= 127; scene++)
                            {
                                bool sceneActive = scene == intScene;
                                // Scenes without a configured state property return null and are
                                // skipped.
                                sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetAppartmentSceneStateSpName(scene));
                                if (sp != null)
                                {
                                    bool sendValue = false;
                                    // A property seen for the first time always gets its value
                                    // sent and stored. After that, a send happens only when the
                                    // value differs from the stored one.
                                    if (!_LastSceneSpValues.ContainsKey(sp.SPID.ID))
                                    {
                                        sendValue = true;
                                        _LastSceneSpValues.Add(sp.SPID.ID, sceneActive);
                                    }
                                    else
                                    {
                                        if (_LastSceneSpValues[sp.SPID.ID] != sceneActive)
                                        {
                                            sendValue = true;
                                        }
                                        // The stored value is not updated when the send is
                                        // suppressed below, so a later undo still sees a
                                        // change for a false value that was never actually sent.
                                        if (sceneActive || !_Property_ClearScenesOnlyOnUndo || undoScene != null)
                                        {
                                            _LastSceneSpValues[sp.SPID.ID] = sceneActive;
                                        }
                                    }
                                    // With ClearScenesOnlyOnUndo set, false values are sent only
                                    // for undo events. For example, when scene 5 follows scene 3
                                    // outside an undo, scene 5 gets true, and scene 3's false is
                                    // neither sent nor stored, so it stays marked true.
                                    if (!sceneActive && _Property_ClearScenesOnlyOnUndo && undoScene == null)
                                    {
                                        sendValue = false;
                                    }

                                    // sp holds the scene property looked up in this iteration.
                                    if (sendValue)
                                    {
                                        sp.SendValue(sceneActive);
                                    }
                                }
                            }
                        }

                        // Group 0 means all groups, so every defined group is checked. Any other
                        // known value is checked as a single group ID. A missing group (-1) checks none.
                        List<int> groupIdCheck = new List<int>();

                        if (intGroup > 0)
                        {
                            groupIdCheck.Add(intGroup);
                        }
                        else if (intGroup == 0)
                        {
                            groupIdCheck.AddRange(DefinedGroups.Keys);
                        }
                        // DefinedGroups[groupIdToCheck] throws for a group ID missing from
                        // DefinedGroups. The outermost catch then ends the whole event, and the
                        // zone pass is skipped.
                        foreach (int groupIdToCheck in groupIdCheck)
                        {
                            if (Args.Event.Name.Equals("undoScene"))
                            {
                                // On undo, each group publishes the undone scene on its own
                                // _UNDO_SCENE property, then restores from its own history. With
                                // group 0, the last group processed leaves its value in intScene
                                // for the zone pass.
                                sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetAppartmentCallGroupSceneSpName(groupIdToCheck, DefinedGroups[groupIdToCheck], "_UNDO_SCENE"));
                                if (sp != null)
                                {
                                    sp.SendValue(undoScene);
                                }

                                if (SceneHistory_ApartmentGroups.ContainsKey(groupIdToCheck))
                                {
                                    intScene = SceneHistory_ApartmentGroups[groupIdToCheck].Last;
                                }
                                else
                                {
                                    intScene = null;
                                }
                            }
                            // Each group history is created on first use with Current set, and
                            // appended afterwards. This mirrors the device and apartment
                            // histories.
                            if (!SceneHistory_ApartmentGroups.ContainsKey(groupIdToCheck))
                            {
                                SceneHistory_ApartmentGroups.Add(groupIdToCheck, new SceneHistory() { Current = intScene });
                            }
                            else
                            {
                                SceneHistory_ApartmentGroups[groupIdToCheck].Add(intScene);
                            }

                            // Same rule as the apartment: publish only a real scene that is not
                            // the one being undone.
                            if (intScene != null && !intScene.Equals(undoScene))
                            {
                                // The group's property name is built from its ID plus the
                                // DefinedGroups entry for it.
                                this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetAppartmentCallGroupSceneSpName(groupIdToCheck, DefinedGroups[groupIdToCheck], "_CALL_SCENE_OUT"))?.SendValue(intScene);

                                if (_Property_ReflectStateOnBidirectionalDatapoints)
                                {
                                    this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetAppartmentCallGroupSceneSpName(groupIdToCheck, DefinedGroups[groupIdToCheck], "_CALL_SCENE"))?.SendValue(intScene);
                                }
                            }
                        }
                    }

                    // The zone pass runs for any known zone. Zone 0 fans out to every zone in
                    // _ZoneGroupDevices, so an apartment event updates both the apartment
                    // properties and every zone.
                    if (intZoneId != -1)
                    {
                        List<int> zonesToCheck = new List<int>();
                        if (intZoneId == 0)
                        {
                            // The keys are copied into a new list, so the loop iterates a snapshot
                            // of the zones.
                            zonesToCheck = new List<int>(_ZoneGroupDevices.Keys);
                        }
                        else
                        {
                            zonesToCheck.Add(intZoneId);
                        }

                        // Collects device IDs already given a value during this event. A device in
                        // several zones or groups is then set only once.
                        List<string> sendDevices = new List<string>();
                        foreach (int zoneIdToCheck in zonesToCheck)
                        {
                            try
                            {
                                if (_ZoneGroupDevices.ContainsKey(zoneIdToCheck))
                                {
                                    // The zone's first device (-1 means any group) supplies the
                                    // ZoneName and ZoneId from which the zone property names are
                                    // built.
                                    DigitalStromChannel channelObject = GetFirstDeviceOfZone(zoneIdToCheck, -1);

                                    // A zone-level event (-1) or an all-groups call (0) updates
                                    // the zone's own scene properties. Specific groups skip this
                                    // and go straight to the group block.
                                    if (intGroup <= 0)
                                    {
                                        //zone event or all groups call
                                        if (intScene != -1)
                                        {
                                            // On undo, the zone publishes the undone scene, then
                                            // takes the zone history's Last value, or null if the
                                            // zone has none.
                                            if (Args.Event.Name.Equals("undoScene"))
                                            {
                                                sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "_UNDO_SCENE"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(undoScene);
                                                }

                                                if (SceneHistory_Zones.ContainsKey(zoneIdToCheck))
                                                {
                                                    intScene = SceneHistory_Zones[zoneIdToCheck].Last;
                                                }
                                                else
                                                {
                                                    intScene = null;
                                                }
                                            }

                                            // Each zone history is created with Current on first
                                            // use, and appended on later events.
                                            if (!SceneHistory_Zones.ContainsKey(zoneIdToCheck))
                                            {
                                                SceneHistory_Zones.Add(zoneIdToCheck, new SceneHistory() { Current = intScene });
                                            }
                                            else
                                            {
                                                SceneHistory_Zones[zoneIdToCheck].Add(intScene);
                                            }
                                            // The zone is published only for a real scene that
                                            // differs from the undone one, as in the apartment
                                            // pass.
                                            if (intScene != null && !intScene.Equals(undoScene))
                                            {
                                                this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "_CALL_SCENE_OUT"))?.SendValue(intScene);

                                                if (_Property_ReflectStateOnBidirectionalDatapoints)
                                                {
                                                    this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "_CALL_SCENE"))?.SendValue(intScene);
                                                }

                                                // This applies the same change detection and
                                                // ClearScenesOnlyOnUndo rule as the apartment loop,
                                                // to the zone's per-scene state properties.
                                                for (byte scene = 0; scene <= 127; scene++)
                                                {
                                                    bool sceneActive = scene == intScene;
                                                    sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, scene));
                                                    if (sp != null)
                                                    {
                                                        bool sendValue = false;
                                                        if (!_LastSceneSpValues.ContainsKey(sp.SPID.ID))
                                                        {
                                                            sendValue = true;
                                                            _LastSceneSpValues.Add(sp.SPID.ID, sceneActive);
                                                        }
                                                        else
                                                        {
                                                            if (_LastSceneSpValues[sp.SPID.ID] != sceneActive)
                                                            {
                                                                sendValue = true;
                                                            }
                                                            if (sceneActive || !_Property_ClearScenesOnlyOnUndo || undoScene != null)
                                                            {
                                                                _LastSceneSpValues[sp.SPID.ID] = sceneActive;
                                                            }
                                                        }
                                                        if (!sceneActive && _Property_ClearScenesOnlyOnUndo && undoScene == null)
                                                        {
                                                            sendValue = false;
                                                        }

                                                        if (sendValue)
                                                        {
                                                            sp.SendValue(sceneActive);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Group handling runs for a specific group or for 0. With 0,
                                    // every group present in this zone's map is handled, in
                                    // addition to the zone-level update above.
                                    if (intGroup != -1)
                                    {
                                        List<int> groupIdCheck = new List<int>();

                                        if (intGroup == 0)
                                        {
                                            groupIdCheck = new List<int>(_ZoneGroupDevices[zoneIdToCheck].Keys);
                                        }
                                        else
                                        {
                                            groupIdCheck.Add(intGroup);
                                        }

                                        foreach (int groupIdToCheck in groupIdCheck)
                                        {
                                            try
                                            {
                                                // A group absent from this zone's map is skipped, so
                                                // no history entry is created for it.
                                                if (_ZoneGroupDevices[zoneIdToCheck].ContainsKey(groupIdToCheck))
                                                {
                                                    if (intScene != -1)
                                                    {
                                                        try
                                                        {
                                                            // channelObject is replaced by the first device of
                                                            // this group. The next zone fetches its own channel
                                                            // again at the top of its loop.
                                                            channelObject = GetFirstDeviceOfZone(zoneIdToCheck, groupIdToCheck);

                                                            if (Args.Event.Name.Equals("undoScene"))
                                                            {
                                                                // The group's name suffix comes from the channel's
                                                                // Groups map. Without it, no _UNDO_SCENE property is
                                                                // found, but the history lookup still runs.
                                                                if (channelObject.Groups.ContainsKey(groupIdToCheck))
                                                                {
                                                                    string groupSpNameSuffix = channelObject.Groups[groupIdToCheck];
                                                                    sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, groupSpNameSuffix, groupIdToCheck, "_UNDO_SCENE"));
                                                                    if (sp != null)
                                                                    {
                                                                        sp.SendValue(undoScene);
                                                                    }
                                                                }

                                                                // Zone-group histories are nested by zone, then by
                                                                // group. A missing level at either depth gives null,
                                                                // meaning there is nothing to restore.
                                                                if (SceneHistory_ZoneGroups.ContainsKey(zoneIdToCheck))
                                                                {
                                                                    if (SceneHistory_ZoneGroups[zoneIdToCheck].ContainsKey(groupIdToCheck))
                                                                    {
                                                                        intScene = SceneHistory_ZoneGroups[zoneIdToCheck][groupIdToCheck].Last;
                                                                    }
                                                                    else
                                                                    {
                                                                        intScene = null;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    intScene = null;
                                                                }
                                                            }

                                                            // The inner dictionary for a zone must exist before
                                                            // a group entry can be added to it.
                                                            if (!SceneHistory_ZoneGroups.ContainsKey(zoneIdToCheck))
                                                            {
                                                                SceneHistory_ZoneGroups.Add(zoneIdToCheck, new Dictionary<int, SceneHistory>());
                                                            }
                                                            if (!SceneHistory_ZoneGroups[zoneIdToCheck].ContainsKey(groupIdToCheck))
                                                            {
                                                                SceneHistory_ZoneGroups[zoneIdToCheck].Add(groupIdToCheck, new SceneHistory() { Current = intScene });
                                                            }
                                                            else
                                                            {
                                                                SceneHistory_ZoneGroups[zoneIdToCheck][groupIdToCheck].Add(intScene);
                                                            }

                                                            // The group name suffix is needed for every property
                                                            // name below. Without it, the scene is recorded in
                                                            // the history but nothing is published for the
                                                            // group.
                                                            if (intScene != null && !intScene.Equals(undoScene))
                                                            {
                                                                if (channelObject.Groups.ContainsKey(groupIdToCheck))
                                                                {
                                                                    string groupSpNameSuffix = channelObject.Groups[groupIdToCheck];
                                                                    this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, groupSpNameSuffix, groupIdToCheck, "_CALL_SCENE_OUT"))?.SendValue(intScene);

                                                                    if (_Property_ReflectStateOnBidirectionalDatapoints)
                                                                    {
                                                                        this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, groupSpNameSuffix, groupIdToCheck, "_CALL_SCENE"))?.SendValue(intScene);
                                                                    }

                                                                    // This is the per-scene state loop for the zone
                                                                    // group, with the same stored-value change
                                                                    // detection.
                                                                    for (byte scene = 0; scene <= 127; scene++)
                                                                    {
                                                                        bool sceneActive = scene == intScene;
                                                                        sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, groupSpNameSuffix, groupIdToCheck, scene));
                                                                        if (sp != null)
                                                                        {
                                                                            bool sendValue = false;

                                                                            if (!_LastSceneSpValues.ContainsKey(sp.SPID.ID))
                                                                            {
                                                                                sendValue = true;
                                                                                _LastSceneSpValues.Add(sp.SPID.ID, sceneActive);
                                                                            }
                                                                            else
                                                                            {
                                                                                if (_LastSceneSpValues[sp.SPID.ID] != sceneActive)
                                                                                {
                                                                                    sendValue = true;
                                                                                }
                                                                                if (sceneActive || !_Property_ClearScenesOnlyOnUndo || undoScene != null)
                                                                                {
                                                                                    _LastSceneSpValues[sp.SPID.ID] = sceneActive;
                                                                                }
                                                                            }

                                                                            //HEATING MODE DETECTION
                                                                            if (sendValue && groupIdToCheck == (int)DSGroups.Heating && intScene <= 7)
                                                                            {
                                                                                // Heating mode detection applies only to the heating
                                                                                // group, only for scenes up to 7, and only when a
                                                                                // change is detected. Each matching mode constant
                                                                                // selects one zone control-mode property. This runs
                                                                                // before the ClearScenesOnlyOnUndo suppression
                                                                                // below, so a mode property can receive false while
                                                                                // the scene property's false is held back.
                                                                                SharedProperty heatingSp = null;
                                                                                if (scene == (int)DSGroupScene.GroupScene_Heating_ControlModeOff)
                                                                                {
                                                                                    heatingSp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "SP_SUFFIX_Heating_ControlModeOff"));
                                                                                }
                                                                                if (scene == (int)DSGroupScene.GroupScene_Heating_ControlModeComfort)
                                                                                {
                                                                                    heatingSp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "SP_SUFFIX_Heating_ControlModeComfort"));
                                                                                }
                                                                                if (scene == (int)DSGroupScene.GroupScene_Heating_ControlModeEconomy)
                                                                                {
                                                                                    heatingSp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "SP_SUFFIX_Heating_ControlModeEconomy"));
                                                                                }
                                                                                if (scene == (int)DSGroupScene.GroupScene_Heating_ControlModeNotUsed)
                                                                                {
                                                                                    heatingSp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "SP_SUFFIX_Heating_ControlModeNotUsed"));
                                                                                }
                                                                                if (scene == (int)DSGroupScene.GroupScene_Heating_ControlModeNight)
                                                                                {
                                                                                    heatingSp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "SP_SUFFIX_Heating_ControlModeNight"));
                                                                                }
                                                                                if (scene == (int)DSGroupScene.GroupScene_Heating_ControlModeHoliday)
                                                                                {
                                                                                    heatingSp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "SP_SUFFIX_Heating_ControlModeHoliday"));
                                                                                }
                                                                                if (scene == (int)DSGroupScene.GroupScene_Heating_ControlModeCooling)
                                                                                {
                                                                                    heatingSp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "SP_SUFFIX_Heating_ControlModeCooling"));
                                                                                }
                                                                                if (scene == (int)DSGroupScene.GroupScene_Heating_ControlModeCoolingOff)
                                                                                {
                                                                                    heatingSp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(channelObject.ZoneName, channelObject.ZoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff"));
                                                                                }
                                                                                if (heatingSp != null)
                                                                                {
                                                                                    heatingSp.SendValue(sceneActive);
                                                                                }
                                                                            }

                                                                            // The same rule as the apartment and zone loops:
                                                                            // outside an undo, a false value is suppressed when
                                                                            // ClearScenesOnlyOnUndo is set.
                                                                            if (!sceneActive && _Property_ClearScenesOnlyOnUndo && undoScene == null)
                                                                            {
                                                                                sendValue = false;
                                                                            }

                                                                            if (sendValue)
                                                                            {
                                                                                sp.SendValue(sceneActive);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch(Exception ex)
                                                        {
                                                            // A failure while publishing group properties is
                                                            // logged here, so the device loop below still runs
                                                            // for this group.
                                                            Sydefen.Definitions.SimpleTrace.Error("DigitalStrom - _DigitalStrom_OnEventReceived Error (foreach group - groupCallSp)" + Environment.NewLine + ex.Message);
                                                        }

                                                        // Every device of the group gets the resolved scene.
                                                        // Channel names that map to no device ID, or to a
                                                        // device already handled in this event, are skipped.
                                                        foreach (string devicename in _ZoneGroupDevices[zoneIdToCheck][groupIdToCheck])
                                                        {
                                                            string dsuid = GetDeviceIdFromChannelName(devicename);
                                                            if (!string.IsNullOrEmpty(dsuid) && !sendDevices.Contains(dsuid))
                                                            {
                                                                sendDevices.Add(dsuid);
                                                                // On undo, intScene here is the zone group's
                                                                // restored value, or null when it had no history.
                                                                SetValueForDevice(dsuid, intScene, undoScene);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Catches failures per group, so the remaining
                                                // groups of the zone are still handled.
                                                Sydefen.Definitions.SimpleTrace.Error("DigitalStrom - _DigitalStrom_OnEventReceived Error (foreach group)" + Environment.NewLine + ex.Message);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Catches failures per zone, so the remaining zones are still
                                // handled.
                                Sydefen.Definitions.SimpleTrace.Error("DigitalStrom - _DigitalStrom_OnEventReceived Error (foreach zone)" + Environment.NewLine + ex.Message);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This catch ends the event, for example when a group ID is missing from
                    // DefinedGroups.
                    Sydefen.Definitions.SimpleTrace.Error("DigitalStrom - _DigitalStrom_OnEventReceived Error" + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// Resolves a channel name to its device ID in two lookups: first _ChannelMap from name to
        /// channel key, then _Property_Channels from key to channel. An empty string is returned
        /// when either lookup misses. Callers treat an empty result as "no device".
        /// </summary>
        private string GetDeviceIdFromChannelName(string channelName)
        {
            string returnDevicedDSUID = "";
            if (_ChannelMap.ContainsKey(channelName))
            {
                string channelKey = _ChannelMap[channelName];
                // The key found in _ChannelMap may be absent from _Property_Channels, so it is
                // checked before indexing.
                if (_Property_Channels.Contains(channelKey))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[channelKey];
                    returnDevicedDSUID = dsChannel.DeviceDSUID;
                }
            }
            return returnDevicedDSUID;
        }
        #endregion
    }
}
