/*
 * Edits a gradient brush as a row of sliders in the grid g1. Each slider is one stop: its value
 * from 0 to 1 is the offset, and the fill of the "Poly1" polygon in its template is the colour.
 * colorChange rebuilds the stops in child order and builds a radial or linear brush from the radio
 * buttons. It shows that brush on label1 and copies it to an enclosing GradientBrushUserControl.
 * setGradientSliders loads an existing brush, and the colours are applied later on the first
 * slider Loaded event, signalled through setGradient. activeSlider follows focus and receives
 * colours set through SelectedBrush, while toggleFlag silences value-change handling during bulk
 * edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using Sydefen.Definitions;
using Sydefen.Editors.BrushEditor.Utils;


namespace Sydefen.Editors.BrushEditor.GradientBrush
{
    // The WPF colours (Sydefen.Editors.Colors is the colour editor's namespace).
    using Colors = System.Windows.Media.Colors;

    /// <summary>
    /// Interaction logic for GradientSliderUserControl.xaml
    /// </summary>

    public partial class GradientSliderUserControl : UserControl
    {

        /// <summary>
        /// The slider that last got focus. New colours from SelectedBrush go to it, and it is the
        /// one removed when dragged onto an occupied end.
        /// </summary>
        public Slider activeSlider;
		public Color activeSliderColor = Colors.Black;
        /// <summary>
        /// Stop colours saved by setGradientSliders, in stop order, until the sliders' templates
        /// exist and s1_Loaded can paint them.
        /// </summary>
        private Color[] gradientColors;
        /// <summary>
        /// When false, s1_ValueChanged does nothing, so a bulk change of values neither removes
        /// sliders nor rebuilds the brush per slider.
        /// </summary>
        private bool toggleFlag = true;
        /// <summary>
        /// Set by setGradientSliders and cleared by the first s1_Loaded that follows it.
        /// </summary>
        public bool setGradient = false;
		public bool Initialize = false;

        /// <summary>
        /// Setting SelectedBrush recolours the active slider through
        /// OnSelectedBrushPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush",
                                                                   typeof(Brush),
                                                                   typeof(GradientSliderUserControl),
                                                                   new UIPropertyMetadata(new LinearGradientBrush(), OnSelectedBrushPropertyChanged));

        public GradientSliderUserControl()
        {
            InitializeComponent();
            // Value 120 maps to offset 1 and 0 to offset 0. The second slider is focused last, so
            // it starts as activeSlider.
            AddGradientSlider(120d);
            AddGradientSlider(0d);
        }

        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        private static void OnSelectedBrushPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
        {
            GradientSliderUserControl gradientEditorControl = relatedObject as GradientSliderUserControl;

            // colorChange casts every marker fill to SolidColorBrush, so the brush set here has to
            // be a SolidColorBrush for the rebuild to succeed.
            Polygon slider = VisualTreeHelpers.FindChild<Polygon>(gradientEditorControl.activeSlider, "Poly1");
            if (slider != null)
            {
                slider.Fill = (Brush)e.NewValue;
                gradientEditorControl.colorChange();
            }
			// The enclosing control is matched by its full type name, two levels up through the
			// Grid parent.
			if (((Grid)gradientEditorControl.Parent).Parent.GetType().ToString().Equals("Sydefen.Editors.BrushEditor.GradientBrush.GradientBrushUserControl"))
			{
				GradientBrushUserControl gradientControl = (GradientBrushUserControl)((Grid)gradientEditorControl.Parent).Parent;
				gradientControl.SelectedBrush = gradientEditorControl.label1.Background;
			}
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Stops follow the order of g1.Children, not the order of their offsets; the brush sorts
        /// nothing.
        /// </summary>
        public void colorChange()
        {
            UIElementCollection uiCol = g1.Children;
            System.Collections.IEnumerator IEnu = uiCol.GetEnumerator();
            GradientStopCollection gsc = new GradientStopCollection();
            while (IEnu.MoveNext())
            {
                // Children are filtered by type, so label1 is skipped and only sliders become
                // stops.
                if (IEnu.Current is Slider)
                {
                    GradientStop gs = new GradientStop();
                    gs.Offset = ((Slider)IEnu.Current).Value;
                    Polygon slider = VisualTreeHelpers.FindChild<Polygon>((Slider)IEnu.Current, "Poly1");
                    gs.Color = ((SolidColorBrush)slider.Fill).Color;
                    gsc.Add(gs);
                }
            }

            // Figure out which gradient should be applied
            if (rbRadialGradient.IsChecked == true)
            {
                RadialGradientBrush rgb = new RadialGradientBrush(gsc);
                label1.Background = rgb;
            }
            else if (rbHorizontalGradient.IsChecked == true)
            {
                // The "horizontal" option runs the colours top to bottom, from (0.5, 0) to (0.5,
                // 1).
                LinearGradientBrush lgb = new LinearGradientBrush(gsc);
                lgb.StartPoint = new Point(0.5, 0.0);
                lgb.EndPoint = new Point(0.5, 1.0);
                label1.Background = lgb;
            }
            else
            {
                // The default runs left to right. setGradientSliders selects the vertical option
                // for exactly this start and end pair, so such a brush loads back to the same
                // direction.
                LinearGradientBrush lgb = new LinearGradientBrush(gsc);
                lgb.StartPoint = new Point(0.0, 0.5);
                lgb.EndPoint = new Point(1.0, 0.5);
                label1.Background = lgb;
            }

            try
			{
				// A failure while reaching the enclosing control is logged and swallowed, so
				// label1 still shows the new brush.
				if (((Grid)Parent).Parent.GetType().ToString().Equals("Sydefen.Editors.BrushEditor.GradientBrush.GradientBrushUserControl"))
				{
					GradientBrushUserControl gradientControl = (GradientBrushUserControl)((Grid)Parent).Parent;
					gradientControl.SelectedBrush = label1.Background;
				}
            }
            catch (Exception ex)
            {
				SimpleTrace.Error(ex.ToString());
            }
        }

        public void setGradientSliders(System.Windows.Media.GradientBrush gradientBrush)
        {
            try
            {
                // Set before any slider is added, so the Loaded events of the new sliders see it.
                setGradient = true;
                // Remove all children except the first one
                g1.Children.RemoveRange(1, g1.Children.Count - 1);
                GradientStopCollection gsc = gradientBrush.GradientStops;
                // Determine the direction of the gradient
                if (gradientBrush.GetType().ToString().Equals("System.Windows.Media.LinearGradientBrush"))
                {
                    Point startPoint = ((LinearGradientBrush)gradientBrush).StartPoint;
                    Point endPoint = ((LinearGradientBrush)gradientBrush).EndPoint;

                    // Only this exact pair counts as vertical. Any other linear direction selects
                    // the horizontal option, which colorChange then renders top to bottom.
                    if (startPoint.X == 0.0 && startPoint.Y == 0.5 && endPoint.X == 1.0 && endPoint.Y == 0.5)
                    {
                        // Setting IsChecked here does not raise Click, so no rebuild runs before
                        // the sliders exist.
                        rbVerticalGradient.IsChecked = true;
                    }
                    else
                    {
                        rbHorizontalGradient.IsChecked = true;
                    }
                }
                else
                {
                    rbRadialGradient.IsChecked = true;
                }
                // Store the gradientstops colors in an array
                gradientColors = new Color[gsc.Count];
                int colorCount = 0;
                foreach (GradientStop gs in gsc)
                {
                    // Set the correct position of the sliders based on the position of the gradientstop
                    double offsetValue = gs.Offset;
                    Color Gscol = gs.Color;
                    activeSliderColor = Gscol;
                    // The offset is scaled to the 120-pixel track and scaled back in
                    // AddGradientSlider. For example, offset 0.25 gives 30, and 30 / 120 gives a
                    // value of 0.25.
                    AddGradientSlider(offsetValue * 120d);
                    gradientColors[colorCount] = gs.Color;
                    colorCount++;
                }
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// SliderValue is a pixel position along a 120-wide track, which becomes a value from 0 to
        /// 1.
        /// </summary>
        private void AddGradientSlider(double SliderValue)
        {
            Slider astr = new Slider();
            astr.Minimum = 0;
            astr.Maximum = 1;
            astr.Template = ((ControlTemplate)this.FindResource("simpleSlider"));
            astr.Width = 120;
            astr.Height = 30d;
            astr.Margin = new Thickness(this.label1.Margin.Left, this.label1.Margin.Top + 5, this.label1.Margin.Right, this.label1.Margin.Bottom);
            astr.Value = SliderValue / 120d;

            // The handler is attached before the slider joins the tree, so its Loaded event cannot
            // be missed.
            astr.Loaded += s1_Loaded;
            g1.Children.Add(astr);
            astr.GotFocus += s1_GotFocus;
            // Focusing raises GotFocus, which makes the new slider activeSlider.
            astr.Focus();
            // Attached after Value is set, so the initial placement raises no removal or rebuild.
            astr.ValueChanged += s1_ValueChanged;
        }

        private void s1_GotFocus(object sender, RoutedEventArgs e)
        {
            activeSlider = (Slider)sender;
        }
       
        /// <summary>
        /// Works on activeSlider rather than sender; the slider being dragged is normally the
        /// focused one.
        /// </summary>
        private void s1_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (toggleFlag)
                {
                    // Reaching an end can remove the slider when another one already sits there.
                    if (activeSlider.Value == 0 || activeSlider.Value == 1)
                    {
                        RemoveSlider();
                    }
                    colorChange();
                }
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Counts the sliders at 0 and at 1 in child order. On the second one at the same end,
        /// activeSlider is removed. For example, with values 0, 0.4 and a focused slider dragged to
        /// 0, the second zero brings the count to 2.
        /// </summary>
        private void RemoveSlider()
        {
            try
            {
                UIElementCollection uiCol = g1.Children;
                System.Collections.IEnumerator IEnu = uiCol.GetEnumerator();
                int counter = 0; int counter1 = 0;
                while (IEnu.MoveNext())
                {
                    if (IEnu.Current.GetType().Equals(activeSlider.GetType()))
                    {
                        Slider s1 = (Slider)IEnu.Current;
                        if (s1.Value == 0)
                        {
                            counter++;
                        }
                        if (s1.Value == 1)
                        {
                            counter1++;
                        }
                        if (s1.Value == 0 && counter == 2)
                        {
                            g1.Children.Remove(activeSlider);
                            counter = 0;
                        }
                        if (s1.Value == 1 && counter1 == 2)
                        {
                            g1.Children.Remove(activeSlider);
                            counter1 = 0;
                        }
                    }
                }
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }


        private void s1_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first Loaded event after setGradientSliders does this work. It paints every
            // slider in child order, which matches the stop order because only the non-slider
            // first child was kept.
            if (setGradient)
            {
                try
                {
                    UIElementCollection uiCol = g1.Children;
                    System.Collections.IEnumerator IEnu = uiCol.GetEnumerator();

                    int counter = 0;
                    while (IEnu.MoveNext())
                    {
                        if (IEnu.Current is Slider)
                        {
                            Polygon poly = VisualTreeHelpers.FindChild<Polygon>((Slider)IEnu.Current, "Poly1");
                            poly.Fill = new SolidColorBrush(gradientColors[counter]);
                            counter++;
                        }
                    }
                    colorChange();
                }
                catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
                // Cleared even after a failure, so later Loaded events, such as those for sliders
                // added by clicks, leave colours alone.
                setGradient = false;
            }
        }

        private void rbGradient_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                colorChange();
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        private void label1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The click's x position in label1 becomes the new stop's offset; a click at 60
                // pixels gives 60 / 120 = 0.5.
                AddGradientSlider(e.GetPosition(label1).X);
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Mirrors the gradient by turning each offset v into 1 - v. For example, 0.25 becomes
        /// 0.75.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UIElementCollection item = g1.Children;
                // One spare slot; unused slots stay null and are skipped below.
                UIElement[] elements = new UIElement[item.Count + 1];
                int s = 0;
                foreach (UIElement par in item)
                {
                    //collecting the sliders of the collection
                    if (par.GetType() == typeof(System.Windows.Controls.Slider))
                    {
                        elements[s] = par;
                        s++;
                    }
                }
                // Without this, mirroring sliders at 0 and 1 would briefly put both at 1, and
                // RemoveSlider would delete the active one.
                toggleFlag = false;
                s = 0;
                // Count - 1 covers every slider when g1 holds one non-slider child besides them.
                for (; s < item.Count - 1; s++)
                {
                    if (elements[s] != null)
                    {
                        // Changes the values of the sliders in the collection
                        ((Slider)elements[s]).Value = 1 - ((Slider)elements[s]).Value;
                    }
                }
                toggleFlag = true;
                // One rebuild after all values are mirrored.
                colorChange();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
