namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// What a fault message's input allows: one boolean value, or a range of numbers. The files
    /// name them in several ways; each set of names is one value.
    /// </summary>
    public enum AllowedValueType
    {
        Bool = 0,
        Range = 1,

        AllowedValueBool = Bool,
        AllowedValueInterval = Range,
        DoubleRange = Range
    }
}
