/*
 * Registers named shared properties for every room, user and source resource item and for every
 * zone while the component sets up its dynamic properties, each bound to a handler method of this
 * partial class. A first pass sorts the resource items by type into source, user and room lists,
 * so the second pass can add cross-product properties, such as one per room-and-source or
 * user-and-room pair, whatever the order of the items. Each name comes from a HelperFunctions
 * builder given the item or zone and a suffix constant, and each list of accepted data point types
 * comes from DataPointCoding. The code reads only the _Property_ResourceItems and _Property_Zones
 * collections, so items or zones added after this call get no properties from it.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Voxnet;

namespace Sydefen.ComponentProvider.Components.Voxnet
{
	public partial class VoxnetComponent : SydefenComponent
	{
    
    /// <summary>
    /// Calls the base initialisation, builds the three typed lists, then makes one
    /// AddSharedProperty call per property. The count grows with the product of item counts. With S
    /// sources, U users and R rooms, a room makes 38 + 11·S + 4·U + 2·R calls, a user 32 + 6·S + U
    /// + R, a source 3 and a zone 28 + 3·S + 4·U + 2·R. For 2 sources, 3 users, 4 rooms and one
    /// zone that is 4×80 + 3×51 + 2×3 + 54 = 533 calls.
    /// </summary>
    public override void InitDynamicProperties()
    {
      // Runs before any Voxnet registration, so whatever the base class sets up already exists
      // when the properties below are added; moving it after the loops would reverse that order.
      base.InitDynamicProperties();

      //Erstelle die erweiterbaren Ressourcenlisten:
      VoxnetResourceItemList sources = new VoxnetResourceItemList();
      // Keeps only items of type Source, keyed by their Name. The list is not changed after this
      // pass and feeds the per-source loops in the room, user and zone sections below.
      foreach (VoxnetResourceItem resItem in this._Property_ResourceItems.Values)
      {
        if (resItem.ResourceItemType == ResourceItemType.Source)
        {
          sources.Add(resItem.Name, resItem);
        }
      }

      // Users are collected the same way. The room, user and zone sections all add properties per
      // entry in this list, so a user also iterates over itself in the user-to-user loop further
      // down.
      VoxnetResourceItemList users = new VoxnetResourceItemList();
      foreach (VoxnetResourceItem resItem in this._Property_ResourceItems.Values)
      {
        if (resItem.ResourceItemType == ResourceItemType.User)
        {
          users.Add(resItem.Name, resItem);
        }
      }

      // The room list is complete before the registration loop starts, so every room sees every
      // room, itself included, regardless of where it sits in _Property_ResourceItems.
      VoxnetResourceItemList rooms = new VoxnetResourceItemList();
      foreach (VoxnetResourceItem resItem in this._Property_ResourceItems.Values)
      {
        if (resItem.ResourceItemType == ResourceItemType.Room)
        {
          rooms.Add(resItem.Name, resItem);
        }
      }

      //Erstelle globale Shared Properties:
      foreach (VoxnetResourceItem resItem in this._Property_ResourceItems.Values)
      {
        // Only Room, User and Source items are handled below. An item of any other type matches
        // none of the three branches and gets no property.
        if (resItem.ResourceItemType == ResourceItemType.Room)
        {
          //room:
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixRoomAmplifierOnOff), typeof(DataPointBooleanValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_AmplifierOnOff);
          // The same SPHandler_system_off handler is registered under each room's name here and
          // again under each user's name in the user section. This entry passes null as its
          // declared type and takes its type list from object.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixSystemOff), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_system_off);
          // Volume, balance, bass and treble are each registered as a group of five entries: Set,
          // Save, Load, Plus and Minus, each with its own handler. Within these groups only the
          // Set entry passes a concrete type in the third argument; the other four pass null.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumeSet), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_volumeSet);
          // Save and Load entries take their accepted types from DataPoint8BitUnsignedValue, while
          // the Plus and Minus entries below take theirs from DataPointBooleanValue.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumeSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_volumeSave);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumeLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_volumeLoad);
          // Plus and Minus have separate handlers rather than one handler with a direction value,
          // so each step direction is its own property name.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_volumePlus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumeMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_volumeMinus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalanceSet), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_room_balanceSet);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalanceSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_balanceSave);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalanceLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_balanceLoad);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalancePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_balancePlus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalanceMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_balanceMinus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassSet), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_room_bassSet);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_bassSave);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_bassLoad);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassPlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_bassPlus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_bassMinus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixTrebleSet), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_room_trebleSet);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixTrebleSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_trebleSave);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixTrebleLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_trebleLoad);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixTreblePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_treblePlus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixTrebleMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_trebleMinus);
          // Mute and MuteToggle are two separate properties with separate handlers, both accepting
          // the DataPointBooleanValue types.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixMute), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_mute);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixMuteToggle), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_muteToggle);
          // Revert takes its type list from object like the other select and refer entries, so it
          // is not tied to one data point type.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixRevertSource), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_revert);
          // The four ByText entries (select, revert, refer room, refer user) are the only room
          // entries whose type list comes from DataPointStringValue.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixSelectByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_room_selectByText);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixRevertByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_room_revertByText);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixReferRoomByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_room_referRoomByText);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSpName(resItem, VoxnetComponentConstants.SpNameSuffixReferUserByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_room_referUserByText);
          // Analog, coaxial and optical local sources get three different names but share the
          // single SPHandler_room_selectLocalSource handler, so all three names reach the same
          // method.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomLocalSourceSpName(resItem, VoxnetComponentConstants.SpNameSuffixLocalSourceAnalog), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectLocalSource);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomLocalSourceSpName(resItem, VoxnetComponentConstants.SpNameSuffixLocalSourceCoaxial), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectLocalSource);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomLocalSourceSpName(resItem, VoxnetComponentConstants.SpNameSuffixLocalSourceOptical), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectLocalSource);
          // Uses a different name builder, GetRoomCurrentUserLocalSourceSpName, with the same
          // three suffixes, and shares SPHandler_room_selectCurrentUserLocalSource across the
          // three names.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(resItem, VoxnetComponentConstants.SpNameSuffixLocalSourceAnalog), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectCurrentUserLocalSource);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(resItem, VoxnetComponentConstants.SpNameSuffixLocalSourceCoaxial), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectCurrentUserLocalSource);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomCurrentUserLocalSourceSpName(resItem, VoxnetComponentConstants.SpNameSuffixLocalSourceOptical), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectCurrentUserLocalSource);
          // Of the three play-control entries only Play passes a declared type,
          // DataPoint8BitUnsignedValue; Next and Previous pass null and accept the
          // DataPointBooleanValue types.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlPlay), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_room_PlayCtrlPlay);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlNext), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_PlayCtrlNext);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlPrevious), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_room_PlayCtrlPrevious);

          // Each source adds 11 properties to this room, so a room's count grows with the number
          // of sources. Example: with 2 sources this loop makes 22 calls for each room.
          foreach (VoxnetResourceItem sourceItem in sources.Values)
          {
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixSelect), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectSource);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixRevertSourceIsSourceSelected), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_revertIfSourceSelected);
            // Unlike its neighbours, this name comes from GetRoomCurrentUserSourceSpName, and it
            // has its own handler, SPHandler_room_selectCurrentUserSource.
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomCurrentUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixSelect), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectCurrentUserSource);
            // The four play-source suffixes (favorite, internet radio, music server and the radio
            // suffix) share SPHandler_room_playSource and accept the DataPoint2OctetUnsignedValue
            // types.
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceFavorite), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_room_playSource);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceInternetRadio), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_room_playSource);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceMusicServer), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_room_playSource);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceRevoxRadio), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_room_playSource);
            // Same four suffixes again, built with GetRoomCurrentUserSourceSpName and bound to
            // SPHandler_room_playSourceForCurrentUser.
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomCurrentUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceFavorite), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_room_playSourceForCurrentUser);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomCurrentUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceInternetRadio), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_room_playSourceForCurrentUser);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomCurrentUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceMusicServer), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_room_playSourceForCurrentUser);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomCurrentUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceRevoxRadio), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_room_playSourceForCurrentUser);
          }

          // Adds four properties per user to this room: select, revert-if-selected, refer to room
          // and refer to user.
          foreach (VoxnetResourceItem userItem in users.Values)
          {
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomUserSpName(resItem, userItem, VoxnetComponentConstants.SpNameSuffixSelect), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_selectUser);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomUserSpName(resItem, userItem, VoxnetComponentConstants.SpNameSuffixRevertSourceIfUserSelected), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_revertIfUserSelected);
            // The two refer entries pass the same user item and differ only in suffix and handler.
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomUserSpName(resItem, userItem, VoxnetComponentConstants.SpNameSuffixReferToRoom), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_referUserSourceToRoom);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomUserSpName(resItem, userItem, VoxnetComponentConstants.SpNameSuffixReferToUser), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_referUserSourceToCurrentRoomUser);
          }
          // Iterates every room, including the room being registered, so a room also gets
          // refer-to-room and refer-to-user properties naming itself.
          foreach (VoxnetResourceItem roomItem in rooms.Values)
          {
            // Both entries per room pair come from GetRoomOtherRoomsSpName and differ only in
            // suffix and handler.
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomOtherRoomsSpName(resItem, roomItem, VoxnetComponentConstants.SpNameSuffixReferToRoom), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_referOtherRoomToRoom);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetRoomOtherRoomsSpName(resItem, roomItem, VoxnetComponentConstants.SpNameSuffixReferToUser), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_room_referOtherRoomToCurrentRoomUser);
          }
        } // room
        else if (resItem.ResourceItemType == ResourceItemType.User)
        {
          //user:
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixUserOff), null, DataPointCoding.GetAllUsedSharedPropertyTypes<bool>(), SPHandler_user_off);
          // The user section starts with user-off and system-off; both take their type lists from
          // bool instead of a DataPoint type, and system-off uses the same handler as the room
          // entries.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixSystemOff), null, DataPointCoding.GetAllUsedSharedPropertyTypes<bool>(), SPHandler_system_off);
          // The user section follows the room section's pattern for volume, balance, bass, treble,
          // mute, revert and the ByText entries, with user handlers. It adds no amplifier,
          // local-source or current-user entries, which gives 32 fixed calls per user.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumeSet), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_volumeSet);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumeSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_volumeSave);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumeLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_volumeLoad);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_volumePlus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixVolumeMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_volumeMinus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalanceSet), typeof(DataPoint8BitSignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_user_balanceSet);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalanceSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_balanceSave);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalanceLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_balanceLoad);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalancePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_balancePlus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBalanceMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_balanceMinus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassSet), typeof(DataPoint8BitSignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_user_bassSet);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_bassSave);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_bassLoad);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassPlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_bassPlus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixBassMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_bassMinus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixTrebleSet), typeof(DataPoint8BitSignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_user_trebleSet);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixTrebleSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_trebleSave);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixTrebleLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_trebleLoad);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixTreblePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_treblePlus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixTrebleMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_trebleMinus);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixMute), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_mute);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixMuteToggle), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_muteToggle);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixRevertSource), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_user_revert);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixSelectByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_user_selectByText);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixRevertByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_user_revertByText);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixReferRoomByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_user_referRoomByText);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpName(resItem, VoxnetComponentConstants.SpNameSuffixReferUserByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_user_referUserByText);
          // User play controls are built with GetUserPlayControlSpName, and as for rooms only Play
          // passes a declared type.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlPlay), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_user_PlayCtrlPlay);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlNext), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_PlayCtrlNext);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlPrevious), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_user_PlayCtrlPrevious);

          // Each source adds six properties to this user: select, revert-if-selected and the four
          // play-source entries sharing SPHandler_user_playSource. Example: 2 sources give 12
          // calls per user.
          foreach (VoxnetResourceItem sourceItem in sources.Values)
          {
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixSelect), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_user_selectSource);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixRevertSourceIsSourceSelected), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_user_revertIfSourceSelected);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceFavorite), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_user_playSource);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceInternetRadio), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_user_playSource);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceMusicServer), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_user_playSource);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSourceSpName(resItem, sourceItem, VoxnetComponentConstants.SpNameSuffixPlaySourceRevoxRadio), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint2OctetUnsignedValue>(), SPHandler_user_playSource);
          }

          // One property per user, the user being registered included, built by
          // GetUserReferUsersSpName with no suffix argument.
          foreach (VoxnetResourceItem userItem in users.Values)
          {
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserReferUsersSpName(resItem, userItem), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_user_referUserSourceToUser);
          }
          // One property per room, built by GetUserReferRoomsSpName with no suffix argument and
          // bound to SPHandler_user_referRoomSourceToUser.
          foreach (VoxnetResourceItem roomItem in rooms.Values)
          {
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserReferRoomsSpName(resItem, roomItem), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_user_referRoomSourceToUser);
          }
        } // user
        else if (resItem.ResourceItemType == ResourceItemType.Source)
        {
          // A source gets only these three play-control properties. It has no per-room, per-user
          // or per-source entries of its own; the room and user sections add those from the other
          // side.
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSourcesPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlPlay), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_source_PlayCtrlPlay);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSourcesPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlNext), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_source_PlayCtrlNext);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSourcesPlayControlSpName(resItem, VoxnetComponentConstants.SpNameSuffixPlayControlPrevious), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_source_PlayCtrlPrevious);
        }
      } // foreach Ressource

      // Zones come from _Property_Zones rather than from the resource items. They reuse the
      // source, user and room lists built above, so every zone sees all resource items.
      foreach (VoxnetZone zone in this._Property_Zones.Values)
      {
        //zone: 
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixRoomAmplifierOnOff), typeof(DataPointBooleanValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_AmplifierOnOff);
        // Zone entries follow the room pattern for amplifier, the five-entry control groups, mute,
        // revert and the ByText entries, with zone handlers. They have no system-off, local-source
        // or play-control entries, which gives 28 fixed calls per zone.
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixVolumeSet), typeof(DataPoint8BitUnsignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_volumeSet);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixVolumeSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_volumeSave);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixVolumeLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_volumeLoad);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixVolumePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_volumePlus);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixVolumeMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_volumeMinus);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBalanceSet), typeof(DataPoint8BitSignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_zone_balanceSet);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBalanceSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_balanceSave);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBalanceLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_balanceLoad);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBalancePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_balancePlus);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBalanceMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_balanceMinus);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBassSet), typeof(DataPoint8BitSignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_zone_bassSet);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBassSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_bassSave);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBassLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_bassLoad);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBassPlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_bassPlus);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixBassMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_bassMinus);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixTrebleSet), typeof(DataPoint8BitSignedValue), DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitSignedValue>(), SPHandler_zone_trebleSet);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixTrebleSave), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_trebleSave);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixTrebleLoad), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPoint8BitUnsignedValue>(), SPHandler_zone_trebleLoad);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixTreblePlus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_treblePlus);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixTrebleMinus), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_trebleMinus);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixMute), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_mute);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixMuteToggle), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointBooleanValue>(), SPHandler_zone_muteToggle);
        // Revert takes its type list from object, while the four ByText entries that follow accept
        // the DataPointStringValue types.
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixRevertSource), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_revert);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixSelectByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_zone_selectByText);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixRevertByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_zone_revertByText);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixReferRoomByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_zone_referRoomByText);
        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSpName(zone, VoxnetComponentConstants.SpNameSuffixReferUserByText), null, DataPointCoding.GetAllUsedSharedPropertyTypes<DataPointStringValue>(), SPHandler_zone_referUserByText);
        // Each source adds three properties to the zone. The current-user entry is built by
        // GetZoneCurrentUserSourceSpName without a suffix argument. Example: 2 sources give 6
        // calls per zone.
        foreach (VoxnetResourceItem sourceItem in sources.Values)
        {
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSourceSpName(zone, sourceItem, VoxnetComponentConstants.SpNameSuffixSelect), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_selectSource);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneSourceSpName(zone, sourceItem, VoxnetComponentConstants.SpNameSuffixRevertSourceIsSourceSelected), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_revertIfSourceSelected);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneCurrentUserSourceSpName(zone, sourceItem), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_selectCurrentUserSource);
        }
        // Mirrors the room section: four properties per user, with the same suffixes and
        // zone-specific handlers.
        foreach (VoxnetResourceItem userItem in users.Values)
        {
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneUserSpName(zone, userItem, VoxnetComponentConstants.SpNameSuffixSelect), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_selectUser);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneUserSpName(zone, userItem, VoxnetComponentConstants.SpNameSuffixRevertSourceIfUserSelected), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_revertIfUserSelected);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneUserSpName(zone, userItem, VoxnetComponentConstants.SpNameSuffixReferToRoom), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_referUserSourceToRoom);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneUserSpName(zone, userItem, VoxnetComponentConstants.SpNameSuffixReferToUser), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_referUserSourceToCurrentRoomUser);
        }
        // Two properties per room, covering every room in the list. Example: 4 rooms give 8 calls
        // per zone.
        foreach (VoxnetResourceItem roomItem in rooms.Values)
        {
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneRoomsSpName(zone, roomItem, VoxnetComponentConstants.SpNameSuffixReferToRoom), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_referOtherRoomToRoom);
          SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetZoneRoomsSpName(zone, roomItem, VoxnetComponentConstants.SpNameSuffixReferToUser), null, DataPointCoding.GetAllUsedSharedPropertyTypes<object>(), SPHandler_zone_referOtherRoomToCurrentRoomUser);
        }
      }

    } // InitDynamicProperties
	} // class
} // namespace
