namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// The sub type of a property's value (A: plain).
    /// </summary>
    public enum ePropertySubType
    {
        A,
        B,
    }
}
