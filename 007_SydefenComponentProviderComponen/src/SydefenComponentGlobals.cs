namespace Sydefen.ComponentProvider.Components
{
    /// <summary>
    /// Values shared by the components of this assembly.
    /// </summary>
    public static class SydefenComponentGlobals
    {
        /// <summary>
        /// The assembly whose resources hold the property names of the components.
        /// </summary>
        public const string ASSEMBLY_NAME_AND_VERSION = "Sydefen.ComponentProvider.Components";
    }
}
