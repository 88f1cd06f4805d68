namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// How a change of a value is handled.
    /// </summary>
    public enum ePropertyValueChangeHandling
    {
        None,
        InvokeMethod,
        SetProperty,
    }
}
