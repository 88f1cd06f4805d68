namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// Whether a property's value is kept.
    /// </summary>
    public enum ePropertyPersistence
    {
        Persistent,
        Volatile,
    }
}
