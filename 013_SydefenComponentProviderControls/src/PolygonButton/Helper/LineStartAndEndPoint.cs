/*
 * Pairs two WPF Ellipse shapes, stored as a start point and an end point.
 */
using System.Windows;
using System.Windows.Shapes;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.PolygonButton.Helper
{
    public class LineStartAndEndPoint
    {
        #region Properties

        public Ellipse StartPoint { get; set; }

        public Ellipse EndPoint { get; set; }

        #endregion
    }
}
