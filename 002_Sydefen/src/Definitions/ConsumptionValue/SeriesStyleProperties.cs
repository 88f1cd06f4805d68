namespace Sydefen.Definitions.ConsumptionValue
{
    /// <summary>
    /// The look of one series of a consumption monitor: shown or not, how it is drawn, its colour and
    /// line width (a scatter series' marker size), and whether its values are digital.
    /// </summary>
    public class SeriesStyleProperties
    {
        public bool IsVisible { get; set; } = true;

        public ConsumptionRenderSeriesType RenderSeriesType { get; set; }

        public System.Windows.Media.Color SeriesColor { get; set; } = System.Windows.Media.Colors.Black;

        public int StrokeThickness { get; set; } = 1;

        public bool IsDigital { get; set; }
    }
}
