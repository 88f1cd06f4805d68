/*
 * Ranks status from Unknown to Error, and each member's Description attribute gives its display
 * text.
 */
using System.ComponentModel;

namespace Sydefen.ComponentUtils.OPC
{
    public enum StatusInfo
    {
        [Description("Unknown status.")]
        Unknown,

        [Description("Normal status.")]
        Normal,

        [Description("Warning status.")]
        Warning,

        [Description("Error status.")]
        Error
    }
}
