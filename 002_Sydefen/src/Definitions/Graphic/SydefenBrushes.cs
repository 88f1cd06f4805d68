using System.Windows.Media;

namespace Sydefen.Definitions.Graphic
{
    // The WPF colours (Sydefen.Definitions.Colors is the colour property's namespace).
    using Colors = System.Windows.Media.Colors;

    /// <summary>
    /// The predefined brushes every solution has. Each has a fixed negative id (project media
    /// elements have positive ones), under which the programs register it as a default resource.
    /// NullBrush is "no brush": it has no WPF brush, so nothing is painted.
    /// </summary>
    public static class SydefenBrushes
    {
        private static GraphicInfo Create(long ID, System.Windows.Media.Color Color)
        {
            SolidColorBrush brush = new SolidColorBrush(Color);
            brush.Freeze();
            return new GraphicInfo(ID, brush);
        }

        #region named colours
        public static GraphicInfo Aqua { get; } = Create(-1, Colors.Aqua);
        public static GraphicInfo Beige { get; } = Create(-2, Colors.Beige);
        public static GraphicInfo Bisque { get; } = Create(-3, Colors.Bisque);
        public static GraphicInfo Black { get; } = Create(-4, Colors.Black);
        public static GraphicInfo Blue { get; } = Create(-5, Colors.Blue);
        public static GraphicInfo BlueViolet { get; } = Create(-6, Colors.BlueViolet);
        public static GraphicInfo DarkGreen { get; } = Create(-7, Colors.DarkGreen);
        public static GraphicInfo Green { get; } = Create(-8, Colors.Green);
        public static GraphicInfo Khaki { get; } = Create(-9, Colors.Khaki);
        public static GraphicInfo LightGray { get; } = Create(-10, Colors.LightGray);
        public static GraphicInfo Maroon { get; } = Create(-11, Colors.Maroon);
        public static GraphicInfo MistyRose { get; } = Create(-12, Colors.MistyRose);
        public static GraphicInfo PeachPuff { get; } = Create(-13, Colors.PeachPuff);
        public static GraphicInfo Red { get; } = Create(-14, Colors.Red);
        public static GraphicInfo OrangeRed { get; } = Create(-15, Colors.OrangeRed);
        public static GraphicInfo Yellow { get; } = Create(-16, Colors.Yellow);
        public static GraphicInfo White { get; } = Create(-17, Colors.White);
        public static GraphicInfo Lime { get; } = Create(-18, Colors.Lime);
        public static GraphicInfo Transparent { get; } = Create(-19, Colors.Transparent);
        public static GraphicInfo DimGray { get; } = Create(-20, Colors.DimGray);
        public static GraphicInfo Purple { get; } = Create(-21, Colors.Purple);
        public static GraphicInfo RoyalBlue { get; } = Create(-22, Colors.RoyalBlue);
        public static GraphicInfo AliceBlue { get; } = Create(-23, Colors.AliceBlue);
        public static GraphicInfo Orange { get; } = Create(-24, Colors.Orange);
        public static GraphicInfo WhiteSmoke { get; } = Create(-25, Colors.WhiteSmoke);
        public static GraphicInfo Gray { get; } = Create(-26, Colors.Gray);

        #endregion

        #region brushes of the views

        /// <summary>
        /// Default dark ring of the gauges.
        /// </summary>
        public static GraphicInfo OuterColorGauge { get; } = Create(-27, System.Windows.Media.Color.FromRgb(0x40, 0x40, 0x40));

        /// <summary>
        /// Default face of the gauges.
        /// </summary>
        public static GraphicInfo InnerColorGauge { get; } = Create(-28, System.Windows.Media.Color.FromRgb(0xF0, 0xF0, 0xF0));

        /// <summary>
        /// Default cards of the flip clock.
        /// </summary>
        public static GraphicInfo FlipColor { get; } = Create(-29, System.Windows.Media.Color.FromRgb(0x20, 0x20, 0x20));

        /// <summary>
        /// Default background of panels.
        /// </summary>
        public static GraphicInfo PanelBackground { get; } = Create(-30, System.Windows.Media.Color.FromRgb(0xE6, 0xE6, 0xE6));

        /// <summary>
        /// Default background of text fields.
        /// </summary>
        public static GraphicInfo TextBackground { get; } = Create(-31, Colors.White);

        public static GraphicInfo NullBrush { get; } = new GraphicInfo(-32, null);

        #endregion
    }
}
