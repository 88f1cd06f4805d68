/*
 * Registers display metadata for the properties of the "YamahaMusicCastComponent" component type.
 * Each AddPropertyDescription call links an internal property name to a localized display name and
 * description. Both texts are fetched from PDRes under a key formed as "YamahaMusicCast." plus a
 * suffix. Each call also passes an integer argument and, for two settings, an integer range
 * validation rule. InitPropertyDescriptions lets the base class register its entries first, then
 * adds the component's own descriptions in blocks by name prefix. It ends by calling
 * SortProperties, which records the order of the configurable settings in the settings category.
 * All state is kept through inherited methods; this class declares no fields.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.YamahaMusicCast
{
  /// <summary>
  /// The descriptions and the sort order are collected through inherited members, so every change
  /// happens inside InitPropertyDescriptions. There is nothing to initialise separately, and no
  /// order of calls to keep beyond what that method already does.
  /// </summary>
  public class YamahaMusicCastComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    /// <summary>
    /// Every call passes the same first argument, "YamahaMusicCastComponent". That string also
    /// appears before the dot in the editor keys registered by YamahaMusicCastPropertyEditorInfos,
    /// such as "YamahaMusicCastComponent.Inputs". Renaming the component type or a property
    /// therefore means changing both files.
    /// </summary>
    public override void InitPropertyDescriptions()
    {
      // Runs the inherited registrations before any component-specific entry below is added, so
      // the base entries are in place first.
      base.InitPropertyDescriptions();
      // Inputs is the only description here whose fifth argument is 1032; every other call passes
      // 0. Inputs also has its own editor, EditorDescriptorInputChannels, registered in
      // YamahaMusicCastPropertyEditorInfos.
      AddPropertyDescription("YamahaMusicCastComponent", "Inputs", PDRes.GetPropertyName("YamahaMusicCast.Inputs"), PDRes.GetPropertyDescription("YamahaMusicCast.Inputs"), 1032);
      // The name and the description are looked up with one identical key. For example, property
      // "Device" uses "YamahaMusicCast.Device" for both lookups. Adding a property therefore needs
      // a matching resource entry for both the name and the description under that key.
      AddPropertyDescription("YamahaMusicCastComponent", "Device", PDRes.GetPropertyName("YamahaMusicCast.Device"), PDRes.GetPropertyDescription("YamahaMusicCast.Device"), 0);
      // Timeout is one of only two properties in this method that carry a validation rule.
      // IntegerRangeValidationRule is given the bounds 1 and 10, so inputs such as 0 or 11 fall
      // outside the accepted range.
      AddPropertyDescription("YamahaMusicCastComponent", "Timeout", PDRes.GetPropertyName("YamahaMusicCast.Timeout"), PDRes.GetPropertyDescription("YamahaMusicCast.Timeout"), 0, new IntegerRangeValidationRule(1, 10));
      // CyclicStatusUpdate is registered without a rule. The delay setting that follows is the one
      // that carries the bounds.
      AddPropertyDescription("YamahaMusicCastComponent", "CyclicStatusUpdate", PDRes.GetPropertyName("YamahaMusicCast.CyclicStatusUpdate"), PDRes.GetPropertyDescription("YamahaMusicCast.CyclicStatusUpdate"), 0);
      // CyclicStatusUpdateDelay is bounded by 1 and 3600. A delay of 0 lies outside the rule,
      // while 3600 is the upper end of the range.
      AddPropertyDescription("YamahaMusicCastComponent", "CyclicStatusUpdateDelay", PDRes.GetPropertyName("YamahaMusicCast.CyclicStatusUpdateDelay"), PDRes.GetPropertyDescription("YamahaMusicCast.CyclicStatusUpdateDelay"), 0, new IntegerRangeValidationRule(1, 3600));
      AddPropertyDescription("YamahaMusicCastComponent", "DriverOnOff", PDRes.GetPropertyName("YamahaMusicCast.DriverOnOff"), PDRes.GetPropertyDescription("YamahaMusicCast.DriverOnOff"), 0);
      // Debug is described here, but SortProperties gives it no position in the settings category.
      AddPropertyDescription("YamahaMusicCastComponent", "Debug", PDRes.GetPropertyName("YamahaMusicCast.Debug"), PDRes.GetPropertyDescription("YamahaMusicCast.Debug"), 0);

      // The Sp-prefixed entries do not use their own property names as resource keys. For example,
      // "SpConnectionState" reads "YamahaMusicCast.ConnectionState". They therefore share their
      // display text with the resource entries named after the plain settings. Editing one of
      // those resources changes the text shown for both properties.
      AddPropertyDescription("YamahaMusicCastComponent", "SpConnectionState", PDRes.GetPropertyName("YamahaMusicCast.ConnectionState"), PDRes.GetPropertyDescription("YamahaMusicCast.ConnectionState"), 0);
      // SpDriverOnOff reuses the exact "YamahaMusicCast.DriverOnOff" key of the DriverOnOff
      // setting, so both show identical name and description.
      AddPropertyDescription("YamahaMusicCastComponent", "SpDriverOnOff", PDRes.GetPropertyName("YamahaMusicCast.DriverOnOff"), PDRes.GetPropertyDescription("YamahaMusicCast.DriverOnOff"), 0);
      // SpCyclicUpdate reads the "CyclicStatusUpdate" resources, so it displays the same text as
      // the CyclicStatusUpdate setting despite its shorter name.
      AddPropertyDescription("YamahaMusicCastComponent", "SpCyclicUpdate", PDRes.GetPropertyName("YamahaMusicCast.CyclicStatusUpdate"), PDRes.GetPropertyDescription("YamahaMusicCast.CyclicStatusUpdate"), 0);
      // Although SpCyclicUpdateDelay shares its text with CyclicStatusUpdateDelay, it is
      // registered without a validation rule. The 1 to 3600 bounds apply only to the setting
      // entry.
      AddPropertyDescription("YamahaMusicCastComponent", "SpCyclicUpdateDelay", PDRes.GetPropertyName("YamahaMusicCast.CyclicStatusUpdateDelay"), PDRes.GetPropertyDescription("YamahaMusicCast.CyclicStatusUpdateDelay"), 0);
      // SpUpdate maps to "YamahaMusicCast.StatusUpdate", a key that no other entry in this method
      // uses.
      AddPropertyDescription("YamahaMusicCastComponent", "SpUpdate", PDRes.GetPropertyName("YamahaMusicCast.StatusUpdate"), PDRes.GetPropertyDescription("YamahaMusicCast.StatusUpdate"), 0);

      // From here to the end of the method, every resource key is "YamahaMusicCast." plus the
      // exact property name. The fifth argument is always 0, and no validation rule is given.
      // Renaming any of these properties therefore also requires renaming its resource key.
      AddPropertyDescription("YamahaMusicCastComponent", "DeviceInfo_ModelName", PDRes.GetPropertyName("YamahaMusicCast.DeviceInfo_ModelName"), PDRes.GetPropertyDescription("YamahaMusicCast.DeviceInfo_ModelName"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "DeviceInfo_DeviceId", PDRes.GetPropertyName("YamahaMusicCast.DeviceInfo_DeviceId"), PDRes.GetPropertyDescription("YamahaMusicCast.DeviceInfo_DeviceId"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "DeviceInfo_SystemId", PDRes.GetPropertyName("YamahaMusicCast.DeviceInfo_SystemId"), PDRes.GetPropertyDescription("YamahaMusicCast.DeviceInfo_SystemId"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "DeviceInfo_SystemVersion", PDRes.GetPropertyName("YamahaMusicCast.DeviceInfo_SystemVersion"), PDRes.GetPropertyDescription("YamahaMusicCast.DeviceInfo_SystemVersion"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "DeviceInfo_ApiVersion", PDRes.GetPropertyName("YamahaMusicCast.DeviceInfo_ApiVersion"), PDRes.GetPropertyDescription("YamahaMusicCast.DeviceInfo_ApiVersion"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "DeviceInfo_OperationMode", PDRes.GetPropertyName("YamahaMusicCast.DeviceInfo_OperationMode"), PDRes.GetPropertyDescription("YamahaMusicCast.DeviceInfo_OperationMode"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "DeviceInfo_UpdateErrorCode", PDRes.GetPropertyName("YamahaMusicCast.DeviceInfo_UpdateErrorCode"), PDRes.GetPropertyDescription("YamahaMusicCast.DeviceInfo_UpdateErrorCode"), 0);
      // The LocationInfo_ entries follow the same pattern as the DeviceInfo_ block and also pass 0
      // without a rule.
      AddPropertyDescription("YamahaMusicCastComponent", "LocationInfo_Id", PDRes.GetPropertyName("YamahaMusicCast.LocationInfo_Id"), PDRes.GetPropertyDescription("YamahaMusicCast.LocationInfo_Id"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "LocationInfo_Name", PDRes.GetPropertyName("YamahaMusicCast.LocationInfo_Name"), PDRes.GetPropertyDescription("YamahaMusicCast.LocationInfo_Name"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "LocationInfo_StereoPairStatus", PDRes.GetPropertyName("YamahaMusicCast.LocationInfo_StereoPairStatus"), PDRes.GetPropertyDescription("YamahaMusicCast.LocationInfo_StereoPairStatus"), 0);

      // Underscores are part of both the property name and the resource key. For example,
      // "NetworkStatus_WLAN_SSID" is looked up as "YamahaMusicCast.NetworkStatus_WLAN_SSID", so
      // names must match the resource set character for character.
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_NetworkName", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_NetworkName"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_NetworkName"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_Connection", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_Connection"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_Connection"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_DHCP", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_DHCP"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_DHCP"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_IP", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_IP"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_IP"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_Gateway", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_Gateway"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_Gateway"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_DNS", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_DNS"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_DNS"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_WLAN_SSID", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_WLAN_SSID"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_WLAN_SSID"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_WLAN_Strength", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_WLAN_Strength"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_WLAN_Strength"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_WLANDIRECT_SSID", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_WLANDIRECT_SSID"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_WLANDIRECT_SSID"), 0);
      // The Multicast_ entries form a sub-prefix inside the NetworkStatus_ block. They keep the
      // same key convention, one key per property for both name and description.
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_Multicast_Ready", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_Multicast_Ready"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_Multicast_Ready"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_Multicast_DeviceType", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_Multicast_DeviceType"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_Multicast_DeviceType"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_Multicast_ChildNumber", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_Multicast_ChildNumber"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_Multicast_ChildNumber"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_Multicast_Channel", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_Multicast_Channel"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_Multicast_Channel"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_Multicast_InitialJoinRunning", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_Multicast_InitialJoinRunning"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_Multicast_InitialJoinRunning"), 0);
      // There are separate MAC entries for LAN, WLAN and WLANDIRECT, each with its own resource
      // key rather than a shared one.
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_MAC_LAN", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_MAC_LAN"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_MAC_LAN"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_MAC_WLAN", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_MAC_WLAN"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_MAC_WLAN"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_MAC_WLANDIRECT", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_MAC_WLANDIRECT"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_MAC_WLANDIRECT"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_VTunerId", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_VTunerId"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_VTunerId"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetworkStatus_AirplayPin", PDRes.GetPropertyName("YamahaMusicCast.NetworkStatus_AirplayPin"), PDRes.GetPropertyDescription("YamahaMusicCast.NetworkStatus_AirplayPin"), 0);
      // The Function_ entries are grouped by a second prefix: Power, TunerPreset, Tuner,
      // DabService, NetUsbPreset and NetUsbPlayback. Each is described like any other property,
      // with 0 and no validation rule.
      AddPropertyDescription("YamahaMusicCastComponent", "Function_Power_AutoPowerStandby", PDRes.GetPropertyName("YamahaMusicCast.Function_Power_AutoPowerStandby"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_Power_AutoPowerStandby"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_TunerPreset_Next", PDRes.GetPropertyName("YamahaMusicCast.Function_TunerPreset_Next"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_TunerPreset_Next"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_TunerPreset_Previous", PDRes.GetPropertyName("YamahaMusicCast.Function_TunerPreset_Previous"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_TunerPreset_Previous"), 0);
      // The three SetFrequency entries for Am, Fm and Dab are separate properties, each with its
      // own resources and no range rule.
      AddPropertyDescription("YamahaMusicCastComponent", "Function_Tuner_SetFrequencyAm", PDRes.GetPropertyName("YamahaMusicCast.Function_Tuner_SetFrequencyAm"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_Tuner_SetFrequencyAm"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_Tuner_SetFrequencyFm", PDRes.GetPropertyName("YamahaMusicCast.Function_Tuner_SetFrequencyFm"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_Tuner_SetFrequencyFm"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_Tuner_SetFrequencyDab", PDRes.GetPropertyName("YamahaMusicCast.Function_Tuner_SetFrequencyDab"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_Tuner_SetFrequencyDab"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_DabService_Next", PDRes.GetPropertyName("YamahaMusicCast.Function_DabService_Next"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_DabService_Next"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_DabService_Previous", PDRes.GetPropertyName("YamahaMusicCast.Function_DabService_Previous"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_DabService_Previous"), 0);
      // NetUsbPreset_Store is the only entry with the NetUsbPreset sub-prefix.
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPreset_Store", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPreset_Store"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPreset_Store"), 0);
      // The NetUsbPlayback_ entries cover stop, play, pause, previous, next, fast rewind, fast
      // forward and the two toggles. Each has its own key.
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_Stop", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_Stop"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_Stop"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_Play", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_Play"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_Play"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_Pause", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_Pause"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_Pause"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_Previous", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_Previous"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_Previous"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_Next", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_Next"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_Next"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_FastRewind", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_FastRewind"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_FastRewind"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_FastForward", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_FastForward"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_FastForward"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_RepeatToggle", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_RepeatToggle"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_RepeatToggle"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "Function_NetUsbPlayback_ShuffleToggle", PDRes.GetPropertyName("YamahaMusicCast.Function_NetUsbPlayback_ShuffleToggle"), PDRes.GetPropertyDescription("YamahaMusicCast.Function_NetUsbPlayback_ShuffleToggle"), 0);

      // The NetUsbPlayInfo_ block is the largest group. Like the blocks before it, each name
      // doubles as the suffix of its resource key.
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Input", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Input"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Input"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_PlayQueueType", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_PlayQueueType"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_PlayQueueType"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Playback", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Playback"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Playback"), 0);
      // PlaybackString has its own resource key, "YamahaMusicCast.NetUsbPlayInfo_PlaybackString",
      // and is described separately from Playback.
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_PlaybackString", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_PlaybackString"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_PlaybackString"), 0);

      // Play, Stop and Pause are separate PlayInfo entries alongside Playback and PlaybackString.
      // Each has its own resource key.
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Play", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Play"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Play"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Stop", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Stop"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Stop"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Pause", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Pause"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Pause"), 0);

      // Repeat, RepeatOne and RepeatAll are three distinct properties, and Shuffle follows them.
      // None carries a validation rule.
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Repeat", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Repeat"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Repeat"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_RepeatOne", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_RepeatOne"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_RepeatOne"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_RepeatAll", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_RepeatAll"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_RepeatAll"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Shuffle", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Shuffle"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Shuffle"), 0);

      // PlayTime and TotalTime are described alongside HHMMSS variants. RemainingTime appears only
      // as RemainingTimeHHMMSS, with no plain counterpart registered here.
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_PlayTime", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_PlayTime"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_PlayTime"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_TotalTime", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_TotalTime"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_TotalTime"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_TotalTimeHHMMSS", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_TotalTimeHHMMSS"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_TotalTimeHHMMSS"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_PlayTimeHHMMSS", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_PlayTimeHHMMSS"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_PlayTimeHHMMSS"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_RemainingTimeHHMMSS", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_RemainingTimeHHMMSS"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_RemainingTimeHHMMSS"), 0);
      // TimeProgress is one more PlayInfo property described with 0 and no rule.
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_TimeProgress", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_TimeProgress"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_TimeProgress"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Artist", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Artist"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Artist"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Album", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Album"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Album"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Track", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Track"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Track"), 0);
      // AlbumArtUrl and AlbumArtId are separate entries, each looked up under its own key.
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_AlbumArtUrl", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_AlbumArtUrl"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_AlbumArtUrl"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_AlbumArtId", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_AlbumArtId"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_AlbumArtId"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_UsbDeviceType", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_UsbDeviceType"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_UsbDeviceType"), 0);
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_AutoStopped", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_AutoStopped"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_AutoStopped"), 0);
      // Attribute is the last description added. Any new property registered after it would still
      // come before the SortProperties call that follows.
      AddPropertyDescription("YamahaMusicCastComponent", "NetUsbPlayInfo_Attribute", PDRes.GetPropertyName("YamahaMusicCast.NetUsbPlayInfo_Attribute"), PDRes.GetPropertyDescription("YamahaMusicCast.NetUsbPlayInfo_Attribute"), 0);

      // Called after every description above has been added, so the names it places in the
      // settings category have already been registered by this method.
      SortProperties();
    }

    /// <summary>
    /// Only the setting names listed below are put into an explicit position. Debug, the Sp entries
    /// and all status and function properties are not added to any category here.
    /// </summary>
    private void SortProperties()
    {
      // This inherited call is made before the component's own names are appended, so whatever it
      // records precedes the six settings below.
      AddBasicProperties();

      // The sequence of these calls is what gets recorded, not the registration order. Device
      // comes first here even though Inputs was described before it.
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Device");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Inputs");
      // Timeout and the two cyclic update settings follow Device and Inputs in this order.
      // Rearranging these calls changes their recorded positions.
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusUpdate");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusUpdateDelay");
      // DriverOnOff is the last setting placed in the settings category. Debug, though registered
      // next to it, is not added.
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }
  }
}
