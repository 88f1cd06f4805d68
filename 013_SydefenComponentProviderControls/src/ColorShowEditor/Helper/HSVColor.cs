namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Helper
{
    /// <summary>
    /// A colour of the colour circle as hue (degrees, 0..360), saturation and value (0..1).
    /// </summary>
    public class HSVColor
    {
        public HSVColor(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }

        public double H { get; set; }
        public double S { get; set; }
        public double V { get; set; }
    }
}
