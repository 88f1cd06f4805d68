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
        /// <summary>
        /// The alignment is kept as its number: a field of a WPF type would keep the class from
        /// loading where WPF is missing (server runtime under Mono).
        /// </summary>
        private int _FontAlignment = (int)TextAlignment.Left;

        public TextAlignment FontAlignment
        {
            get { return (TextAlignment)_FontAlignment; }
            set { _FontAlignment = (int)value; }
        }

        public double FontSize { get; set; } = 12;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
