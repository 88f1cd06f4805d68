/*
 * Maps controls placed on a WPF Canvas into canvas coordinates, taking a RotateTransform into
 * account, and walks the visual tree upward to find an ancestor of a given type. Both transform
 * methods briefly move the control's own RotateTransform center to the control's middle, transform
 * points with it, then set the center to 0,0. They therefore change and reset state that the
 * control itself renders with.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Sydefen.Utils
{
    public class ControlHelper
    {
        #region TransformToCanvas

        /// <summary>
        /// Transforms the coordinates of a control to a parent coordinate (which usually is a canvas) within a parent control.
        /// </summary>
        /// <remarks>Take care about only the left/right edge of the control is returned as well as the rotations centerpoint</remarks>
        /// <param name="cntrl">The control placed on the canvas.</param>
        /// <param name="coordinates">The original relative coordinates.</param>
        /// <returns>Coordinates of the canvas</returns>
        public static System.Windows.Point TransformCoordinatesOfControl(Control cntrl, System.Windows.Point coordinates)
        {
            System.Windows.Point cornerTopLeft = new System.Windows.Point (Canvas.GetLeft(cntrl), Canvas.GetTop(cntrl));
            // Only a RenderTransform that is itself a RotateTransform is applied; any other
            // transform leaves the point unchanged.
            RotateTransform rt = cntrl.RenderTransform as RotateTransform;
            if (rt != null){
                // The pivot is the control's center in canvas coordinates, so the input point is
                // rotated about that center; e.g. Left 10, Top 20, size 100 by 40 gives pivot
                // (60,40), and at 90 degrees (10,20) maps to (80,-10).
                rt.CenterX = cornerTopLeft.X + (cntrl.Width *0.5);
                rt.CenterY = cornerTopLeft.Y + (cntrl.Height * 0.5);
                coordinates = rt.Transform (coordinates);
                // Afterwards the center is 0,0, whatever it was before the call.
                rt.CenterX = 0d;
                rt.CenterY = 0d;
            }

            return (new System.Windows.Point(coordinates.X, coordinates.Y));

        }

        /// <summary>
        /// Gets the bounding box within a parents canvas control.
        /// </summary>
        /// <param name="cntrl">The control placed on the canvas.</param>
        /// <returns>Coordinates of the canvas</returns>
        public static Rect GetBoundingBox(Control cntrl)
        {
            System.Windows.Point cornerTopLeft;
            System.Windows.Point cornerTopRight;
            System.Windows.Point cornerBottomLeft;
            System.Windows.Point cornerBottomRight;

            cornerTopLeft = new System.Windows.Point(Canvas.GetLeft(cntrl), Canvas.GetTop(cntrl));
            cornerTopRight = new System.Windows.Point(Canvas.GetLeft(cntrl) + cntrl.Width, Canvas.GetTop(cntrl));
            cornerBottomLeft = new System.Windows.Point(Canvas.GetLeft(cntrl), Canvas.GetTop(cntrl) + cntrl.Height);
            cornerBottomRight = new System.Windows.Point(Canvas.GetLeft(cntrl) + cntrl.Width, Canvas.GetTop(cntrl) + cntrl.Height);

 
            // All four corners are rotated, because after rotation any of them can be the extreme
            // in x or y.
            RotateTransform rt = cntrl.RenderTransform as RotateTransform;
            if (rt != null)
            {
                rt.CenterX = cornerTopLeft.X + (cntrl.Width * 0.5);
                rt.CenterY = cornerTopLeft.Y + (cntrl.Height * 0.5);
                cornerTopLeft = rt.Transform(cornerTopLeft);
                cornerTopRight = rt.Transform(cornerTopRight);
                cornerBottomLeft = rt.Transform(cornerBottomLeft);
                cornerBottomRight = rt.Transform(cornerBottomRight);
                rt.CenterX = 0d;
                rt.CenterY = 0d;
            }

            double TempMinX, TempMinY, TempMaxX, TempMaxY;
            // Continuing the 90 degree example, the corners land at x 40 to 80 and y -10 to 90, so
            // the box is 40 wide and 100 high.
            GetMaxMinValues(cornerTopLeft, cornerTopRight, cornerBottomLeft, cornerBottomRight,
                out TempMinX, out TempMinY, out TempMaxX, out TempMaxY);

            return new Rect(new System.Windows.Point (TempMinX, TempMinY), new System.Windows.Point(TempMaxX, TempMaxY));

        }

        /// <summary>
        /// Computes the smallest and largest X and Y over the four corners, whichever corner holds
        /// them.
        /// </summary>
        private static void GetMaxMinValues(System.Windows.Point CornerTopLeft, System.Windows.Point CornerTopRight, System.Windows.Point CornerBottomLeft, System.Windows.Point CornerBottomRight,
            out double TempMinX, out double TempMinY, out double TempMaxX, out double TempMaxY)
        {
            TempMinX = CornerTopLeft.X;
            TempMinY = CornerTopLeft.Y;
            TempMaxX = CornerBottomRight.X;
            TempMaxY = CornerBottomRight.Y;

            TempMinX = Math.Min(CornerTopLeft.X, CornerTopRight.X);
            TempMinX = Math.Min(TempMinX, CornerBottomLeft.X);
            TempMinX = Math.Min(TempMinX, CornerBottomRight.X);

            TempMinY = Math.Min(CornerTopLeft.Y, CornerTopRight.Y);
            TempMinY = Math.Min(TempMinY, CornerBottomLeft.Y);
            TempMinY = Math.Min(TempMinY, CornerBottomRight.Y);

            TempMaxX = Math.Max(CornerTopLeft.X, CornerTopRight.X);
            TempMaxX = Math.Max(TempMaxX, CornerBottomLeft.X);
            TempMaxX = Math.Max(TempMaxX, CornerBottomRight.X);

            TempMaxY = Math.Max(CornerTopLeft.Y, CornerTopRight.Y);
            TempMaxY = Math.Max(TempMaxY, CornerBottomLeft.Y);
            TempMaxY = Math.Max(TempMaxY, CornerBottomRight.Y);

        }
        #endregion TransformToCanvas

        public static T FindParent<T>(DependencyObject obj) where T : DependencyObject
        {
            // Reaching past the root yields null, which ends the recursion with no match.
            if (obj == null) return null;

            DependencyObject next = System.Windows.Media.VisualTreeHelper.GetParent(obj);

            // The search starts at the parent, so obj itself is never returned even if it is a T.
            if (next is T) return next as T;
            else return FindParent<T>(next);
        }
    }
}
