namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Whether the allowed values of a fault message are a boolean or an interval.
    /// </summary>
    public enum AllowedValueType
    {
        Bool
    }
}
