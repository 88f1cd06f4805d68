namespace NModbus.Utility
{
    /// <summary>
    /// Options of a discriminated union.
    /// </summary>
    public enum DiscriminatedUnionOption
    {
        /// <summary>
        /// An enum constant representing the a option.
        /// </summary>
        A,

        /// <summary>
        /// An enum constant representing the b option.
        /// </summary>
        B
    }
}
