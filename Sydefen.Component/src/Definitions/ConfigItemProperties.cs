using System;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Flags of a configuration property given to AddProperty.
    /// </summary>
    [Flags]
    public enum ConfigItemProperties : ushort
    {
        /// <summary>
        /// Shown in the editor's property grid.
        /// </summary>
        anzeigen = 0x0001,
        /// <summary>
        /// A change is taken over by the running component at once.
        /// </summary>
        uebernehmeBeiAenderung = 0x0002
    }
}
