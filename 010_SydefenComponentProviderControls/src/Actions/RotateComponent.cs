/*
 * Rotates the selected editor controls around the dragged control's transform origin by following
 * the mouse. SetStartParameter records the centre point, the vector from it to the mouse in page
 * coordinates and the start angle, and it gives the dragged control a RotateTransform if it lacks
 * one. Each Rotate call measures the angle from that start vector to the current mouse vector and
 * snaps it to 11.25-degree steps unless Shift is held. It then writes the result to every selected
 * root control, and OldAngle and NewAngle report the start angle and the last applied angle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsBase.WPF.Actions
{
    class RotateComponent
    {
        private static Vector _StartVector = new Vector();
        private static Point _CenterPoint = new Point();
        private static double _StartAngle = 0;
        private static double _EndAngle = 0;
        /// <summary>
        /// This snap step yields 32 positions per full turn.
        /// </summary>
        private const double ANGLE_STEP_WIDTH = 11.25;

        public static double OldAngle
        {
            get { return _StartAngle; }
        }
        public static double NewAngle
        {
            get { return _EndAngle; }
        }

        public static void SetStartParameter(EditorWrapperControl cntrl)
        {
            if (cntrl != null && cntrl.IsSelected)
            {
                // RenderTransformOrigin is relative, so it is scaled by Width and Height and moved
                // into page coordinates to match the Mouse.GetPosition frame used in Rotate.
                _CenterPoint = cntrl.TranslatePoint(new Point(cntrl.Width * cntrl.RenderTransformOrigin.X, cntrl.Height * cntrl.RenderTransformOrigin.Y), cntrl.SydefenPageControl);
                Point MousePos = Mouse.GetPosition(cntrl.SydefenPageControl);
                _StartVector = Point.Subtract(MousePos, _CenterPoint);
                RotateTransform r = cntrl.RenderTransform as RotateTransform;
                if (r == null)
                {
                    cntrl.RenderTransform = new RotateTransform();
                    _StartAngle = 0;  
                }
                else
                {
                    _StartAngle = r.Angle;
                }
                _EndAngle = _StartAngle;               
            }
            else
            {
                _StartAngle = 0;
                _EndAngle = _StartAngle;
            }
        }

        /// <summary>
        /// This overload takes the centre, start vector and angle from the caller and does not
        /// touch any control's transform.
        /// </summary>
        public static void SetStartParameter(Point CenterPoint, Vector StartVector, double StartAngle)
        {

            _CenterPoint = CenterPoint;
            _StartVector = StartVector;
            _StartAngle = StartAngle;
            _EndAngle = _StartAngle;

        }

        /// <summary>
        /// This rounds half away from zero to the nearest multiple of StepWidth: 40 / 11.25 = 3.56
        /// gives 4 steps, or 45, and -40 gives -45.
        /// </summary>
        private static double GetDiscreteAnglePositions(double Angle, double StepWidth)
        {
            int intDiscreteValue = (int)(Angle / StepWidth);
            double Rest = (Angle / StepWidth) - (double)intDiscreteValue;

            if (Rest >= 0.5)
            {
                intDiscreteValue++;
            }
            else if (Rest <= -0.5)
            {
                intDiscreteValue--;
            }
            return intDiscreteValue * StepWidth;
        }

        /// <summary>
        /// A negative angle gets 360 added once, then one decimal is kept, so -45 becomes 315.
        /// </summary>
        private static double GetNormalizedAngle(double angle)
        {
            double dAngle = 0;

            if (angle < 0)
            {
                dAngle = Math.Round(360 + angle, 1);
            }
            else
            {
                dAngle = Math.Round(angle, 1);
            }
            return dAngle;
        }

        public static void Rotate(EditorWrapperControl cntrl)
        {
            if (cntrl != null && cntrl.IsSelected)
            {
                IEnumerable<EditorWrapperControl> ctrlList = cntrl.SydefenPageControl.GetListOfSelectedRootControls().OfType<EditorWrapperControl>();

                foreach (EditorWrapperControl ctrlToRotate in ctrlList)
                {
                    Point CurrentMousePoint = Mouse.GetPosition(cntrl.SydefenPageControl);
                    Vector VecToCurrentMousePoint = Point.Subtract(CurrentMousePoint, _CenterPoint);
                    // Every selected control gets the same absolute angle, built on the dragged
                    // control's start angle rather than on its own.
                    double angle = _StartAngle + Vector.AngleBetween(_StartVector, VecToCurrentMousePoint);

                    if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                    {
                        angle = GetDiscreteAnglePositions(angle, ANGLE_STEP_WIDTH);
                    }

                    RotateTransform r = ctrlToRotate.RenderTransform as RotateTransform;
                    if (r != null)
                    {
                        r.Angle = GetNormalizedAngle(angle);
                    }
                    else
                    {
                        ctrlToRotate.RenderTransform = new RotateTransform(GetNormalizedAngle(angle));
                    }
                }
                // NewAngle is read back from the dragged control, so it holds the normalized,
                // rounded value.
                _EndAngle = ((RotateTransform)cntrl.RenderTransform).Angle;
            }
        }
    }
}
