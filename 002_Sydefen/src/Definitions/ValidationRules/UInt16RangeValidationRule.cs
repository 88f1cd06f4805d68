namespace Sydefen.Definitions.ValidationRules
{
    /// <summary>
    /// Accepts whole numbers from Min to Max (both included) for a 16-bit unsigned property: the
    /// integer range rule with unsigned 16-bit bounds.
    /// </summary>
    public class UInt16RangeValidationRule : IntegerRangeValidationRule
    {
        public UInt16RangeValidationRule(ushort Min, ushort Max)
            : base(Min, Max)
        {
        }
    }
}
