namespace Sydefen.Utils.ColorTools
{
    public class xyYPoint
    {
        // Tripel-Klasse für Punkt im Farbraum
        public double X; // x-Wert im Farbraum
        public double Y; // y-Wert im Farbraum
        public double Bri; // Helligkeit

        public xyYPoint(double x, double y, double bri)
        {
            X = x;
            Y = y;
            Bri = bri;
        }

        /// <summary>
        /// Brightness defaults to 0 when only the x and y values are given.
        /// </summary>
        public xyYPoint(double x, double y)
        {
            X = x;
            Y = y;
            Bri = 0;
        }
    }

    /// <summary>
    /// With no access modifier, Triangle is internal and usable only inside this assembly.
    /// </summary>
    class Triangle
    {
        // Tripel-Klasse für Farbraum-Triangle.
        public xyYPoint R;
        public xyYPoint G;
        public xyYPoint B;

        public Triangle(xyYPoint r, xyYPoint g, xyYPoint b)
        {
            R = r;
            G = g;
            B = b;
        }
    }
}
