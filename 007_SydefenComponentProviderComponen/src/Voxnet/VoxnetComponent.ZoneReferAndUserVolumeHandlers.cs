/*
 * Turns writes to shared properties into commands on the Voxnet driver object _voxnet, with one
 * private handler per kind of zone or user action. Every handler has the same signature and
 * follows the same path. It returns at once while _DriverActivated is false. Otherwise it recovers
 * a zone or resource-item name from the property's own name and resolves that name to a channel id
 * through a name map. It then checks that the id is present in _Property_Zones or
 * _Property_ResourceItems, and only after that reads the value and calls the matching driver
 * method. The name maps and property collections are shared state of the partial class and must
 * already be filled for any handler to act. Errors from parsing, lookups, conversions or driver
 * calls are caught and logged through PrintMessageToDebugSp, so they do not reach the caller.
 */
using Sydefen.ComponentModel.Extensions;
using Sydefen.ComponentUtils.Voxnet;
using Sydefen.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils;
using System;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Voxnet;

namespace Sydefen.ComponentProvider.Components.Voxnet
{
    public partial class VoxnetComponent : SydefenComponent
    {
        #region SharedPropery handler for componentconfiguration

        /// <summary>
        /// Forwards a text written to a zone's select-by-text property to _voxnet.Zone_Select for
        /// that zone. Example: the property name yields zone "Kitchen", _ZoneNameToChannelIdMap
        /// gives channel id 5, and _Property_Zones holds id 5 with ZoneNumber 3. Writing "Radio"
        /// then issues Zone_Select(3, "Radio").
        /// </summary>
        private void SPHandler_zone_selectByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The check sits before the try block, so writes that arrive while the driver is
            // inactive are dropped without any log entry.
            if (!_DriverActivated) return;
            try
            {
                // The zone name comes from the property name, not from the value. The second
                // argument is the suffix identifier that this handler passes to the helper for its
                // property kind.
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixSelectByText");
                // Two lookups guard the zone. The name must map to a channel id, and that id must
                // be present in _Property_Zones. A miss at either step ends the handler with no
                // command and no log.
                if (_ZoneNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_Zones.Contains(_ZoneNameToChannelIdMap[channelName]))
                    {
                        VoxnetZone zone = _Property_Zones[_ZoneNameToChannelIdMap[channelName]];
                        // Values that are not strings are ignored, so a numeric write to this
                        // property sends nothing.
                        if (SydefenValueChecker.IsString(value))
                        {
                            // The value is converted by SydefenValueConverter and then passed
                            // through Convert.ToString, so the driver receives a .NET string.
                            var text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                            _voxnet.Zone_Select(zone.ZoneNumber, text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from name parsing, the lookups, the conversion or the driver call
                // ends here. It is logged with the handler's name and not rethrown.
                PrintMessageToDebugSp("SPHandler_zone_selectByText Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Follows the same lookup path as SPHandler_zone_selectByText but passes the refer-room
        /// suffix identifier. The text goes to Zone_ReferToRoom together with the zone number.
        /// </summary>
        private void SPHandler_zone_referRoomByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixReferRoomByText");
                if (_ZoneNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_Zones.Contains(_ZoneNameToChannelIdMap[channelName]))
                    {
                        // The channel id serves only as the key into _Property_Zones. The driver
                        // receives the zone's ZoneNumber instead.
                        VoxnetZone zone = _Property_Zones[_ZoneNameToChannelIdMap[channelName]];
                        if (SydefenValueChecker.IsString(value))
                        {
                            var text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                            // Example: zone "Hall" with ZoneNumber 2 and a written text "Lounge"
                            // give Zone_ReferToRoom(2, "Lounge").
                            _voxnet.Zone_ReferToRoom(zone.ZoneNumber, text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_referRoomByText Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Text-driven refer handler for zones, parsed with the refer-user suffix identifier. After
        /// the same two-step zone lookup and string check, it calls Zone_ReferToUser with the zone
        /// number and the text.
        /// </summary>
        private void SPHandler_zone_referUserByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixReferUserByText");
                if (_ZoneNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_Zones.Contains(_ZoneNameToChannelIdMap[channelName]))
                    {
                        VoxnetZone zone = _Property_Zones[_ZoneNameToChannelIdMap[channelName]];
                        // Only string values pass; anything else leaves the zone unchanged and
                        // logs nothing.
                        if (SydefenValueChecker.IsString(value))
                        {
                            var text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                            _voxnet.Zone_ReferToUser(zone.ZoneNumber, text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_referUserByText Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Handles a property whose name carries both a zone and a resource item. The written value
        /// is not read, so the write itself acts as the trigger. The zone is referred to the
        /// resource item through Zone_ReferToRoom, passing the item's ResourceItemId rather than
        /// text.
        /// </summary>
        private void SPHandler_zone_referUserSourceToRoom(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                // The zone part is extracted by a helper for room-user property names. The
                // trailing resource part is parsed with the help of the id-to-channel-name map.
                string zoneName = Sydefen.Definitions.Voxnet.HelperFunctions.GetZoneNameFromRoomUserSpName(sharedProperty.Name);
                string resourceItemName = Sydefen.Definitions.Voxnet.HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // Four checks must pass in order: zone name to id, id in _Property_Zones, resource
                // name to id, and id in _Property_ResourceItems. If the zone does not resolve, the
                // resource name is never consulted.
                if (_ZoneNameToChannelIdMap.ContainsKey(zoneName))
                {
                    if (_Property_Zones.Contains(_ZoneNameToChannelIdMap[zoneName]))
                    {
                        VoxnetZone zone = _Property_Zones[_ZoneNameToChannelIdMap[zoneName]];
                        if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName))
                        {
                            if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                            {
                                VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];
                                // Example: zone "Hall" resolves to ZoneNumber 2 and the trailing
                                // item "TV" to ResourceItemId 7, which gives Zone_ReferToRoom(2,
                                // 7).
                                _voxnet.Zone_ReferToRoom(zone.ZoneNumber, resourceItem.ResourceItemId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in either name parser or in the driver call are logged here, and no
                // partial command is sent.
                PrintMessageToDebugSp("SPHandler_zone_referUserSourceToRoom Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Parses its property name exactly as SPHandler_zone_referUserSourceToRoom does, including
        /// the same four-step resolution. It then issues Zone_ReferToUser instead of
        /// Zone_ReferToRoom. The written value is not read.
        /// </summary>
        private void SPHandler_zone_referUserSourceToCurrentRoomUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string zoneName = Sydefen.Definitions.Voxnet.HelperFunctions.GetZoneNameFromRoomUserSpName(sharedProperty.Name);
                string resourceItemName = Sydefen.Definitions.Voxnet.HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                if (_ZoneNameToChannelIdMap.ContainsKey(zoneName))
                {
                    if (_Property_Zones.Contains(_ZoneNameToChannelIdMap[zoneName]))
                    {
                        VoxnetZone zone = _Property_Zones[_ZoneNameToChannelIdMap[zoneName]];
                        if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName))
                        {
                            if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                            {
                                VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];
                                // With zone "Hall" at ZoneNumber 2 and item "TV" at ResourceItemId
                                // 7, this sends Zone_ReferToUser(2, 7).
                                _voxnet.Zone_ReferToUser(zone.ZoneNumber, resourceItem.ResourceItemId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_referUserSourceToCurrentRoomUser Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Differs from the room-user handlers only in how the zone name is extracted: it uses the
        /// helper for other-rooms property names. The resolved resource item's id is then passed to
        /// Zone_ReferToUser along with the zone number.
        /// </summary>
        private void SPHandler_zone_referOtherRoomToCurrentRoomUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                // A property name that this other-rooms helper cannot match to a known zone fails
                // the _ZoneNameToChannelIdMap check below and sends nothing.
                string zoneName = Sydefen.Definitions.Voxnet.HelperFunctions.GetZoneNameFromRoomOtherRoomsSpName(sharedProperty.Name);
                string resourceItemName = Sydefen.Definitions.Voxnet.HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                if (_ZoneNameToChannelIdMap.ContainsKey(zoneName))
                {
                    if (_Property_Zones.Contains(_ZoneNameToChannelIdMap[zoneName]))
                    {
                        VoxnetZone zone = _Property_Zones[_ZoneNameToChannelIdMap[zoneName]];
                        // The resource lookup runs only after the zone has been found in
                        // _Property_Zones.
                        if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName))
                        {
                            if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                            {
                                VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];
                                _voxnet.Zone_ReferToUser(zone.ZoneNumber, resourceItem.ResourceItemId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_referOtherRoomToCurrentRoomUser Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Other-rooms variant that ends in Zone_ReferToRoom. Its resolution chain is identical to
        /// SPHandler_zone_referOtherRoomToCurrentRoomUser, and the written value is not read.
        /// </summary>
        private void SPHandler_zone_referOtherRoomToRoom(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string zoneName = Sydefen.Definitions.Voxnet.HelperFunctions.GetZoneNameFromRoomOtherRoomsSpName(sharedProperty.Name);
                string resourceItemName = Sydefen.Definitions.Voxnet.HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                if (_ZoneNameToChannelIdMap.ContainsKey(zoneName))
                {
                    if (_Property_Zones.Contains(_ZoneNameToChannelIdMap[zoneName]))
                    {
                        VoxnetZone zone = _Property_Zones[_ZoneNameToChannelIdMap[zoneName]];
                        if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName))
                        {
                            if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                            {
                                VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];
                                // Zone number and resource item id are both taken from the
                                // collections at call time, so they reflect whatever the shared
                                // collections hold when the write arrives.
                                _voxnet.Zone_ReferToRoom(zone.ZoneNumber, resourceItem.ResourceItemId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_referOtherRoomToRoom Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// First of the user handlers, which work on resource items instead of zones. The base item
        /// name is parsed from the property name with _RessourceItemIdToChannelNameMap, resolved
        /// through _RessourceItemChannelNameToChannelIdMap and checked in _Property_ResourceItems.
        /// This handler ignores the written value and calls User_RevertSource for the item.
        /// </summary>
        private void SPHandler_user_revert(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixRevertSourceIfUserSelected", _RessourceItemIdToChannelNameMap);
                // Resource items use their own pair of tables, separate from the zone maps. A zone
                // name written here does not resolve.
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        // Only the item id is passed, so each write that passes the guards sends
                        // one revert.
                        _voxnet.User_RevertSource(resourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_revert Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Text variant of the revert handler. The string value and the item id go to
        /// User_RevertSourceConditioned, and values that are not strings send nothing.
        /// </summary>
        private void SPHandler_user_revertByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixRevertByText", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        // The string check comes after the item lookup, so an unknown item stops
                        // the handler before the value is inspected at all.
                        if (SydefenValueChecker.IsString(value))
                        {
                            var text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                            _voxnet.User_RevertSourceConditioned(resourceItem.ResourceItemId, text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_revertByText Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Passes the same suffix identifier as the zone select handler but uses the resource-item
        /// parser and maps. The two handlers therefore resolve against different name tables. A
        /// string write becomes User_Select(item id, text).
        /// </summary>
        private void SPHandler_user_selectByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixSelectByText", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        if (SydefenValueChecker.IsString(value))
                        {
                            var text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                            // Example: item "Desk" with ResourceItemId 4 and the text "Radio" give
                            // User_Select(4, "Radio").
                            _voxnet.User_Select(resourceItem.ResourceItemId, text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_selectByText Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Resolves the item through the resource-item maps using the refer-room suffix identifier.
        /// It then calls User_ReferTo with the item id and the written text.
        /// </summary>
        private void SPHandler_user_referRoomByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixReferRoomByText", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        if (SydefenValueChecker.IsString(value))
                        {
                            var text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                            _voxnet.User_ReferTo(resourceItem.ResourceItemId, text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_referRoomByText Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Uses its own refer-user suffix identifier for parsing, then calls User_ReferTo with the
        /// item id and the text. This is the same driver call that SPHandler_user_referRoomByText
        /// makes.
        /// </summary>
        private void SPHandler_user_referUserByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixReferUserByText", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        // Values that are not strings are skipped silently, as in every text
                        // handler here.
                        if (SydefenValueChecker.IsString(value))
                        {
                            var text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                            _voxnet.User_ReferTo(resourceItem.ResourceItemId, text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_refeUserrByText Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Resolves two resource items from one property name: the user named in it and the
        /// trailing resource item. Both must map through _RessourceItemChannelNameToChannelIdMap
        /// and exist in _Property_ResourceItems before User_ReferTo(user id, item id) is sent. The
        /// written value is not read.
        /// </summary>
        private void SPHandler_user_referUserSourceToUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                // Both names are parsed before any lookup, so a parser exception for either name
                // is logged even if the other name would resolve.
                string userName = Sydefen.Definitions.Voxnet.HelperFunctions.GetUserNameFromUsersSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                string resourceItemName = Sydefen.Definitions.Voxnet.HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // The user item is resolved first. If it is unknown, the trailing item is never
                // looked up.
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(userName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[userName]))
                    {
                        VoxnetResourceItem resourceItemUser = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[userName]];
                        if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName))
                        {
                            if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                            {
                                VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];
                                // Example: user "Desk" with ResourceItemId 4 and trailing item
                                // "Player" with ResourceItemId 9 produce User_ReferTo(4, 9).
                                _voxnet.User_ReferTo(resourceItemUser.ResourceItemId, resourceItem.ResourceItemId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_referUserSourceToUser Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Room-named counterpart of SPHandler_user_referUserSourceToUser. The first name comes
        /// from GetUserNameFromRoomsSpName but is still looked up among the resource items, not the
        /// zones. The result is again User_ReferTo with two item ids.
        /// </summary>
        private void SPHandler_user_referRoomSourceToUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string roomName = Sydefen.Definitions.Voxnet.HelperFunctions.GetUserNameFromRoomsSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                string resourceItemName = Sydefen.Definitions.Voxnet.HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // A name that exists only in _ZoneNameToChannelIdMap fails this check, because
                // only the resource-item map is consulted.
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomName]))
                    {
                        VoxnetResourceItem resourceItemRoom = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomName]];
                        if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName))
                        {
                            if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                            {
                                VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];
                                _voxnet.User_ReferTo(resourceItemRoom.ResourceItemId, resourceItem.ResourceItemId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_referRoomSourceToUser Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Sets the volume of one resource item from a numeric write. Values that are not numeric
        /// are ignored. Resolution follows the same base-name path as the other user handlers,
        /// using the volume-set suffix identifier.
        /// </summary>
        private void SPHandler_user_volumeSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixVolumeSet", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        // The numeric check precedes conversion, so a text such as "abc" never
                        // reaches the byte conversion.
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // Example: a write of 40 reaches the driver as byte 40. If the
                            // converter hands over a number outside 0 to 255, Convert.ToByte
                            // throws OverflowException, which the catch below logs instead of
                            // sending a command.
                            var number = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            _voxnet.User_VolumeSet(resourceItem.ResourceItemId, number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Conversion failures and driver errors for this item end here, and the item's
                // volume is left as it was.
                PrintMessageToDebugSp("SPHandler_user_volumeSet Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Forwards a numeric write, converted to a byte, to User_VolumeSave for the resolved item.
        /// The guard order, numeric check and byte conversion rules match SPHandler_user_volumeSet.
        /// </summary>
        private void SPHandler_user_volumeSave(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixVolumeSave", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            var number = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            // The byte is passed on unchanged, so its meaning is decided entirely
                            // by User_VolumeSave.
                            _voxnet.User_VolumeSave(resourceItem.ResourceItemId, number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_volumeSave Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Numeric counterpart to the save handler: it resolves the item with the volume-load
        /// suffix identifier and sends the byte to User_VolumeLoad. Values that are not numeric
        /// send nothing.
        /// </summary>
        private void SPHandler_user_volumeLoad(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixVolumeLoad", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        // As in the other setters, the item must resolve before the value is
                        // looked at.
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            var number = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            _voxnet.User_VolumeLoad(resourceItem.ResourceItemId, number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_volumeLoad Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Step command. The value is not inspected, so every write that passes the driver and item
        /// checks sends exactly one User_VolumePlus for the item.
        /// </summary>
        private void SPHandler_user_volumePlus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixVolumePlus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        // Only the item id is sent; the step size is not set here.
                        _voxnet.User_VolumePlus(resourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_volumePlus Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Mirror of SPHandler_user_volumePlus. Each qualifying write sends one User_VolumeMinus
        /// for the resolved item, whatever value was written.
        /// </summary>
        private void SPHandler_user_volumeMinus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixVolumeMinus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        _voxnet.User_VolumeMinus(resourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_volumeMinus Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Sets balance from a numeric write. It resolves the item with the balance-set suffix
        /// identifier, converts the value to a byte and calls User_BalanceSet.
        /// </summary>
        private void SPHandler_user_balanceSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBalanceSet", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // The conversion has the same range rule as the volume setters. A
                            // number outside 0 to 255 raises an exception that is logged, and no
                            // balance is sent.
                            var number = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            _voxnet.User_BalanceSet(resourceItem.ResourceItemId, number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_balanceSet Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Sends a numeric write as a byte to User_BalanceSave for the resolved item. It follows
        /// the same checks as SPHandler_user_balanceSet but uses its own suffix identifier.
        /// </summary>
        private void SPHandler_user_balanceSave(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBalanceSave", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            var number = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            _voxnet.User_BalanceSave(resourceItem.ResourceItemId, number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_balanceSave Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Sends a numeric write as a byte to User_BalanceLoad after the usual item resolution.
        /// Values that are not numeric are dropped without a log entry.
        /// </summary>
        private void SPHandler_user_balanceLoad(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBalanceLoad", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            var number = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            _voxnet.User_BalanceLoad(resourceItem.ResourceItemId, number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_balanceLoad Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Balance step command that ignores the written value. Each qualifying write issues one
        /// User_BalancePlus for the item.
        /// </summary>
        private void SPHandler_user_balancePlus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBalancePlus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        _voxnet.User_BalancePlus(resourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_balancePlus Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Balance step in the other direction. Each qualifying write issues one User_BalanceMinus,
        /// and an unknown item name leaves it silent.
        /// </summary>
        private void SPHandler_user_balanceMinus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBalanceMinus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        _voxnet.User_BalanceMinus(resourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_balanceMinus Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Converts a numeric write to a byte and sends it to User_BassSet. The resolution, numeric
        /// check and byte range rules are the same as for the volume and balance setters.
        /// </summary>
        private void SPHandler_user_bassSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;
            try
            {
                string channelName = Sydefen.Definitions.Voxnet.HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBassSet", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName))
                {
                    if (_Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                    {
                        VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            var number = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            _voxnet.User_BassSet(resourceItem.ResourceItemId, number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors for the bass command are logged under this handler's name and not
                // rethrown, like every handler in this region.
                PrintMessageToDebugSp("SPHandler_user_bassSet Exception: " + ex.Message, true);
            }
        }
        #endregion SharedPropery handler for componentconfiguration
    }
}
