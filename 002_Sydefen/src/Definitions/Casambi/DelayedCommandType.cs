using System;

namespace Sydefen.Definitions.Casambi
{
    /// <summary>
    /// The colour command a channel sends once its colour values have stopped arriving.
    /// </summary>
    public enum DelayedCommandType
    {
        UpdateColorHueSaturation,
        UpdateColorRGB,
        UpdateColorXY,
    }
}
