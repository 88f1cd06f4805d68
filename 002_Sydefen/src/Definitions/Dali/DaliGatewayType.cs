namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The gateway through which a DALI device is reached.
    /// </summary>
    public enum DaliGatewayType
    {
        ABB_DGNS1161,
        /// <summary>
        /// A DALI (version 1) gateway, as the test records name theirs.
        /// </summary>
        Dali1
    }
}
