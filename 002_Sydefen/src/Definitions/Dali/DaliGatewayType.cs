namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The gateway through which a DALI device is reached.
    /// </summary>
    public enum DaliGatewayType
    {
        ABB_DGNS1161
    }
}
