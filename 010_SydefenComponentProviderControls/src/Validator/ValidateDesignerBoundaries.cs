/*
 * Computes the axis-aligned box that a possibly rotated editor control covers on its canvas and
 * checks that box against a page canvas's actual size. GetControlBoundaries builds the four
 * corners from Canvas.Left, Canvas.Top, Width and Height and rotates them about the control's
 * centre using the control's own RotateTransform. GetMaxMinValues then reduces the corners to a
 * bounding rectangle. ValidatePageBoundaries returns true only if that rectangle lies within
 * 0..ActualWidth and 0..ActualHeight.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsBase.WPF.Validator
{
    class ValidateDesignerBoundaries
    {
        private Point CornerTopLeft = new Point(0,0);
        private Point CornerBottomLeft = new Point(0,0);
        private Point CornerBottomRight = new Point(0,0);
        private Point CornerTopRight = new Point(0, 0);

        /// <summary>
        /// The rectangle is returned through rect even when the check fails, and a box touching the
        /// edges exactly still passes.
        /// </summary>
        private bool ValidatePageBoundaries(EditorWrapperControl cntrl, PageCanvas designer, out Rect rect)
        {
            bool bRetVal = false;
            rect = GetControlBoundaries(cntrl);
            if (rect.Left >= 0 && rect.Right <= designer.ActualWidth && rect.Top >= 0 && rect.Bottom <= designer.ActualHeight)
            {
                bRetVal = true;
            }
            return bRetVal;
        }

        private static Rect GetControlBoundaries(EditorWrapperControl cntl)
        {
            double TempMinX;
            double TempMinY;
            double TempMaxX;
            double TempMaxY;
            Point CornerTopLeft = new Point(Canvas.GetLeft(cntl), Canvas.GetTop(cntl));
            Point CornerTopRight = new Point(Canvas.GetLeft(cntl) + cntl.Width, Canvas.GetTop(cntl));
            Point CornerBottomLeft = new Point(Canvas.GetLeft(cntl), Canvas.GetTop(cntl) + cntl.Height);
            Point CornerBottomRight = new Point(Canvas.GetLeft(cntl) + cntl.Width, Canvas.GetTop(cntl) + cntl.Height);
            // For example, a 100x50 control at (0,0) rotated 90 degrees turns about (50,25) and
            // covers x 25..75 and y -25..75, so the page check fails at the top.
            RotateTransform r = cntl.RenderTransform as RotateTransform;
            if (r != null)
            {
                // The control's own transform is changed during the call: its centre is set to the
                // control's centre in canvas coordinates so the canvas-space corners rotate about
                // it. Afterwards CenterX and CenterY are 0, whatever they held before.
                r.CenterX = CornerTopLeft.X + (cntl.Width * 0.5);
                r.CenterY = CornerTopLeft.Y + (cntl.Height * 0.5);
                CornerTopLeft = r.Transform(CornerTopLeft);
                CornerTopRight = r.Transform(CornerTopRight);
                CornerBottomLeft = r.Transform(CornerBottomLeft);
                CornerBottomRight = r.Transform(CornerBottomRight);
                r.CenterX = 0;
                r.CenterY = 0;
            }
            GetMaxMinValues(ref CornerTopLeft, ref CornerTopRight, ref CornerBottomLeft, ref CornerBottomRight, out TempMinX, out TempMinY, out TempMaxX, out TempMaxY);
            return new Rect(new Point(TempMinX, TempMinY), new Point(TempMaxX, TempMaxY));
        }

        /// <summary>
        /// The ref corners are only read, and each output is the minimum or maximum of the four
        /// corner coordinates on its axis.
        /// </summary>
        private static void GetMaxMinValues(ref Point CornerTopLeft, ref Point CornerTopRight, ref Point CornerBottomLeft, ref Point CornerBottomRight,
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
    }
}
