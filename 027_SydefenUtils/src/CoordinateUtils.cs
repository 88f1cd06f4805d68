using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace Sydefen.Utils
{
    public class CoordinateUtils
    {
        public static Point GetPopupLocationInGrid(object DevExpressGrid, object Child)
        {
            // Get active editor position in screen coordinates
            Point gridLocation = ((dynamic)DevExpressGrid).PointToScreen(((dynamic)DevExpressGrid).ActiveEditor.Location);

            // Get grid position in screen coordinates
            Point screenGridLocation = (Point)((dynamic)DevExpressGrid).PointToScreen(Point.Empty);

            // Rechts überlauf?
            gridLocation.X = screenGridLocation.X;
            // Aligns the popup's right edge with the grid's right edge, leaving room for the
            // vertical scroll bar. Example: grid at X=100, width 600, scroll bar 17, popup 300
            // gives X=383.
            gridLocation.X += ((dynamic)DevExpressGrid).Width - SystemInformation.VerticalScrollBarWidth - ((dynamic)Child).Width;
            if (gridLocation.X < 0)
            {
                gridLocation.X = 0;
            }

            gridLocation.Y += ((dynamic)DevExpressGrid).ActiveEditor.Height;

            // Oben genug Platz, unten aber nicht? Dann das Popup über dem ActiveEditor anzeigen.
            dynamic posCondition = gridLocation.Y >= ((dynamic)Child).Height;

            // The room-below test subtracts the editor height a second time and uses only the
            // primary screen's height.
            if (posCondition &&
                !(Screen.PrimaryScreen.Bounds.Height - gridLocation.Y - ((dynamic)DevExpressGrid).ActiveEditor.Height >= ((dynamic)Child).Height))
            {
                // Moves up by popup height plus editor height, so the popup's bottom edge meets
                // the editor's top.
                gridLocation.Y -= ((dynamic)Child).Height + ((dynamic)DevExpressGrid).ActiveEditor.Height;
            }

            // Return the final location
            return gridLocation;
        }
    }
}
