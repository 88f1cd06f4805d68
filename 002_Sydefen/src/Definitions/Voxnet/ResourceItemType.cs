namespace Sydefen.Definitions.Voxnet
{
    /// <summary>
    /// What a resource item of the audio server is, under the names of the editor (RESOURCE_ITEM_TYPE_...),
    /// the component and its trimmers (Room/Rooms for amplifiers, Source/Sources/UriSource for sources).
    /// Zones stands for the zone list in the connection info.
    /// </summary>
    public enum ResourceItemType
    {
        RESOURCE_ITEM_TYPE_UNKNOWN = 0,
        RESOURCE_ITEM_TYPE_AMPLIFIER = 1,
        Room = RESOURCE_ITEM_TYPE_AMPLIFIER,
        Rooms = RESOURCE_ITEM_TYPE_AMPLIFIER,
        RESOURCE_ITEM_TYPE_SOURCE = 2,
        Source = RESOURCE_ITEM_TYPE_SOURCE,
        Sources = RESOURCE_ITEM_TYPE_SOURCE,
        UriSource = RESOURCE_ITEM_TYPE_SOURCE,
        RESOURCE_ITEM_TYPE_USER = 3,
        User = RESOURCE_ITEM_TYPE_USER,
        Zones = 4
    }
}
