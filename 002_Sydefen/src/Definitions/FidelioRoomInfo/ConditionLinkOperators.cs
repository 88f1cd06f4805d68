namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// How a condition is joined to the next one of the chain.
    /// </summary>
    public enum ConditionLinkOperators
    {
        And,
        Or
    }
}
