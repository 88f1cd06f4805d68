namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// Comparison of a query condition (field, operation, value).
    /// </summary>
    public enum ConditionOperations
    {
        EqualTo,
        LessOrEqualThan,
        GreaterOrEqualThan
    }
}
