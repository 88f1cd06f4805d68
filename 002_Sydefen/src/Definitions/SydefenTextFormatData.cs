using System;
using System.Windows;

namespace Sydefen.Definitions
{
    /// <summary>
    /// How a control shows its text: alignment and size of the font. A view model keeps it as its
    /// TextFormat property; it is saved with the view model.
    /// </summary>
    [Serializable]
    public class SydefenTextFormatData : ICloneable
    {
        public TextAlignment FontAlignment { get; set; } = TextAlignment.Left;

        public double FontSize { get; set; } = 12;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
