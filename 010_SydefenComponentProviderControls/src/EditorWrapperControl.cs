/*
 * Wraps one page component in the editor so it can be selected, dragged, resized, rotated, locked
 * and switched between edit and simulation modes. The constructor stores the view model and
 * control, picks a wrapper style and attaches the routed mouse and thumb handlers. Mouse clicks
 * raise selection events, and thumb drags go through the static MoveComponent, ResizeComponent and
 * RotateComponent helpers before raising move, resize or rotate events. Overrides of base-class
 * hooks react to selection, simulation and edit-mode changes by showing or removing the
 * resize-and-rotate adorner, swapping style resources and forwarding the change to the wrapped
 * control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ControlsBase.WPF.Actions;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Utils;
using Point = System.Drawing.Point;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    /// <summary>
    /// The template parts name the lock, drag, drag-container, size-adorner and content-presenter
    /// elements a control template is expected to supply; the wrapped control itself is the
    /// Content, and its type decides both the style resource and how selection is triggered.
    /// </summary>
    [TemplatePart(Name = "PART_LockControl", Type = typeof(Control))]
    [TemplatePart(Name = "PART_DragControl", Type = typeof(DragControl))]
    [TemplatePart(Name = "PART_DragContainerDecorator", Type = typeof(Control))]
    [TemplatePart(Name = "PART_SizeAdorner", Type = typeof(SizeAdorner))]
    [TemplatePart(Name = "PART_ContentPresenter", Type = typeof(ContentPresenter))]
    public class EditorWrapperControl : SydefenWrapperBaseClass, IEditorWrapperControl, ISelectable, IWrapperParent
    {
        /// <summary>
        /// Found by walking up the visual tree when the wrapper loads, so it stays null until
        /// Loaded has run, and Dispose sets it back to null.
        /// </summary>
        private SydefenPageControl _SydefenPageControl;
        private PPCID _ParentID;

        /// <summary>
        /// Only stored and returned through IsMasterPageControl; nothing in this class reads it.
        /// </summary>
        private bool _IsMasterPageControl;

        private bool _IsSydefenContainerChild;

        /// <summary>
        /// Set once in the two-argument constructor from the content type; while true,
        /// SetSimulationMode leaves style and focus unchanged.
        /// </summary>
        private bool _IsSydefenContainerControl;

        /// <summary>
        /// Non-null only while the adorner is shown; ShowResizeAndRotateAdorner creates it on show
        /// and unhooks, destroys, disposes and clears it on hide.
        /// </summary>
        private UcResizeAndRotateAdorner _ResizeAndRotateAdornerControl;

        #region OnComponentMove

        /// <summary>
        /// Raised once when a drag ends and MoveComponent reports a nonzero accumulated change,
        /// carrying that change rather than a position.
        /// </summary>
        public event ComponentMoveDelegate OnComponentMoved;
        /// <summary>
        /// Raised on every nonzero drag delta with the new Canvas position rounded to whole units,
        /// and also at drag end when MoveComponent reports no accumulated change.
        /// </summary>
        public event ComponentMoveDelegate OnComponentMove;

        #endregion OnComponentMove

        #region OnComponentResize

        /// <summary>
        /// Raised at the end of a resize with the left/top change and width/height change reported
        /// by ResizeComponent, when any of the four is nonzero.
        /// </summary>
        public event ComponentResizedDelegate OnComponentResized;
        /// <summary>
        /// Raised during a resize with the rounded Canvas position and rounded size, and at the end
        /// of a resize when ResizeComponent reports no change.
        /// </summary>
        public event ComponentResizedDelegate OnComponentResize;

        #endregion OnComponentResize

        #region OnComponentRotated

        /// <summary>
        /// Raised at the end of a rotation with the start angle and the final angle reduced modulo
        /// 360.
        /// </summary>
        public event ComponentRotateDelegate OnComponentRotated;

        public event ComponentRotateDelegate OnComponentRotate;

        #endregion OnComponentRotated

        #region OnSelectSingleComponent

        /// <summary>
        /// Raised when a click without Ctrl lands on a component that is not yet selected, carrying
        /// its ComponentID.
        /// </summary>
        public event ComponentSelectionDelegate OnSelectSingleComponent;
        /// <summary>
        /// Raised when a Ctrl-click lands on a component that is already selected.
        /// </summary>
        public event ComponentSelectionDelegate OnDeselectAdditionalComponent;

        #endregion OnSelectSingleComponent

        public event ComponentEditModeChangedDelegate OnEditModeChanged;

        #region Properties

        public SydefenPageControl SydefenPageControl
        {
            get { return _SydefenPageControl; }
        }

        public PPCID ComponentID
        {
            // Tag must hold a PPCID, because the value is cast straight from Tag and this class
            // never assigns Tag itself.
            get { return (PPCID) Tag; }
        }

        public PPCID ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
        }

        public bool IsMasterPageControl
        {
            get { return _IsMasterPageControl; }
            set { _IsMasterPageControl = value; }
        }

        public bool IsSydefenContainerChild
        {
            get { return _IsSydefenContainerChild; }
            set { _IsSydefenContainerChild = value; }
        }

        public bool IsSydefenContainerControl
        {
            get { return _IsSydefenContainerControl; }
            set { _IsSydefenContainerControl = value; }
        }

        public bool IsLocked
        {
            // Backed by IsLockedProperty; a locked wrapper gets no adorner when its selection or
            // visibility changes.
            get { return (bool) GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        #endregion Properties

        #region Constructor



        static EditorWrapperControl()
        {
            // Overrides the default style key so WPF looks up a theme style keyed to this type
            // rather than to the base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorWrapperControl),
                new FrameworkPropertyMetadata(typeof(EditorWrapperControl)));

        }

        /// <summary>
        /// This constructor sets no style, content or handlers; only the two-argument constructor
        /// attaches the mouse and thumb handlers.
        /// </summary>
        public EditorWrapperControl():base()
        {
        }

        public EditorWrapperControl(object ecvm, Control ctrl)
        {
            // AllowDrop lets file drops reach the wrapper, and the view model becomes the
            // DataContext that the drop handler reads.
            AllowDrop = true;
            DataContext = ecvm;
            Content = ctrl;
            // Centres the render transform origin so a rotation applied to the wrapper pivots
            // around its middle.
            RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);

            if (Content is SydefenContainerControl)
            {
                IsSydefenContainerControl = true;
                // Container content gets the container style resource; any other content starts
                // with the simulation-off style until SetSimulationMode runs on Loaded.
                this.SetResourceReference(StyleProperty, "SydefenWrapperContainerControl");
            }
            else
            {
                IsSydefenContainerControl = false;
                this.SetResourceReference(StyleProperty, "SydefenWrapperControlSimulationOff");
            }

            // ReSharper disable once DoNotCallOverridableMethodsInConstructor
            AddAttachedEventsHandler();
        }

        #endregion Constructor

        #region Loaded events

        /// <summary>
        /// Takes the first path of a file drop and hands it to the view model as a background
        /// image; a drop without file data, an empty list or a non-matching DataContext either does
        /// nothing or throws into the catch and is logged.
        /// </summary>
        private void EditorWrapperControl_Drop(object sender, DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                //
                var strFile = files[0];
                var cecvm = DataContext as SydefenVisibleComponentViewModel;
                cecvm?.DropBackgroundImage(strFile);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                // Marked handled in finally, so the drop never bubbles on to parent elements, even
                // when the image could not be set.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Accepts every drag as a copy whatever its data format, and stops the event here so
        /// ancestors do not override the effect.
        /// </summary>
        private void EditorWrapperControl_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.Copy;
            }

            e.Handled = true;
            SimpleTrace.DebugError(@"WrapperControl DragEnter");
        }

        #endregion Loaded events

        private void EditorWrapperControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Finding the page needs the visual tree, which exists only after loading;
                // SetSimulationMode runs here because OnIsSimulationOnChanged skips work before
                // the control is loaded.
                _SydefenPageControl = ControlHelper.FindParent<SydefenPageControl>(this);
                SetSimulationMode();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Tears down in order: base cleanup, then style, the wrapped control if it is disposable,
        /// the routed handlers, and finally the references, so no handler fires against cleared
        /// content.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Style = null;
            if (Content is IDisposable disposableControl) disposableControl.Dispose();
            RemoveAttachedEventsHandler();

            DragEnter -= EditorWrapperControl_DragEnter;
            Drop -= EditorWrapperControl_Drop;

            _SydefenPageControl = null;
            Content = null;
            DataContext = null;
        }
        /// <summary>
        /// Skipped in the designer so the design surface gets no live mouse or drag behaviour.
        /// </summary>
        private void AddAttachedEventsHandler()
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            IsVisibleChanged += EditorWrapperControl_IsVisibleChanged;
            Loaded += EditorWrapperControl_Loaded;
            PreviewMouseLeftButtonDown += EditorWrapperControl_PreviewMouseLeftButtonDown;
            // Mouse and thumb events are added with AddHandler so events raised by nested parts,
            // such as the drag control's thumb, bubble up to this wrapper and are filtered by
            // OriginalSource.
            AddHandler(MouseMoveEvent, new MouseEventHandler(DragControl_MouseMoveEvent));
            AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(DragControl_MouseLeftButtonDownEvent));
            AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(DragControl_MouseLeftButtonUpEvent));
            AddHandler(Thumb.DragCompletedEvent,
                new DragCompletedEventHandler(DragControl_DragCompletedEvent));
            AddHandler(Thumb.DragStartedEvent, new DragStartedEventHandler(DragControl_DragStarted));
            AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(DragControl_DragDelta));
        }

        /// <summary>
        /// Removing with new delegate instances works because delegates compare equal by target and
        /// method.
        /// </summary>
        private void RemoveAttachedEventsHandler()
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            IsVisibleChanged -= EditorWrapperControl_IsVisibleChanged;
            Loaded -= EditorWrapperControl_Loaded;
            PreviewMouseLeftButtonDown -= EditorWrapperControl_PreviewMouseLeftButtonDown;
            RemoveHandler(MouseMoveEvent, new MouseEventHandler(DragControl_MouseMoveEvent));
            RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(DragControl_MouseLeftButtonDownEvent));
            RemoveHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(DragControl_MouseLeftButtonUpEvent));
            RemoveHandler(Thumb.DragCompletedEvent,
                new DragCompletedEventHandler(DragControl_DragCompletedEvent));
            RemoveHandler(Thumb.DragStartedEvent, new DragStartedEventHandler(DragControl_DragStarted));
            RemoveHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(DragControl_DragDelta));
        }

        #region Public methods

        /// <summary>
        /// Only sets IsLocked; the adorner reflects the new value the next time selection or
        /// visibility changes.
        /// </summary>
        public void LockComponentForEdit(bool LockComp)
        {
            if (LockComp)
            {
                IsLocked = true;
            }
            else
            {
                IsLocked = false;
            }
        }

        /// <summary>
        /// Throws an InvalidCastException if Content is not a UserControl; callers that use "as" on
        /// the result still hit that cast first.
        /// </summary>
        public UserControl GetOriginalControl()
        {
            return (UserControl) Content;
        }

        /// <summary>
        /// Only SydefenControl content takes part in page switching; other content ignores it.
        /// </summary>
        public virtual void PrepareSwitchPage(PPCID PageID)
        {
            if (HasContent && Content is SydefenControl)
            {
                ((SydefenControl) Content).PrepareSwitchPage(PageID);
            }
        }

        /// <summary>
        /// Mirrors PrepareSwitchPage: only SydefenControl content is told that the page switch has
        /// finished.
        /// </summary>
        public virtual void AfterSwitchPageCrtl(PPCID PageID)
        {
            if (HasContent && Content is SydefenControl)
            {
                ((SydefenControl) Content).AfterSwitchPageCrtl(PageID);
            }
        }

        #endregion Public methods

        #region Component controls Methods

        /// <summary>
        /// Shows the adorner only when asked and the wrapper is Visible; any other call, including
        /// a request while hidden or collapsed, removes an existing adorner.
        /// </summary>
        private void ShowResizeAndRotateAdorner(bool ShowDecorator)
        {
            if (ShowDecorator && (Visibility == Visibility.Visible))
            {
                _ResizeAndRotateAdornerControl = ControlDecoratorProvider.CreateAndShowResizeAndRotateDecorator(this);
                AddEventHandlerToResizeAndRotateAdornerControl(_ResizeAndRotateAdornerControl);
            }
            else
            {
                // Remove the component resize adorner when they are not selected
                if (_ResizeAndRotateAdornerControl != null)
                {
                    // Handlers are detached before the adorner is destroyed, so a drag event
                    // raised during teardown cannot reach this wrapper.
                    RemoveEventHandlerToResizeAndRotateAdornerControl(_ResizeAndRotateAdornerControl);
                    ControlDecoratorProvider.HideAndDestroyResizeAndRotateDecorator(_ResizeAndRotateAdornerControl);
                    _ResizeAndRotateAdornerControl.Dispose();
                    _ResizeAndRotateAdornerControl = null;
                }
            }
        }

        private void RemoveEventHandlerToResizeAndRotateAdornerControl(
            UcResizeAndRotateAdorner ResizeAndRotateAdorner)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            ResizeAndRotateAdorner.OnComponentResizeStart -= ResizeControl_DragStarted;
            ResizeAndRotateAdorner.OnComponentResizeDelta -= ResizeControl_DragDelta;
            ResizeAndRotateAdorner.OnComponentResizeCompleted -= ResizeControl_DragCompletedEvent;
            ResizeAndRotateAdorner.OnComponentRotateStart -= RotateControl_DragStarted;
            ResizeAndRotateAdorner.OnComponentRotateDelta -= RotateControl_DragDelta;
            ResizeAndRotateAdorner.OnComponentRotateCompleted -= RotateControl_DragCompletedEvent;
        }

        private void AddEventHandlerToResizeAndRotateAdornerControl(
            UcResizeAndRotateAdorner ResizeAndRotateAdorner)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            ResizeAndRotateAdorner.OnComponentResizeStart += ResizeControl_DragStarted;
            ResizeAndRotateAdorner.OnComponentResizeDelta += ResizeControl_DragDelta;
            ResizeAndRotateAdorner.OnComponentResizeCompleted += ResizeControl_DragCompletedEvent;
            ResizeAndRotateAdorner.OnComponentRotateStart += RotateControl_DragStarted;
            ResizeAndRotateAdorner.OnComponentRotateDelta += RotateControl_DragDelta;
            ResizeAndRotateAdorner.OnComponentRotateCompleted += RotateControl_DragCompletedEvent;
        }

        #endregion Component controls Methods

        #region Events

        /// <summary>
        /// When the wrapper becomes visible again while selected and unlocked, the adorner is
        /// recreated; when it is hidden, the adorner is removed. Simulation mode never shows an
        /// adorner.
        /// </summary>
        private void EditorWrapperControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (IsSimulationOn) return;
                ShowResizeAndRotateAdorner(((bool) e.NewValue) && IsSelected && !IsLocked);
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
            }
        }

        /// <summary>
        /// Ordinary content is selected on the press itself; container content is left to the
        /// mouse-up handler so a press that starts a drag inside the container does not select it.
        /// </summary>
        private void EditorWrapperControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var ewc = sender as EditorWrapperControl;
                if (!(ewc.Content is SydefenContainerControl))
                {
                    // build for usercontrol => not necessary for element like ResourceDictonary
                    if (IsSimulationOn) return;
                    TriggerComponentSeletion(sender as EditorWrapperControl, e);
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        /// <summary>
        /// Records where the press started; that point is what TriggerComponentSeletion later
        /// compares against the release point for containers.
        /// </summary>
        private void DragControl_MouseLeftButtonDownEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((sender as EditorWrapperControl) != null)
                {
                    if (IsSimulationOn) return;
                    // to use for rubberband
                    SetStartPositionOfRubberbandSelection(sender, e);
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        /// <summary>
        /// Forwards every mouse move outside simulation mode; ShowSelectionRubberband decides
        /// whether a rubber band is actually drawn.
        /// </summary>
        private void DragControl_MouseMoveEvent(object sender, MouseEventArgs e)
        {
            try
            {
                if ((sender as EditorWrapperControl) != null)
                {
                    if (IsSimulationOn) return;
                    // only move rubberband when mouse us down and move
                    ShowSelectionRubberband(sender, e);
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        /// <summary>
        /// The counterpart of the preview handler: only container content is selected here, on
        /// release.
        /// </summary>
        private void DragControl_MouseLeftButtonUpEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var ewc = sender as EditorWrapperControl;
                if (ewc.Content is SydefenContainerControl)
                {
                    if (IsSimulationOn) return;
                    TriggerComponentSeletion(sender as EditorWrapperControl, e);
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        /// <summary>
        /// For a container, selection happens only when the stored press point equals the release
        /// point in the container's coordinates; a press at (10, 20) released at (10, 21) is
        /// treated as a drag and selects nothing.
        /// </summary>
        private void TriggerComponentSeletion(EditorWrapperControl sender, MouseButtonEventArgs e)
        {
            var ecc = sender.Content as SydefenContainerControl;
            if (ecc != null)
            {
                // Container control - so check whether the mouse down and mouse up was not just a drag
                if (_MouseDownStartPoint != null && (_MouseDownStartPoint == e.GetPosition(ecc)))
                {
                    DoTiggerSelectComponents(sender, e);
                }
            }
            else
            {
                DoTiggerSelectComponents(sender, e);
            }
        }

        /// <summary>
        /// With Ctrl held, the click toggles this component in the multi-selection; without Ctrl,
        /// an already selected component leaves the current selection as it is, and an unselected
        /// one becomes the single selection. Focus moves to the wrapper in every case.
        /// </summary>
        private void DoTiggerSelectComponents(EditorWrapperControl ewc, MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (ewc.IsSelected)
                {
                    DeselectAdditionalComponent(ComponentID);
                }
                else
                {
                    SelectAdditionalComponent(ComponentID);
                }
            }
            else
            {
                if (!ewc.IsSelected) SelectSingleComponent(ComponentID);
            }

            ewc.Focus();
        }

        /// <summary>
        /// At drag end, a nonzero accumulated change from MoveComponent is reported as a delta
        /// through OnComponentMoved; otherwise a nonzero thumb change reports the current position
        /// through OnComponentMove.
        /// </summary>
        private void DragControl_DragCompletedEvent(object sender, DragCompletedEventArgs e)
        {
            try
            {
                if (e.OriginalSource is DragControl && OnComponentMoved != null)
                {
                    if ((MoveComponent.LeftChange != 0) || (MoveComponent.TopChange != 0))
                        OnComponentMoved(new Point(MoveComponent.LeftChange, MoveComponent.TopChange));
                    else if ((e.HorizontalChange != 0.0) || (e.VerticalChange != 0.0))
                        OnComponentMove(new Point((int) (Canvas.GetLeft(this) + 0.5), (int) (Canvas.GetTop(this) + 0.5)));
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        /// <summary>
        /// Only the drag control's thumb starts a move; resize and rotate thumbs raise the same
        /// routed events but are handled by their own adorner handlers.
        /// </summary>
        private void DragControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            try
            {
                if (e.OriginalSource is DragControl)
                {
                    MoveComponent.SetStartParameter(this);
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        private void DragControl_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                if (e.OriginalSource is DragControl)
                {
                    // MoveComponent repositions the wrapper first, so the position read back from
                    // Canvas for the event is the already-moved one.
                    MoveComponent.Move(this, new Vector(e.HorizontalChange, e.VerticalChange));
                    if (OnComponentMove != null)
                        if ((e.HorizontalChange != 0.0) || (e.VerticalChange != 0.0))
                            OnComponentMove(new Point((int) (Canvas.GetLeft(this) + 0.5),
                                (int) (Canvas.GetTop(this) + 0.5)));
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        /// <summary>
        /// Same pattern as a move: a nonzero change of position or size recorded by ResizeComponent
        /// goes out through OnComponentResized, otherwise the current rounded position and size go
        /// out through OnComponentResize.
        /// </summary>
        private void ResizeControl_DragCompletedEvent(object sender, DragCompletedEventArgs e)
        {
            try
            {
                if (e.OriginalSource is ResizeControl && OnComponentResized != null)
                {
                    if ((ResizeComponent.LeftChange != 0) || (ResizeComponent.TopChange != 0) ||
                        (ResizeComponent.WidthChange != 0) || (ResizeComponent.HeightChange != 0))
                        OnComponentResized(new Point(ResizeComponent.LeftChange, ResizeComponent.TopChange),
                            new Point(ResizeComponent.WidthChange, ResizeComponent.HeightChange));
                    else if ((e.HorizontalChange != 0.0) || (e.VerticalChange != 0.0))
                        OnComponentResize(new Point((int) (Canvas.GetLeft(this) + 0.5), (int) (Canvas.GetTop(this) + 0.5)),
                            new Point((int) (Width + 0.5), (int) (Height + 0.5)));
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        private void ResizeControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            try
            {
                if (e.OriginalSource is ResizeControl)
                {
                    // Captures the starting geometry in ResizeComponent, which the later Resize
                    // calls and the completed handler measure against.
                    ResizeComponent.SetStartParameter(this);
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        private void ResizeControl_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                if (e.OriginalSource is ResizeControl)
                {
                    // The dragged thumb's vertical and horizontal alignment tell ResizeComponent
                    // which edges move, so a top-left handle shifts position as well as size.
                    ResizeComponent.Resize(this, new Vector(e.HorizontalChange, e.VerticalChange),
                        ((Thumb) e.OriginalSource).VerticalAlignment, ((Thumb) e.OriginalSource).HorizontalAlignment);
                    if (OnComponentResize != null)
                        if ((e.HorizontalChange != 0.0) || (e.VerticalChange != 0.0))
                            OnComponentResize(
                                new Point((int) (Canvas.GetLeft(this) + 0.5), (int) (Canvas.GetTop(this) + 0.5)),
                                new Point((int) (Width + 0.5), (int) (Height + 0.5)));
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        /// <summary>
        /// At rotation end, a changed angle is reported through OnComponentRotated and an unchanged
        /// one through OnComponentRotate; the new angle is reduced modulo 360, so 370 is reported
        /// as 10.
        /// </summary>
        private void RotateControl_DragCompletedEvent(object sender, DragCompletedEventArgs e)
        {
            try
            {
                if (e.OriginalSource is RotateControl)
                {
                    if (OnComponentRotated != null)
                        if (RotateComponent.OldAngle != RotateComponent.NewAngle)
                            OnComponentRotated(RotateComponent.OldAngle, RotateComponent.NewAngle % 360);
                        else
                            OnComponentRotate(RotateComponent.OldAngle, RotateComponent.NewAngle % 360);

                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        private void RotateControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            try
            {
                if (e.OriginalSource is RotateControl)
                {
                    RotateComponent.SetStartParameter(this);
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        private void RotateControl_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                if (e.OriginalSource is RotateControl)
                {
                    // Rotate takes only the wrapper, not the thumb delta, so RotateComponent works
                    // out the angle itself from the state captured at drag start.
                    RotateComponent.Rotate(this);
                    if (OnComponentRotate != null)
                        if (RotateComponent.OldAngle != RotateComponent.NewAngle)
                            OnComponentRotate(RotateComponent.OldAngle, RotateComponent.NewAngle % 360);
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }

        #endregion Events

        #region Dependency Properties

        /// <summary>
        /// Defaults to false and has no change callback, so changing it does not by itself add or
        /// remove the adorner.
        /// </summary>
        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.Register("IsLocked", typeof(bool), typeof(EditorWrapperControl),
                new FrameworkPropertyMetadata(false));

        #endregion Dependency Properties

        #region Componen Selection

        private void SelectSingleComponent(PPCID comppageID)
        {
            OnSelectSingleComponent?.Invoke(comppageID);
        }

        private void DeselectAdditionalComponent(PPCID comppageID)
        {
            OnDeselectAdditionalComponent?.Invoke(comppageID);
        }


        #endregion Componen Selection

        #region Overrides

        /// <summary>
        /// Before loading, nothing is applied here, because the Loaded handler calls
        /// SetSimulationMode once the control is in the tree; after that, the wrapped control is
        /// also told when it implements IImplementOnSimulationChanged.
        /// </summary>
        protected override void OnIsSimulationOnChanged(DependencyPropertyChangedEventArgs args)
        {
            // When the control is loaded, the simulationmode must be set
            if (IsLoaded)
            {
                SetSimulationMode();
                (GetOriginalControl() as IImplementOnSimulationChanged)?.OnSimulationChanged(IsSimulationOn);
            }
        }

        /// <summary>
        /// Simulation mode ignores selection. A locked wrapper always loses its adorner. Otherwise
        /// the adorner follows the new selection state, and a wrapper still in edit mode is toggled
        /// out of it.
        /// </summary>
        protected override void OnSelectedOnChanged(DependencyPropertyChangedEventArgs args)
        {
            try
            {
                if (IsSimulationOn) return;
                if (IsLocked)
                {
                    ShowResizeAndRotateAdorner(false);
                    return;
                }
                ShowResizeAndRotateAdorner((bool) args.NewValue);
                if (IsEditMode)
                {
                    OnComponentToggleEditMode();
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
            }
        }

        /// <summary>
        /// Simulation on leaves edit mode on both wrapper and content, makes the content focusable
        /// and removes the adorner; simulation off restores the default style and stops the content
        /// taking focus. Non-container content must be a UserControl or the cast throws.
        /// </summary>
        private void SetSimulationMode()
        {
            // only set the mode if the component is not a container
            // if it is a container the contained components are set also to the mode
            if (IsSydefenContainerControl == false)
            {
                if (IsSimulationOn)
                {
                    // is simulated => set to readmode, set focus to this
                    IsEditMode = false;
                    var oc = (UserControl) Content;
                    if (oc is IHasEditModeControl hemc)
                    {
                        hemc.IsEditMode = false;
                    }

                    this.SetResourceReference(StyleProperty, "SydefenWrapperControlSimulationOn");
                    oc.Focusable = true;
                    ShowResizeAndRotateAdorner(false);
                }
                else
                {
                    this.SetResourceReference(StyleProperty, "SydefenWrapperControlSimulationOff");
                    ((UserControl) Content).Focusable = false;
                }
            }
        }

		/// <summary>
		/// Undo is passed to the wrapped control only in edit mode and only when it implements
		/// IHasEditModeControl.
		/// </summary>
		protected override void OnUndoShape()
		{
			base.OnUndoShape();

            if (!IsEditMode)
				return;

            if (GetOriginalControl() is IHasEditModeControl hemc)
            {
                hemc.UndoShape();
            }
		}

		/// <summary>
		/// Same guard as OnUndoShape; the request reaches the content as CleanShape.
		/// </summary>
		protected override void OnClearShape()
		{
			base.OnClearShape();

            if (!IsEditMode)
				return;

            if (GetOriginalControl() is IHasEditModeControl hemc)
            {
                hemc.CleanShape();
            }
        }

        /// <summary>
        /// A fresh PPCID is passed by ref so the content can change it; the content must implement
        /// IImplementOnSave or the cast throws.
        /// </summary>
        protected override void OnSetEditMode(bool EditMode)
        {
            base.OnSetEditMode(EditMode);
            var i = PPCID.Create();
            ((IImplementOnSave) GetOriginalControl()).OnSetEditMode(EditMode, ref i);
        }

        /// <summary>
        /// Lets callers outside the wrapper raise OnEditModeChanged with their own state and ID.
        /// </summary>
        public void FireEditModeChanged(bool EditMode, PPCID ID)
        {
            OnEditModeChanged?.Invoke(EditMode, ID);
        }

		/// <summary>
		/// Saves the content, then tells it to leave edit mode and raises OnEditModeChanged with
		/// false and whatever ID the content left in the ref argument.
		/// </summary>
		protected override void OnComponentOnSave()
		{
			base.OnComponentOnSave();

            // SAVE THE SHAPE
			(GetOriginalControl() as IImplementOnSave)?.OnSave();

			var i = PPCID.Create();
			((IImplementOnSave)GetOriginalControl()).OnSetEditMode(false, ref i);
			OnEditModeChanged?.Invoke(false, i);
		}
		protected override void OnComponentToggleEditMode()
		{
			base.OnComponentToggleEditMode();
            ToggleEditMode();
        }

		/// <summary>
		/// Entering edit mode borrows the container style and makes the content focusable; leaving
		/// it clears the content's edit flag and calls SetSimulationMode, which restores the
		/// simulation-off style for non-container wrappers.
		/// </summary>
		private void ToggleEditMode()
		{
			if (IsSimulationOn) return;
			IsEditMode = !IsEditMode;
			if (IsEditMode)
			{
				var oc = (UserControl) Content;
                this.SetResourceReference(StyleProperty, "SydefenWrapperContainerControl");
                ((UserControl)Content).Focusable = true;

                if (oc is IHasEditModeControl hemc)
                {
                    hemc.IsEditMode = true;
                }
            }
            else
            {
                var oc = (UserControl)Content;
                if (oc is IHasEditModeControl hemc)
                {
                    hemc.IsEditMode = false;
                }
                SetSimulationMode();
            }
		}
        #endregion Overrides
    }
}
