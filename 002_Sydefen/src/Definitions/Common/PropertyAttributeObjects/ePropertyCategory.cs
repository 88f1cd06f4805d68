namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// The category of a property.
    /// </summary>
    public enum ePropertyCategory
    {
        Configuration,
        State,
        Command,
    }
}
