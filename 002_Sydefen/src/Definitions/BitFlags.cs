namespace Sydefen.Definitions
{
    /// <summary>
    /// Flags of AddProperty as bit values.
    /// </summary>
    public static class BitFlags
    {
        /// <summary>
        /// No flag: a plain property of the view model.
        /// </summary>
        public const ushort SydefenComponentModelProperyFlags_None = 0;
    }
}
