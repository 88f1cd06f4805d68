namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// The groups a device of the CIM server's tree can be a member of (the channel editor's group
    /// column): by the role of the device at its usage point. No file names the values; these are the
    /// plain roles of a device at a site with solar generation.
    /// </summary>
    public enum GroupTypes
    {
        Generation,
        Storage,
        Consumption,
        Metering
    }
}
