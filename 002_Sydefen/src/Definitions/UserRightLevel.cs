namespace Sydefen.Definitions
{
    /// <summary>
    /// The user right a property needs to be changed, as the flags of AddProperty take it.
    /// </summary>
    public static class UserRightLevel
    {
        /// <summary>
        /// No right needed.
        /// </summary>
        public const ushort None = 0;
    }
}
