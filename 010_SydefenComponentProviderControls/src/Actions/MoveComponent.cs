/*
 * Tracks a drag-move of selected editor controls on a canvas and reports the net whole-pixel shift
 * of the dragged control. SetStartParameter must be called first to record the dragged control's
 * Canvas.Top and Canvas.Left in static fields. Each Move call then shifts every selected root
 * control by the same delta and records the dragged control's new position. TopChange and
 * LeftChange compare that position with the start, so only one move can be tracked at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sydefen.ComponentProvider.ControlsVisible.WPF.MakroPanel;

namespace Sydefen.ComponentProvider.ControlsBase.WPF.Actions
{
    class MoveComponent
    {
        private static double _StartTop = 0;
        private static double _EndTop = 0;
        private static double _StartLeft = 0;
        private static double _EndLeft = 0;

        /// <summary>
        /// Each end is rounded by adding 0.5 and truncating, and then the two are subtracted; for
        /// example, start 10.4 and end 12.6 give 13 - 10 = 3.
        /// </summary>
        public static int TopChange
        {
            get { return (int)(_EndTop + 0.5) - (int)(_StartTop + 0.5);}
        }

        public static int LeftChange
        {
            get { return (int)(_EndLeft + 0.5) - (int)(_StartLeft + 0.5); }
        }


        public static void SetStartParameter(EditorWrapperControl cntrl)
        {
            if (cntrl != null && cntrl.IsSelected)
            {
                // An unset Canvas.Top or Canvas.Left is NaN, and it is treated as 0 so that the
                // deltas stay numeric.
                _StartTop = double.IsNaN(Canvas.GetTop(cntrl)) ? 0 : Canvas.GetTop(cntrl);
                _StartLeft = double.IsNaN(Canvas.GetLeft(cntrl)) ? 0 : Canvas.GetLeft(cntrl);
                _EndTop = _StartTop;
                _EndLeft = _StartLeft;
            }
            else
            {
                _StartTop = 0;
                _StartLeft = 0;
                _EndTop = _StartTop;
                _EndLeft = _StartLeft;
            }
        }

        public static void Move(EditorWrapperControl cntrl, Vector ChangeVector)
        {
            if(cntrl != null && cntrl.IsSelected)
            {
                // The delta is passed through the dragged control's rotation, and that one rotated
                // delta is applied to every selected root control.
                Point TransformedPoint = new Point(ChangeVector.X, ChangeVector.Y);
                RotateTransform r = cntrl.RenderTransform as RotateTransform;
                if (r != null)
                {
                    TransformedPoint = r.Transform(TransformedPoint);
                }
                IEnumerable<EditorWrapperControl> ctrlList = cntrl.SydefenPageControl.GetListOfSelectedRootControls().OfType<EditorWrapperControl>();
                foreach (EditorWrapperControl cntrls in ctrlList)
                {
                    double DoubleChange = Canvas.GetLeft(cntrls);
                    double DoubleChangeY = Canvas.GetTop(cntrls);
                    if (double.IsNaN(DoubleChange)) DoubleChange = 0;
                    if (double.IsNaN(DoubleChangeY)) DoubleChangeY = 0;
                    Canvas.SetLeft(cntrls, DoubleChange + TransformedPoint.X);
                    Canvas.SetTop(cntrls, DoubleChangeY + TransformedPoint.Y);
                }

                // Only the dragged control's position is stored, so the change properties describe
                // that control alone.
                _EndTop = Canvas.GetTop(cntrl);
                _EndLeft = Canvas.GetLeft(cntrl);
            }
        }
    }
}
