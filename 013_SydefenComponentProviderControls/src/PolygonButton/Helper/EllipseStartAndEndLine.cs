/*
 * Holds a point with two WPF Line shapes, stored as a start line and an end line.
 */
using System.Windows;
using System.Windows.Shapes;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.PolygonButton.Helper
{
    public class EllipseStartAndEndLine
    {
        #region Properties

        public Point PointOfEllispe { get; set; }

        public Line StartLine { get; set; }

        public Line EndLine { get; set; }

        #endregion
    }
}
