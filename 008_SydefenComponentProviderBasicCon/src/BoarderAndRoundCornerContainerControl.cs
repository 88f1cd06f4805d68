/*
 * Sizes a content control whose template can draw a rounded, bordered frame, by turning its outer
 * size, bottom border thickness, CutValue and CornerRadius into derived dependency properties:
 * InnerWidth, InnerHeight, ViewSectionInner, ViewSectionOuter and InnerRadius. OuterSize is first
 * set on Loaded and then on each finite measure pass once loaded; each time it is set, SetBorder
 * runs before SetViewSection because the inner rectangle reads the inner size. Changes to
 * CutValue, CornerRadius or BorderThickness rerun only the steps that depend on them. Exceptions
 * from these recalculations are written to SimpleTrace instead of propagating. Dispose detaches
 * the handlers added in the constructor and disposes the content.
 */
using Sydefen.Definitions;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    public class BoarderAndRoundCornerContainerControl : ContentControl, IDisposable
    {
        /// <summary>
        /// Observes BorderThickness on this instance, which has no change callback of its own;
        /// Dispose is the only place the handler is detached.
        /// </summary>
        private DependencyPropertyDescriptor _BorderThicknessDescriptor;

        public static readonly DependencyProperty InnerWidthProperty = DependencyProperty.Register("InnerWidth", typeof(double), typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata((double)0.0D));
        public static readonly DependencyProperty InnerHeightProperty = DependencyProperty.Register("InnerHeight", typeof(double), typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata((double)0.0D));
        /// <summary>
        /// Placeholder rectangles used until SetViewSection first computes real values from a
        /// nonzero OuterSize.
        /// </summary>
        public static readonly DependencyProperty ViewSectionInnerProperty = DependencyProperty.Register("ViewSectionInner", typeof(Rect), typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata(new Rect(1.0, 1.0, 1.0, 1.0)));
        public static readonly DependencyProperty ViewSectionOuterProperty = DependencyProperty.Register("ViewSectionOuter", typeof(Rect), typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata(new Rect(1.0, 1.0, 2.0, 2.0)));
        /// <summary>
        /// A CutValue change recomputes the border and the view sections but not InnerRadius.
        /// </summary>
        public static readonly DependencyProperty CutValueProperty = DependencyProperty.Register("CutValue", typeof(int), typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata((int)0, OnCutValueChangedDP));
        public static readonly DependencyProperty InnerRadiusProperty = DependencyProperty.Register("InnerRadius", typeof(double), typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata((double)0.0D));
        /// <summary>
        /// A CornerRadius change recomputes only InnerRadius.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(int), typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata((int)0, OnCornerRadiusChangedDP));
        /// <summary>
        /// This one brush instance is the default value for every control of this type.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register("BackgroundBrush", typeof(Brush), typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black)));

        static BoarderAndRoundCornerContainerControl()
        {
            // Makes WPF look up the default style keyed by this type instead of inheriting the
            // ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BoarderAndRoundCornerContainerControl), new FrameworkPropertyMetadata(typeof(BoarderAndRoundCornerContainerControl)));
        }

        public BoarderAndRoundCornerContainerControl()
        {
            // Fetched before the design-mode return so the field is set in every mode.
            _BorderThicknessDescriptor = DependencyPropertyDescriptor.FromProperty(Control.BorderThicknessProperty, typeof(BoarderAndRoundCornerContainerControl));

            // In the designer no Loaded or border handlers are attached, so none of the derived
            // values are computed there.
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }

            Loaded += new RoutedEventHandler(SydefenComponentControlTemplate_Loaded);

            _BorderThicknessDescriptor.AddValueChanged(this, OnBorderThicknessChanged);
        }

        private void OnBorderThicknessChanged(object sender, EventArgs e)
        {
            try
            {
                // SetBorder must run first because SetViewSection reads the InnerWidth and
                // InnerHeight it writes; SetInnerRadius depends only on CornerRadius and the
                // border.
                SetBorder();
                SetViewSection();
                SetInnerRadius();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private double InnerWidth
        {
            get { return (double)GetValue(InnerWidthProperty); }

            set { SetValue(InnerWidthProperty, value); }
        }

        private double InnerHeight
        {
            get { return (double)GetValue(InnerHeightProperty); }

            set { SetValue(InnerHeightProperty, value); }
        }

        private Rect ViewSectionInner
        {
            get { return (Rect)GetValue(ViewSectionInnerProperty); }

            set { SetValue(ViewSectionInnerProperty, value); }
        }

        private Rect ViewSectionOuter
        {
            get { return (Rect)GetValue(ViewSectionOuterProperty); }

            set { SetValue(ViewSectionOuterProperty, value); }
        }

        public int CutValue
        {

            get { return (int)GetValue(CutValueProperty); }

            set { SetValue(CutValueProperty, value); }
        }

        private static void OnCutValueChangedDP(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                ((BoarderAndRoundCornerContainerControl)obj).OnCutValueChanged(args);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void OnCutValueChanged(DependencyPropertyChangedEventArgs args)
        {
            try
            {
                SetBorder();
                SetViewSection();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private double InnerRadius
        {
            get { return (double)GetValue(InnerRadiusProperty); }

            set { SetValue(InnerRadiusProperty, value); }
        }

        public int CornerRadius
        {

            get { return (int)GetValue(CornerRadiusProperty); }

            set { SetValue(CornerRadiusProperty, value); }
        }

        private static void OnCornerRadiusChangedDP(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                ((BoarderAndRoundCornerContainerControl)obj).OnCornerRadiusChanged(args);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void OnCornerRadiusChanged(DependencyPropertyChangedEventArgs args)
        {
            try
            {
                SetInnerRadius();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SetInnerRadius()
        {

            // Half the bottom border is subtracted, e.g. CornerRadius 10 with Bottom 4 gives 8;
            // CornerRadius 1 with Bottom 4 gives -1, which is clamped to 0.
            double newRadius = CornerRadius - (this.BorderThickness.Bottom / 2.0);

            if (newRadius > 0.0)
            {
                InnerRadius = newRadius;
            }
            else
            {
                InnerRadius = 0.0;
            }
        }


        public Brush BackgroundBrush
        {
            get { return (Brush)GetValue(BackgroundBrushProperty); }

            set { SetValue(BackgroundBrushProperty, value); }
        }


        public void Dispose()
        {
            // The control disposes its content and then sets Content to null.
            if (Content is IDisposable)
            {
                ((IDisposable)Content).Dispose();
            }

            Loaded -= new RoutedEventHandler(SydefenComponentControlTemplate_Loaded);

            _BorderThicknessDescriptor.RemoveValueChanged(this, OnBorderThicknessChanged);

            Content = null;
        }

        private void SydefenComponentControlTemplate_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // ActualWidth and ActualHeight give the first real outer size, which is validated
                // against the current border and cut.
                this.OuterSize = ValidateSize(new Size(this.ActualWidth, this.ActualHeight));
                SetBorder();
                SetViewSection();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Stays 0 x 0 until Loaded, so SetBorder and SetViewSection do nothing before then.
        /// </summary>
        private Size OuterSize;

        private Size ValidateSize(Size NewSize)
        {
            Size retValue;

            double minValue;


            // Leaves room for the border on both sides, the cut on both sides and one pixel, e.g.
            // Bottom 2 and CutValue 3 give 4 + 6 + 1 = 11.
            minValue = (double)(2 * this.BorderThickness.Bottom) + (Math.Abs(this.CutValue) * 2) + 1;//Min size


            if(NewSize.Width >= minValue && NewSize.Height >= minValue)
            {
                retValue = NewSize;
            }
            else
            {
                // If either side is too small, both sides are replaced by the minimum, e.g. 200 x
                // 5 with minimum 11 becomes 11 x 11.
                retValue = new Size(minValue, minValue);
            }


            return retValue;

        }
        protected override Size MeasureOverride(Size AvailableSize)
        {
            // With an unbounded dimension there is no outer size to work from, so the previous
            // DesiredSize is returned and nothing is recomputed.
            if (AvailableSize.Height == double.PositiveInfinity || AvailableSize.Width == double.PositiveInfinity)
            {
                return this.DesiredSize;
            }

            // Before Loaded, OuterSize is left to the Loaded handler.
            if (this.IsLoaded)
            {
                this.OuterSize = ValidateSize(AvailableSize);
                SetBorder();
                SetViewSection();
            }

            // The control asks for all the space it is offered.
            return AvailableSize;
        }

        private void SetViewSection()
        {
            // Because ValidateSize enforces its minimum, both widths stay positive for the border
            // and cut values in effect when OuterSize was set.
            if (this.InnerWidth > 0.0 && this.InnerHeight > 0.0 && this.OuterSize.Height > 0.0 && this.OuterSize.Width > 0.0)
            {

                // Insets the inner area by CutValue on every side, e.g. inner 100 x 50 with
                // CutValue 5 gives Rect(5, 5, 90, 40).
                ViewSectionInner = new Rect(
                    this.CutValue
                    , this.CutValue
                    , (this.InnerWidth - (2 * this.CutValue))
                    , (this.InnerHeight - (2 * this.CutValue))
                    );

            }

            if (this.OuterSize.Height > 0.0 && this.OuterSize.Width > 0.0)
            {

                // Same inset applied to the outer size, e.g. 200 x 100 with CutValue 5 gives
                // Rect(5, 5, 190, 90).
                ViewSectionOuter = new Rect(
                    this.CutValue
                    , this.CutValue
                    , (this.OuterSize.Width - (2 * this.CutValue))
                    , (this.OuterSize.Height - (2 * this.CutValue))
                    );

            }
        }

        private void SetBorder()
        {

            if (this.OuterSize.Height > 0.0 && this.OuterSize.Width > 0.0)
            {
                // Only the bottom thickness is used for all four sides; zero or negative thickness
                // leaves the inner size equal to the outer size.
                if (this.BorderThickness.Bottom > 0.0)
                {

                    // For example, outer 200 x 100 with Bottom 3 gives inner 194 x 94.
                    InnerHeight = this.OuterSize.Height - (2 * this.BorderThickness.Bottom);
                    InnerWidth = this.OuterSize.Width - (2 * this.BorderThickness.Bottom);

                }
                else
                {
                    InnerHeight = this.OuterSize.Height;
                    InnerWidth = this.OuterSize.Width;
                }
            }
        }
    }
}
