namespace Sydefen.Definitions
{
    /// <summary>
    /// The user interface the editor starts with (setting UserInterface/UIType).
    /// </summary>
    public enum SydefenApplicationMainUIType
    {
        SydefenApplication
    }
}
