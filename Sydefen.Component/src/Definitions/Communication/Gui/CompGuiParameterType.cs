namespace Sydefen.Component.Definitions.Communication.Gui
{
    /// <summary>
    /// How a generated settings form shows a component property, given where a property's flags
    /// are expected (AddProperty). Both kinds set no property flag.
    /// </summary>
    public static class CompGuiParameterType
    {
        /// <summary>
        /// Edited in a form of its own.
        /// </summary>
        public const ushort FormName = 0;

        /// <summary>
        /// Edited as an object (a list of entries).
        /// </summary>
        public const ushort Object = 0;
    }
}
