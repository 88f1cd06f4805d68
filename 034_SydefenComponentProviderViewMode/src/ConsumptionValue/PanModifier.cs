/*
 * A SciChart modifier that pans axes by mouse drag. On mouse down it captures the mouse and stores
 * a PanningState that chooses which axes to move. Each mouse move scrolls those axes by the pixel
 * distance since the last point, then stores the new point. Mouse up releases capture and clears
 * the state, so moves without a press do nothing.
 */
using SciChart.Charting;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Visuals.Axes;
using SciChart.Core.Framework;
using SciChart.Core.Utility.Mouse;
using System.Collections.Generic;
using System.Windows;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    public class PanModifier : ChartModifierBase
    {
        private PanningState _state;

        private PanningState CreateInitialPanningState(ModifierMouseArgs e)
        {
            // The order of checks sets priority: a press on an x axis pans only that axis, then a
            // press on a y axis pans only that axis, and anywhere else pans all axes.
            foreach (IAxis xAxis in XAxes)
            {
                if (HitTestableContainsMousePoint(xAxis, e))
                {
                    return new PanningState
                    {
                        LastPoint = e.MousePoint,
                        XAxesToScroll = new[] { xAxis },
                        YAxesToScroll = new IAxis[] { }
                    };
                }
            }

            foreach (IAxis yAxis in YAxes)
            {
                if (HitTestableContainsMousePoint(yAxis, e))
                {
                    return new PanningState
                    {
                        LastPoint = e.MousePoint,
                        XAxesToScroll = new IAxis[] { },
                        YAxesToScroll = new[] { yAxis }
                    };
                }
            }

            // NOTE: when user drags on the chart canvas, or elsewhere, pan all x and y axes
            return new PanningState
            {
                LastPoint = e.MousePoint,
                XAxesToScroll = XAxes,
                YAxesToScroll = YAxes
            };
        }

        private bool HitTestableContainsMousePoint(IHitTestable hitTestable, ModifierMouseArgs e)
        {
            // Compares the axis bounds, taken relative to RootGrid, with the mouse point.
            return hitTestable.GetBoundsRelativeTo(RootGrid).Contains(e.MousePoint);
        }

        public override void OnModifierMouseDown(ModifierMouseArgs e)
        {
            base.OnModifierMouseDown(e);

            // You MUST capture mouse to get OnModifierMouseMove events
            ModifierSurface.CaptureMouse();

            _state = CreateInitialPanningState(e);
            e.Handled = true;
        }

        public override void OnModifierMouseMove(ModifierMouseArgs e)
        {
            base.OnModifierMouseMove(e);

            // Sanity check
            if (_state == null)
            {
                return;
            }

            Point currentPoint = e.MousePoint;
            double deltaX = currentPoint.X - _state.LastPoint.X;
            // Y is computed as last minus current because screen Y grows downward, so dragging up
            // gives a positive delta.
            double deltaY = _state.LastPoint.Y - currentPoint.Y;

            using (ParentSurface.SuspendUpdates())
            {
                foreach (IAxis xAxis in _state.XAxesToScroll)
                {
                    // The direction is chosen by the modifier's primary XAxis orientation, not by
                    // the axis in the loop. With a horizontal x axis, dragging right by 10 px
                    // scrolls by 10; with a vertical one, the vertical delta is used instead.
                    xAxis.Scroll(XAxis.IsHorizontalAxis ? deltaX : -deltaY, ClipMode.None);
                }
                foreach (IAxis yAxis in _state.YAxesToScroll)
                {
                    yAxis.Scroll(YAxis.IsHorizontalAxis ? -deltaX : deltaY, ClipMode.None);
                }
            }

            // Storing the point after every move keeps each delta incremental rather than measured
            // from the press point.
            _state.LastPoint = currentPoint;
        }

        public override void OnModifierMouseUp(ModifierMouseArgs e)
        {
            base.OnModifierMouseUp(e);

            ModifierSurface.ReleaseMouseCapture();

            _state = null;
        }

        private class PanningState
        {
            public Point LastPoint;
            public IEnumerable<IAxis> XAxesToScroll;
            public IEnumerable<IAxis> YAxesToScroll;
        }
    }
}
