/*
 * A WPF user control that hosts one editor page inside a ZoomAndPan control, shows a sizable
 * background grid, and reports zoom changes as whole percentages through OnNotifyZoomValueChanged.
 * Load applies the zoom and grid visibility, places a content control, and binds the grid's width
 * and height to the Width and Height of that content's DataContext. Clear and Unload remove those
 * bindings and the content. With Control held, the mouse wheel zooms in 0.1 steps between 0.1 and
 * 2, a drag pans, and a double-click fits the page. The theme from XpfThemeManager is mirrored
 * into CurrentTheme, which raises PropertyChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using ZoomAndPan;
using Sydefen.Utils;

using DevExpress.Xpf.Core;


namespace Sydefen.Editor.WpfControls
{
    /// <summary>
    /// Interaction logic for EditorPageContainerControl.xaml
    /// </summary>
    public partial class EditorPageContainerControl : UserControl, IEditorPageContainerControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region -- Konstanten --

        /// <summary>
        /// For example, an actual scroller width of 500 is reported as 495.
        /// </summary>
        private const double DELTA_SIZE_SCROLLBAR = 5.0;      // Größe der Scrollbar, die bei der Berechnung der ActualWidth und -Height berücksichtigt werden muss

        /// <summary>
        /// These hold the grid size bindings only between Load and Clear, and Clear sets them back
        /// to null after removing the bindings from the grid.
        /// </summary>
        private Binding _GridWidthBinding = null;
        private Binding _GridHeightBinding = null;

        bool SimulationMode = false;

        #endregion


        #region -- Felder --

        public Theme CurrentTheme
        {
            get { return _CurrentTheme; }
            set { _CurrentTheme = value; OnPropertyChanged("CurrentTheme"); }
        }

        #endregion


        #region -- Lokale Datenfelder --

        /// <summary>
        /// Starts as a Theme named "None" until OnInitialized copies the current theme into it.
        /// </summary>
        Theme _CurrentTheme = new Theme("None");

        /// <summary>
        /// Both points are recorded on a Control+mouse down; panning measures the drag against the
        /// second one, which is in _EditorGrid coordinates.
        /// </summary>
        private Point origZoomAndPanControlMouseDownPoint = new Point();
        private Point origContentMouseDownPoint = new Point();

        private MouseButton _MouseButtonDown = MouseButton.Left;
        private bool _GridVisibleState = true;

        /// <summary>
        /// Set to Panning by a Control+mouse down and back to None on every mouse up; mouse moves
        /// pan only while it is Panning.
        /// </summary>
        private MouseHandlingMode _MouseHandlingMode = MouseHandlingMode.None;

        #endregion


        #region -- Konstruktion --

        public EditorPageContainerControl()
        {
            // Setting DataContext before InitializeComponent lets XAML bindings without an
            // explicit source resolve against this instance.
            DataContext = this;
            InitializeComponent();
        }

        #endregion


        #region -- Ereignisse --
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // The handler is removed before it is added, so repeated initialization leaves a
            // single subscription; any exception is traced and initialization still completes.
            try
            {

                // Setze das anfängliche Theme
                CurrentTheme = XpfThemeManager.CurrentTheme;

                // Verknüpfe einen Ereignishandler mit dem Themenwechsel
                XpfThemeManager.OnThemeChanged -= new XpfThemeManager.ThemeChangedDelegate(XpfThemeManager_OnThemeChanged);
                XpfThemeManager.OnThemeChanged += new XpfThemeManager.ThemeChangedDelegate(XpfThemeManager_OnThemeChanged);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Going through the CurrentTheme setter raises PropertyChanged, so bound elements pick up
        /// the new theme.
        /// </summary>
        private void XpfThemeManager_OnThemeChanged(Theme theme)
        {
            CurrentTheme = theme;
        }

        /// <summary>
        /// Carries the scale as an integer percent, e.g. ContentScale 1.25 gives 125; it is raised
        /// by UpdateZoomValue, AnimatedScaleToFit and the Ctrl+wheel handler.
        /// </summary>
        public event NotifyZoomValueChangedDelegate OnNotifyZoomValueChanged;

        #endregion


        #region -- Funktionen --

        /// <summary>
        /// The state is stored as well as applied, because Load applies it again to the grid.
        /// </summary>
        public void SetGridVisible(bool State)
        {
            _GridVisibleState = State;
            UpdateGridVisibleState(_GridVisibleState);
        }

        private void UpdateGridVisibleState(bool State)
        {
            if (State == true)
            {
                _EditorGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden, unlike Collapsed, keeps the grid's space in the layout.
                _EditorGrid.Visibility = Visibility.Hidden;
            }
        }

        public double GridOpacity
        {
            set { _EditorGrid.Opacity = value; }
        }

        /// <summary>
        /// Die DependenyProperty für den Linien-Strichstärke des Grids
        /// </summary>
        public static readonly DependencyProperty GridLineStrokeThicknessProperty =
                                DependencyProperty.Register("GridLineStrokeThickness",
                                typeof(double),
                                typeof(EditorPageContainerControl),
                                new UIPropertyMetadata(0.5));

        /// <summary>
        /// Gets or sets the line stroke thickness of the grid.
        /// </summary>
        /// <value>The line stroke thickness.</value>
        public double GridLineStrokeThickness
        {
            // Defaults to 0.5 through the property metadata and is also set by SetGridSize.
            get { return (double)GetValue(GridLineStrokeThicknessProperty); }
            set
            {
                SetValue(GridLineStrokeThicknessProperty, value);
            }
        }

        #region Grid Properties

        /// <summary>
        /// Die DependenyProperty für die GridRect.
        /// </summary>
        public static readonly DependencyProperty GridRectProperty =
                                DependencyProperty.Register("GridRect",
                                typeof(Rect),
                                typeof(EditorPageContainerControl),
                                new FrameworkPropertyMetadata(new Rect(0, 0, 10, 10)));

        /// <summary>
        /// Gets or sets the grid rect.
        /// </summary>
        /// <value>The grid rect.</value>
        public Rect GridRect
        {
            get { return (Rect)GetValue(GridRectProperty); }
            set
            {
                SetValue(GridRectProperty, value);
            }
        }

        /// <summary>
        /// Die DependenyProperty für die GridColor.
        /// </summary>
        public static readonly DependencyProperty GridColorProperty =
                                DependencyProperty.Register("GridColor",
                                typeof(SolidColorBrush),
                                typeof(EditorPageContainerControl),
                                new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Gainsboro)));

        /// <summary>
        /// Gets or sets the grid color.
        /// </summary>
        /// <value>The grid color.</value>
        public SolidColorBrush GridColor
        {
            get { return (SolidColorBrush)GetValue(GridColorProperty); }
            set
            {
                SetValue(GridColorProperty, value);
            }
        }

        #endregion // GridRect


        /// <summary>
        /// Zugriff auf die aktuelle Breite des Scrollviewers
        /// </summary>
        public double UIScrollViewerActualWidth
        {
            get { return this.scroller.ActualWidth - DELTA_SIZE_SCROLLBAR; }
        }

        /// <summary>
        /// Zugriff auf die aktuelle Höhe des Scrollviewers
        /// </summary>
		public double UIScrollViewerActualHeight
		{
			get { return this.scroller.ActualHeight - DELTA_SIZE_SCROLLBAR; }
		}

		public void SetGridSize(int Size, double LineThickness = 0.5)
		{
			// A size of zero or less is ignored and leaves the rect and thickness unchanged; a
			// size of 20 gives a 20×20 cell rect at (0,0).
			if(Size > 0)
			{
				Rect newRect = new Rect(0, 0, Convert.ToDouble(Size), Convert.ToDouble(Size));
				GridRect = newRect;
				GridLineStrokeThickness = LineThickness;
			}
		}

		public void Load(ContentControl cntrl, int ZoomValue)
        {
			// Zoom and grid visibility are applied before the content is swapped.
			UpdateZoomValue(ZoomValue);
			UpdateGridVisibleState(_GridVisibleState);

			// When content is already present, Clear first removes the old size bindings and
			// content; both branches then assign cntrl.
			if (_PageContentControl.Content != null)
            {
                this.Clear();
                _PageContentControl.Content = cntrl;
            }
            else
            {
                _PageContentControl.Content = cntrl;
            }

            // Erzeuge eine Bindung für die Breite des Grids
            _GridWidthBinding = new Binding();
            _GridWidthBinding.Path = new PropertyPath("Width");
            // cntrl must not be null. The source is the DataContext object captured at this
            // moment, so a later change of cntrl.DataContext does not move the binding.
            _GridWidthBinding.Source = cntrl.DataContext;
            _EditorGrid.SetBinding(Canvas.WidthProperty, _GridWidthBinding);

            // Erzeuge eine Bindung für die Höhe des Grids
            _GridHeightBinding = new Binding();
            _GridHeightBinding.Path = new PropertyPath("Height");
            _GridHeightBinding.Source = cntrl.DataContext;
            _EditorGrid.SetBinding(Canvas.HeightProperty, _GridHeightBinding);
        }

        public void Unload()
        {
            this.Clear();
        }

        public ContentControl GetContent()
        {
            // Yields null whenever the hosted content is not a ContentControl.
            return (_PageContentControl.Content as ContentControl); // Für die Standarddarstellung liefert das hier ein Null
        }

        private void UpdateZoomValue(int ZoomValue)
        {
            // The percent becomes a scale factor (150 gives 1.5); the event then reports the scale
            // read back from the control.
            ZoomAndPanControl.ContentScale = ZoomValue / 100.0;

            if (OnNotifyZoomValueChanged != null)
            {
                OnNotifyZoomValueChanged(Convert.ToInt32(ZoomAndPanControl.ContentScale * 100));
            }
        }

        public void ScaleToFit()
        {
            try
            {
                if (_PageContentControl == null)
                {
                    return;
                }
                // Zooms to a rect at the origin sized to the rendered page, so the whole page fits
                // the view; exceptions are traced at debug level and swallowed.
                ZoomAndPanControl.ZoomTo(new Rect(0, 0, _PageContentControl.ActualWidth, _PageContentControl.ActualHeight));
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
				return;
			}
        }

        /// <summary>
        /// Fits the page through ScaleToFit and then reports the resulting scale as a percent,
        /// since ScaleToFit raises no notification of its own.
        /// </summary>
        public void AnimatedScaleToFit()
        {
            try
            {
                if (_PageContentControl == null)
                {
                    return;
                }

                ScaleToFit();

                if (OnNotifyZoomValueChanged != null)
                {
                    OnNotifyZoomValueChanged(Convert.ToInt32(ZoomAndPanControl.ContentScale * 100));
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Removing the bindings stops the grid from following the old page's DataContext; any
        /// exception is traced and not rethrown.
        /// </summary>
        private void Clear()
        {
            try
            {
                BindingOperations.ClearBinding(_EditorGrid, Canvas.WidthProperty);
                BindingOperations.ClearBinding(_EditorGrid, Canvas.HeightProperty);
                _GridWidthBinding = null;
                _GridHeightBinding = null;
                if (_PageContentControl != null)
                {
                    _PageContentControl.Content = null;
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }
		}

		public void ZoomGrid(int nValue)
		{
			// Values are capped at 200 (scale 2.0), the same upper limit as ZoomIn; there is no
			// lower cap and no notification, so 250 gives 2.0 and 50 gives 0.5.
			nValue = (nValue > 200) ? 200 : nValue;

			double zoomValue = nValue / 100.0;
			ZoomAndPanControl.ContentScale = zoomValue;

			var scaleTransform = new ScaleTransform(zoomValue, zoomValue);
		}

		#endregion --Funktionen--

		public void OnPropertyChanged(string PropertyName)
		{
			// Raises PropertyChanged for the given name and does nothing when there are no
			// subscribers.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(PropertyName));
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public Dispatcher ElemHostDispatcher { get { return this.Dispatcher; } }

		public ResourceDictionary GetResources()
		{
			return this.Resources;
		}

		public object FindResourceEx(object key)
		{
			object returnValue = null;
			try
			{
				// Any exception from FindResource, such as one for a missing key, is traced and
				// null is returned instead.
				returnValue = this.FindResource(key);
			}
			catch (Exception ex)
			{
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}

			return returnValue;
		}

        /// <summary>
        /// Sets the simulation mode.
        /// </summary>
        /// <param name="mode">if set to <c>true</c> [mode].</param>
        public void SetSimulationMode(bool mode)
        {
            this.SimulationMode = mode;
        }
        #region --Zoom-Funktion--

        private void ZoomAndPanControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// The equality test requires Control alone, so Ctrl+Shift+wheel scrolls normally.
			if (Keyboard.Modifiers != ModifierKeys.Control)
				return;

			e.Handled = true;
			// The pointer position relative to this control is passed as the zoom centre.
			var position = e.GetPosition(this as IInputElement);
			if (e.Delta > 0)
			{
				ZoomIn(position);
			}
			else if (e.Delta < 0)
			{
				ZoomOut(position);
			}

			// The notification is sent even when Delta is 0 and nothing changed.
			if (OnNotifyZoomValueChanged != null)
			{
				OnNotifyZoomValueChanged(Convert.ToInt32(this.ZoomAndPanControl.ContentScale * 100));
			}
		}

        /// <summary>
        /// Event raised on mouse down in the ZoomAndPanControl.
        /// </summary>
		private void ZoomAndPanControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Only a press with Control alone records the button and both start points and starts
			// panning.
			if (Keyboard.Modifiers != ModifierKeys.Control)
				return;

			_MouseButtonDown = e.ChangedButton;
			origZoomAndPanControlMouseDownPoint = e.GetPosition(ZoomAndPanControl);
			origContentMouseDownPoint = e.GetPosition(_EditorGrid);

			_MouseHandlingMode = MouseHandlingMode.Panning;

			// The mode has just been set to Panning, so this branch is always taken; leaving
			// Handled false lets the press still reach the content beneath.
			if (_MouseHandlingMode != MouseHandlingMode.None)
			{
				// Shape dragging has high priority to panning
				// That's why the placement of the following two code lines
				e.Handled = false;
				this.Cursor = Cursors.Hand;
			}
		}

        /// <summary>
        /// Event raised on mouse up in the ZoomAndPanControl.
        /// </summary>
		private void ZoomAndPanControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			bool RefreshResult = ZoomAndPanControl.IsMouseCaptured;

			// Only an active pan releases capture and restores the arrow cursor; the mode is reset
			// on every mouse up.
			if (_MouseHandlingMode == MouseHandlingMode.Panning)
			{
				// Release the mouse capture and stop the panning.
				ZoomAndPanControl.ReleaseMouseCapture();
				this.Cursor = Cursors.Arrow;
			}

			_MouseHandlingMode = MouseHandlingMode.None;
		}

        /// <summary>
        /// Event raised on mouse move in the ZoomAndPanControl.
        /// </summary>
		private void ZoomAndPanControl_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (_MouseHandlingMode == MouseHandlingMode.Panning)
			{
				// Releasing Control during a drag pauses panning without leaving Panning mode.
				if (Keyboard.Modifiers != ModifierKeys.Control)
					return;

				//
				// The user is dragging the mouse.
				// Pan the viewport by the appropriate amount.
				//
				Point curContentMousePoint = e.GetPosition(_EditorGrid);
				// The offset is measured in grid coordinates against the press point, and
				// subtracting it keeps the content under the pointer: a 30-unit drag to the right
				// lowers ContentOffsetX by 30.
				Vector dragOffset = curContentMousePoint - origContentMouseDownPoint;

				ZoomAndPanControl.ContentOffsetX -= dragOffset.X;
				ZoomAndPanControl.ContentOffsetY -= dragOffset.Y;
				e.Handled = true;
			}
		}

		private void ZoomOut(Point contentZoomCenter)
		{
			// A step that would drop below 0.1 sets 0.1 directly without zooming about the point,
			// e.g. 0.15 becomes 0.1.
			if (ZoomAndPanControl.ContentScale - 0.1 < 0.1)
			{
				ZoomAndPanControl.ContentScale = 0.1;
				return;
			}

			ZoomAndPanControl.ZoomAboutPoint(ZoomAndPanControl.ContentScale - 0.1, contentZoomCenter);
		}

		private void ZoomIn(Point contentZoomCenter)
		{
			// A step past 2 sets 2 directly, e.g. 1.95 becomes 2 instead of 2.05.
			if (ZoomAndPanControl.ContentScale + 0.1 > 2)
			{
				ZoomAndPanControl.ContentScale = 2;
				return;
			}

			ZoomAndPanControl.ZoomAboutPoint(ZoomAndPanControl.ContentScale + 0.1, contentZoomCenter);
		}

        private void ZoomAndPanControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A Ctrl+double-click fits the page and reports the new zoom; the event is marked
            // handled so it does not reach the content.
            if (Keyboard.Modifiers != ModifierKeys.Control)
                return;

            this.AnimatedScaleToFit();
            e.Handled = true;
        }
		#endregion
	}
}
