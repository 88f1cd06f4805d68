/*
 * Handles writes to shared properties that control room sound (volume, balance, bass, treble,
 * mute) and stream playback, and turns each write into one call on _voxnet. Every handler takes
 * the same path. It returns at once unless _DriverActivated is set, derives a resource item name
 * from the shared property's name, and maps that name to a channel id through
 * _RessourceItemChannelNameToChannelIdMap. It then acts only if _Property_ResourceItems holds that
 * id. Set, Save and Load handlers forward a numeric value as a Byte, Mute forwards a Boolean,
 * Plus, Minus and Toggle ignore the value, and the two play handlers also resolve a source item
 * and a source type from the property name. Exceptions raised inside a handler's try block are
 * logged through PrintMessageToDebugSp and do not reach the caller.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Voxnet;
using Sydefen.Definitions.Voxnet;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Voxnet
{
    public partial class VoxnetComponent : SydefenComponent
    {
        #region Shared Properties
        /// <summary>
        /// Sends a numeric write to _voxnet as the new volume of the room that the property name
        /// resolves to. The order of steps here is shared by every handler below: activation gate,
        /// name resolution, a two-step lookup, a value check, the device call, and a catch that
        /// logs. The timestamp argument is not read by this handler or any other handler here.
        /// </summary>
        private void SPHandler_room_volumeSet(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A write that arrives while the driver is not activated is dropped without a log
            // entry. This handler does not store it, so it is not sent later when the driver
            // becomes active.
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                // Each handler passes its own suffix key here, together with the property name and
                // the id-to-channel-name map. The handlers differ mainly in this key and in the
                // _voxnet method they call, so a copied handler must change both to stay
                // consistent.
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixVolumeSet", _RessourceItemIdToChannelNameMap);
                // Both tests must pass before the item is read: the resolved name must be a key of
                // the name-to-id map, and that id must be present in _Property_ResourceItems. If
                // either test fails, the write is ignored and no debug message is produced, unlike
                // a thrown exception, which is logged below.
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    // The map is indexed a second time with the same key. The id is the same one
                    // tested just above, because nothing in this method changes the maps between
                    // the two reads.
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    // A value that fails the numeric check is dropped without a message. A numeric
                    // value is converted twice: first by SydefenValueConverter, then by
                    // Convert.ToByte on the boxed result. If that result lies outside 0 to 255,
                    // Convert.ToByte throws OverflowException, _voxnet is not called, and the
                    // catch below logs the message.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte volume = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        // The call receives the ResourceItemId stored on the looked-up item, not
                        // the name used to find it.
                        _voxnet.Room_VolumeSet(resourceItem.ResourceItemId, volume);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message text is logged, prefixed with the handler's name so the log
                // shows which property failed. The exception is not rethrown, so whoever invoked
                // the handler sees a normal return.
                this.PrintMessageToDebugSp("SPHandler_room_volumeSet Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Follows the volume-set flow step for step, but passes the byte to Room_VolumeSave. The
        /// value must still pass the numeric check, or nothing is sent.
        /// </summary>
        private void SPHandler_room_volumeSave(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixVolumeSave", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    // Same double conversion as the set handler. A result outside 0 to 255 ends in
                    // the catch block rather than in a call.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte volume = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_VolumeSave(resourceItem.ResourceItemId, volume);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_volumeSave Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Same flow again, with the load suffix key and Room_VolumeLoad. The numeric value is
        /// forwarded as a byte just as in set and save.
        /// </summary>
        private void SPHandler_room_volumeLoad(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixVolumeLoad", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    // A non-numeric value means no load request is sent and no message is logged.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte volume = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_VolumeLoad(resourceItem.ResourceItemId, volume);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_volumeLoad Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Step handler: the written value is neither checked nor read. Any write, whatever it
        /// holds, triggers one Room_VolumePlus call for the resolved item. If the property layer
        /// delivers two writes of the same value, two steps are sent.
        /// </summary>
        private void SPHandler_room_volumePlus(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixVolumePlus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    // The item is fetched only for its ResourceItemId. No level is computed here,
                    // so any range limit on the step is left to _voxnet.
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_VolumePlus(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_volumePlus Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Mirror of the volume-plus handler, using the minus suffix key and Room_VolumeMinus. The
        /// value is ignored in the same way.
        /// </summary>
        private void SPHandler_room_volumeMinus(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixVolumeMinus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_VolumeMinus(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_volumeMinus Exception: " + e.Message, true);
            }
        }

        /// <summary>
        /// Balance set: the same Byte path as volume. A balance reaches _voxnet only if the
        /// converter's result falls between 0 and 255; any other result throws during
        /// Convert.ToByte and is logged.
        /// </summary>
        private void SPHandler_room_balanceSet(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBalanceSet", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    // As with volume, a non-numeric balance is dropped silently.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte balance = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_BalanceSet(resourceItem.ResourceItemId, balance);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_balanceSet Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Balance save: identical to balance set apart from the suffix key and the call to
        /// Room_BalanceSave.
        /// </summary>
        private void SPHandler_room_balanceSave(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBalanceSave", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte balance = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_BalanceSave(resourceItem.ResourceItemId, balance);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_balanceSave Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Balance load: identical to balance set apart from the suffix key and the call to
        /// Room_BalanceLoad.
        /// </summary>
        private void SPHandler_room_balanceLoad(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBalanceLoad", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    // The numeric check and byte conversion are the same as in the other balance
                    // handlers, so the three accept the same range.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte balance = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_BalanceLoad(resourceItem.ResourceItemId, balance);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_balanceLoad Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Balance step up. As in the volume step, any write triggers exactly one Room_BalancePlus
        /// call and the value itself is ignored.
        /// </summary>
        private void SPHandler_room_balancePlus(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBalancePlus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_BalancePlus(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_balancePlus Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Balance step down, with the value ignored in the same way as the other step handlers.
        /// </summary>
        private void SPHandler_room_balanceMinus(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBalanceMinus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_BalanceMinus(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_balanceMinus Exception: " + e.Message, true);
            }
        }

        /// <summary>
        /// Bass set: resolves the room through the bass-set suffix key and forwards a numeric value
        /// as a byte to Room_BassSet.
        /// </summary>
        private void SPHandler_room_bassSet(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBassSet", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    // Values outside 0 to 255 after conversion throw in Convert.ToByte and skip
                    // the call. A non-numeric value is skipped silently.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte bass = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_BassSet(resourceItem.ResourceItemId, bass);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_bassSet Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Bass save: the same path with Room_BassSave as the target call.
        /// </summary>
        private void SPHandler_room_bassSave(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBassSave", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte bass = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_BassSave(resourceItem.ResourceItemId, bass);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_bassSave Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Bass load: the same path with Room_BassLoad as the target call.
        /// </summary>
        private void SPHandler_room_bassLoad(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBassLoad", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte bass = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_BassLoad(resourceItem.ResourceItemId, bass);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_bassLoad Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Bass step up: the value is not read, and each delivered write sends one Room_BassPlus.
        /// </summary>
        private void SPHandler_room_bassPlus(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBassPlus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_BassPlus(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_bassPlus Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Bass step down: the value is not read, and each delivered write sends one
        /// Room_BassMinus.
        /// </summary>
        private void SPHandler_room_bassMinus(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixBassMinus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_BassMinus(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_bassMinus Exception: " + e.Message, true);
            }
        }

        /// <summary>
        /// Treble set: the same lookup and byte conversion as bass, forwarded to Room_TrebleSet.
        /// </summary>
        private void SPHandler_room_trebleSet(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixTrebleSet", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    // A non-numeric treble value is dropped without a debug message.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte treble = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_TrebleSet(resourceItem.ResourceItemId, treble);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_trebleSet Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Treble save: differs from treble set only in the suffix key and the call to
        /// Room_TrebleSave.
        /// </summary>
        private void SPHandler_room_trebleSave(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixTrebleSave", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte treble = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_TrebleSave(resourceItem.ResourceItemId, treble);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_trebleSave Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Treble load: differs from treble set only in the suffix key and the call to
        /// Room_TrebleLoad.
        /// </summary>
        private void SPHandler_room_trebleLoad(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixTrebleLoad", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte treble = Convert.ToByte((Object)SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Room_TrebleLoad(resourceItem.ResourceItemId, treble);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_trebleLoad Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Treble step up: any write sends one Room_TreblePlus for the resolved item, whatever
        /// value it carries.
        /// </summary>
        private void SPHandler_room_treblePlus(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixTreblePlus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_TreblePlus(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_treblePlus Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Treble step down: any write sends one Room_TrebleMinus for the resolved item, whatever
        /// value it carries.
        /// </summary>
        private void SPHandler_room_trebleMinus(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixTrebleMinus", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_TrebleMinus(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_trebleMinus Exception: " + e.Message, true);
            }
        }

        /// <summary>
        /// Mute takes a Boolean rather than a byte. Values that SydefenValueChecker.IsBoolean
        /// rejects are dropped without a message, so a numeric value accepted by the other handlers
        /// does nothing here unless the checker accepts it.
        /// </summary>
        private void SPHandler_room_mute(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixMute", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        // The converted Boolean is passed as is. This handler does not compare it
                        // with the current mute state, so writing the same value twice sends two
                        // calls.
                        Boolean val = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        _voxnet.Room_Mute(resourceItem.ResourceItemId, val);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_mute Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Toggle ignores the written value. Each delivered write flips the mute state once through
        /// Room_MuteToggle, so two writes with the same value cancel each other out on the device.
        /// </summary>
        private void SPHandler_room_muteToggle(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String resourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(
                    sharedProperty.Name, "SpNameSuffixMuteToggle", _RessourceItemIdToChannelNameMap);
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(resourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[resourceItemName]))
                {
                    VoxnetResourceItem resourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[resourceItemName]];

                    _voxnet.Room_MuteToggle(resourceItem.ResourceItemId);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_muteToggle Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Starts a stream in a room for the current user. From a single property name it resolves
        /// three things: the target room name, the source resource name, and a suffix that selects
        /// the kind of source. The target and the source are both looked up in the same maps as the
        /// room handlers above.
        /// </summary>
        private void SPHandler_room_playSourceForCurrentUser(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String targetResourceItemName = HelperFunctions.GetRoomAmplifierNameFromRoomUserSourceSpName(
                    sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                String sourceResourceItemName = HelperFunctions.GetTailingResourceNameFromSpName(
                    sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // The suffix is compared below as a whole string with ==, which in C# is an
                // ordinal, case-sensitive comparison. A suffix that differs only in letter case
                // matches none of the branches.
                String spNameSuffix = HelperFunctions.GetSuffixFromSpName(sharedProperty.Name);
                // The membership tests cover only the target name. The source item is read
                // straight from the maps on the next lines, so any exception raised by that read
                // is handled by the catch block and logged with this handler's name.
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(targetResourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[targetResourceItemName]))
                {
                    VoxnetResourceItem targetResourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[targetResourceItemName]];
                    VoxnetResourceItem sourceResourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[sourceResourceItemName]];

                    // choose source type
                    String sourceType = "";
                    // Four suffix keys map to four type strings, which are passed to _voxnet
                    // unchanged. For example, a property whose suffix is the internet-radio key
                    // yields "airable". Any other suffix leaves sourceType empty, which leads to
                    // the "local source not found" message below instead of a call.
                    if (spNameSuffix == "SpNameSuffixPlaySourceFavorite")
                    {
                        sourceType = "favorite";
                    }
                    else if (spNameSuffix == "SpNameSuffixPlaySourceInternetRadio")
                    {
                        sourceType = "airable";
                    }
                    else if (spNameSuffix == "SpNameSuffixPlaySourceMusicServer")
                    {
                        sourceType = "music";
                    }
                    else if (spNameSuffix == "SpNameSuffixPlaySourceRevoxRadio")
                    {
                        sourceType = "radio";
                    }
                    // start the voxnet action
                    if (!String.IsNullOrEmpty(sourceType))
                    {
                        // The numeric check runs only after a source type has been chosen, so a
                        // non-numeric value with a valid suffix produces neither a call nor a
                        // message. Unlike the byte handlers, the raw value goes to
                        // Convert.ToUInt16 without SydefenValueConverter. A value of 70000 or -1
                        // throws OverflowException and is logged. A fractional double is rounded
                        // to the nearest even number, so 12.5 becomes 12 and 13.5 becomes 14.
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // The value is converted straight to UInt16, so the stream id passed
                            // on can use the full range of the parameter type.
                            UInt16 streamId = Convert.ToUInt16(value);
                            // Argument order is target room id, source id, source type string,
                            // stream id; swapping the two ids would address the wrong items.
                            _voxnet.Room_CurrentUserPlayStream(targetResourceItem.ResourceItemId,
                                sourceResourceItem.ResourceItemId, sourceType, streamId);
                        }
                    }
                    else
                    {
                        // This message is the only feedback for an unrecognised suffix. The user
                        // handler below logs the same text, so the log line alone does not show
                        // which handler produced it.
                        this.PrintMessageToDebugSp("local source not found", true);
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("SPHandler_room_playSourceForCurrentUser Exception: " + e.Message, true);
            }
        }
        /// <summary>
        /// Same flow as the room play handler, except that the target is resolved as a user name
        /// through GetUserNameFromSourceSpName and the call goes to User_PlayStream. Source
        /// resolution, suffix matching and stream id conversion are the same as above.
        /// </summary>
        private void SPHandler_user_playSource(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            try
            {
                String targetResourceItemName = HelperFunctions.GetUserNameFromSourceSpName(
                    sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                String sourceResourceItemName = HelperFunctions.GetTailingResourceNameFromSpName(
                    sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                String spNameSuffix = HelperFunctions.GetSuffixFromSpName(sharedProperty.Name);
                // Again only the target is tested against both maps before use. The source lookup
                // on the following lines relies on the catch block if it fails.
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(targetResourceItemName) &&
                    _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[targetResourceItemName]))
                {
                    VoxnetResourceItem targetResourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[targetResourceItemName]];
                    VoxnetResourceItem sourceResourceItem =
                        _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[sourceResourceItemName]];

                    // choose source type
                    String sourceType = "";
                    // Same four suffix-to-type mappings as the room handler. A change to one list
                    // of mappings needs the same change in the other to keep room and user
                    // playback consistent.
                    if (spNameSuffix == "SpNameSuffixPlaySourceFavorite")
                    {
                        sourceType = "favorite";
                    }
                    else if (spNameSuffix == "SpNameSuffixPlaySourceInternetRadio")
                    {
                        sourceType = "airable";
                    }
                    else if (spNameSuffix == "SpNameSuffixPlaySourceMusicServer")
                    {
                        sourceType = "music";
                    }
                    else if (spNameSuffix == "SpNameSuffixPlaySourceRevoxRadio")
                    {
                        sourceType = "radio";
                    }
                    // start the voxnet action
                    if (!String.IsNullOrEmpty(sourceType))
                    {
                        // Same conversion rules as the room handler: the raw value goes to
                        // Convert.ToUInt16, out-of-range values throw and are logged, and
                        // fractional values are rounded to even.
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // The value is converted straight to UInt16, so the stream id passed
                            // on can use the full range of the parameter type.
                            UInt16 streamId = Convert.ToUInt16(value);
                            // The user id takes the place of the room id as the first argument.
                            // The source id, type and stream id follow in the same order as in the
                            // room call.
                            _voxnet.User_PlayStream(targetResourceItem.ResourceItemId, sourceResourceItem.ResourceItemId, sourceType, streamId);
                        }
                    }
                    else
                    {
                        // Same text as the room handler's message for an unrecognised suffix; only
                        // the caught exception messages carry the handler name.
                        this.PrintMessageToDebugSp("local source not found", true);
                    }

                }
            }
            catch (Exception e)
            {
                // Logged with this handler's name, so failures of user playback can be told apart
                // from room playback in the debug output.
                this.PrintMessageToDebugSp("SPHandler_user_playSource Exception: " + e.Message, true);
            }
        }
        #endregion
    }
}
