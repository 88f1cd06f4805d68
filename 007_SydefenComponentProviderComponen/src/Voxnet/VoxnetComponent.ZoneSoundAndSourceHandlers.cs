/*
 * Turns writes to per-zone shared properties into calls on the `_voxnet` driver for volume,
 * balance, bass, treble, mute, source selection and source revert. Each handler gets the
 * property's name and new value. It recovers a zone name from that property name and looks the
 * zone up twice: first through `_ZoneNameToChannelIdMap` to a channel id, then in
 * `_Property_Zones` to a `VoxnetZone`. The source and user handlers also parse a resource name
 * from the tail of the property name. They resolve it through
 * `_RessourceItemChannelNameToChannelIdMap` into `_Property_ResourceItems`. Nothing is sent while
 * `_DriverActivated` is false, and every exception is caught and written to the debug shared
 * property.
 */
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentUtils.Voxnet;
using Sydefen.Definitions.Voxnet;
using Sydefen.Utils.Conversion;
using System;

namespace Sydefen.ComponentProvider.Components.Voxnet
{
    public partial class VoxnetComponent : SydefenComponent
    {
        #region Component property handling functions
        #region Handling of functions for DSP specific shared property handling
        /// <summary>
        /// Stores a numeric volume value for a zone through `Zone_VolumeSave`. The Load handler
        /// below has the same shape. The two differ only in the suffix used to parse the name and
        /// in the driver call.
        /// </summary>
        private void SPHandler_zone_volumeSave(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Writes that arrive while the driver is inactive are dropped, not queued, so they
            // have no effect once it activates.
            if (!_DriverActivated)
                return;

            try
            {
                // The suffix identifier tells the helper which trailing part of the property name
                // to remove. Each handler passes its own suffix, so a handler registered on the
                // wrong property resolves a zone name that does not match.
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixVolumeSave");
                // Both lookups must succeed. A zone name can be in the name map while its channel
                // id is missing from `_Property_Zones`. An unknown or half-registered zone is
                // skipped without any log message.
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    // The cast assumes every entry in `_Property_Zones` is a `VoxnetZone`. Any
                    // other type throws `InvalidCastException`, which the catch block below logs.
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    // Non-numeric values are ignored without logging, so a text or boolean write
                    // to this property does nothing.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The value passes through the Sydefen converter and then
                        // `Convert.ToByte`, so the driver receives 0..255. If the result cannot be
                        // represented as a byte, `Convert.ToByte` throws and the write ends up in
                        // the debug log.
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        // The driver addresses the zone by `ZoneNumber`, not by the channel id
                        // used as the collection key.
                        _voxnet.Zone_VolumeSave(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catching here keeps a failure from reaching whoever raised the property change.
                // The handler name in the message is the only clue to which of these handlers
                // failed.
                PrintMessageToDebugSp("SPHandler_zone_volumeSave Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Loads a stored volume for a zone. The numeric value is passed on as a byte, as in the
        /// Save handler above.
        /// </summary>
        private void SPHandler_zone_volumeLoad(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixVolumeLoad");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        // The byte is sent unchanged. Any meaning of the number, such as a slot or
                        // preset, is left to `Zone_VolumeLoad`.
                        _voxnet.Zone_VolumeLoad(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_volumeLoad Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Steps the zone volume up by one driver-defined step. The written value is never read, so
        /// any write, including false or zero, triggers a step.
        /// </summary>
        private void SPHandler_zone_volumePlus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixVolumePlus");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    // No byte conversion happens here, so this handler cannot fail on the value
                    // itself. Only lookup or driver errors reach the catch.
                    _voxnet.Zone_VolumePlus(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_volumePlus Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Steps the zone volume down. As with the Plus handler, the content of the write is not
        /// examined.
        /// </summary>
        private void SPHandler_zone_volumeMinus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixVolumeMinus");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    // Each write causes exactly one call. Several writes in a row give several
                    // steps.
                    _voxnet.Zone_VolumeMinus(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_volumeMinus Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Sets the zone balance from a numeric value. It uses the same lookup, numeric check and
        /// byte conversion as the volume handlers.
        /// </summary>
        private void SPHandler_zone_balanceSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBalanceSet");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // A balance value of 300 would overflow the byte conversion and be logged
                        // instead of sent. A value of 128 reaches the driver unchanged.
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_BalanceSet(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_balanceSet Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Stores a balance value through `Zone_BalanceSave`. Non-numeric input is silently
        /// ignored.
        /// </summary>
        private void SPHandler_zone_balanceSave(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBalanceSave");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_BalanceSave(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_balanceSave Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Loads a balance value through `Zone_BalanceLoad`, using the byte conversion rules of the
        /// Set handler.
        /// </summary>
        private void SPHandler_zone_balanceLoad(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBalanceLoad");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_BalanceLoad(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_balanceLoad Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Steps balance in one direction on any write, whatever the value.
        /// </summary>
        private void SPHandler_zone_balancePlus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBalancePlus");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    _voxnet.Zone_BalancePlus(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_balancePlus Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Steps balance in the other direction on any write. The property's value is not
        /// consulted.
        /// </summary>
        private void SPHandler_zone_balanceMinus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBalanceMinus");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    _voxnet.Zone_BalanceMinus(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_balanceMinus Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Sets zone bass from a numeric value converted to a byte before it is sent to
        /// `Zone_BassSet`.
        /// </summary>
        private void SPHandler_zone_bassSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBassSet");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_BassSet(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_bassSet Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Stores a bass value for the zone. The zone must resolve through both lookups, and the
        /// value must be numeric.
        /// </summary>
        private void SPHandler_zone_bassSave(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBassSave");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_BassSave(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_bassSave Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Loads a bass value for the zone. The byte is passed as is, with no range check other
        /// than the byte conversion.
        /// </summary>
        private void SPHandler_zone_bassLoad(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBassLoad");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_BassLoad(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_bassLoad Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Steps bass up on every write. The value is not inspected.
        /// </summary>
        private void SPHandler_zone_bassPlus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBassPlus");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    _voxnet.Zone_BassPlus(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_bassPlus Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Steps bass down on every write. The value is not inspected.
        /// </summary>
        private void SPHandler_zone_bassMinus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixBassMinus");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    _voxnet.Zone_BassMinus(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_bassMinus Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Sets zone treble from a numeric value converted to a byte, following the same path as
        /// bass and balance.
        /// </summary>
        private void SPHandler_zone_trebleSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixTrebleSet");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_TrebleSet(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_trebleSet Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Stores a treble value through `Zone_TrebleSave`. It is skipped without a message for
        /// unknown zones or non-numeric values.
        /// </summary>
        private void SPHandler_zone_trebleSave(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixTrebleSave");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_TrebleSave(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_trebleSave Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Loads a treble value for the zone through `Zone_TrebleLoad`.
        /// </summary>
        private void SPHandler_zone_trebleLoad(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixTrebleLoad");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte tmpVal = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        _voxnet.Zone_TrebleLoad(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_trebleLoad Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Steps treble up. Only the property name matters, because it selects the zone.
        /// </summary>
        private void SPHandler_zone_treblePlus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixTreblePlus");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    _voxnet.Zone_TreblePlus(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_treblePlus Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Steps treble down. Only the property name matters, because it selects the zone.
        /// </summary>
        private void SPHandler_zone_trebleMinus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixTrebleMinus");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    _voxnet.Zone_TrebleMinus(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_trebleMinus Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Sets the zone mute state explicitly from a boolean value. This is unlike the Toggle
        /// handler below, which ignores the value.
        /// </summary>
        private void SPHandler_zone_mute(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixMute");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    // Only values the checker accepts as boolean go through. A numeric write to
                    // this property is dropped.
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        // `true` and `false` reach `Zone_Mute` as given, so a repeated write of
                        // the same value sends the same state again.
                        Boolean tmpVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        _voxnet.Zone_Mute(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_mute Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Flips the mute state without reading the written value, so every write inverts it once.
        /// </summary>
        private void SPHandler_zone_muteToggle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixMuteToggle");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    // The resulting state comes from the driver's own toggle. This handler keeps
                    // no mute state of its own.
                    _voxnet.Zone_MuteToggle(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_muteToggle Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Selects a source for a zone. The zone and the source are both encoded in the property
        /// name, so the written value is not read.
        /// </summary>
        private void SPHandler_zone_selectSource(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                // Source properties use a different name layout from the base properties. Zone
                // parsing therefore goes through the source-specific helper rather than a suffix.
                String tmpZoneName = HelperFunctions.GetZoneNameFromSourceSpName(sharedProperty.Name);
                // The trailing resource name is recognised using the id-to-channel-name map. The
                // resulting name is then looked up in the reverse name-to-id map below.
                String tmpSourceName = HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                // The zone is resolved first. An unknown zone skips the source lookup entirely.
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    // The source needs the same two-step lookup as the zone: name to channel id,
                    // then channel id into `_Property_ResourceItems`. A source missing from either
                    // step is skipped without logging.
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(tmpSourceName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[tmpSourceName]))
                    {
                        // The cast expects a `VoxnetResourceItem`, and any other entry type is
                        // caught and logged.
                        VoxnetResourceItem RessourceItem = (VoxnetResourceItem)_Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[tmpSourceName]];
                        // The driver gets the item's `ResourceItemId`, not the channel id or name
                        // used to find it.
                        _voxnet.Zone_Select(zone.ZoneNumber, RessourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in either lookup chain or in the driver call end up here.
                PrintMessageToDebugSp("SPHandler_zone_selectSource Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Reverts a zone's source, but only under the condition handled by
        /// `Zone_RevertSourceConditioned` for the named resource. Name parsing is the same as in
        /// the select-source handler.
        /// </summary>
        private void SPHandler_zone_revertIfSourceSelected(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                String tmpZoneName = HelperFunctions.GetZoneNameFromSourceSpName(sharedProperty.Name);
                String tmpSourceName = HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(tmpSourceName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[tmpSourceName]))
                    {
                        VoxnetResourceItem RessourceItem = (VoxnetResourceItem)_Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[tmpSourceName]];
                        // The condition is evaluated by the driver. This handler only supplies the
                        // zone number and resource id.
                        _voxnet.Zone_RevertSourceConditioned(zone.ZoneNumber, RessourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_revertIfSourceSelected Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Selects a user resource for a zone. It parses the zone with the room-user helper but
        /// then calls the same `Zone_Select` as the source handler.
        /// </summary>
        private void SPHandler_zone_selectUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                // The room-user helper takes the zone from a property name laid out for user
                // selection. Using the source helper here would give a different, and likely
                // unmatched, zone name.
                String tmpZoneName = HelperFunctions.GetZoneNameFromRoomUserSpName(sharedProperty.Name);
                String tmpSourceName = HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(tmpSourceName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[tmpSourceName]))
                    {
                        VoxnetResourceItem RessourceItem = (VoxnetResourceItem)_Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[tmpSourceName]];
                        // Users and sources share the same resource-item maps and collection, so
                        // both end up as a `ResourceItemId` in `Zone_Select`.
                        _voxnet.Zone_Select(zone.ZoneNumber, RessourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_selectUser Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Selects the current user's source for a zone. The zone comes from the room-user-source
        /// name layout, and the resource comes from the name's tail.
        /// </summary>
        private void SPHandler_zone_selectCurrentUserSource(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                // This layout differs from both the plain source and the plain room-user patterns,
                // so it has its own parsing helper.
                String tmpZoneName = HelperFunctions.GetZoneNameFromRoomUserSourceSpName(sharedProperty.Name);
                String tmpSourceName = HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(tmpSourceName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[tmpSourceName]))
                    {
                        VoxnetResourceItem RessourceItem = (VoxnetResourceItem)_Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[tmpSourceName]];
                        // Unlike the two select handlers above, this one calls
                        // `Zone_SelectCurrentUserSource`, still passing the resolved resource id.
                        _voxnet.Zone_SelectCurrentUserSource(zone.ZoneNumber, RessourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_selectCurrentUserSource Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Conditionally reverts a zone's source for a user resource. It parses names like the
        /// current-user-source handler and calls the same driver method as the revert-if-source
        /// handler.
        /// </summary>
        private void SPHandler_zone_revertIfUserSelected(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // The zone is parsed with the room-user-source helper, the same one as in the
                // handler above.
                String tmpZoneName = HelperFunctions.GetZoneNameFromRoomUserSourceSpName(sharedProperty.Name);
                String tmpSourceName = HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(tmpSourceName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[tmpSourceName]))
                    {
                        VoxnetResourceItem RessourceItem = (VoxnetResourceItem)_Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[tmpSourceName]];
                        // This is the same driver call as the source variant. Only the way the
                        // zone name is derived from the property name differs.
                        _voxnet.Zone_RevertSourceConditioned(zone.ZoneNumber, RessourceItem.ResourceItemId);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_revertIfUserSelected Exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Reverts a zone's source unconditionally. The zone comes from the base name with the
        /// revert-source suffix, and the written value is ignored.
        /// </summary>
        private void SPHandler_zone_revert(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Only the zone is parsed. No resource name is involved, unlike the conditional
                // revert handlers.
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixRevertSource");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    // The revert target is chosen by the driver. This handler sends only the zone
                    // number.
                    _voxnet.Zone_RevertSource(zone.ZoneNumber);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_zone_revert Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Conditionally reverts a zone's source using a text value taken from the write, rather
        /// than a resource parsed from the property name.
        /// </summary>
        private void SPHandler_zone_revertByText(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // The zone is parsed by suffix like the other base handlers, so the property name
                // holds no resource part here.
                String tmpZoneName = HelperFunctions.GetZoneNameFromBaseSpName(sharedProperty.Name, "SpNameSuffixRevertByText");
                if (_ZoneNameToChannelIdMap.ContainsKey(tmpZoneName) && _Property_Zones.Contains(_ZoneNameToChannelIdMap[tmpZoneName]))
                {
                    VoxnetZone zone = (VoxnetZone)_Property_Zones[_ZoneNameToChannelIdMap[tmpZoneName]];
                    // Only string values go through. Numeric or boolean writes are dropped without
                    // logging.
                    if (SydefenValueChecker.IsString(value))
                    {
                        // The text is converted and passed on as is. It is not mapped through the
                        // resource-item lookups.
                        String tmpVal = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                        // This is the string overload of `Zone_RevertSourceConditioned`, so the
                        // driver has to interpret the text itself.
                        _voxnet.Zone_RevertSourceConditioned(zone.ZoneNumber, tmpVal);
                    }
                }
            }
            catch (Exception ex)
            {
                // The log message names this handler, which separates its failures from those of
                // the id-based conditional reverts above.
                PrintMessageToDebugSp("SPHandler_zone_revertByText Exception: " + ex.Message, true);
            }
        }


        #endregion
        #endregion
    }
}
