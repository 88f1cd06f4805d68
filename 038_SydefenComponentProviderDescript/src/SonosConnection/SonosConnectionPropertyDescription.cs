/*
 * Describes the properties of the Sonos connection component, then places a subset of them in the
 * settings category. InitPropertyDescriptions runs the base setup first. It then adds 32
 * descriptions that all name "SonosConnectionComponent" as their component type, and it ends by
 * calling SortProperties, so ordering starts only after every description has been added. Display
 * names and descriptions come from PDRes lookups keyed by a dotted resource name, except for
 * SonosPlayer, which passes literal text. The editor for SonosPlayer is registered separately in
 * SonosComponentEditorInfo under the same pair of names.
 */
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.SonosConnection
{
    /// <summary>
    /// Declares no fields of its own and calls only the inherited AddPropertyDescription,
    /// AddBasicProperties and AddToSortOrder methods of ComponentTypePropertyDescriptions.
    /// </summary>
    public class SonosConnectionPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Every Sonos description is added inside this one method from literal strings, so the set
        /// of properties and their resource keys are fixed at compile time.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base implementation runs before the Sonos entries are added, so whatever it
            // prepares is already in place when AddPropertyDescription and SortProperties are
            // called below.
            base.InitPropertyDescriptions();
            // Each call passes the component type name, the property name, a display name and a
            // description read from PDRes with the same resource key, the flags, and two trailing
            // arguments. Here the flags are Flags_Empty and both trailing arguments are null. In
            // the Tesla and Voxnet descriptions the first trailing slot carries an
            // IntegerRangeValidationRule, so IP gets no range rule.
            AddPropertyDescription(
                "SonosConnectionComponent",
                "IP",
                PDRes.GetPropertyName("SonosConnection.IP"),
                PDRes.GetPropertyDescription("SonosConnection.IP"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // Port is described but never passed to AddToSortOrder in SortProperties, unlike IP.
            // Its trailing arguments are null, so no rule like the 1 to 65535 range used for the
            // Voxnet port is attached.
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Port",
                PDRes.GetPropertyName("SonosConnection.Port"),
                PDRes.GetPropertyDescription("SonosConnection.Port"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // DriverActive and the later DriverOnOff are two separate properties with their own
            // resource keys, and only DriverActive is placed in the settings sort order.
            AddPropertyDescription(
                "SonosConnectionComponent",
                "DriverActive",
                PDRes.GetPropertyName("SonosConnection.DriverActive"),
                PDRes.GetPropertyDescription("SonosConnection.DriverActive"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // SonosPlayer is the only Sonos entry whose name and description are literal strings
            // instead of PDRes lookups, so both read "Sonos Player". Its component and property
            // names together match the key "SonosConnectionComponent.SonosPlayer" used when
            // SonosPlayerPropertyEditorDescriptor is registered.
            AddPropertyDescription(
                "SonosConnectionComponent",
                "SonosPlayer",
                "Sonos Player",
                "Sonos Player",
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // From here through DimmInterval, the resource keys use the prefix
            // "SonosConnectionComponent." rather than "SonosConnection.", so the texts for these
            // three properties are looked up under the longer prefix.
            AddPropertyDescription(
                "SonosConnectionComponent",
                "ShowPlayerState",
                PDRes.GetPropertyName("SonosConnectionComponent.ShowPlayerState"),
                PDRes.GetPropertyDescription("SonosConnectionComponent.ShowPlayerState"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "StatePolling",
                PDRes.GetPropertyName("SonosConnectionComponent.StatePolling"),
                PDRes.GetPropertyDescription("SonosConnectionComponent.StatePolling"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // DimmInterval is the only one of the three entries with the longer resource prefix
            // that is not added to the sort order in SortProperties.
            AddPropertyDescription(
                "SonosConnectionComponent",
                "DimmInterval",
                PDRes.GetPropertyName("SonosConnectionComponent.DimmInterval"),
                PDRes.GetPropertyDescription("SonosConnectionComponent.DimmInterval"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // Mute through JoinGroup follow the same shape as IP: Flags_Empty, two null trailing
            // arguments, and a "SonosConnection." resource key equal to the property name after
            // the prefix. None of them is passed to AddToSortOrder.
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Mute",
                PDRes.GetPropertyName("SonosConnection.Mute"),
                PDRes.GetPropertyDescription("SonosConnection.Mute"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Play",
                PDRes.GetPropertyName("SonosConnection.Play"),
                PDRes.GetPropertyDescription("SonosConnection.Play"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Stop",
                PDRes.GetPropertyName("SonosConnection.Stop"),
                PDRes.GetPropertyDescription("SonosConnection.Stop"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Pause",
                PDRes.GetPropertyName("SonosConnection.Pause"),
                PDRes.GetPropertyDescription("SonosConnection.Pause"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Next",
                PDRes.GetPropertyName("SonosConnection.Next"),
                PDRes.GetPropertyDescription("SonosConnection.Next"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Previous",
                PDRes.GetPropertyName("SonosConnection.Previous"),
                PDRes.GetPropertyDescription("SonosConnection.Previous"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "PlayRadioChannel",
                PDRes.GetPropertyName("SonosConnection.PlayRadioChannel"),
                PDRes.GetPropertyDescription("SonosConnection.PlayRadioChannel"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "PlayMediaFile",
                PDRes.GetPropertyName("SonosConnection.PlayMediaFile"),
                PDRes.GetPropertyDescription("SonosConnection.PlayMediaFile"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "PlayIntermediateMediaFile",
                PDRes.GetPropertyName("SonosConnection.PlayIntermediateMediaFile"),
                PDRes.GetPropertyDescription("SonosConnection.PlayIntermediateMediaFile"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // VolumeDim and DimmInterval are separate entries with different resource prefixes:
            // "SonosConnection." here and "SonosConnectionComponent." there.
            AddPropertyDescription(
                "SonosConnectionComponent",
                "VolumeDim",
                PDRes.GetPropertyName("SonosConnection.VolumeDim"),
                PDRes.GetPropertyDescription("SonosConnection.VolumeDim"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Volume",
                PDRes.GetPropertyName("SonosConnection.Volume"),
                PDRes.GetPropertyDescription("SonosConnection.Volume"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "VolumeUp",
                PDRes.GetPropertyName("SonosConnection.VolumeUp"),
                PDRes.GetPropertyDescription("SonosConnection.VolumeUp"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "VolumeDown",
                PDRes.GetPropertyName("SonosConnection.VolumeDown"),
                PDRes.GetPropertyDescription("SonosConnection.VolumeDown"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "StartPlayList",
                PDRes.GetPropertyName("SonosConnection.StartPlayList"),
                PDRes.GetPropertyDescription("SonosConnection.StartPlayList"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "AddToPlayList",
                PDRes.GetPropertyName("SonosConnection.AddToPlayList"),
                PDRes.GetPropertyDescription("SonosConnection.AddToPlayList"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "ClearPlayList",
                PDRes.GetPropertyName("SonosConnection.ClearPlayList"),
                PDRes.GetPropertyDescription("SonosConnection.ClearPlayList"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Debug",
                PDRes.GetPropertyName("SonosConnection.Debug"),
                PDRes.GetPropertyDescription("SonosConnection.Debug"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "DriverOnOff",
                PDRes.GetPropertyName("SonosConnection.DriverOnOff"),
                PDRes.GetPropertyDescription("SonosConnection.DriverOnOff"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Album",
                PDRes.GetPropertyName("SonosConnection.Album"),
                PDRes.GetPropertyDescription("SonosConnection.Album"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "AlbumArtist",
                PDRes.GetPropertyName("SonosConnection.AlbumArtist"),
                PDRes.GetPropertyDescription("SonosConnection.AlbumArtist"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "Creator",
                PDRes.GetPropertyName("SonosConnection.Creator"),
                PDRes.GetPropertyDescription("SonosConnection.Creator"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "StreamContent",
                PDRes.GetPropertyName("SonosConnection.StreamContent"),
                PDRes.GetPropertyDescription("SonosConnection.StreamContent"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "PlayerOffline",
                PDRes.GetPropertyName("SonosConnection.PlayerOffline"),
                PDRes.GetPropertyDescription("SonosConnection.PlayerOffline"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "AvTransportUri",
                PDRes.GetPropertyName("SonosConnection.AvTransportUri"),
                PDRes.GetPropertyDescription("SonosConnection.AvTransportUri"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "SonosConnectionComponent",
                "JoinGroup",
                PDRes.GetPropertyName("SonosConnection.JoinGroup"),
                PDRes.GetPropertyDescription("SonosConnection.JoinGroup"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // SortProperties is called last, after every AddPropertyDescription call, so the five
            // names it orders have already been described when AddToSortOrder receives them.
            SortProperties();
        }

        /// <summary>
        /// Builds the settings ordering with AddBasicProperties first and then five AddToSortOrder
        /// calls. Each call pairs the settings category name from PropertyGroupRes with one
        /// property name. Properties not named here, such as Port, Mute or JoinGroup, are given no
        /// place by this method.
        /// </summary>
        private void SortProperties()
        {
            // AddBasicProperties runs before the Sonos names, so whatever it adds comes ahead of
            // them in the sequence of sort-order calls.
            AddBasicProperties();
            // The names are added in the order IP, DriverActive, ShowPlayerState, StatePolling,
            // SonosPlayer. SonosPlayer comes last here although it was described fourth, so this
            // call sequence is independent of the order in which the descriptions were added.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IP");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverActive");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowPlayerState");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StatePolling");
            // SonosPlayer is the only sorted property with literal display text and with an editor
            // descriptor registered for it.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SonosPlayer");
        }
    }
}
