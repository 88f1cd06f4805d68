/*
 * Edits a gradient as a row of sliders with values from 0 to 1, laid over a preview element. Each
 * slider's Value is a stop offset, and the Fill of the polygon named PointerRect in its template
 * is that stop's color. Every edit (recoloring the focused slider, dragging, flipping, switching
 * the brush type) goes through ColorChanged. It rebuilds the stops in grid child order, repaints
 * the preview, stores the result as the selected brush and raises OnGradientBrushDataChanged.
 * SetGradientBrush works the other way, replacing the sliders from a brush's stops and caching
 * their colors, which the slider Loaded handler paints onto the pointers by index. The preview is
 * expected to be grid child 0, with only sliders after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions;

namespace Sydefen.Editor.WpfControls.ColorGradient
{
    /// <summary>
    /// Chooses which brush ColorChanged builds from the slider stops.
    /// </summary>
    public enum GradientBrushType
    {
        /// <summary>
        /// Built as a linear brush from (0, 0.5) to (1, 0.5), so the colors run left to right.
        /// </summary>
        VERTICAL_GRADIENT,
        /// <summary>
        /// Built as a linear brush from (0.5, 0) to (0.5, 1), so the colors run top to bottom.
        /// </summary>
        HORIZONTAL_GRADIENT,
        /// <summary>
        /// Built as a RadialGradientBrush with its default center and radius.
        /// </summary>
        RADIAL_GRADIENT
    }
    /// <summary>
    /// Interaktionslogik für GradientSliderUserControl.xaml
    /// </summary>
    public partial class GradientSliderUserControl : UserControl, IGradientSlider
    {
        #region private members

        // Variables
        private Slider _ActiveSlider = null;
        /// <summary>
        /// Colors indexed in the same order as the sliders in the grid; SliderLoadedEvent reads
        /// color i for the i-th slider, so the array must be at least as long as the slider count
        /// or the later pointers keep their template color.
        /// </summary>
        private Color[] _GradientColors = new Color[2]; // 0= Erster Wert 1= Letzter Wert
        /// <summary>
        /// Returned by GetGradientBrush until the first rebuild replaces it with the preview's
        /// background.
        /// </summary>
        private GradientBrush _SelectedGradientBrush = new LinearGradientBrush(Colors.Black, Colors.White, 90);
        /// <summary>
        /// While true, SliderLoadedEvent leaves the pointer colors untouched.
        /// </summary>
        private bool _LockInitGradients = false;
        /// <summary>
        /// Looked up once in the constructor and assigned to every slider that AddGradientSlider
        /// creates.
        /// </summary>
        private ControlTemplate _SliderControlTemplate;
        /// <summary>
        /// While true, SliderValueChangedEvent ignores value changes, so FlipGradient can move
        /// several sliders without removals or per-slider rebuilds.
        /// </summary>
        private bool _LockInCaseOfInvertGradientColors = false;
        private GradientBrushType _GradientBrushType = GradientBrushType.VERTICAL_GRADIENT;

        #endregion

        #region public members


        public event GradientSliderDelegate OnGradientBrushDataChanged;
        public event GradientSliderPointerSolidColorDelegate OnPointerSolidColorDataChanged;


        #endregion

        #region Constructor

        public GradientSliderUserControl()
        {

            // Set before the two initial sliders are created so their Loaded handlers paint the
            // first pointer black and the second white.
            this._GradientColors[0] = Colors.Black;
            this._GradientColors[1] = Colors.White;
       
            InitializeComponent();
            this.lGradientPreviewControl.MouseDown += new MouseButtonEventHandler(lGradientPreviewControl_MouseDown);
         
            // Must precede AddGradientSlider because each new slider takes this template;
            // FindResource throws if the resource key is not found.
            this._SliderControlTemplate = (ControlTemplate)FindResource("simpleSlider");

            // Init 2 first sliders
            AddGradientSlider(0.0);
            // Two end stops at offsets 0 and 1 form the default black-to-white gradient.
            AddGradientSlider(1);
        }

        #endregion

        #region public methods


        public void Dispose()
        {
            this.lGradientPreviewControl.MouseDown -= new MouseButtonEventHandler(lGradientPreviewControl_MouseDown);
            // The preview control stays in the grid; only the sliders are removed.
            RemoveAllSliderForDispose();
        }

        #endregion

        #region Private methods

        private void GradientBrushChanged(GradientBrush brush)
        {
            if (this.OnGradientBrushDataChanged != null)
                OnGradientBrushDataChanged(brush);
        }

        private void PointerSolidColorChanged(SolidColorBrush brush)
        {
            if (this.OnPointerSolidColorDataChanged != null)
                OnPointerSolidColorDataChanged(brush);
        }

        #region Interface IGradientSlider

        /// <summary>
        /// Sets the actual paramerter to given configuration
        /// </summary>
        /// <param name="brush"></param>
        public void SetGradientBrush(GradientBrush brush)
        {
            this._SelectedGradientBrush = brush;
            SetGradientSliders(brush);
            if (_GradientColors.Length != 0)
            {
                // Reports the last stop's color as the pointer color, e.g. stops black at 0 and
                // red at 1 report red; a brush with no stops reports nothing.
                PointerSolidColorChanged(new SolidColorBrush(_GradientColors[_GradientColors.Length - 1]));
            }
        }

      


        public GradientBrush GetGradientBrush()
        {
            return this._SelectedGradientBrush;
        }



        #region Color

        public void SetSolidColorForCurrentPointer(SolidColorBrush color)
        {
            // _ActiveSlider is whichever slider last got focus; if there is none, or its template
            // holds no PointerRect, the call changes nothing and raises no event.
            var polygon = VisualTreeHelpers.FindChild<Polygon>(_ActiveSlider, "PointerRect");
            if (polygon != null)
            {
                polygon.Fill = color;

                ColorChanged();
            }
        }

        private void ColorChanged()
        {
            // Visits children in grid order, so stops are added in slider creation order and not
            // sorted by offset; the brush orders the colors by each stop's Offset.
            System.Collections.IEnumerator enumerator = this.gGradientPreviewGrid.Children.GetEnumerator();
            GradientStopCollection collection = new GradientStopCollection();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current is Slider)
                {
                    GradientStop gradientStop = new GradientStop();
                    gradientStop.Offset = ((Slider)enumerator.Current).Value;
                    Polygon pg = VisualTreeHelpers.FindChild<Polygon>((Slider)enumerator.Current, "PointerRect");
                    // Every slider must already have its PointerRect polygon with a
                    // SolidColorBrush fill; a slider whose template is not yet applied makes this
                    // throw, and nothing here catches it.
                    gradientStop.Color = ((SolidColorBrush)(pg.Fill)).Color;
                    collection.Add(gradientStop);
                }
            }

            // Re-syncs the cached colors with the current slider order, so a later Loaded pass
            // paints each pointer with its own color.
            _GradientColors = collection.Select(stop => stop.Color).ToArray();

            if (_GradientBrushType == GradientBrushType.RADIAL_GRADIENT)
            {
                RadialGradientBrush radialGradBrush = new RadialGradientBrush(collection);
                this.lGradientPreviewControl.Background = radialGradBrush;
            }
            else if (_GradientBrushType == GradientBrushType.HORIZONTAL_GRADIENT)
            {

                LinearGradientBrush linearGradBrush = new LinearGradientBrush(collection);
                linearGradBrush.StartPoint = new Point(0.5, 0);
                linearGradBrush.EndPoint = new Point(0.5, 1);
                this.lGradientPreviewControl.Background = linearGradBrush;
            }
            else if (_GradientBrushType == GradientBrushType.VERTICAL_GRADIENT)
            {

                LinearGradientBrush linearGradBrush = new LinearGradientBrush(collection);
                linearGradBrush.StartPoint = new Point(0, 0.5);
                linearGradBrush.EndPoint = new Point(1, 0.5);
                this.lGradientPreviewControl.Background = linearGradBrush;
            }
            // The selected brush is always the freshly built preview brush, so later getters see
            // the normalized start and end points.
            _SelectedGradientBrush = (GradientBrush)lGradientPreviewControl.Background;

            // call event
            GradientBrushChanged(_SelectedGradientBrush);
        }

        #endregion

        #region GradientBrush

        /// <summary>
        /// Set slider for given gradientBrush
        /// </summary>
        private void SetGradientSliders(GradientBrush gradientBrush)
        {
            try
            {

                _LockInitGradients = true;

                // remove slider without preview control
                this.gGradientPreviewGrid.Children.RemoveRange(1, this.gGradientPreviewGrid.Children.Count - 1);

                GradientStopCollection gradientStopCollection = gradientBrush.GradientStops;

                // LinearGradientBrush is VERTICAL or HORIZONTAL, anything else is radial
                if (gradientBrush is LinearGradientBrush)
                {
                    Point StartPoint = ((LinearGradientBrush)gradientBrush).StartPoint;
                    Point EndPoint = ((LinearGradientBrush)gradientBrush).EndPoint;
                    // Only the exact points (0, 0.5) to (1, 0.5) count as VERTICAL; any other
                    // linear brush is treated as HORIZONTAL and redrawn from (0.5, 0) to (0.5, 1),
                    // so other angles are not kept in the preview.
                    if (StartPoint.X == 0 && StartPoint.Y == 0.5 &&
                       EndPoint.X == 1 && EndPoint.Y == 0.5)
                    {
                        _GradientBrushType = GradientBrushType.VERTICAL_GRADIENT;
                        LinearGradientBrush verticalGradBrush = new LinearGradientBrush(gradientStopCollection);
                        verticalGradBrush.StartPoint = new Point(0, 0.5);
                        verticalGradBrush.EndPoint = new Point(1, 0.5);
                        lGradientPreviewControl.Background = verticalGradBrush;

                    }
                    else
                    {
                        _GradientBrushType = GradientBrushType.HORIZONTAL_GRADIENT;
                        LinearGradientBrush horizontalGradBrush = new LinearGradientBrush(gradientStopCollection);
                        horizontalGradBrush.StartPoint = new Point(0.5, 0);
                        horizontalGradBrush.EndPoint = new Point(0.5, 1);
                        lGradientPreviewControl.Background = horizontalGradBrush;

                    }
                }
                else // should be radialGradientBrush
                {
                    // Any brush that is not a LinearGradientBrush lands here, and only its stops
                    // are carried into a new RadialGradientBrush.
                    _GradientBrushType = GradientBrushType.RADIAL_GRADIENT;
                    RadialGradientBrush radialGradBrush = new RadialGradientBrush(gradientStopCollection);
                    lGradientPreviewControl.Background = radialGradBrush;

                }

                // new color array
                if (_GradientColors != null)
                {
                    _GradientColors = null;
                    // Sized to the stop count so that color i lines up with the i-th slider added
                    // below.
                    _GradientColors = new Color[gradientStopCollection.Count];
                }
                else
                {
                    _GradientColors = new Color[gradientStopCollection.Count];
                }

                // loop all gradient
                int i = 0;
                foreach (GradientStop gradientStop in gradientStopCollection)
                {
                    double offset = gradientStop.Offset;
                    // One slider per stop, at the stop's offset, e.g. stops at 0, 0.4 and 1 give
                    // three sliders with those values.
                    AddGradientSlider(offset);

                    _GradientColors[i] = gradientStop.Color;
                    i++;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                _LockInitGradients = false;
            }

        }

        #endregion

        #region Gradient type

        public void SetVerticalGradient()
        {
            _GradientBrushType = GradientBrushType.VERTICAL_GRADIENT;
            // Each type setter only switches the mode and rebuilds, keeping the existing stops.
            ColorChanged();
        }

        public void SetHorizontalGradient()
        {
            _GradientBrushType = GradientBrushType.HORIZONTAL_GRADIENT;
            ColorChanged();
        }

        public void SetRadialGradient()
        {
            _GradientBrushType = GradientBrushType.RADIAL_GRADIENT;
            ColorChanged();
        }

        /// <summary>
        /// Mirrors the position of every slider
        /// </summary>
        public void FlipGradient()
        {
            UIElementCollection children = this.gGradientPreviewGrid.Children;
            // The array has one more entry than there are children; only the first children.Count
            // - 1 entries are used, one per slider when the preview is the single non-slider
            // child.
            Slider[] sliders = new Slider[children.Count + 1];
            int index = 0;
            foreach (UIElement child in children)
            {
                if (child is Slider)
                {
                    sliders[index] = (Slider)child;
                    index++;
                }
            }

            try
            {
                // The lock stops SliderValueChangedEvent from treating end sliders that move
                // between 0 and 1 as removals, and from rebuilding once per slider.
                _LockInCaseOfInvertGradientColors = true;
                // first child is the preview control
                for (index = 0; index < children.Count - 1; index++)
                {
                    // Mirrors each offset, e.g. 0.25 becomes 0.75, 0 becomes 1, and 1 becomes 0.
                    sliders[index].Value = 1 - sliders[index].Value;
                }
            }
            finally
            {
                _LockInCaseOfInvertGradientColors = false;
            }

            // One rebuild after all sliders have moved, producing a single gradient event.
            ColorChanged();
        }

        #endregion

        #endregion Interface IGradientSlider


        #region Slider

        private void AddGradientSlider(double value)
        {
            Slider gsSlider = new Slider();
            gsSlider.Value = value;
            gsSlider.Minimum = 0;
            gsSlider.Maximum = 1;
            gsSlider.Template = _SliderControlTemplate;
            // The margin is derived from the preview's margin (left minus 4, top plus 14, right
            // minus 15) so the slider track lines up under the preview.
            gsSlider.Margin = new System.Windows.Thickness(this.lGradientPreviewControl.Margin.Left - 4, this.lGradientPreviewControl.Margin.Top + 14, this.lGradientPreviewControl.Margin.Right - 15, this.lGradientPreviewControl.Margin.Bottom);
            // The Loaded handler paints the pointer from _GradientColors once the template has
            // been applied.
            gsSlider.Loaded += new RoutedEventHandler(SliderLoadedEvent);
            this.gGradientPreviewGrid.Children.Add(gsSlider);
            // Event
            gsSlider.GotFocus += new RoutedEventHandler(SliderGotFocusEvent);
            // Focusing the new slider makes it the active one through SliderGotFocusEvent, which
            // also reports its pointer color.
            gsSlider.Focus();
            // ValueChanged is attached only after Value is set and focus is given, so creating a
            // slider does not trigger removal or a rebuild.
            gsSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SliderValueChangedEvent);

        }

        void SliderGotFocusEvent(object sender, RoutedEventArgs e)
        {
            _ActiveSlider = (Slider)sender;
            Polygon polygon = VisualTreeHelpers.FindChild<Polygon>(_ActiveSlider, "PointerRect");
            if (polygon != null)
            {
                // The cast requires the pointer's Fill to be a SolidColorBrush.
                PointerSolidColorChanged((SolidColorBrush)polygon.Fill);
            }

        }

        void SliderValueChangedEvent(object sender, RoutedEventArgs e)
        {
            if (!this._LockInCaseOfInvertGradientColors)
            {
                // A slider dragged onto an end offset may be removed by RemoveSlider, which
                // removes it only when another slider already sits at that same end.
                if (_ActiveSlider.Value == 0 || _ActiveSlider.Value == 1)
                {
                    RemoveSlider();
                }

                ColorChanged();
                // ColorChanged has already raised the event; this raises it a second time with the
                // same brush.
                GradientBrushChanged(_SelectedGradientBrush);
            }
        }

        private void RemoveSlider()
        {
            try
            {
                System.Collections.IEnumerator enumerator = this.gGradientPreviewGrid.Children.GetEnumerator();
                int x = 0;
                int y = 0;
                // x and y count sliders seen so far at offsets 0 and 1; meeting a second slider at
                // the same end removes the active slider. For example, with sliders at 0, 1 and a
                // dragged one now at 0, the third child makes x equal 2.
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current is Slider)
                    {
                        // Erste Slider
                        Slider slider = (Slider)enumerator.Current;
                        if (slider.Value == 0)
                        {
                            x++;
                        }

                        if (slider.Value == 1)
                        {
                            y++;
                        }

                        // Remove inner slider
                        if (slider.Value == 0 && x == 2)
                        {
                            this._ActiveSlider.Loaded -= new RoutedEventHandler(SliderLoadedEvent);
                            this._ActiveSlider.Loaded -= new RoutedEventHandler(SliderGotFocusEvent);
                            this._ActiveSlider.Loaded -= new RoutedEventHandler(SliderValueChangedEvent);
                            this.gGradientPreviewGrid.Children.Remove(this._ActiveSlider);
                            x = 0;
                        }

                        // Remove inner slider
                        if (slider.Value == 1 && y == 2)
                        {
                            this._ActiveSlider.Loaded -= new RoutedEventHandler(SliderLoadedEvent);
                            this._ActiveSlider.Loaded -= new RoutedEventHandler(SliderGotFocusEvent);
                            this._ActiveSlider.Loaded -= new RoutedEventHandler(SliderValueChangedEvent);
                            this.gGradientPreviewGrid.Children.Remove(this._ActiveSlider);
                            y = 0;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        private void RemoveAllSliderForDispose()
        {
            try
            {
                // The children are copied into a list first, so removing sliders does not disturb
                // the enumeration.
                System.Collections.IEnumerator enumerator = this.gGradientPreviewGrid.Children.Cast<UIElement>().ToList().GetEnumerator();

                // all elements removing
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current is Slider)
                    {
                        Slider slider = (Slider)enumerator.Current;
                        slider.Loaded -= new RoutedEventHandler(SliderLoadedEvent);
                        slider.Loaded -= new RoutedEventHandler(SliderGotFocusEvent);
                        slider.Loaded -= new RoutedEventHandler(SliderValueChangedEvent);
                        this.gGradientPreviewGrid.Children.Remove(slider);
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        void SliderLoadedEvent(object sender, RoutedEventArgs e)
        {
            // While the lock is clear, every slider's pointer is repainted from _GradientColors,
            // not just the slider that loaded.
            if (!this._LockInitGradients)
            {
                try
                {



                    System.Collections.IEnumerator enumerator = this.gGradientPreviewGrid.Children.GetEnumerator();

                    int i = 0;
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current is Slider)
                        {
                            //  Find Polygon of actual slider
                            Polygon pg = VisualTreeHelpers.FindChild<Polygon>((Slider)enumerator.Current, "PointerRect");
                            // Farbe aus dem Farbverlauf übernehmen
                            pg.Fill = new SolidColorBrush(_GradientColors[i]);
                            // i counts only sliders, so the preview control does not shift the
                            // color index; an index beyond the array, or a missing polygon, ends
                            // the pass through the empty catch.
                            i++;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        #endregion

        #region Mouse events

        void lGradientPreviewControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // create new slider at mouse cursor position
                AddGradientSlider(e.GetPosition(this.lGradientPreviewControl).X / this.lGradientPreviewControl.ActualWidth);
            }
            catch (Exception ex)
            {
                // Exceptions are logged instead of rethrown, so a failed click does not reach the
                // caller.
                SimpleTrace.Error(ex.ToString());
            }


        }

        #endregion

        #endregion Private methods

    }
}
