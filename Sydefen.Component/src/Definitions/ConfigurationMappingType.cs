namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// How a property marked with PropertyConfigurationAttribute is mapped: by hand.
    /// </summary>
    public enum ConfigurationMappingType
    {
        Manual
    }
}
