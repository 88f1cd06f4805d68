/*
 * Defines a chart palette from a fixed list of six colors, passed to the DevExpress
 * PredefinedPalette base constructor, and reports its name as "Custom".
 */
using DevExpress.Xpf.Charts;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter
{
    /// <summary>
    /// Erstellt eine eigene Farbpalette, da die vordefinierten nicht editierbar sind.
    /// </summary>
    public class CustomChartPalette : PredefinedPalette
    {
        /// <summary>
        /// Static, so every instance shares these colors in this order; alpha 0xFF makes each fully
        /// opaque.
        /// </summary>
        private static readonly Color[] _Colors =
            new[]
            {
                Color.FromArgb(0xFF, 0x4F, 0x81, 0xBD),
                Color.FromArgb(0xFF, 0xC0, 0x50, 0x4D),
                Color.FromArgb(0xFF, 0x9B, 0xBB, 0x59),
                Color.FromArgb(0xFF, 0x80, 0x64, 0xA2),
                Color.FromArgb(0xFF, 0x4B, 0xAC, 0xC6),
                Color.FromArgb(0xFF, 0xF7, 0x96, 0x46)
            };

        /// <summary>
        /// Returns the same fixed name for every instance.
        /// </summary>
        public override string PaletteName
        {
            get
            {
                return "Custom";
            }
        }

        public CustomChartPalette()
            : base(_Colors)
        {
        }
    }
}
