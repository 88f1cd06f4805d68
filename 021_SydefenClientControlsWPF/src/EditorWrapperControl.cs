/*
 * Wraps a single component control so the editor and the client can style, select, lock and
 * dispose it in one way. The constructors pick a style by whether the wrapped control is a
 * container. In editor mode they hook the Loaded and mouse handlers that reapply the style and
 * turn left clicks into selection events. Plain components select on mouse-down, but containers
 * select only on a mouse-up at exactly the point of the mouse-down, so a press that moves before
 * release does not select the container. Selection is reported outward through the two events,
 * keyed by the component ID stored in Tag.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentProvider.BasicControls.WPF;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.ComponentModel;

namespace Sydefen.Client.Controls.WPF
{
    public class EditorWrapperControl : SydefenWrapperBaseClass, IEditorWrapperControl
    {

        /// <summary>
        /// Parent ID recorded by the page when this wrapper is placed on the canvas or in a
        /// container.
        /// </summary>
        PPCID _ParentID;
        bool _IsMasterPageControl = false;
        /// <summary>
        /// True only when the page put this wrapper inside a container control rather than on the
        /// canvas.
        /// </summary>
        bool _IsSydefenContainerChild = false;
        /// <summary>
        /// Set by the constructors from the wrapped content; container wrappers keep their
        /// container style and are left out of simulation restyling.
        /// </summary>
        bool _IsSydefenContainerControl = false;

        static EditorWrapperControl()
        {
            // Points the default style key at this type, so a theme style defined for
            // EditorWrapperControl is used rather than one for the base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorWrapperControl), new FrameworkPropertyMetadata(typeof(EditorWrapperControl)));
        }

        public event ComponentSelectionDelegate OnSelectSingleComponent;
        public event ComponentSelectionDelegate OnDeselectAdditionalComponent;

        #region Properties

        public PPCID ComponentID
        {
            // The component ID is the Tag value, the same value the page's container search
            // compares against.
            get { return (PPCID)this.Tag; }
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
            get
            {
                return _IsSydefenContainerChild;
            }
            set
            {
                _IsSydefenContainerChild = value;
            }
        }

        public bool IsSydefenContainerControl
        {
            get
            {
                return _IsSydefenContainerControl;
            }
            set
            {
                _IsSydefenContainerControl = value;
            }
        }

        /// <summary>
        /// Backed by IsLockedProperty with a default of false, so styles and bindings can react
        /// when a component is locked.
        /// </summary>
        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        #region Dependency Properties

        /// <summary>
        /// Identifies the IsLocked dependency property.
        /// </summary>
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.Register("IsLocked", typeof(bool), typeof(EditorWrapperControl), new FrameworkPropertyMetadata(false));


        #endregion // Dependency Properties

        #endregion // Properties

        #region Callbacks

        #region IsSimulationOn Callbacks

        protected override void OnIsSimulationOnChanged(DependencyPropertyChangedEventArgs args)
        {
            // Before the wrapper is loaded, the change is left to the Loaded handler, when that
            // handler is attached, which applies the current mode at load time.
            if (this.IsLoaded)
                SetSimulationMode();
        }


        private void SetSimulationMode()
        {
            // Containers keep the "SydefenWrapperContainerControl" style in both modes and are
            // never given a simulation style.
            if (!IsSydefenContainerControl)
            {
                // The mode also decides keyboard focus for the wrapped control: it is focusable
                // while simulating and not focusable while editing. Content must be a UserControl
                // here, or the cast throws InvalidCastException.
                if ((bool)GetValue(IsSimulationOnProperty))
                {
                    this.SetResourceReference(FrameworkElement.StyleProperty, "SydefenWrapperControlSimulationOn");
                    ((UserControl)Content).Focusable = true;
                }
                else
                {
                    this.SetResourceReference(FrameworkElement.StyleProperty, "SydefenWrapperControlSimulationOff");
                    ((UserControl)Content).Focusable = false;
                }
            }
        }


        #endregion // IsSimulationOn Callbacks


        #region IsSelected callbacks

        protected override void OnSelectedOnChanged(DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion // IsSelected callbacks

        #endregion // Callbacks

        #region Constructors / Dispose

        /// <summary>
        /// Non-container content starts in the simulation-off style, and the event handlers are
        /// always hooked.
        /// </summary>
        public EditorWrapperControl(object ecvm, System.Windows.Controls.Control ctrl)
        {
            this.DataContext = ecvm;
            this.Content = ctrl;

            // Centres the render transform origin, so any transform applied to the wrapper works
            // around its middle.
            this.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);

            if (this.Content is SydefenContainerControl)
            {
                this.IsSydefenContainerControl = true;
                this.SetResourceReference(FrameworkElement.StyleProperty, "SydefenWrapperContainerControl");
            }
            else
            {
                this.IsSydefenContainerControl = false;
                this.SetResourceReference(FrameworkElement.StyleProperty, "SydefenWrapperControlSimulationOff");
            }

            AddAttachedEventsHandler();
        }


        /// <summary>
        /// ClientMode picks the starting style for non-container content, with simulation on in the
        /// client. It also decides whether handlers are hooked, so a client-mode wrapper gets no
        /// Loaded or mouse handlers and never raises selection events.
        /// </summary>
        public EditorWrapperControl(object ecvm, System.Windows.Controls.Control ctrl, bool ClientMode)
        {
            _InClientMode = ClientMode;

            this.DataContext = ecvm;
            this.Content = ctrl;

            this.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);

            if (this.Content is SydefenContainerControl)
            {
                this.IsSydefenContainerControl = true;
                this.SetResourceReference(FrameworkElement.StyleProperty, "SydefenWrapperContainerControl");
            }
            else
            {
                this.IsSydefenContainerControl = false;

                if (ClientMode)
                    this.SetResourceReference(FrameworkElement.StyleProperty, "SydefenWrapperControlSimulationOn");
                else
                    this.SetResourceReference(FrameworkElement.StyleProperty, "SydefenWrapperControlSimulationOff");
            }

            if (!ClientMode)
            {
                AddAttachedEventsHandler();
            }
            
        }

        private void EditorWrapperControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exceptions from SetSimulationMode, such as a failed cast when the content is not
                // a UserControl, are traced instead of interrupting loading.
                SetSimulationMode();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Clears the style, disposes wrapped content that implements IDisposable, then
            // detaches the handlers. Removing handlers that were never attached, as in client
            // mode, has no effect on C# events.
            base.Dispose();

            this.Style = null;
            if (this.Content is IDisposable)
                ((IDisposable)this.Content).Dispose();
            RemoveAttachedEventsHandler();
        }

        #endregion // Constructors / Dispose

        private void AddAttachedEventsHandler()
        {

            // In the designer no handlers are hooked, and RemoveAttachedEventsHandler makes the
            // same check so adding and removing stay symmetric.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.IsVisibleChanged += EditorWrapperControl_IsVisibleChanged;
            this.Loaded += EditorWrapperControl_Loaded;
            this.PreviewMouseLeftButtonDown += EditorWrapperControl_PreviewMouseLeftButtonDown;
            this.PreviewMouseLeftButtonUp += DragControl_MouseLeftButtonUpEvent;
        }

        private void RemoveAttachedEventsHandler()
        {

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.IsVisibleChanged -= EditorWrapperControl_IsVisibleChanged;
            this.Loaded -= EditorWrapperControl_Loaded;
            this.PreviewMouseLeftButtonDown -= EditorWrapperControl_PreviewMouseLeftButtonDown;
            this.PreviewMouseLeftButtonUp -= DragControl_MouseLeftButtonUpEvent;
        }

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
        /// Casts Content to UserControl; the page's container lookup relies on this to reach the
        /// SydefenContainerControl inside a wrapper.
        /// </summary>
        public System.Windows.Controls.UserControl GetOriginalControl()
        {
            return (System.Windows.Controls.UserControl)Content;
        }

        #region Events

        private void EditorWrapperControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
            }
            catch (System.Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        private void EditorWrapperControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Plain components select at once on mouse-down, but only while editing. Container
                // wrappers only record the start point here, in both modes, and the mouse-up
                // handler decides whether to select.
                if (!((sender as EditorWrapperControl).Content is SydefenContainerControl) && !this.IsSimulationOn)
                {
                    TriggerComponentSeletion(sender as EditorWrapperControl, e);
                }
                else if ((sender as EditorWrapperControl).Content is SydefenContainerControl)
                {
                    // A container selects on mouse-up only at the point recorded here.
                    _MouseDownStartPoint = e.GetPosition((sender as EditorWrapperControl).Content as SydefenContainerControl);
                }
            }
            catch (System.Exception Ex)
            {
                SimpleTrace.Warning(Ex.ToString());
            }
        }


        private void DragControl_MouseLeftButtonDownEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(sender is EditorWrapperControl)
                { 
                    bool bok = IsSimulationOn;
                }
            }
            catch (System.Exception Ex)
            {
                SimpleTrace.Warning(Ex.ToString());
            }
        }

        private void DragControl_MouseMoveEvent(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender is EditorWrapperControl)
                {
                    bool bok = IsSimulationOn;
                }
            }
            catch (System.Exception Ex)
            {
                SimpleTrace.Warning(Ex.ToString());
            }
        }

        private void DragControl_MouseLeftButtonUpEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Containers are selected here, on release, and only while editing.
                if ((sender as EditorWrapperControl).Content is SydefenContainerControl && !this.IsSimulationOn)
                {
                    TriggerComponentSeletion(sender as EditorWrapperControl, e);
                }

            }
            catch (System.Exception Ex)
            {
                SimpleTrace.Warning(Ex.ToString());
            }
        }

        /// <summary>
        /// For a container, the mouse-up position must equal the recorded mouse-down position
        /// exactly, both measured relative to the container. Down at (10,20) and up at (10,20)
        /// selects, while up at (11,20) does not. Any other content selects without this check.
        /// </summary>
        private void TriggerComponentSeletion(EditorWrapperControl sender, MouseButtonEventArgs e)
        {

            SydefenContainerControl ecc = sender.Content as SydefenContainerControl;
            if (ecc != null)
            {
                System.Windows.Point? ClickStart = _MouseDownStartPoint;
                System.Windows.Point ClickEnd = e.GetPosition(ecc);
                if (ClickStart == ClickEnd)
                    DoTiggerSelectComponents(sender, e);
            }
            else
            {
                DoTiggerSelectComponents(sender, e);
            }
        }

        private void DoTiggerSelectComponents(EditorWrapperControl ewc, MouseButtonEventArgs e)
        {
            // With Ctrl held, the click toggles this component in a multi-selection. Without Ctrl,
            // only an unselected component raises single selection, so clicking one that is
            // already selected leaves the current selection as it is.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                // Element selektiert aber nicht als ComponentSelection: entferne aus den Controlls
                if (ewc.IsSelected)
                {
                    DeselectAdditionalComponent(this.ComponentID);
                }
                else
                // insert into selected list
                {
                    SelectAdditionalComponent(this.ComponentID);
                }
            }
            else if(!ewc.IsSelected)
            {
                SelectSingleComponent(this.ComponentID);
            }
            // Focus moves to the wrapper in every case, including when no event was raised.
            ewc.Focus();
            
        }

        /// <summary>
        /// Raises the event only when it has a subscriber; otherwise the click has no outward
        /// effect.
        /// </summary>
        private void SelectSingleComponent(PPCID comppageID)
        {
            if(OnSelectSingleComponent != null)
                OnSelectSingleComponent(comppageID);
        }

        private void DeselectAdditionalComponent(PPCID comppageID)
        {
            if (OnDeselectAdditionalComponent != null)
                OnDeselectAdditionalComponent(comppageID);
        }
        #endregion
        public virtual void PrepareSwitchPage(PPCID PageID)
        {
            // Page switch notifications are passed on only when the content is an SydefenControl;
            // other content is left untouched.
            if (this.HasContent && Content is SydefenControl)
            {
                ((SydefenControl)Content).PrepareSwitchPage(PageID);
            }
        }
        /// <summary>
        /// Passes the after-switch notification on under the same condition as PrepareSwitchPage.
        /// </summary>
        public virtual void AfterSwitchPageCrtl(PPCID PageID)
        {
            if (this.HasContent && Content is SydefenControl)
            {
                ((SydefenControl)Content).AfterSwitchPageCrtl(PageID);
            }
        }
    }
}
