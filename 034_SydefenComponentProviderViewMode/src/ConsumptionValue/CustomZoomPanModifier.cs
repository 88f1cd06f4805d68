using SciChart.Charting;
using SciChart.Charting.ChartModifiers;
using SciChart.Core.Framework;
using SciChart.Core.Utility.Mouse;
using System.Windows;


namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    /// <summary>
    /// A <see cref="IChartModifier"/> which allows Panning of a <see cref="SciChartSurface" /> by dragging the mouse
    /// </summary>
    public class CustomZoomPanModifier : ChartModifierBase
    {
        /// <summary>
        /// Last mouse position while a drag is in progress; null when no button is pressed, which
        /// stops panning.
        /// </summary>
        private Point? _lastPoint;

        /// <summary>
        /// Called when a MouseDown event is detected over the parent <see cref="SciChartSurface" />
        /// </summary>
        /// <param name="e">The <see cref="ModifierMouseArgs" /> describing the event</param>
        public override void OnModifierMouseDown(ModifierMouseArgs e)
        {
            base.OnModifierMouseDown(e);

            // Marked handled so other modifiers do not also react to the press.
            e.Handled = true;

            _lastPoint = e.MousePoint;
        }

        /// <summary>
        /// Called when a MouseDoubleClick event is detected over the parent <see cref="SciChartSurface" />
        /// </summary>
        /// <param name="e">The <see cref="ModifierMouseArgs" /> describing the event</param>
        public override void OnModifierDoubleClick(ModifierMouseArgs e)
        {
            base.OnModifierDoubleClick(e);

            e.Handled = true;

            _lastPoint = e.MousePoint;
        }

        /// <summary>
        /// Called when the mouse is moving over the parent <see cref="SciChartSurface" />
        /// </summary>
        /// <param name="e">The <see cref="ModifierMouseArgs" /> describing the event</param>
        public override void OnModifierMouseMove(ModifierMouseArgs e)
        {
            base.OnModifierMouseMove(e);


            // Movement without a preceding press does not pan.
            if (!_lastPoint.HasValue)
            {
                return;
            }

            var newPoint = e.MousePoint;

            var deltaX = newPoint.X - _lastPoint.Value.X;
            // Screen Y grows downward, so the delta is reversed to make dragging up move the chart
            // up.
            var deltaY = _lastPoint.Value.Y - newPoint.Y;  // Important: y-axis is inverted as it is
                                                            //   measured from top (0) and for this reason
                                                            //   on lastPoint - newPoint

            using (ParentSurface.SuspendUpdates())
            {
                // Picks the delta that matches the axis orientation, so panning also works when
                // the axes are swapped. ClipMode.None lets the view go beyond the data range.
                XAxis.Scroll(XAxis.IsHorizontalAxis ? deltaX : -deltaY, ClipMode.None);
                YAxis.Scroll(YAxis.IsHorizontalAxis ? -deltaX : deltaY, ClipMode.None);
            }

            // Deltas are incremental, so each move scrolls only by the distance since the last
            // event.
            _lastPoint = newPoint;
        }

        /// <summary>
        /// Called when a Mouse Up event is detected over the parent <see cref="SciChartSurface" />
        /// </summary>
        /// <param name="e">The <see cref="ModifierMouseArgs" /> describing the event</param>
        public override void OnModifierMouseUp(ModifierMouseArgs e)
        {
            base.OnModifierMouseUp(e);

            // Ends the drag; a mouse up outside the surface is not seen, so the drag can go on
            // until the next mouse up.
            _lastPoint = null;
        }

    }
}
