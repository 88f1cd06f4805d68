namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// The type of a command parameter's value.
    /// </summary>
    public enum ePropertyParameterType
    {
        String,
        Int,
        Double,
        Bool,
        DateTime,
    }
}
