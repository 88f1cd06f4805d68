/*
 * Turns writes to room and zone shared properties into commands on _voxnet. Every handler here has
 * the same (value, timestamp, sharedProperty) signature and does nothing while _DriverActivated is
 * false. Otherwise it parses a room or zone name out of the property's name with HelperFunctions,
 * and often a trailing resource name as well. It maps each name to a channel id through
 * _RessourceItemChannelNameToChannelIdMap or _ZoneNameToChannelIdMap, then reads the item from
 * _Property_ResourceItems or _Property_Zones. The suffix, the tail item or the written value then
 * selects the command and its arguments. Exceptions inside a handler's try block are written to
 * the debug shared property rather than rethrown.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Module;
using Sydefen.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Definitions.Module;
using Sydefen.Definitions.ProductSuite;
using Sydefen.Definitions.Voxnet;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Voxnet
{
    /// <summary>
    /// This is the actual communication component driver.
    /// </summary>
    public partial class VoxnetComponent : SydefenComponent
    {
        #region shared properties (default)

        // this is called when the sp is being set
        private void SPHandler_room_playSource(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The activation gate comes first: while the driver is inactive the write is dropped
            // before any parsing, so nothing is sent and nothing is logged. Every handler in this
            // file opens with the same check.
            if (!_DriverActivated)
            {
                return;
            }
            // Everything after the gate runs inside try, so a failure in name parsing, a lookup or
            // the _voxnet call ends in the catch below and is reported through
            // PrintMessageToDebugSp instead of leaving the callback.
            try
            {
                // SpNameSuffixPlaySourceMusicServer - "MyRoom/playSource.Music"
                // - SpNameSuffixPlaySourceFavorite
                // - SpNameSuffixPlaySourceInternetRadio
                // - SpNameSuffixPlaySourceRevoxRadio

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromSourceSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // One property name yields three parts: the room whose amplifier receives the
                // command, the trailing resource that names the source to play, and the suffix
                // that picks the stream type below. The room part and the tail are resolved
                // against _RessourceItemIdToChannelNameMap by the helpers.
                string suffix = HelperFunctions.GetSuffixFromSpName(sharedProperty.Name);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room item is read only after the map and _Property_ResourceItems have
                    // both confirmed its id, so this index hits. The source item on the next line
                    // is read through the same two collections, keyed by the tail name.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    // now look for the local source
                    VoxnetResourceItem localSource = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                    // type starts empty and stays empty unless the suffix equals one of the four
                    // literal names. An empty type later sends control to the "local source not
                    // found" branch instead of a command.
                    string type = "";
                    // The comparison is exact and case-sensitive. For example, a suffix
                    // "SpNameSuffixPlaySourceFavorite" yields "favorite", InternetRadio yields
                    // "airable", MusicServer yields "music", and RevoxRadio yields "radio".
                    if (suffix == "SpNameSuffixPlaySourceFavorite")
                    {
                        type = "favorite";
                    }
                    else if (suffix == "SpNameSuffixPlaySourceInternetRadio")
                    {
                        type = "airable";
                    }
                    else if (suffix == "SpNameSuffixPlaySourceMusicServer")
                    {
                        type = "music";
                    }
                    else if (suffix == "SpNameSuffixPlaySourceRevoxRadio")
                    {
                        type = "radio";
                    }

                    // A command is sent only when the suffix was recognised. The numeric test
                    // inside is a second, independent condition.
                    if (!String.IsNullOrEmpty(type))
                    {
                        // The written value supplies the number for Room_PlayStream. If the type
                        // is valid but the value is not numeric, the write is dropped with no
                        // debug message. A number outside 0..65535, such as 70000 or -1, makes
                        // Convert.ToUInt16 throw OverflowException, and the catch logs it.
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // The value is converted straight to ushort. A value of 7 therefore
                            // reaches Room_PlayStream as 7.
                            ushort numValue = Convert.ToUInt16(value);
                            // The room's id is the target, and the source item's id names what to
                            // play; type and numValue complete the request. _voxnet is asserted
                            // non-null with !, so if it were null the resulting
                            // NullReferenceException would land in the catch.
                            _voxnet!.Room_PlayStream(resourceItem.ResourceItemId, localSource.ResourceItemId, type, numValue);
                        }
                    }
                    else
                    {
                        // Reached when the suffix matched none of the four names. It is logged
                        // with the same true flag that the exception path uses.
                        PrintMessageToDebugSp("local source not found", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept, prefixed with the handler's name, so the
                // debug property shows which property write failed but not the stack trace.
                PrintMessageToDebugSp("SPHandler_room_playSource Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_selectLocalSource(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate: nothing is parsed or sent until the driver is active.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixLocalSourceOptical - "MyRoom/selectLocalSource.Coaxial"
                // - SpNameSuffixLocalSourceOptical
                // - SpNameSuffixLocalSourceAnalog
                // - SpNameSuffixLocalSourceCoaxial

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromSourceSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // This handler needs only the room name and the suffix. The written value is not
                // read, so any write to the property selects the input that its suffix names.
                string suffix = HelperFunctions.GetSuffixFromSpName(sharedProperty.Name);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // Reached only after the room name resolved to an id that
                    // _Property_ResourceItems contains. Unlike SPHandler_room_playSource, no
                    // second resource item is looked up.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    string type = "";
                    // Exact string matches map Analog to "analog", Coaxial to "coaxial" and
                    // Optical to "optical". Any other suffix, including one in different casing,
                    // leaves type empty.
                    if (suffix == "SpNameSuffixLocalSourceAnalog")
                    {
                        type = "analog";
                    }
                    else if (suffix == "SpNameSuffixLocalSourceCoaxial")
                    {
                        type = "coaxial";
                    }
                    else if (suffix == "SpNameSuffixLocalSourceOptical")
                    {
                        type = "optical";
                    }

                    if (!String.IsNullOrEmpty(type))
                    {
                        // Only the room's id and the input type reach Room_SelectLocalSource.
                        _voxnet!.Room_SelectLocalSource(resourceItem.ResourceItemId, type);
                    }
                    else
                    {
                        // Reached for any suffix other than the three input names, so the write
                        // sends nothing.
                        PrintMessageToDebugSp("local source not found", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // The handler's name is prefixed so this failure can be told apart from the same
                // message logged by SPHandler_room_selectCurrentUserLocalSource.
                PrintMessageToDebugSp("SPHandler_room_selectLocalSource Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_selectCurrentUserLocalSource(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixLocalSourceOptical - "MyRoom/selectCurrentUserLocalSource.Coaxial"
                // - SpNameSuffixLocalSourceOptical
                // - SpNameSuffixLocalSourceAnalog
                // - SpNameSuffixLocalSourceCoaxial

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromRoomUserSourceSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // This handler differs from SPHandler_room_selectLocalSource in two places only:
                // the room name comes from GetRoomAmplifierNameFromRoomUserSourceSpName, and the
                // command is Room_SelectCurrentUserLocalSource. The suffix mapping is the same.
                string suffix = HelperFunctions.GetSuffixFromSpName(sharedProperty.Name);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // Indexed only after both the map and the list have confirmed the room's id.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    string type = "";
                    // The same three literal suffixes are matched exactly. A suffix outside them
                    // falls through to the debug message instead of a command.
                    if (suffix == "SpNameSuffixLocalSourceAnalog")
                    {
                        type = "analog";
                    }
                    else if (suffix == "SpNameSuffixLocalSourceCoaxial")
                    {
                        type = "coaxial";
                    }
                    else if (suffix == "SpNameSuffixLocalSourceOptical")
                    {
                        type = "optical";
                    }

                    if (!String.IsNullOrEmpty(type))
                    {
                        // The room's id and the input type string are the only arguments. The
                        // written value plays no part in the request.
                        _voxnet!.Room_SelectCurrentUserLocalSource(resourceItem.ResourceItemId, type);
                    }
                    else
                    {
                        PrintMessageToDebugSp("local source not found", true);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_selectCurrentUserLocalSource Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_selectSource(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixSourceSelect - "MyRoom/selectSource.user2"
                // - SpNameSuffixSourceSelect

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromSourceSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // Both the room and the tail resource must resolve through the map and be
                    // present in _Property_ResourceItems. If either check fails, the write is
                    // ignored without any debug message, unlike the suffix branches above.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        VoxnetResourceItem user = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // Room_Select receives the room's id and the tail item's id. The written
                        // value is not consulted, so writing any value performs the selection.
                        _voxnet!.Room_Select(resourceItem.ResourceItemId, user.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_selectSource Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_revertIfSourceSelected(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRevertSource - "MyRoom/revertIfSourceSelected.user2"
                // - SpNameSuffixRevertSource

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromSourceSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room is resolved with the same source-name parser as
                    // SPHandler_room_selectSource. The tail item is then checked the same way
                    // before it is used.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        VoxnetResourceItem user = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // Room_RevertSourceConditioned receives the room's id and the tail item's
                        // id. SPHandler_room_revertIfUserSelected makes the same call and differs
                        // only in the parser that finds the room name.
                        _voxnet!.Room_RevertSourceConditioned(resourceItem.ResourceItemId, user.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_revertIfSourceSelected Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_selectUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixSourceSelectByText - "MyRoom/selectUser.User2"
                // - SpNameSuffixSourceSelectByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromRoomUserSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room name comes from GetRoomAmplifierNameFromRoomUserSpName rather than
                    // the source-name parser. Apart from that, the lookup and the Room_Select call
                    // match SPHandler_room_selectSource.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        VoxnetResourceItem user = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // The room's id and the tail item's id are sent, and the written value is
                        // ignored. If the tail name is not in the map, nothing happens.
                        _voxnet!.Room_Select(resourceItem.ResourceItemId, user.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_selectUser Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_selectCurrentUserSource(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixSourceSelectByText - "MyRoom/selectCurrentUserSource.user2"
                // - SpNameSuffixSourceSelectByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromRoomUserSourceSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // Here the room name is parsed with the room-user-source helper, the same one
                    // that SPHandler_room_selectCurrentUserLocalSource uses.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        VoxnetResourceItem user = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // Room_SelectCurrentUserSource receives the room's id and the tail item's
                        // id. The value written to the property is not read.
                        _voxnet!.Room_SelectCurrentUserSource(resourceItem.ResourceItemId, user.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_selectCurrentUserSource Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_revertIfUserSelected(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRevertUser - "MyRoom/revertIfUserSelected.user2"
                // - SpNameSuffixRevertUser

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromRoomUserSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room is parsed with the room-user helper. The tail item must then pass
                    // both existence checks before the revert is sent.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        VoxnetResourceItem user = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // This is the id-based Room_RevertSourceConditioned call, with the same
                        // arguments in the same order as SPHandler_room_revertIfSourceSelected.
                        _voxnet!.Room_RevertSourceConditioned(resourceItem.ResourceItemId, user.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_revertIfUserSelected Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_revert(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRevertSource - "MyRoom/revert"
                // - SpNameSuffixRevertSource

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetBaseResourceItemNameFromSpName(
                        sharedProperty.Name,
                        "SpNameSuffixRevertSource",
                        _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The property carries no tail resource. The room name is the base left after
                    // GetBaseResourceItemNameFromSpName handles the named suffix and consults the
                    // id-to-name map.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];

                    // Room_RevertSource takes only the room's id. The written value is not read.
                    _voxnet!.Room_RevertSource(resourceItem.ResourceItemId);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_revert Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_revertByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRevertByText - "MyRoom/revertByText"
                // - SpNameSuffixRevertByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetBaseResourceItemNameFromSpName(
                        sharedProperty.Name,
                        "SpNameSuffixRevertByText",
                        _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // Here the written value, not the property name, supplies the second argument.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    // A value that is not a string is ignored without a debug message. A string
                    // value is normalised through SydefenValueConverter and Convert.ToString, and
                    // the ! asserts that the result is non-null.
                    if (SydefenValueChecker.IsString(value))
                    {
                        string stringValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))!;
                        // This calls the string overload of Room_RevertSourceConditioned with the
                        // room's id and the text taken from the value.
                        _voxnet!.Room_RevertSourceConditioned(resourceItem.ResourceItemId, stringValue);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_revertByText Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_selectByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRevertByText - "MyRoom/selectByText"
                // - SpNameSuffixRevertByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetBaseResourceItemNameFromSpName(
                        sharedProperty.Name,
                        "SpNameSuffixRevertByText",
                        _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room is resolved from the base name. The target to select comes from the
                    // value as text, not from an item in _Property_ResourceItems.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (SydefenValueChecker.IsString(value))
                    {
                        string stringValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))!;
                        // The string overload of Room_Select receives the room's id and the text.
                        // Non-string values never reach this call.
                        _voxnet!.Room_Select(resourceItem.ResourceItemId, stringValue);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_selectByText Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_referRoomByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixReferRoomByText - "MyRoom/referRoomByText"
                // - SpNameSuffixReferRoomByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetBaseResourceItemNameFromSpName(
                        sharedProperty.Name,
                        "SpNameSuffixReferRoomByText",
                        _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room is found from the base of the property name, and the value supplies
                    // the text passed to the call below.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (SydefenValueChecker.IsString(value))
                    {
                        string stringValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))!;
                        // The room's id and the converted text go to Room_ReferToRoom. A
                        // non-string value leaves the room unchanged and logs nothing.
                        _voxnet!.Room_ReferToRoom(resourceItem.ResourceItemId, stringValue);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_referRoomByText Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_referUserByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixReferRoomByText - "MyRoom/referUserByText"
                // - SpNameSuffixReferRoomByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetBaseResourceItemNameFromSpName(
                        sharedProperty.Name,
                        "SpNameSuffixReferRoomByText",
                        _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room is resolved from the base of the property name. The user comes from
                    // the value as text, not from the item list.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (SydefenValueChecker.IsString(value))
                    {
                        string stringValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))!;
                        // The string overload of Room_ReferToUser receives the room's id and the
                        // text.
                        _voxnet!.Room_ReferToUser(resourceItem.ResourceItemId, stringValue);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_referUserByText Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_referUserSourceToRoom(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRoomUserReferBySelect - "MyRoom/referUserSourceToRoom.MyOtherRoom"
                // - SpNameSuffixRoomUserReferBySelect
                // - SpNameSuffixRoomUserReferByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromRoomUserSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room name comes from the room-user parser. The tail of the property name
                    // names another item, here treated as a room.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        // Read only after the map and the list have confirmed the tail's id, so
                        // the index hits.
                        VoxnetResourceItem room = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // The id-based overload of Room_ReferToRoom receives the source room's id
                        // and the target room's id. The written value is not read.
                        _voxnet!.Room_ReferToRoom(resourceItem.ResourceItemId, room.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_referUserSourceToRoom Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_referUserSourceToCurrentRoomUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRoomRoomUserReferCurrentUserByText - "MyRoom/referUserSourceToCurrentRoomUser.User"
                // - SpNameSuffixRoomUserReferBySelect
                // - SpNameSuffixRoomUserReferByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromRoomUserSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The name is parsed the same way as in SPHandler_room_referUserSourceToRoom.
                    // Here, though, the tail item is passed as a user.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        VoxnetResourceItem user = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // The id-based Room_ReferToUser receives the room's id and the tail item's
                        // id. If the tail name is not mapped, nothing is sent.
                        _voxnet!.Room_ReferToUser(resourceItem.ResourceItemId, user.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_referUserSourceToCurrentRoomUser Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_referOtherRoomToCurrentRoomUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRoomUserReferSelectCurrentUser - "MyRoom/referOtherRoomToCurrentRoomUser.User"
                // - SpNameSuffixRoomUserReferSelectCurrentUser

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromRoomOtherRoomsSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room name comes from GetRoomAmplifierNameFromRoomOtherRoomsSpName, the
                    // parser for the other-rooms property names. The tail item is then resolved as
                    // in the handlers above.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        VoxnetResourceItem user = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // This makes the same Room_ReferToUser call with two ids as
                        // SPHandler_room_referUserSourceToCurrentRoomUser. The two handlers differ
                        // only in how the room name is parsed.
                        _voxnet!.Room_ReferToUser(resourceItem.ResourceItemId, user.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_referOtherRoomToCurrentRoomUser Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_referOtherRoomToRoom(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRoomRoomUserReferByText - "MyRoom/referOtherRoomToRoom.RoomB"
                // - SpNameSuffixRoomRoomUserReferByText

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromRoomOtherRoomsSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // extract the resource name
                string resourceName =
                    HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // This uses the same other-rooms parser as
                    // SPHandler_room_referOtherRoomToCurrentRoomUser, but the tail item ends up as
                    // a room target.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceName) &&
                         _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceName]))
                    {
                        VoxnetResourceItem user = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceName]];
                        // The id-based Room_ReferToRoom receives the room's id and the tail item's
                        // id. The written value plays no part.
                        _voxnet!.Room_ReferToRoom(resourceItem.ResourceItemId, user.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_referOtherRoomToRoom Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_PlayCtrlPlay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixPlayStatusPlayerPlay - "MyRoom/PlayCtrl.Play"
                // - SpNameSuffixPlayStatusPlayerPlay
                // - SpNameSuffixPlayStatusPlayerStop
                // - SpNameSuffixPlayStatusPlayerRewind

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromPlayCtrlSpName(
                        sharedProperty.Name,
                        _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // The room name comes from GetRoomAmplifierNameFromPlayCtrlSpName, the parser
                    // shared by the three PlayCtrl handlers.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];

                    // Only a numeric value triggers play. Any other value is dropped without a
                    // debug message.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The value goes through SydefenValueConverter.ConvertToByteDotNetType and
                        // then Convert.ToByte. An exception from either step is caught and logged
                        // below, so no command is sent.
                        byte numValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        // PlayCtrl_Play receives the room's id and the byte taken from the value.
                        _voxnet!.PlayCtrl_Play(resourceItem.ResourceItemId, numValue);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_PlayCtrlPlay Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_PlayCtrlNext(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixPlayStatusPlayerReverse - "MyRoom/PlayCtrl.Next"
                // - SpNameSuffixPlayStatusPlayerReverse
                // - SpNameSuffixPlayStatusPlayerForward
                // - SpNameSuffixPlayStatusPlayerPrevious
                // - SpNameSuffixPlayStatusPlayerNext

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromPlayCtrlSpName(
                        sharedProperty.Name,
                        _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // Indexed only after the map and the list have both confirmed the room's id.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];

                    // PlayCtrl_Next takes only the room's id, so writing any value advances the
                    // player once.
                    _voxnet!.PlayCtrl_Next(resourceItem.ResourceItemId);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_PlayCtrlNext Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_room_PlayCtrlPrevious(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixPlayStatusPlayerReverse - "MyRoom/PlayCtrl.Previous"
                // - SpNameSuffixPlayStatusPlayerReverse
                // - SpNameSuffixPlayStatusPlayerForward
                // - SpNameSuffixPlayStatusPlayerPrevious
                // - SpNameSuffixPlayStatusPlayerNext

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetRoomAmplifierNameFromPlayCtrlSpName(
                        sharedProperty.Name,
                        _RessourceItemIdToChannelNameMap);

                // check if the resource item exists in the property list
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]))
                {
                    // Indexed only after the map and the list have both confirmed the room's id.
                    VoxnetResourceItem resourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[roomAmplifierName]];

                    // PlayCtrl_Previous takes only the room's id. As with Next, the written value
                    // is not read.
                    _voxnet!.PlayCtrl_Previous(resourceItem.ResourceItemId);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_PlayCtrlPrevious Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_zone_AmplifierOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixRoomAmplifierOnOff - "MyRoom/AmplifierOnOff"
                // - SpNameSuffixRoomAmplifierOnOff

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetZoneNameFromBaseSpName(
                        sharedProperty.Name,
                        "SpNameSuffixRoomAmplifierOnOff");

                // check if the zone exists in the property list
                if (_ZoneNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_Zones.Contains(_ZoneNameToChannelIdMap[roomAmplifierName]))
                {
                    // Zones use their own map and list, _ZoneNameToChannelIdMap and
                    // _Property_Zones. The name comes from GetZoneNameFromBaseSpName, which,
                    // unlike the room parsers, is not given the id-to-name map.
                    VoxnetZone resourceItem = _Property_Zones[_ZoneNameToChannelIdMap[roomAmplifierName]];
                    // Only a boolean value switches the zone. Any other value is ignored without a
                    // debug message.
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        // The zone is addressed by ZoneNumber instead of a resource id, and true
                        // or false is passed through unchanged.
                        _voxnet!.Zone_SwitchOnOff(resourceItem.ZoneNumber, boolValue);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_AmplifierOnOff Exception: " + ex.Message, true);
            }
        }

        // this is called when the sp is being set
        private void SPHandler_zone_volumeSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation gate as the other handlers.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // SpNameSuffixVolumeSet - "MyRoom/volumeSet"
                // - SpNameSuffixVolumeSet

                // extract the amplifier name from the shared properties name
                string roomAmplifierName =
                    HelperFunctions.GetZoneNameFromBaseSpName(
                        sharedProperty.Name,
                        "SpNameSuffixVolumeSet");

                // check if the zone exists in the property list
                if (_ZoneNameToChannelIdMap.ContainsKey(roomAmplifierName) &&
                    _Property_Zones.Contains(_ZoneNameToChannelIdMap[roomAmplifierName]))
                {
                    // The zone is resolved with the same base-name parser and the same two checks
                    // as SPHandler_zone_AmplifierOnOff.
                    VoxnetZone resourceItem = _Property_Zones[_ZoneNameToChannelIdMap[roomAmplifierName]];

                    // Non-numeric values are ignored silently, as in SPHandler_room_PlayCtrlPlay.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // This uses the same two-step byte conversion as the play handler. A
                        // failure in either step goes to the catch, and the volume stays
                        // unchanged.
                        byte numValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        // Zone_VolumeSet receives the zone's ZoneNumber and the byte volume.
                        _voxnet!.Zone_VolumeSet(resourceItem.ZoneNumber, numValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // The handler's name is prefixed so the log shows that a volume write failed,
                // though not its value.
                PrintMessageToDebugSp("SPHandler_zone_volumeSet Exception: " + ex.Message, true);
            }
        }
        #endregion
    }
}
