/*
 * A vertical Slider subclass that turns mouse input into Value and turns Value back into thumb
 * geometry for its template. Mouse presses, drags and releases go through CalculateValue, which
 * maps the pointer into Minimum..Maximum for a vertical, horizontal or circular control area.
 * OnValueChanged then derives NormalizedValue, ThumbPosition and ThumbOffset for the template to
 * bind to. OnApplyTemplate fetches the template parts and binds the increment/decrement buttons'
 * Visibility to the DataContext. Clicks on those buttons reach OnClick through a class handler and
 * step Value by the view model's IncrementDecrementSpeed. The public bDontMoveThumb flag, set
 * during mouse input when ShowOnStateChangedOnly is true, makes the next OnValueChanged skip the
 * thumb update once.
 */
using Sydefen.ComponentProvider.ViewModelVisible.Controller;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.Control
{
    [TemplatePart(Type = typeof(FrameworkElement), Name = "PART_Thumb")] // The part that we have to move
    [TemplatePart(Type = typeof(FrameworkElement), Name = "PART_Indicator")] // The part that indicates the value by highlighting. Size of this element is important
    [TemplatePart(Type = typeof(ButtonBase), Name = "PART_Increment")] // The part that increments the value
    [TemplatePart(Type = typeof(ButtonBase), Name = "PART_Decrement")] // The part that decrements the value
    public class ControllerSlider : Slider
    {
        /// <summary>
        /// When true, each mouse-driven Value change sets bDontMoveThumb, so the thumb geometry is
        /// not recomputed for that change.
        /// </summary>
        public static readonly DependencyProperty ShowOnStateChangedOnlyProperty = DependencyProperty.Register(nameof(ShowOnStateChangedOnly), typeof(bool), typeof(ControllerSlider), new PropertyMetadata(false));

        public bool ShowOnStateChangedOnly
        {
            get { return (bool)GetValue(ShowOnStateChangedOnlyProperty); }
            set { SetValue(ShowOnStateChangedOnlyProperty, value); }
        }

        /// <summary>
        /// One-shot flag read and cleared by OnValueChanged; it is public, so outside code can also
        /// suppress the next thumb update.
        /// </summary>
        public bool bDontMoveThumb = false;

        public static readonly DependencyProperty ControlAreaOrientationProperty = DependencyProperty.Register(nameof(ControlAreaOrientation), typeof(SliderControlAreaOrientation), typeof(ControllerSlider), new FrameworkPropertyMetadata(SliderControlAreaOrientation.Vertical));
        public static readonly DependencyProperty IsDefinedProperty = DependencyProperty.Register(nameof(IsDefined), typeof(System.Boolean), typeof(ControllerSlider), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// ThumbPosition is the distance in pixels of the thumb from the top inner margin;
        /// ThumbOffset always holds its negative.
        /// </summary>
        public static readonly DependencyProperty ThumbPositionProperty = DependencyProperty.Register(nameof(ThumbPosition), typeof(Double), typeof(ControllerSlider), new PropertyMetadata(0.0));
        public static readonly DependencyProperty NormalizedValueProperty = DependencyProperty.Register(nameof(NormalizedValue), typeof(Double), typeof(ControllerSlider), new FrameworkPropertyMetadata(0.0));
        /// <summary>
        /// Has no default metadata, so it starts as a zero Thickness; both the value mapping and
        /// the thumb placement subtract its edges from the control size.
        /// </summary>
        public static readonly DependencyProperty InnerMarginProperty = DependencyProperty.Register(nameof(InnerMargin), typeof(Thickness), typeof(ControllerSlider));
        public static readonly DependencyProperty ThumbOffsetProperty = DependencyProperty.Register(nameof(ThumbOffset), typeof(double), typeof(ControllerSlider), new PropertyMetadata(0.0));
        public static readonly DependencyProperty IndicatorColorProperty = DependencyProperty.Register(nameof(IndicatorColor), typeof(Brush), typeof(ControllerSlider), new PropertyMetadata(Brushes.White));
        public static readonly DependencyProperty WindowsSliderViewportProperty = DependencyProperty.Register(nameof(WindowsSliderViewport), typeof(Rect), typeof(ControllerSlider), new PropertyMetadata(new Rect(0, 0, 1, 1)));

        static ControllerSlider()
        {
            // Points the default style key at this type, so the theme style declared for
            // ControllerSlider supplies the template with the PART_ elements.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ControllerSlider), new FrameworkPropertyMetadata(typeof(ControllerSlider)));

            // Here we set the value of the slider when the increment/decrement buttons are clicked.
            EventManager.RegisterClassHandler(typeof(ControllerSlider), ButtonBase.ClickEvent, new RoutedEventHandler(LocalOnClick));
        }

        /// <summary>
        /// The class handler sees Click events bubbling up from any ButtonBase inside the slider;
        /// sender is the slider itself, and the button is found later through OriginalSource.
        /// </summary>
        internal static void LocalOnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is ControllerSlider slider))
            {
                return;
            }

            slider.OnClick(sender, e);
        }

        // Property for indicator brush of the slider
        public Brush IndicatorColor { get { return (Brush)GetValue(IndicatorColorProperty); } set { SetValue(IndicatorColorProperty, value); } }

        public double ThumbPosition { get { return (Double)GetValue(ThumbPositionProperty); } set { SetValue(ThumbPositionProperty, value); } }

        public double ThumbOffset { get { return (Double)GetValue(ThumbOffsetProperty); } set { SetValue(ThumbOffsetProperty, value); } }

        public double NormalizedValue { get { return (Double)GetValue(NormalizedValueProperty); } set { SetValue(NormalizedValueProperty, value); } }

        public Thickness InnerMargin { get { return (Thickness)GetValue(InnerMarginProperty); } set { SetValue(InnerMarginProperty, value); } }

        public Rect WindowsSliderViewport { get { return (Rect)GetValue(WindowsSliderViewportProperty); } set { SetValue(WindowsSliderViewportProperty, value); } }

        public System.Boolean IsDefined
        {
            get { return (System.Boolean)GetValue(IsDefinedProperty); }
            set { SetValue(IsDefinedProperty, value); }
        }

        /// <summary>
        /// Hides the base Orientation from public access on this type; the constructor fixes it to
        /// Vertical and the control area layout is chosen through ControlAreaOrientation instead.
        /// </summary>
        private Orientation Orientation
        {
            get { return base.Orientation; }
            set { base.Orientation = value; }
        }

        // Property for orientation of the slider
        public SliderControlAreaOrientation ControlAreaOrientation
        {
            get { return (SliderControlAreaOrientation)GetValue(ControlAreaOrientationProperty); }
            set { SetValue(ControlAreaOrientationProperty, value); }
        }

        private FrameworkElement DragThumb { get; set; }
        private FrameworkElement Indicator { get; set; }
        private ButtonBase Decrement { get; set; }
        private ButtonBase Increment { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Missing parts are replaced by detached placeholder elements, so later code can use
            // these properties without null checks.
            DragThumb = this.GetTemplateChild("PART_Thumb") as FrameworkElement ?? new FrameworkElement();
            Increment = this.GetTemplateChild("PART_Increment") as ButtonBase ?? new System.Windows.Controls.Button();
            Decrement = this.GetTemplateChild("PART_Decrement") as ButtonBase ?? new System.Windows.Controls.Button();

            Binding myBinding = new Binding();
            // Source is the DataContext object at the moment the template is applied; if
            // DataContext changes afterwards, these bindings keep pointing at the old object.
            myBinding.Source = this.DataContext; // Set the source object of the Binding
            myBinding.Path = new PropertyPath("IncrementDecrementVisible");
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            BindingOperations.SetBinding(Increment, VisibilityProperty, myBinding);

            // Each button gets its own Binding instance, built the same way.
            myBinding = new Binding();
            myBinding.Source = this.DataContext; // Set the source object of the Binding
            myBinding.Path = new PropertyPath("IncrementDecrementVisible");
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            BindingOperations.SetBinding(Decrement, VisibilityProperty, myBinding);

            this.Indicator = this.GetTemplateChild("PART_Indicator") as FrameworkElement ?? new FrameworkElement();
            // Once the template parts exist, replays the current value so the thumb geometry is
            // computed without waiting for a value or size change.
            if (IsDefined) { OnValueChanged(this.Value, this.Value); }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                base.OnPreviewMouseDown(e);

                if (!IsFocused)
                {
                    Focus();
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                base.OnMouseDown(e);
                e.Handled = true;

                // Capturing the mouse keeps move and up events coming to the slider while the
                // pointer is dragged outside its bounds.
                CaptureMouse();
                if (ShowOnStateChangedOnly) { bDontMoveThumb = true; }
                Value = CalculateValue(e);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                base.OnMouseMove(e);

                // Drags count only while the left button is held and this slider still owns the
                // capture from OnMouseLeftButtonDown.
                if (Mouse.LeftButton != MouseButtonState.Pressed || !IsMouseCaptured)
                {
                    return;
                }

                e.Handled = true;

                if (ShowOnStateChangedOnly) { bDontMoveThumb = true; }

                Value = CalculateValue(e);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            try
            {
                if (!IsMouseCaptured)
                {
                    return;
                }

                e.Handled = true;

                base.OnMouseUp(e);

                if (ShowOnStateChangedOnly) { bDontMoveThumb = true; }

                // Sets the final value at the release point before the capture is dropped.
                Value = CalculateValue(e);
                ReleaseMouseCapture();
                bDontMoveThumb = false;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);

            if(bDontMoveThumb)
            {
                bDontMoveThumb = false;
                return;
            }

            if (this.DragThumb == null)
            {
                ThumbPosition = 0.0;
                return;
            }

            // Example: Minimum 0, Maximum 100, Value 25 gives NormalizedValue 0.25, or 0.75 when
            // IsDirectionReversed is true.
            double range = this.Maximum - this.Minimum;
            double offset = this.Value - this.Minimum;

            this.NormalizedValue = offset / range;

            if (this.IsDirectionReversed)
            {
                this.NormalizedValue = 1.0 - this.NormalizedValue;
            }

            // Before the first layout ActualHeight is 0, so only NormalizedValue is updated;
            // OnSizeChange replays the value once a size is known.
            if (this.ActualHeight > 0)
            {
                // Example: ActualHeight 220 with top and bottom margins of 10 and NormalizedValue
                // 0.25 gives ThumbPosition 50 and ThumbOffset -50; the result is then clamped to
                // 0..ActualHeight minus the bottom margin.
                this.ThumbPosition = (this.ActualHeight - InnerMargin.Top - InnerMargin.Bottom) * this.NormalizedValue;
                this.ThumbPosition = Math.Max(this.ThumbPosition, 0.0);
                this.ThumbPosition = Math.Min(this.ThumbPosition, this.ActualHeight - InnerMargin.Bottom);
                this.ThumbOffset = -1.0 * this.ThumbPosition;
            }
        }

        private void OnClick(object sender, RoutedEventArgs e)
        {
            // Requires the DataContext to be a ControllerViewModel, because its
            // IncrementDecrementSpeed is the step size; RangeBase coerces the new Value into
            // Minimum..Maximum.
            if (this.DataContext == null) { return; }

            var control = sender as ControllerSlider;
            if (control == null) { return; }

            // OriginalSource tells which template button raised the Click; clicks from any other
            // button are left unhandled.
            if (control.Increment == e.OriginalSource)
            {
                e.Handled = true;
                control.Value += (this.DataContext as ControllerViewModel).IncrementDecrementSpeed;
                return;
            }

            if (control.Decrement == e.OriginalSource)
            {
                e.Handled = true;
                control.Value -= (this.DataContext as ControllerViewModel).IncrementDecrementSpeed;
            }
        }

        /// <summary>
        /// Maps the pointer position into Minimum..Maximum according to ControlAreaOrientation; an
        /// orientation value without a case returns 0.0.
        /// </summary>
        private double CalculateValue(MouseEventArgs args)
        {
            SliderControlAreaOrientation o = this.ControlAreaOrientation;
            switch (o)
            {
                case SliderControlAreaOrientation.Vertical:
                    {
                        // The top of the area is Maximum. Example: ActualHeight 220, margins
                        // 10/10, pointer Y 60 gives distance 50, range 200, position 150, fraction
                        // 0.75, so 75 for Minimum 0 and Maximum 100. A pointer above the area
                        // clamps distance to 0 and yields Maximum; below it, the fraction goes
                        // negative and clamps to Minimum.
                        double distance = args.GetPosition(this).Y - InnerMargin.Top; // Top-Left corner is (0,0)
                        distance = Math.Max(distance, 0.0);

                        double range = (this.ActualHeight - InnerMargin.Bottom - InnerMargin.Top); // Extreme end values of slider
                        double position = range - distance;
                        double offset = position / range;
                        // Transforming offset to Minimum and Maximum.
                        offset = this.Minimum + (offset * (this.Maximum - this.Minimum));
                        offset = Math.Min(this.Maximum, offset);
                        offset = Math.Max(this.Minimum, offset);
                        // Because offset is already at least Minimum, this is Maximum minus
                        // (offset minus Minimum), a mirror of the range; for example 75 becomes 25
                        // in 0..100.
                        if (this.IsDirectionReversed)
                        {
                            // this.Minimum + Math.Abs(offset - this.Maximum) is also correct.
                            return (this.Maximum - Math.Abs(offset - this.Minimum));
                        }
                        else
                        {
                            return offset;
                        }
                    }
                case SliderControlAreaOrientation.Horizontal:
                    {
                        // The left edge is Minimum here. The X position and the width are reduced
                        // by InnerMargin.Top and InnerMargin.Bottom, the same edges the vertical
                        // case uses. Example: ActualWidth 220, margins 10/10, pointer X 60 gives
                        // fraction 0.25, so 25 in 0..100.
                        double distance = args.GetPosition(this).X - InnerMargin.Top; // Top-Left corner is (0,0)
                        distance = Math.Max(distance, 0.0);

                        double range = (this.ActualWidth - InnerMargin.Bottom - InnerMargin.Top);
                        double offset = distance / range;
                        // It is important to bound the value between Minimum and Maximum
                        // because args.GetPosition(this) may go higher 1 and lower than 0 when cursor
                        // is outside the bounds of the slider.
                        // If it goes high or if it goes low very fast, value will be changed by a lot
                        // and cause visual artifacts.
                        offset = this.Minimum + (offset * (this.Maximum - this.Minimum));
                        offset = Math.Min(this.Maximum, offset);
                        offset = Math.Max(this.Minimum, offset);
                        if (this.IsDirectionReversed)
                        {
                            // this.Minimum + Math.Abs(offset - this.Maximum) is also correct.
                            return (this.Maximum - Math.Abs(offset - this.Minimum));
                        }
                        else
                        {
                            return offset;
                        }
                    }
                case SliderControlAreaOrientation.Circular:
                    {
                        // Circular orientation
                        // sin function - atan2 function   matching 3,14 / -3,14
                        double x = args.GetPosition(this).X - 100; // center = 100,100
                        // The pointer is measured from the fixed point (100,100) in control
                        // coordinates, whatever the control's actual size.
                        double y = args.GetPosition(this).Y - 100; // center = 100,100

                        // Atan2(x, -y) gives the angle clockwise from straight up in -π..π; adding
                        // 0.5 after dividing by 2π makes straight up 0.5 and straight down 0 or 1.
                        double sin = Math.Atan2(x, -1 * y);
                        double b = (0 + (sin / (2 * Math.PI))) + 0.5;

                        // middle position should be 0.5, left 0.122, right 0.877,
                        b -= 0.122;
                        // After the shift and scale, only raw b between about 0.122 and 0.854
                        // lands inside 0..1; the rest is clamped. Example: pointer straight right
                        // of the center gives raw b 0.75, then (0.75 - 0.122) × 1.366 ≈ 0.858, so
                        // about 85.8 in 0..100.
                        b *= 1.366;

                        b = Math.Max(b, 0.0);
                        b = Math.Min(b, 1.0);

                        b = this.Minimum + (b * (this.Maximum - this.Minimum));

                        b = Math.Min(this.Maximum, b);
                        b = Math.Max(this.Minimum, b);

                        if (this.IsDirectionReversed)
                        {
                            // this.Minimum + Math.Abs(offset - this.Maximum) is also correct.
                            return (this.Maximum - Math.Abs(b - this.Minimum));
                        }
                        else
                        {
                            return b;
                        }
                    }
            }

            return 0.0;
        }

        /// <summary>
        /// Replays the current value so ThumbPosition follows the new height.
        /// </summary>
        private void OnSizeChange(Object sender, SizeChangedEventArgs e)
        {
            OnValueChanged(this.Value, this.Value);
        }

        public ControllerSlider()
        {
            this.Orientation = System.Windows.Controls.Orientation.Vertical;

            // Removing before adding keeps the handler from being attached twice.
            this.SizeChanged -= this.OnSizeChange;
            this.SizeChanged += this.OnSizeChange;
        }

        // Destructor
        ~ControllerSlider()
        {
            this.SizeChanged -= this.OnSizeChange;
        }
    }
}
