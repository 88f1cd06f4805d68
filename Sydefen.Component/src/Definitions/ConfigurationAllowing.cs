namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Where a property marked with PropertyConfigurationAttribute may be set: nowhere but its
    /// editor, or also in the menu.
    /// </summary>
    public enum ConfigurationAllowing
    {
        Nothing,
        SetInMenu
    }
}
