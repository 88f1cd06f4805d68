/*
 * Draws a dashed rubber band over a canvas and selects the EditorWrapperControl children it covers
 * while the left button is held. Each mouse move sets the end point, runs UpdateSelection and
 * redraws. Mouse up releases capture and raises OnRubberbandSelectionFinished with the IDs
 * gathered. The start point is fixed at construction, and the ID list is never cleared, so it
 * accumulates across drags made with the same instance.
 */
using Sydefen.Definitions;
using IDs = Sydefen.Definitions.IDs;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class SelectionAdorner : Adorner
    {
        /// <summary>
        /// Collects the component IDs selected during the drag and is handed to subscribers as is
        /// on mouse up.
        /// </summary>
        private IDs.PPCIDList _ComponentSelection = new IDs.PPCIDList();

        /// <summary>
        /// The start comes from the constructor and the end from the latest mouse move; the band is
        /// drawn only once both are set.
        /// </summary>
        private Point? _StartPoint;
        private Point? _EndPoint;

        private Pen _RubberbandPen;

        private Canvas _ControlCanvas;

        /// <summary>
        /// The canvas is also the adorned element, so positions taken relative to this adorner line
        /// up with the canvas coordinates used in UpdateSelection.
        /// </summary>
        public SelectionAdorner(Canvas ControlCanvas, Point? DragStartPoint, Pen RubberbandPen) : base(ControlCanvas)
        {
            _ControlCanvas = ControlCanvas;
            _StartPoint = DragStartPoint;
            _RubberbandPen = RubberbandPen;

            // This changes the caller's pen itself. A dash array of {2} with offset 1 gives dashes
            // and gaps two pen thicknesses long, since WPF measures dashes in multiples of the
            // thickness.
            _RubberbandPen.DashStyle = new DashStyle(new double[] { 2 }, 1);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // Capture keeps mouse moves coming to the adorner after the pointer leaves it,
                    // so the band follows drags past the canvas edge.
                    if (!this.IsMouseCaptured) this.CaptureMouse();

                    _EndPoint = e.GetPosition(this);

                    UpdateSelection();
                    this.InvalidateVisual();
                }
                else
                {
                    // Moving with the button up ends capture without raising the finished event;
                    // only OnMouseUp raises it.
                    if (this.IsMouseCaptured) this.ReleaseMouseCapture();
                }

                // Marking the event handled stops the routed move event from bubbling beyond the
                // adorner.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // Any exception, e.g. a child that is not an EditorWrapperControl hit in
                // UpdateSelection, is logged and the move is otherwise dropped.
                SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            try
            {
                if (this.IsMouseCaptured) this.ReleaseMouseCapture();

                this.InvalidateVisual();

                // Raised even when nothing was selected, with an empty list in that case.
                RubberbandSelectionFinished(_ComponentSelection);

                e.Handled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #region Events

        public delegate void RubberbandSelectionFinishedDelegate(IDs.PPCIDList compids);
        public event RubberbandSelectionFinishedDelegate OnRubberbandSelectionFinished;

        public event ComponentSelectionDelegate OnSelectAdditionalComponent;

        /// <summary>
        /// Raises the event only when it has subscribers.
        /// </summary>
        public void RubberbandSelectionFinished(IDs.PPCIDList ComponentSelection)
        {
            if (OnRubberbandSelectionFinished != null) OnRubberbandSelectionFinished(ComponentSelection);
        }

        #endregion Events

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // A transparent fill over the whole render size makes every point of the adorner
            // hit-testable, which lets it receive the mouse events; a null brush would let clicks
            // fall through.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));

            // A Rect built from two points normalizes direction, so a drag from (100,100) to
            // (40,60) draws a rectangle at (40,60) sized 60 by 40.
            if (_StartPoint.HasValue && _EndPoint.HasValue)
                dc.DrawRectangle(Brushes.Transparent, _RubberbandPen, new Rect(_StartPoint.Value, _EndPoint.Value));
        }

        private void UpdateSelection()
        {
            // Every canvas child must be an EditorWrapperControl, since the loop casts each one.
            // _StartPoint must be set, since its Value is read.
            if (_ControlCanvas.Children.Count > 0)
            {
                var rubberBand = new Rect(_StartPoint.Value, _EndPoint.Value);

                foreach (EditorWrapperControl item in _ControlCanvas.Children)
                {
                    // These are the bounds of the item's drawn content in its own coordinates,
                    // before the transform below.
                    var rect = VisualTreeHelper.GetDescendantBounds(item);

                    // We need to do a transform because the item can be scaled.  So we are going from
                    // local coordinates to AdornedControl (canvas) coordinates
                    var itemRect = item.TransformToAncestor(_ControlCanvas).TransformBounds(rect);

                    // dragging to the right or downwards selects enclosed items only, otherwise every touched item
                    if (_StartPoint.Value.X < _EndPoint.Value.X || _StartPoint.Value.Y < _EndPoint.Value.Y)
                    {
                        // Worked case: start (100,100) and end (50,150) has Y rising, so only
                        // fully enclosed items count. Start (100,100) and end (50,50) falls on
                        // both axes and selects any item merely touched. Locked, hidden and
                        // already selected items are skipped either way.
                        if (rubberBand.Contains(itemRect) && !item.IsSelected && !item.IsLocked && item.IsVisible)
                        {
                            item.Select();
                            // IDs are only ever added, so an item swept by an earlier, larger band
                            // stays selected and listed after the band shrinks away from it.
                            _ComponentSelection.Add(item.ComponentID);
                        }
                    }
                    else
                    {
                        if (rubberBand.IntersectsWith(itemRect) && !item.IsSelected && !item.IsLocked && item.IsVisible)
                        {
                            item.Select();
                            _ComponentSelection.Add(item.ComponentID);
                        }
                    }
                }
            }
        }
    }
}
