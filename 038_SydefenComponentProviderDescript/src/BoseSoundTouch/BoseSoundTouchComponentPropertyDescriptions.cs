/*
 * Registers the property descriptions for the component type "BoseSoundTouchComponent".
 * InitPropertyDescriptions first runs the inherited setup. It then calls AddPropertyDescription
 * once per property, passing the type name, the property name, a display name and a description
 * looked up in PDRes by resource key, a visibility, and for three properties an integer range
 * rule. Six numbered preset slots are produced by a loop instead of written out. SortProperties
 * runs last: it adds the inherited basic properties and then lists a subset of the settings under
 * the settings category.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors.CytezaAddress;
using Sydefen.Editors.Timeout;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.BoseSoundTouch
{
    /// <summary>
    /// The class BoseSoundTouchComponentPropertyDescriptions contains all properties of the component type BoseSoundTouchComponent
    /// </summary>
    public class BoseSoundTouchComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Inits the property descriptions.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs the inherited initialisation before any entry for this type is added, so
            // whatever the base class sets up is already in place when the calls below and
            // SortProperties run.
            base.InitPropertyDescriptions();
            // Every call in this method has the same shape. The first argument is the component
            // type name and the second is the property name. Next come the display name and the
            // description, both from PDRes using a "BoseSoundTouch." resource key. The last two
            // are the visibility, which is PropertyVisibility.Normal for every entry, and an
            // optional validation rule. The property name and the resource key usually share their
            // suffix, but not always.
            AddPropertyDescription("BoseSoundTouchComponent", "DriverOnOff", PDRes.GetPropertyName("BoseSoundTouch.DriverOnOff"), PDRes.GetPropertyDescription("BoseSoundTouch.DriverOnOff"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Device", PDRes.GetPropertyName("BoseSoundTouch.Device"), PDRes.GetPropertyDescription("BoseSoundTouch.Device"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Port is one of only three entries given a validation rule. The bounds 1 and 65535
            // match the usable range of an unsigned 16-bit network port, with port 0 left out.
            AddPropertyDescription("BoseSoundTouchComponent", "Port", PDRes.GetPropertyName("BoseSoundTouch.Port"), PDRes.GetPropertyDescription("BoseSoundTouch.Port"), Sydefen.Definitions.PropertyVisibility.Normal, new IntegerRangeValidationRule(1, 65535));
            // Timeout gets a range rule with bounds 1 and 10. The unit of the value is not fixed
            // here, so these bounds are only the numbers passed to IntegerRangeValidationRule.
            AddPropertyDescription("BoseSoundTouchComponent", "Timeout", PDRes.GetPropertyName("BoseSoundTouch.Timeout"), PDRes.GetPropertyDescription("BoseSoundTouch.Timeout"), Sydefen.Definitions.PropertyVisibility.Normal, new IntegerRangeValidationRule(1, 10));
            // CyclicStatusUpdate and CyclicStatusUpdateDelay are registered as two separate
            // entries, and neither carries a range rule. The delay therefore gets no bounds check
            // from this description.
            AddPropertyDescription("BoseSoundTouchComponent", "CyclicStatusUpdate", PDRes.GetPropertyName("BoseSoundTouch.CyclicStatusUpdate"), PDRes.GetPropertyDescription("BoseSoundTouch.CyclicStatusUpdate"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "CyclicStatusUpdateDelay", PDRes.GetPropertyName("BoseSoundTouch.CyclicStatusUpdateDelay"), PDRes.GetPropertyDescription("BoseSoundTouch.CyclicStatusUpdateDelay"), Sydefen.Definitions.PropertyVisibility.Normal);
            // NotificationAppKey is registered with only the five standard arguments, so no
            // validation rule is attached to it.
            AddPropertyDescription("BoseSoundTouchComponent", "NotificationAppKey", PDRes.GetPropertyName("BoseSoundTouch.NotificationAppKey"), PDRes.GetPropertyDescription("BoseSoundTouch.NotificationAppKey"), Sydefen.Definitions.PropertyVisibility.Normal);
            // NotificationVolume is bounded with IntegerRangeValidationRule(0, 100). Unlike Port
            // and Timeout, this range starts at zero.
            AddPropertyDescription("BoseSoundTouchComponent", "NotificationVolume", PDRes.GetPropertyName("BoseSoundTouch.NotificationVolume"), PDRes.GetPropertyDescription("BoseSoundTouch.NotificationVolume"), Sydefen.Definitions.PropertyVisibility.Normal, new IntegerRangeValidationRule(0, 100));
            AddPropertyDescription("BoseSoundTouchComponent", "NotificationVolumeUseCurrentVolume", PDRes.GetPropertyName("BoseSoundTouch.NotificationVolumeUseCurrentVolume"), PDRes.GetPropertyDescription("BoseSoundTouch.NotificationVolumeUseCurrentVolume"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The four SourceAccount entries are registered here in the order StoredMedia, Amazon,
            // Spotify, Deezer. SortProperties lists them as StoredMedia, Amazon, Deezer, Spotify,
            // so the registration order is not the order used there.
            AddPropertyDescription("BoseSoundTouchComponent", "SourceAccountStoredMedia", PDRes.GetPropertyName("BoseSoundTouch.SourceAccountStoredMedia"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceAccountStoredMedia"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceAccountAmazon", PDRes.GetPropertyName("BoseSoundTouch.SourceAccountAmazon"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceAccountAmazon"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceAccountSpotify", PDRes.GetPropertyName("BoseSoundTouch.SourceAccountSpotify"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceAccountSpotify"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceAccountDeezer", PDRes.GetPropertyName("BoseSoundTouch.SourceAccountDeezer"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceAccountDeezer"), Sydefen.Definitions.PropertyVisibility.Normal);
            // RefreshArpList is registered like the others but is not one of the names
            // SortProperties adds to the settings category.
            AddPropertyDescription("BoseSoundTouchComponent", "RefreshArpList", PDRes.GetPropertyName("BoseSoundTouch.RefreshArpList"), PDRes.GetPropertyDescription("BoseSoundTouch.RefreshArpList"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Here the property name and the resource key part ways. SpWebsocketState reads its
            // text from "BoseSoundTouch.WebsocketState", and SpConnectionState reads from
            // "BoseSoundTouch.ConnectionState". Renaming either property therefore leaves its
            // display text unchanged.
            AddPropertyDescription("BoseSoundTouchComponent", "SpWebsocketState", PDRes.GetPropertyName("BoseSoundTouch.WebsocketState"), PDRes.GetPropertyDescription("BoseSoundTouch.WebsocketState"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SpConnectionState", PDRes.GetPropertyName("BoseSoundTouch.ConnectionState"), PDRes.GetPropertyDescription("BoseSoundTouch.ConnectionState"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Debug has a resource key of its own and is not part of the settings sort list.
            AddPropertyDescription("BoseSoundTouchComponent", "Debug", PDRes.GetPropertyName("BoseSoundTouch.Debug"), PDRes.GetPropertyDescription("BoseSoundTouch.Debug"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The Sp-prefixed entries from here through SpNotificationVolumeUseCurrentVolume reuse
            // the resource keys of DriverOnOff, CyclicStatusUpdate, CyclicStatusUpdateDelay,
            // NotificationVolume and NotificationVolumeUseCurrentVolume. Each pair therefore shows
            // the same display name and description. Editing one of those resource texts changes
            // both properties of the pair.
            AddPropertyDescription("BoseSoundTouchComponent", "SpDriverOnOff", PDRes.GetPropertyName("BoseSoundTouch.DriverOnOff"), PDRes.GetPropertyDescription("BoseSoundTouch.DriverOnOff"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SpCyclicUpdate", PDRes.GetPropertyName("BoseSoundTouch.CyclicStatusUpdate"), PDRes.GetPropertyDescription("BoseSoundTouch.CyclicStatusUpdate"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SpCyclicUpdateDelay", PDRes.GetPropertyName("BoseSoundTouch.CyclicStatusUpdateDelay"), PDRes.GetPropertyDescription("BoseSoundTouch.CyclicStatusUpdateDelay"), Sydefen.Definitions.PropertyVisibility.Normal);
            // SpNotificationVolume shares its text with NotificationVolume. It is passed without
            // the 0..100 range rule that NotificationVolume receives, so the two entries differ in
            // validation.
            AddPropertyDescription("BoseSoundTouchComponent", "SpNotificationVolume", PDRes.GetPropertyName("BoseSoundTouch.NotificationVolume"), PDRes.GetPropertyDescription("BoseSoundTouch.NotificationVolume"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SpNotificationVolumeUseCurrentVolume", PDRes.GetPropertyName("BoseSoundTouch.NotificationVolumeUseCurrentVolume"), PDRes.GetPropertyDescription("BoseSoundTouch.NotificationVolumeUseCurrentVolume"), Sydefen.Definitions.PropertyVisibility.Normal);
            // RequestAllStates is one plain entry with its own resource key.
            AddPropertyDescription("BoseSoundTouchComponent", "RequestAllStates", PDRes.GetPropertyName("BoseSoundTouch.RequestAllStates"), PDRes.GetPropertyDescription("BoseSoundTouch.RequestAllStates"), Sydefen.Definitions.PropertyVisibility.Normal);
            // OnOff uses the key "BoseSoundTouch.OnOff". It is a separate entry from DriverOnOff
            // and SpDriverOnOff, which share the key "BoseSoundTouch.DriverOnOff".
            AddPropertyDescription("BoseSoundTouchComponent", "OnOff", PDRes.GetPropertyName("BoseSoundTouch.OnOff"), PDRes.GetPropertyDescription("BoseSoundTouch.OnOff"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "PlayFile", PDRes.GetPropertyName("BoseSoundTouch.PlayFile"), PDRes.GetPropertyDescription("BoseSoundTouch.PlayFile"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Bass, BassMin and BassMax are three independent entries. No range rule ties Bass to
            // the BassMin and BassMax entries in this method.
            AddPropertyDescription("BoseSoundTouchComponent", "Bass", PDRes.GetPropertyName("BoseSoundTouch.Bass"), PDRes.GetPropertyDescription("BoseSoundTouch.Bass"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "BassMin", PDRes.GetPropertyName("BoseSoundTouch.BassMin"), PDRes.GetPropertyDescription("BoseSoundTouch.BassMin"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "BassMax", PDRes.GetPropertyName("BoseSoundTouch.BassMax"), PDRes.GetPropertyDescription("BoseSoundTouch.BassMax"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Volume and Mute are registered without validation rules. Only NotificationVolume
            // carries a 0..100 bound among the volume entries.
            AddPropertyDescription("BoseSoundTouchComponent", "Volume", PDRes.GetPropertyName("BoseSoundTouch.Volume"), PDRes.GetPropertyDescription("BoseSoundTouch.Volume"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Mute", PDRes.GetPropertyName("BoseSoundTouch.Mute"), PDRes.GetPropertyDescription("BoseSoundTouch.Mute"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The zone entries start here. CreateZone's property name and resource key share the
            // same suffix.
            AddPropertyDescription("BoseSoundTouchComponent", "CreateZone", PDRes.GetPropertyName("BoseSoundTouch.CreateZone"), PDRes.GetPropertyDescription("BoseSoundTouch.CreateZone"), Sydefen.Definitions.PropertyVisibility.Normal);
            // For these four zone entries the resource keys do not follow the property names.
            // AddToZone reads "AddSlave" and RemoveFromZone reads "RemoveSlave".
            // AddThisSlaveToZone reads "AddToZone" and RemoveThisFromZone reads "RemoveFromZone".
            // When editing resource texts, go by the key passed here rather than by the property
            // name.
            AddPropertyDescription("BoseSoundTouchComponent", "AddToZone", PDRes.GetPropertyName("BoseSoundTouch.AddSlave"), PDRes.GetPropertyDescription("BoseSoundTouch.AddSlave"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "RemoveFromZone", PDRes.GetPropertyName("BoseSoundTouch.RemoveSlave"), PDRes.GetPropertyDescription("BoseSoundTouch.RemoveSlave"), Sydefen.Definitions.PropertyVisibility.Normal);
            // This entry's resource key suffix, "AddToZone", is the property name used two lines
            // above. The two must not be confused when texts are changed.
            AddPropertyDescription("BoseSoundTouchComponent", "AddThisSlaveToZone", PDRes.GetPropertyName("BoseSoundTouch.AddToZone"), PDRes.GetPropertyDescription("BoseSoundTouch.AddToZone"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "RemoveThisFromZone", PDRes.GetPropertyName("BoseSoundTouch.RemoveFromZone"), PDRes.GetPropertyDescription("BoseSoundTouch.RemoveFromZone"), Sydefen.Definitions.PropertyVisibility.Normal);
            // ZoneMaster, ZoneSlaves, IsZoneMember and IsZoneMaster each map one-to-one onto a
            // resource key with the same suffix.
            AddPropertyDescription("BoseSoundTouchComponent", "ZoneMaster", PDRes.GetPropertyName("BoseSoundTouch.ZoneMaster"), PDRes.GetPropertyDescription("BoseSoundTouch.ZoneMaster"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "ZoneSlaves", PDRes.GetPropertyName("BoseSoundTouch.ZoneSlaves"), PDRes.GetPropertyDescription("BoseSoundTouch.ZoneSlaves"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "IsZoneMember", PDRes.GetPropertyName("BoseSoundTouch.IsZoneMember"), PDRes.GetPropertyDescription("BoseSoundTouch.IsZoneMember"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "IsZoneMaster", PDRes.GetPropertyName("BoseSoundTouch.IsZoneMaster"), PDRes.GetPropertyDescription("BoseSoundTouch.IsZoneMaster"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Each Source entry from SourceBluetooth to SourceBlob has its own resource key with a
            // matching suffix. These are separate from the SourceAccount entries registered above.
            AddPropertyDescription("BoseSoundTouchComponent", "SourceBluetooth", PDRes.GetPropertyName("BoseSoundTouch.SourceBluetooth"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceBluetooth"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceAUX", PDRes.GetPropertyName("BoseSoundTouch.SourceAUX"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceAUX"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceInternetRadio", PDRes.GetPropertyName("BoseSoundTouch.SourceInternetRadio"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceInternetRadio"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceTuneIn", PDRes.GetPropertyName("BoseSoundTouch.SourceTuneIn"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceTuneIn"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceRadioPlayer", PDRes.GetPropertyName("BoseSoundTouch.SourceRadioPlayer"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceRadioPlayer"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceSpotify", PDRes.GetPropertyName("BoseSoundTouch.SourceSpotify"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceSpotify"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceDeezer", PDRes.GetPropertyName("BoseSoundTouch.SourceDeezer"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceDeezer"), Sydefen.Definitions.PropertyVisibility.Normal);
            // SourceDeezerType is registered next to SourceDeezer as a separate entry with its own
            // key.
            AddPropertyDescription("BoseSoundTouchComponent", "SourceDeezerType", PDRes.GetPropertyName("BoseSoundTouch.SourceDeezerType"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceDeezerType"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceAmazon", PDRes.GetPropertyName("BoseSoundTouch.SourceAmazon"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceAmazon"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceNAS", PDRes.GetPropertyName("BoseSoundTouch.SourceNAS"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceNAS"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "SourceBlob", PDRes.GetPropertyName("BoseSoundTouch.SourceBlob"), PDRes.GetPropertyDescription("BoseSoundTouch.SourceBlob"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The DeviceInfo entries each map onto a resource key with the same suffix. None of
            // them carries a validation rule.
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoId", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoId"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoId"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoNetworkInfo", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoNetworkInfo"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoNetworkInfo"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoCountryCode", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoCountryCode"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoCountryCode"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The spelling "Marge" appears in both the property name and the resource key, so the
            // two stay matched as written.
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoMargeAccountUUID", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoMargeAccountUUID"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoMargeAccountUUID"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoModuleType", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoModuleType"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoModuleType"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoName", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoName"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoName"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoRegionCode", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoRegionCode"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoRegionCode"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoType", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoType"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoType"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoVariant", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoVariant"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoVariant"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "DeviceInfoVariantMode", PDRes.GetPropertyName("BoseSoundTouch.DeviceInfoVariantMode"), PDRes.GetPropertyDescription("BoseSoundTouch.DeviceInfoVariantMode"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The NowPlaying entries run from here to NowPlayingRepeatSettingString. Each one uses
            // a resource key identical to its property name after the "BoseSoundTouch." prefix.
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingAlbum", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingAlbum"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingAlbum"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingArtImageUrl", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingArtImageUrl"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingArtImageUrl"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingArtist", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingArtist"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingArtist"), Sydefen.Definitions.PropertyVisibility.Normal);
            // NowPlayingContentItemBlob is registered separately from SourceBlob and from
            // NowPlayingContentItemSource.
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingContentItemBlob", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingContentItemBlob"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingContentItemBlob"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingContentItemSourceLocation", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingContentItemSourceLocation"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingContentItemSourceLocation"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingContentItemSourceAccount", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingContentItemSourceAccount"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingContentItemSourceAccount"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingContentItemName", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingContentItemName"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingContentItemName"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingContentItemSource", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingContentItemSource"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingContentItemSource"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Several entries come in pairs, such as NowPlayingContentItemSource with
            // NowPlayingContentItemSourceString. Each member of a pair has its own key, so both
            // need resource texts.
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingContentItemSourceString", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingContentItemSourceString"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingContentItemSourceString"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingContentItemSourceArtImageUrl", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingContentItemSourceArtImageUrl"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingContentItemSourceArtImageUrl"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingDescription", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingDescription"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingDescription"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingStationLocation", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingStationLocation"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingStationLocation"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingStationName", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingStationName"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingStationName"), Sydefen.Definitions.PropertyVisibility.Normal);
            // NowPlayingTimeCurrent, NowPlayingTimeTotal and NowPlayingTimeProgress are three
            // separate entries. The three HHMMSS entries after them are further separate entries
            // with their own keys.
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingTimeCurrent", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingTimeCurrent"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingTimeCurrent"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingTimeTotal", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingTimeTotal"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingTimeTotal"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingTimeProgress", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingTimeProgress"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingTimeProgress"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The HHMMSS entries cover total, current and remaining time. Remaining has no plain
            // counterpart among the entries registered above.
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingTimeTotalHHMMSS", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingTimeTotalHHMMSS"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingTimeTotalHHMMSS"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingTimeCurrentHHMMSS", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingTimeCurrentHHMMSS"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingTimeCurrentHHMMSS"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingTimeRemainingHHMMSS", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingTimeRemainingHHMMSS"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingTimeRemainingHHMMSS"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingTrack", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingTrack"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingTrack"), Sydefen.Definitions.PropertyVisibility.Normal);
            // NowPlayingPlayStatus, NowPlayingShuffelSetting and NowPlayingRepeatSetting each have
            // a "String" counterpart registered a few lines below, and each has its own resource
            // key.
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingPlayStatus", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingPlayStatus"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingPlayStatus"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The spelling "Shuffel" is used in both the property name and the resource key here,
            // and again in the String variant. Correcting it in one place only would break the
            // match between name and key.
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingShuffelSetting", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingShuffelSetting"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingShuffelSetting"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingRepeatSetting", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingRepeatSetting"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingRepeatSetting"), Sydefen.Definitions.PropertyVisibility.Normal);
            // These three String entries finish the NowPlaying group and follow the same pattern
            // as their counterparts above.
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingPlayStatusString", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingPlayStatusString"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingPlayStatusString"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingShuffelSettingString", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingShuffelSettingString"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingShuffelSettingString"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "NowPlayingRepeatSettingString", PDRes.GetPropertyName("BoseSoundTouch.NowPlayingRepeatSettingString"), PDRes.GetPropertyDescription("BoseSoundTouch.NowPlayingRepeatSettingString"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Creates six preset slots with i running from 1 to 6 inclusive. Each pass adds five
            // entries, so the loop registers 30 descriptions in total. Changing the upper bound
            // changes the number of slots.
            for (int i = 1; i <= 6; i++)
            {
                // The property name gets the suffix "_" plus the index. The display name is built
                // from '#'-separated parts instead of using the resource text alone. For i = 3
                // this gives the name "PresetId_3" and the display text "Presets#Preset 3#"
                // followed by the PresetId resource name. The description is not indexed, so all
                // six slots share it.
                AddPropertyDescription("BoseSoundTouchComponent", "PresetId_" + i.ToString(), "Presets#Preset " + i.ToString() + "#" + PDRes.GetPropertyName("BoseSoundTouch.PresetId"), PDRes.GetPropertyDescription("BoseSoundTouch.PresetId"), Sydefen.Definitions.PropertyVisibility.Normal);
                // Follows the same pattern as PresetId. Only the property name prefix and the
                // resource key change, so PresetSource_1 to PresetSource_6 get identical
                // descriptions.
                AddPropertyDescription("BoseSoundTouchComponent", "PresetSource_" + i.ToString(), "Presets#Preset " + i.ToString() + "#" + PDRes.GetPropertyName("BoseSoundTouch.PresetSource"), PDRes.GetPropertyDescription("BoseSoundTouch.PresetSource"), Sydefen.Definitions.PropertyVisibility.Normal);
                AddPropertyDescription("BoseSoundTouchComponent", "PresetName_" + i.ToString(), "Presets#Preset " + i.ToString() + "#" + PDRes.GetPropertyName("BoseSoundTouch.PresetName"), PDRes.GetPropertyDescription("BoseSoundTouch.PresetName"), Sydefen.Definitions.PropertyVisibility.Normal);
                AddPropertyDescription("BoseSoundTouchComponent", "PresetSelected_" + i.ToString(), "Presets#Preset " + i.ToString() + "#" + PDRes.GetPropertyName("BoseSoundTouch.PresetSelected"), PDRes.GetPropertyDescription("BoseSoundTouch.PresetSelected"), Sydefen.Definitions.PropertyVisibility.Normal);
                // PresetArtUrl is the fifth entry of each slot. Adding another per-slot property
                // means one more call inside the loop with the same "Presets#Preset i#" prefix.
                AddPropertyDescription("BoseSoundTouchComponent", "PresetArtUrl_" + i.ToString(), "Presets#Preset " + i.ToString() + "#" + PDRes.GetPropertyName("BoseSoundTouch.PresetArtUrl"), PDRes.GetPropertyDescription("BoseSoundTouch.PresetArtUrl"), Sydefen.Definitions.PropertyVisibility.Normal);
            }
            // The Key_ entries use the mixed-case prefix "Key_" in the property name but the
            // upper-case "KEY_" prefix in the resource key. The casing differs between the two
            // arguments on every line of this group.
            AddPropertyDescription("BoseSoundTouchComponent", "Key_ADD_FAVORITE", PDRes.GetPropertyName("BoseSoundTouch.KEY_ADD_FAVORITE"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_ADD_FAVORITE"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_AUX_INPUT", PDRes.GetPropertyName("BoseSoundTouch.KEY_AUX_INPUT"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_AUX_INPUT"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_BOOKMARK", PDRes.GetPropertyName("BoseSoundTouch.KEY_BOOKMARK"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_BOOKMARK"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_MUTE", PDRes.GetPropertyName("BoseSoundTouch.KEY_MUTE"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_MUTE"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_NEXT_TRACK", PDRes.GetPropertyName("BoseSoundTouch.KEY_NEXT_TRACK"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_NEXT_TRACK"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PAUSE", PDRes.GetPropertyName("BoseSoundTouch.KEY_PAUSE"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PAUSE"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PLAY", PDRes.GetPropertyName("BoseSoundTouch.KEY_PLAY"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PLAY"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PLAY_PAUSE", PDRes.GetPropertyName("BoseSoundTouch.KEY_PLAY_PAUSE"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PLAY_PAUSE"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_POWER", PDRes.GetPropertyName("BoseSoundTouch.KEY_POWER"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_POWER"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Six Key_PRESET entries are written out one by one. They are not generated by the
            // preset loop above, though they match its six slots.
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PRESET_1", PDRes.GetPropertyName("BoseSoundTouch.KEY_PRESET_1"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PRESET_1"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PRESET_2", PDRes.GetPropertyName("BoseSoundTouch.KEY_PRESET_2"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PRESET_2"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PRESET_3", PDRes.GetPropertyName("BoseSoundTouch.KEY_PRESET_3"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PRESET_3"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PRESET_4", PDRes.GetPropertyName("BoseSoundTouch.KEY_PRESET_4"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PRESET_4"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PRESET_5", PDRes.GetPropertyName("BoseSoundTouch.KEY_PRESET_5"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PRESET_5"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PRESET_6", PDRes.GetPropertyName("BoseSoundTouch.KEY_PRESET_6"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PRESET_6"), Sydefen.Definitions.PropertyVisibility.Normal);
            // The remaining Key_ entries continue in alphabetical order of their resource key
            // suffix, from PREV_TRACK to VOLUME_UP.
            AddPropertyDescription("BoseSoundTouchComponent", "Key_PREV_TRACK", PDRes.GetPropertyName("BoseSoundTouch.KEY_PREV_TRACK"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_PREV_TRACK"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_REMOVE_FAVORITE", PDRes.GetPropertyName("BoseSoundTouch.KEY_REMOVE_FAVORITE"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_REMOVE_FAVORITE"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_REPEAT_ALL", PDRes.GetPropertyName("BoseSoundTouch.KEY_REPEAT_ALL"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_REPEAT_ALL"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_REPEAT_OFF", PDRes.GetPropertyName("BoseSoundTouch.KEY_REPEAT_OFF"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_REPEAT_OFF"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_REPEAT_ONE", PDRes.GetPropertyName("BoseSoundTouch.KEY_REPEAT_ONE"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_REPEAT_ONE"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_SHUFFLE_OFF", PDRes.GetPropertyName("BoseSoundTouch.KEY_SHUFFLE_OFF"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_SHUFFLE_OFF"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_SHUFFLE_ON", PDRes.GetPropertyName("BoseSoundTouch.KEY_SHUFFLE_ON"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_SHUFFLE_ON"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_STOP", PDRes.GetPropertyName("BoseSoundTouch.KEY_STOP"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_STOP"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_THUMBS_DOWN", PDRes.GetPropertyName("BoseSoundTouch.KEY_THUMBS_DOWN"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_THUMBS_DOWN"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_THUMBS_UP", PDRes.GetPropertyName("BoseSoundTouch.KEY_THUMBS_UP"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_THUMBS_UP"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_VOLUME_DOWN", PDRes.GetPropertyName("BoseSoundTouch.KEY_VOLUME_DOWN"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_VOLUME_DOWN"), Sydefen.Definitions.PropertyVisibility.Normal);
            AddPropertyDescription("BoseSoundTouchComponent", "Key_VOLUME_UP", PDRes.GetPropertyName("BoseSoundTouch.KEY_VOLUME_UP"), PDRes.GetPropertyDescription("BoseSoundTouch.KEY_VOLUME_UP"), Sydefen.Definitions.PropertyVisibility.Normal);
            // Called only after every description has been added, so the sort order is built once
            // the full set of properties already exists.
            SortProperties();
        }
        /// <summary>
        /// Builds the display ordering. It adds the inherited basic properties first, then places
        /// eleven named settings into the settings category, one call per name.
        /// </summary>
        private void SortProperties()
        {
            // The inherited basic properties are added before any type-specific name, so they come
            // ahead of the settings listed below.
            AddBasicProperties();

            // Every call here uses PropertyGroupRes.SETTINGS_CATEGORY_NAME as the category, and
            // the names are added in the sequence written. Port, Debug and RefreshArpList are
            // registered above but are not in this list.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Device");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusUpdate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusUpdateDelay");
            // NotificationVolumeUseCurrentVolume is placed before NotificationVolume, which is the
            // reverse of the order in which they were registered.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NotificationVolumeUseCurrentVolume");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NotificationVolume");
            // Here the source accounts are placed as StoredMedia, Amazon, Deezer, then Spotify.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SourceAccountStoredMedia");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SourceAccountAmazon");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SourceAccountDeezer");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SourceAccountSpotify");
            // DriverOnOff is registered first in InitPropertyDescriptions but is added last to the
            // settings order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
