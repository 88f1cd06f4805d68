/*
 * Registers the property descriptions for the component type keyed "PanasonicTvComponent", then
 * sets the order of a few of them in the settings category. InitPropertyDescriptions first runs
 * the base registration. It then makes 132 AddPropertyDescription calls, each pairing an internal
 * property name with a display name and a description looked up through PDRes. Nearly every lookup
 * key is the prefix "PanasonicTv." followed by the property name; one entry reuses another entry's
 * key. After all descriptions are added, SortProperties hands the basic properties to
 * AddBasicProperties and places four settings entries in a set sequence.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;
namespace Sydefen.ComponentProvider.Descriptions.PanasonicTv
{
    /// <summary>
    /// Declares no fields and only overrides InitPropertyDescriptions. The helpers it calls are
    /// invoked unqualified, so whatever they build up is held outside this class's own
    /// declarations.
    /// </summary>
    public class PanasonicTvComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {

        /// <summary>
        /// Works in three steps: the base registration, 132 descriptions in a fixed sequence, and
        /// then SortProperties. Every call passes the same component key, a property name, a
        /// localized name and a description, an AllowedOperations value, an optional validation
        /// rule and a last argument that is null throughout. Only Discover, HbbtvChannels and
        /// UpdateInterval depart from the common shape of AllowedOperations.None with no rule. A
        /// new ordinary property therefore usually follows one of the None lines.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // An override replaces the base body, so this call is what keeps the base class's own
            // registration. Without it, only the descriptions below would be added.
            base.InitPropertyDescriptions();
        // This is the only entry given AllowedOperations.Execute. Its labels come from the key
        // "PanasonicTv.Discover", which is the prefix plus the property name. The property string
        // and the two key strings are written out separately, so renaming a property means editing
        // all three on its line.
        AddPropertyDescription("PanasonicTvComponent", "Discover", PDRes.GetPropertyName("PanasonicTv.Discover"), PDRes.GetPropertyDescription("PanasonicTv.Discover"), AllowedOperations.Execute, null, null);
        // This is the only entry granted AllowedOperations.Write. It is also named in
        // SortProperties, so a change to its name string has to be repeated there or the settings
        // sequence will name something that was not registered.
        AddPropertyDescription("PanasonicTvComponent", "HbbtvChannels", PDRes.GetPropertyName("PanasonicTv.HbbtvChannels"), PDRes.GetPropertyDescription("PanasonicTv.HbbtvChannels"), AllowedOperations.Write, null, null);
        // This is the only description carrying a validation rule, an IntegerRangeValidationRule
        // with bounds 1 and 60. A value such as 30 lies between them, while 0 or 75 fall outside
        // both bounds. Whether 1 and 60 themselves pass is decided inside the rule class. Its
        // operation is None, unlike the two entries above.
        AddPropertyDescription("PanasonicTvComponent", "UpdateInterval", PDRes.GetPropertyName("PanasonicTv.UpdateInterval"), PDRes.GetPropertyDescription("PanasonicTv.UpdateInterval"), AllowedOperations.None, new IntegerRangeValidationRule(1, 60), null);
        // This is the fourth entry that SortProperties places in the settings category. Its
        // resource key "PanasonicTv.DriverOnOff" is also used by Sp_DriverOnOff a few entries
        // down.
        AddPropertyDescription("PanasonicTvComponent", "DriverOnOff", PDRes.GetPropertyName("PanasonicTv.DriverOnOff"), PDRes.GetPropertyDescription("PanasonicTv.DriverOnOff"), AllowedOperations.None, null, null);
        // Debug and ShowUrl sit next to the settings entries in this list, but SortProperties does
        // not name them. Only four names receive an explicit settings position in this class.
        AddPropertyDescription("PanasonicTvComponent", "Debug", PDRes.GetPropertyName("PanasonicTv.Debug"), PDRes.GetPropertyDescription("PanasonicTv.Debug"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ShowUrl", PDRes.GetPropertyName("PanasonicTv.ShowUrl"), PDRes.GetPropertyDescription("PanasonicTv.ShowUrl"), AllowedOperations.None, null, null);
        // This entry departs from the key pattern. The property name is Sp_DriverOnOff, yet both
        // lookups use "PanasonicTv.DriverOnOff" rather than "PanasonicTv.Sp_DriverOnOff". It
        // therefore shows exactly the same name and description text as DriverOnOff, and the two
        // can only be told apart by their internal names.
        AddPropertyDescription("PanasonicTvComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("PanasonicTv.DriverOnOff"), PDRes.GetPropertyDescription("PanasonicTv.DriverOnOff"), AllowedOperations.None, null, null);
        // From here to the end of the list, every entry uses AllowedOperations.None and passes
        // null for both the rule and the last argument. Only the property name and its two keys
        // change from line to line.
        AddPropertyDescription("PanasonicTvComponent", "ConnectionState", PDRes.GetPropertyName("PanasonicTv.ConnectionState"), PDRes.GetPropertyDescription("PanasonicTv.ConnectionState"), AllowedOperations.None, null, null);
        // GetStatus gets None, not the Execute granted to Discover, even though its name reads
        // like an action. Its description is therefore shaped like the status entries around it.
        AddPropertyDescription("PanasonicTvComponent", "GetStatus", PDRes.GetPropertyName("PanasonicTv.GetStatus"), PDRes.GetPropertyDescription("PanasonicTv.GetStatus"), AllowedOperations.None, null, null);
        // The power entries are not grouped together. MainPowerOnOff and MainPowerOn sit here,
        // while MainPowerOff comes after MainMultiWindow. Search by name rather than by position
        // when editing one of them.
        AddPropertyDescription("PanasonicTvComponent", "MainPowerOnOff", PDRes.GetPropertyName("PanasonicTv.MainPowerOnOff"), PDRes.GetPropertyDescription("PanasonicTv.MainPowerOnOff"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainPowerOn", PDRes.GetPropertyName("PanasonicTv.MainPowerOn"), PDRes.GetPropertyDescription("PanasonicTv.MainPowerOn"), AllowedOperations.None, null, null);
        // StatusPower, StatusChannel, StatusVolume and StatusMute line up by name with the
        // MainPower, MainChannel, MainVolume and MainMute entries further down. Following the same
        // naming style, a new value would appear in both groups.
        AddPropertyDescription("PanasonicTvComponent", "StatusPower", PDRes.GetPropertyName("PanasonicTv.StatusPower"), PDRes.GetPropertyDescription("PanasonicTv.StatusPower"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusChannel", PDRes.GetPropertyName("PanasonicTv.StatusChannel"), PDRes.GetPropertyDescription("PanasonicTv.StatusChannel"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusVolume", PDRes.GetPropertyName("PanasonicTv.StatusVolume"), PDRes.GetPropertyDescription("PanasonicTv.StatusVolume"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusMute", PDRes.GetPropertyName("PanasonicTv.StatusMute"), PDRes.GetPropertyDescription("PanasonicTv.StatusMute"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusResolution", PDRes.GetPropertyName("PanasonicTv.StatusResolution"), PDRes.GetPropertyDescription("PanasonicTv.StatusResolution"), AllowedOperations.None, null, null);
        // StatusSource is the single general source entry. The StatusSource* lines after it each
        // mirror one Source* entry added later, in the same order from Tv through SDUSB, sixteen
        // on each side.
        AddPropertyDescription("PanasonicTvComponent", "StatusSource", PDRes.GetPropertyName("PanasonicTv.StatusSource"), PDRes.GetPropertyDescription("PanasonicTv.StatusSource"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceTv", PDRes.GetPropertyName("PanasonicTv.StatusSourceTv"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceTv"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceAnalogeTv", PDRes.GetPropertyName("PanasonicTv.StatusSourceAnalogeTv"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceAnalogeTv"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceDVBT", PDRes.GetPropertyName("PanasonicTv.StatusSourceDVBT"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceDVBT"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceDVBS", PDRes.GetPropertyName("PanasonicTv.StatusSourceDVBS"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceDVBS"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceFreesat", PDRes.GetPropertyName("PanasonicTv.StatusSourceFreesat"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceFreesat"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceDVBC", PDRes.GetPropertyName("PanasonicTv.StatusSourceDVBC"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceDVBC"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceSATIP", PDRes.GetPropertyName("PanasonicTv.StatusSourceSATIP"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceSATIP"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceVideo1", PDRes.GetPropertyName("PanasonicTv.StatusSourceVideo1"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceVideo1"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceVideo2", PDRes.GetPropertyName("PanasonicTv.StatusSourceVideo2"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceVideo2"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceComponent1", PDRes.GetPropertyName("PanasonicTv.StatusSourceComponent1"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceComponent1"), AllowedOperations.None, null, null);
        // The HDMI entries here are numbered 1 to 4, and so are the matching Source entries. A
        // further input would need one new line in each group, with matching keys.
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceHdmi1", PDRes.GetPropertyName("PanasonicTv.StatusSourceHdmi1"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceHdmi1"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceHdmi2", PDRes.GetPropertyName("PanasonicTv.StatusSourceHdmi2"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceHdmi2"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceHdmi3", PDRes.GetPropertyName("PanasonicTv.StatusSourceHdmi3"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceHdmi3"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceHdmi4", PDRes.GetPropertyName("PanasonicTv.StatusSourceHdmi4"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceHdmi4"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceDP", PDRes.GetPropertyName("PanasonicTv.StatusSourceDP"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceDP"), AllowedOperations.None, null, null);
        // This is the last of the sixteen StatusSource* entries, counting from StatusSourceTv.
        AddPropertyDescription("PanasonicTvComponent", "StatusSourceSDUSB", PDRes.GetPropertyName("PanasonicTv.StatusSourceSDUSB"), PDRes.GetPropertyDescription("PanasonicTv.StatusSourceSDUSB"), AllowedOperations.None, null, null);
        // MainMyApp and MainMultiWindow sit between the source status entries and the remaining
        // Main* entries, so the Main* names do not form one contiguous run.
        AddPropertyDescription("PanasonicTvComponent", "MainMyApp", PDRes.GetPropertyName("PanasonicTv.MainMyApp"), PDRes.GetPropertyDescription("PanasonicTv.MainMyApp"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainMultiWindow", PDRes.GetPropertyName("PanasonicTv.MainMultiWindow"), PDRes.GetPropertyDescription("PanasonicTv.MainMultiWindow"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainPowerOff", PDRes.GetPropertyName("PanasonicTv.MainPowerOff"), PDRes.GetPropertyDescription("PanasonicTv.MainPowerOff"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainVolumeUp", PDRes.GetPropertyName("PanasonicTv.MainVolumeUp"), PDRes.GetPropertyDescription("PanasonicTv.MainVolumeUp"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainVolumeDown", PDRes.GetPropertyName("PanasonicTv.MainVolumeDown"), PDRes.GetPropertyDescription("PanasonicTv.MainVolumeDown"), AllowedOperations.None, null, null);
        // MainVolume comes between the step entries MainVolumeUp/MainVolumeDown and the mute pair.
        // Unlike UpdateInterval, it has no validation rule, so this description attaches no range
        // check to a volume value.
        AddPropertyDescription("PanasonicTvComponent", "MainVolume", PDRes.GetPropertyName("PanasonicTv.MainVolume"), PDRes.GetPropertyDescription("PanasonicTv.MainVolume"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainMute", PDRes.GetPropertyName("PanasonicTv.MainMute"), PDRes.GetPropertyDescription("PanasonicTv.MainMute"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainMuteToggle", PDRes.GetPropertyName("PanasonicTv.MainMuteToggle"), PDRes.GetPropertyDescription("PanasonicTv.MainMuteToggle"), AllowedOperations.None, null, null);
        // MainChannelUp, MainChannelDown and MainChannelLast are followed by MainChannel and
        // MainChannelDirect. None of them carries a rule, so any bound on channel values is not
        // set by these descriptions.
        AddPropertyDescription("PanasonicTvComponent", "MainChannelUp", PDRes.GetPropertyName("PanasonicTv.MainChannelUp"), PDRes.GetPropertyDescription("PanasonicTv.MainChannelUp"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainChannelDown", PDRes.GetPropertyName("PanasonicTv.MainChannelDown"), PDRes.GetPropertyDescription("PanasonicTv.MainChannelDown"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainChannelLast", PDRes.GetPropertyName("PanasonicTv.MainChannelLast"), PDRes.GetPropertyDescription("PanasonicTv.MainChannelLast"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainChannel", PDRes.GetPropertyName("PanasonicTv.MainChannel"), PDRes.GetPropertyDescription("PanasonicTv.MainChannel"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MainChannelDirect", PDRes.GetPropertyName("PanasonicTv.MainChannelDirect"), PDRes.GetPropertyDescription("PanasonicTv.MainChannelDirect"), AllowedOperations.None, null, null);
        // This begins the sixteen Source* entries, each matching one StatusSource* entry above by
        // suffix. Keeping the two groups in step when an input is added gives every input both a
        // Source and a StatusSource description.
        AddPropertyDescription("PanasonicTvComponent", "SourceTv", PDRes.GetPropertyName("PanasonicTv.SourceTv"), PDRes.GetPropertyDescription("PanasonicTv.SourceTv"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceAnalogeTv", PDRes.GetPropertyName("PanasonicTv.SourceAnalogeTv"), PDRes.GetPropertyDescription("PanasonicTv.SourceAnalogeTv"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceDVBT", PDRes.GetPropertyName("PanasonicTv.SourceDVBT"), PDRes.GetPropertyDescription("PanasonicTv.SourceDVBT"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceDVBS", PDRes.GetPropertyName("PanasonicTv.SourceDVBS"), PDRes.GetPropertyDescription("PanasonicTv.SourceDVBS"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceFreesat", PDRes.GetPropertyName("PanasonicTv.SourceFreesat"), PDRes.GetPropertyDescription("PanasonicTv.SourceFreesat"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceDVBC", PDRes.GetPropertyName("PanasonicTv.SourceDVBC"), PDRes.GetPropertyDescription("PanasonicTv.SourceDVBC"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceSATIP", PDRes.GetPropertyName("PanasonicTv.SourceSATIP"), PDRes.GetPropertyDescription("PanasonicTv.SourceSATIP"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceVideo1", PDRes.GetPropertyName("PanasonicTv.SourceVideo1"), PDRes.GetPropertyDescription("PanasonicTv.SourceVideo1"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceVideo2", PDRes.GetPropertyName("PanasonicTv.SourceVideo2"), PDRes.GetPropertyDescription("PanasonicTv.SourceVideo2"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceComponent1", PDRes.GetPropertyName("PanasonicTv.SourceComponent1"), PDRes.GetPropertyDescription("PanasonicTv.SourceComponent1"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceHdmi1", PDRes.GetPropertyName("PanasonicTv.SourceHdmi1"), PDRes.GetPropertyDescription("PanasonicTv.SourceHdmi1"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceHdmi2", PDRes.GetPropertyName("PanasonicTv.SourceHdmi2"), PDRes.GetPropertyDescription("PanasonicTv.SourceHdmi2"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceHdmi3", PDRes.GetPropertyName("PanasonicTv.SourceHdmi3"), PDRes.GetPropertyDescription("PanasonicTv.SourceHdmi3"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceHdmi4", PDRes.GetPropertyName("PanasonicTv.SourceHdmi4"), PDRes.GetPropertyDescription("PanasonicTv.SourceHdmi4"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceDP", PDRes.GetPropertyName("PanasonicTv.SourceDP"), PDRes.GetPropertyDescription("PanasonicTv.SourceDP"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "SourceSDUSB", PDRes.GetPropertyName("PanasonicTv.SourceSDUSB"), PDRes.GetPropertyDescription("PanasonicTv.SourceSDUSB"), AllowedOperations.None, null, null);
        // Menu and the Menu* entries after it cover navigation, OK, Return, Exit, Option, the four
        // colour entries, Apps, Home and 3D. All of them are plain None descriptions.
        AddPropertyDescription("PanasonicTvComponent", "Menu", PDRes.GetPropertyName("PanasonicTv.Menu"), PDRes.GetPropertyDescription("PanasonicTv.Menu"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuOK", PDRes.GetPropertyName("PanasonicTv.MenuOK"), PDRes.GetPropertyDescription("PanasonicTv.MenuOK"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuReturn", PDRes.GetPropertyName("PanasonicTv.MenuReturn"), PDRes.GetPropertyDescription("PanasonicTv.MenuReturn"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuExit", PDRes.GetPropertyName("PanasonicTv.MenuExit"), PDRes.GetPropertyDescription("PanasonicTv.MenuExit"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuLeft", PDRes.GetPropertyName("PanasonicTv.MenuLeft"), PDRes.GetPropertyDescription("PanasonicTv.MenuLeft"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuRight", PDRes.GetPropertyName("PanasonicTv.MenuRight"), PDRes.GetPropertyDescription("PanasonicTv.MenuRight"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuUp", PDRes.GetPropertyName("PanasonicTv.MenuUp"), PDRes.GetPropertyDescription("PanasonicTv.MenuUp"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuDown", PDRes.GetPropertyName("PanasonicTv.MenuDown"), PDRes.GetPropertyDescription("PanasonicTv.MenuDown"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuOption", PDRes.GetPropertyName("PanasonicTv.MenuOption"), PDRes.GetPropertyDescription("PanasonicTv.MenuOption"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuRed", PDRes.GetPropertyName("PanasonicTv.MenuRed"), PDRes.GetPropertyDescription("PanasonicTv.MenuRed"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuGreen", PDRes.GetPropertyName("PanasonicTv.MenuGreen"), PDRes.GetPropertyDescription("PanasonicTv.MenuGreen"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuYellow", PDRes.GetPropertyName("PanasonicTv.MenuYellow"), PDRes.GetPropertyDescription("PanasonicTv.MenuYellow"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuBlue", PDRes.GetPropertyName("PanasonicTv.MenuBlue"), PDRes.GetPropertyDescription("PanasonicTv.MenuBlue"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuApps", PDRes.GetPropertyName("PanasonicTv.MenuApps"), PDRes.GetPropertyDescription("PanasonicTv.MenuApps"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MenuHome", PDRes.GetPropertyName("PanasonicTv.MenuHome"), PDRes.GetPropertyDescription("PanasonicTv.MenuHome"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "Menu3D", PDRes.GetPropertyName("PanasonicTv.Menu3D"), PDRes.GetPropertyDescription("PanasonicTv.Menu3D"), AllowedOperations.None, null, null);
        // These are eight Media* entries, Play through Record. Unlike Source, AspectRatio and
        // ViewingMode, none of them has a Status* partner in this list.
        AddPropertyDescription("PanasonicTvComponent", "MediaPlay", PDRes.GetPropertyName("PanasonicTv.MediaPlay"), PDRes.GetPropertyDescription("PanasonicTv.MediaPlay"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MediaStop", PDRes.GetPropertyName("PanasonicTv.MediaStop"), PDRes.GetPropertyDescription("PanasonicTv.MediaStop"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MediaPause", PDRes.GetPropertyName("PanasonicTv.MediaPause"), PDRes.GetPropertyDescription("PanasonicTv.MediaPause"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MediaFF", PDRes.GetPropertyName("PanasonicTv.MediaFF"), PDRes.GetPropertyDescription("PanasonicTv.MediaFF"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MediaRW", PDRes.GetPropertyName("PanasonicTv.MediaRW"), PDRes.GetPropertyDescription("PanasonicTv.MediaRW"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MediaSkipPrev", PDRes.GetPropertyName("PanasonicTv.MediaSkipPrev"), PDRes.GetPropertyDescription("PanasonicTv.MediaSkipPrev"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MediaSkipNext", PDRes.GetPropertyName("PanasonicTv.MediaSkipNext"), PDRes.GetPropertyDescription("PanasonicTv.MediaSkipNext"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "MediaRecord", PDRes.GetPropertyName("PanasonicTv.MediaRecord"), PDRes.GetPropertyDescription("PanasonicTv.MediaRecord"), AllowedOperations.None, null, null);
        // Twelve AspectRatio* entries start here, Toggle included. Each has a StatusAspectRatio*
        // twin, added after the viewing modes in the same order.
        AddPropertyDescription("PanasonicTvComponent", "AspectRatioToggle", PDRes.GetPropertyName("PanasonicTv.AspectRatioToggle"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatioToggle"), AllowedOperations.None, null, null);
        // Names such as AspectRatio16_9 contain an underscore, and the key repeats it exactly. The
        // strings looked up are therefore "PanasonicTv.AspectRatio16_9" for both the name and the
        // description.
        AddPropertyDescription("PanasonicTvComponent", "AspectRatio16_9", PDRes.GetPropertyName("PanasonicTv.AspectRatio16_9"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatio16_9"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatioJust", PDRes.GetPropertyName("PanasonicTv.AspectRatioJust"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatioJust"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatio4_3", PDRes.GetPropertyName("PanasonicTv.AspectRatio4_3"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatio4_3"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatioZoom", PDRes.GetPropertyName("PanasonicTv.AspectRatioZoom"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatioZoom"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatio4_3Full", PDRes.GetPropertyName("PanasonicTv.AspectRatio4_3Full"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatio4_3Full"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatioSidecutJust", PDRes.GetPropertyName("PanasonicTv.AspectRatioSidecutJust"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatioSidecutJust"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatioSidecutZoom", PDRes.GetPropertyName("PanasonicTv.AspectRatioSidecutZoom"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatioSidecutZoom"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatioAuto", PDRes.GetPropertyName("PanasonicTv.AspectRatioAuto"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatioAuto"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatio14_9", PDRes.GetPropertyName("PanasonicTv.AspectRatio14_9"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatio14_9"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatioHFull", PDRes.GetPropertyName("PanasonicTv.AspectRatioHFull"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatioHFull"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "AspectRatioVFull", PDRes.GetPropertyName("PanasonicTv.AspectRatioVFull"), PDRes.GetPropertyDescription("PanasonicTv.AspectRatioVFull"), AllowedOperations.None, null, null);
        // These are ten ViewingMode* entries, Dynamic through ProfessionalNight. They are mirrored
        // further down by ten StatusViewingMode* entries in the same order.
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeDynamic", PDRes.GetPropertyName("PanasonicTv.ViewingModeDynamic"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeDynamic"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeNormal", PDRes.GetPropertyName("PanasonicTv.ViewingModeNormal"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeNormal"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeThxCinema", PDRes.GetPropertyName("PanasonicTv.ViewingModeThxCinema"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeThxCinema"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeThxBrightRoom", PDRes.GetPropertyName("PanasonicTv.ViewingModeThxBrightRoom"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeThxBrightRoom"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeTrueCinema", PDRes.GetPropertyName("PanasonicTv.ViewingModeTrueCinema"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeTrueCinema"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeCinema", PDRes.GetPropertyName("PanasonicTv.ViewingModeCinema"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeCinema"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeCustom", PDRes.GetPropertyName("PanasonicTv.ViewingModeCustom"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeCustom"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeMonitor", PDRes.GetPropertyName("PanasonicTv.ViewingModeMonitor"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeMonitor"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeProfessionalDay", PDRes.GetPropertyName("PanasonicTv.ViewingModeProfessionalDay"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeProfessionalDay"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "ViewingModeProfessionalNight", PDRes.GetPropertyName("PanasonicTv.ViewingModeProfessionalNight"), PDRes.GetPropertyDescription("PanasonicTv.ViewingModeProfessionalNight"), AllowedOperations.None, null, null);
        // StatusAspectRatioToggle mirrors AspectRatioToggle. The status group therefore has an
        // entry for the toggle as well as one for each of the eleven fixed ratios.
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatioToggle", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatioToggle"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatioToggle"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatio16_9", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatio16_9"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatio16_9"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatioJust", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatioJust"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatioJust"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatio4_3", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatio4_3"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatio4_3"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatioZoom", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatioZoom"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatioZoom"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatio4_3Full", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatio4_3Full"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatio4_3Full"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatioSidecutJust", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatioSidecutJust"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatioSidecutJust"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatioSidecutZoom", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatioSidecutZoom"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatioSidecutZoom"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatioAuto", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatioAuto"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatioAuto"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatio14_9", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatio14_9"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatio14_9"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatioHFull", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatioHFull"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatioHFull"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatioVFull", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatioVFull"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatioVFull"), AllowedOperations.None, null, null);
        // The viewing-mode status entries follow directly after the twelve aspect-ratio status
        // entries, keeping the same grouping as the command entries above.
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeDynamic", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeDynamic"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeDynamic"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeNormal", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeNormal"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeNormal"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeThxCinema", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeThxCinema"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeThxCinema"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeThxBrightRoom", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeThxBrightRoom"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeThxBrightRoom"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeTrueCinema", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeTrueCinema"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeTrueCinema"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeCinema", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeCinema"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeCinema"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeCustom", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeCustom"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeCustom"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeMonitor", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeMonitor"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeMonitor"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeProfessionalDay", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeProfessionalDay"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeProfessionalDay"), AllowedOperations.None, null, null);
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingModeProfessionalNight", PDRes.GetPropertyName("PanasonicTv.StatusViewingModeProfessionalNight"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingModeProfessionalNight"), AllowedOperations.None, null, null);
        // StatusAspectRatio and StatusViewingMode are single summary entries added after their
        // per-value status groups. StatusSource plays the same role for sources but sits before
        // its group.
        AddPropertyDescription("PanasonicTvComponent", "StatusAspectRatio", PDRes.GetPropertyName("PanasonicTv.StatusAspectRatio"), PDRes.GetPropertyDescription("PanasonicTv.StatusAspectRatio"), AllowedOperations.None, null, null);
        // Any new description belongs above the SortProperties call, so that the method keeps its
        // order of registering everything first and sorting last.
        AddPropertyDescription("PanasonicTvComponent", "StatusViewingMode", PDRes.GetPropertyName("PanasonicTv.StatusViewingMode"), PDRes.GetPropertyDescription("PanasonicTv.StatusViewingMode"), AllowedOperations.None, null, null);
            // Sorting runs only after the base registration and all 132 descriptions are in place.
            // Moving it earlier would make it name Discover, HbbtvChannels, UpdateInterval and
            // DriverOnOff before their descriptions exist.
            SortProperties();
        }

        /// <summary>
        /// This private step sets the display order. It first calls AddBasicProperties, then places
        /// four settings entries with AddToSortOrder. Within this class it is called only at the
        /// end of InitPropertyDescriptions.
        /// </summary>
        private void SortProperties()
        {
            // Because this runs before the four AddToSortOrder calls, the basic properties are
            // handled before any settings entry is placed.
            AddBasicProperties();
            // Each settings entry passes PropertyGroupRes.SETTINGS_CATEGORY_NAME as its category
            // and a name string that must match one given to AddPropertyDescription exactly, here
            // "Discover".
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Discover");
            // The sequence Discover, HbbtvChannels, UpdateInterval, DriverOnOff follows the order
            // of their descriptions. Reordering these calls changes the settings order without
            // touching the descriptions.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HbbtvChannels");
            // UpdateInterval keeps its 1 to 60 rule from its description. This call only places it
            // in the settings category.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            // DriverOnOff ends the sequence. Sp_DriverOnOff shares its labels but is not named
            // here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

    }
}
