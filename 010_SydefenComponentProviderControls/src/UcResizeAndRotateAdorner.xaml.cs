/*
 * Turns drag events bubbling up from Thumb descendants into six CLR events for the control's
 * owner. The routed handlers are attached right after InitializeComponent and detached again in
 * Dispose, which also clears the style. Each handler forwards the drag arguments unchanged, and
 * only when the matching event has subscribers.
 */
using Sydefen.Definitions;

using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    /// <summary>
    /// Interaktionslogik für UcResizeAndRotateAdorner.xaml
    /// </summary>
    public partial class UcResizeAndRotateAdorner : UserControl, IDisposable
    {
        #region Event Delegates

        /// <summary>
        /// The six delegate types match the DragCompleted, DragDelta and DragStarted handler
        /// signatures of Thumb, one per phase for resize and one for rotate.
        /// </summary>
        public delegate void ComponentResizeDragCompleted(object sender, DragCompletedEventArgs e);

        public delegate void ComponentResizeDragDeltaDelegate(object sender, DragDeltaEventArgs e);

        public delegate void ComponentResizeDragStartDelegate(object sender, DragStartedEventArgs e);

        public delegate void ComponentRotateDragCompleted(object sender, DragCompletedEventArgs e);

        public delegate void ComponentRotateDragDelta(object sender, DragDeltaEventArgs e);

        public delegate void ComponentRotateStartDelta(object sender, DragStartedEventArgs e);

        #endregion Event Delegates

        #region Events

        public event ComponentResizeDragStartDelegate OnComponentResizeStart;

        public event ComponentResizeDragDeltaDelegate OnComponentResizeDelta;

        public event ComponentResizeDragCompleted OnComponentResizeCompleted;

        public event ComponentRotateStartDelta OnComponentRotateStart;

        public event ComponentRotateDragDelta OnComponentRotateDelta;

        public event ComponentRotateDragCompleted OnComponentRotateCompleted;

        #endregion Events

        public UcResizeAndRotateAdorner()
        {
            this.InitializeComponent();

            // Handlers on this control catch drags from any descendant thumb, so they work no
            // matter when the thumbs are created.
            AddAttachedEventHandlers();
        }

        private void AddAttachedEventHandlers()
        {
            // ResizeControl.DragCompletedEvent and RotateControl.DragCompletedEvent both name the
            // static field inherited from Thumb, and the same holds for the started and delta
            // events. So each routed event gets both a resize and a rotate handler, a drag on
            // either thumb kind reaches both, and e.OriginalSource is what tells the thumbs apart.
            this.AddHandler(ResizeControl.DragCompletedEvent, new DragCompletedEventHandler(ResizeControl_DragCompletedEvent));
            this.AddHandler(ResizeControl.DragStartedEvent, new DragStartedEventHandler(ResizeControl_DragStarted));
            this.AddHandler(ResizeControl.DragDeltaEvent, new DragDeltaEventHandler(ResizeControl_DragDelta));

            this.AddHandler(RotateControl.DragCompletedEvent, new DragCompletedEventHandler(RotateControl_DragCompletedEvent));
            this.AddHandler(RotateControl.DragStartedEvent, new DragStartedEventHandler(RotateControl_DragStarted));
            this.AddHandler(RotateControl.DragDeltaEvent, new DragDeltaEventHandler(RotateControl_DragDelta));
        }

        private void ResizeControl_DragCompletedEvent(object sender, DragCompletedEventArgs e)
        {
            // Passes this control as sender, so subscribers see the adorner rather than the thumb.
            if (OnComponentResizeCompleted != null) OnComponentResizeCompleted(this, e);
        }

        private void ResizeControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            if (OnComponentResizeStart != null) OnComponentResizeStart(this, e);
        }

        private void ResizeControl_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (OnComponentResizeDelta != null) OnComponentResizeDelta(this, e);
        }

        private void RotateControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Here sender is also this control, the element the handler was added to, so rotate
            // and resize events report the same sender.
            if (OnComponentRotateStart != null) OnComponentRotateStart(sender, e);
        }

        private void RotateControl_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (OnComponentRotateDelta != null) OnComponentRotateDelta(sender, e);
        }

        private void RotateControl_DragCompletedEvent(object sender, DragCompletedEventArgs e)
        {
            if (OnComponentRotateCompleted != null) OnComponentRotateCompleted(sender, e);
        }

        private void RemoveAttachedEventsHandler()
        {
            // Removal works with fresh delegate instances, because delegates compare equal by
            // target and method.
            this.RemoveHandler(ResizeControl.DragCompletedEvent, new DragCompletedEventHandler(ResizeControl_DragCompletedEvent));
            this.RemoveHandler(ResizeControl.DragStartedEvent, new DragStartedEventHandler(ResizeControl_DragStarted));
            this.RemoveHandler(ResizeControl.DragDeltaEvent, new DragDeltaEventHandler(ResizeControl_DragDelta));

            this.RemoveHandler(RotateControl.DragCompletedEvent, new DragCompletedEventHandler(RotateControl_DragCompletedEvent));
            this.RemoveHandler(RotateControl.DragStartedEvent, new DragStartedEventHandler(RotateControl_DragStarted));
            this.RemoveHandler(RotateControl.DragDeltaEvent, new DragDeltaEventHandler(RotateControl_DragDelta));
        }

        public void Dispose()
        {
            // Clears the local Style value, then detaches all six routed handlers added in the
            // constructor.
            this.Style = null;
            RemoveAttachedEventsHandler();
        }
    }
}
