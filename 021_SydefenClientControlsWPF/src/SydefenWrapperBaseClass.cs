/*
 * Base content control for page components: it keeps selection and simulation state as dependency
 * properties, forwards their changes to virtual hooks for subclasses, and lets subclasses ask the
 * page to clear its selection or to add a component to it through two events. Select also moves
 * keyboard focus to the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.Client.Controls.WPF {

    /// <summary>
    /// Moves and resizes report their changes as System.Drawing points, a resize adding the height
    /// and width change; rotation reports the old and new angle.
    /// </summary>
    public delegate void ComponentSelectionDelegate(PPCID ComponentID);
    public delegate void ClearPageSelectionDelegate(PPCID PageID);
    public delegate void ComponentMoveDelegate(System.Drawing.Point PositionChange);
    public delegate void ComponentResizedDelegate(System.Drawing.Point PositionChange, System.Drawing.Point HeightWidthChange);
    public delegate void ComponentRotateDelegate(double OldAngle, double NewAngle);

    #region "Editor"

    public class SydefenWrapperBaseClass : ContentControl, IDisposable {

        public event ClearPageSelectionDelegate OnClearPageSelection;
        public event ComponentSelectionDelegate OnSelectAdditionalComponent;

        protected System.Windows.Point? _SelectionStartPoint;
        protected System.Windows.Point? _MouseDownStartPoint;

        protected bool _InClientMode;

        public SydefenWrapperBaseClass() {
            
        }

        public virtual void Dispose()
        {
        }


        /// <summary>
        /// The change callback runs inside the IsSelected setter, before focus moves; if the
        /// control is already selected, no callback fires and only focus is taken.
        /// </summary>
        public void Select() {
            IsSelected = true;
            this.Focus();
        }

        public void Deselect() {
            IsSelected = false;
        }

        #region "Properties"

        /// <summary>
        /// Registered with EditorWrapperControl as owner type; the callback passes each change to
        /// the instance's OnSelectedOnChanged, and any exception along the way is traced instead of
        /// reaching the setter.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(EditorWrapperControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectedOnChangedDP)));
        public bool IsSelected {
            get { return (bool)GetValue(IsSelectedProperty); }
            set {
                SetValue(IsSelectedProperty, value);
            }
        }
        static void OnSelectedOnChangedDP(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            try {
                (obj as EditorWrapperControl).OnSelectedOnChanged(args);
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Empty hook; subclasses override it to react to selection changes.
        /// </summary>
        protected virtual void OnSelectedOnChanged(DependencyPropertyChangedEventArgs args) {
            
        }

        /// <summary>
        /// Same forwarding pattern as IsSelected, into OnIsSimulationOnChanged.
        /// </summary>
        public static readonly DependencyProperty IsSimulationOnProperty = DependencyProperty.Register("IsSimulationOn", typeof(bool), typeof(EditorWrapperControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnIsSimulationOnChangedDP)));
        public bool IsSimulationOn {
            get { return (bool)GetValue(IsSimulationOnProperty); }
            set {
                SetValue(IsSimulationOnProperty, value);
            }
        }
        static void OnIsSimulationOnChangedDP(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            try {
                (obj as EditorWrapperControl).OnIsSimulationOnChanged(args);
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
            }
        }
        
        protected virtual void OnIsSimulationOnChanged(DependencyPropertyChangedEventArgs args) {

        }

        #endregion

        #region "helpers"

        /// <summary>
        /// Each helper raises its event only when a handler is attached; with no subscriber the
        /// call does nothing.
        /// </summary>
        protected void ClearPageSelection(PPCID PageID) {
            if( OnClearPageSelection != null) OnClearPageSelection(PageID);
        }

        protected void SelectAdditionalComponent(PPCID comppageID) {
            if( OnSelectAdditionalComponent!= null) OnSelectAdditionalComponent(comppageID);
        }

        #endregion

    }

    #endregion

}
