using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using Sydefen.Definitions;

namespace Sydefen.Editors.BrushEditor.GradientBrush
{
    /// <summary>
    /// The gradient page of the brush editor: the gradient slider (whose stops get the colour chosen in the
    /// palette) gives the brush; the slider hands each new gradient up as SelectedBrush.
    /// </summary>
    public class GradientBrushUserControl : UserControl, IGradientBrush
    {
        public event GradientBrushDelegate OnDataChanged;

        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(GradientBrushUserControl), new UIPropertyMetadata(new LinearGradientBrush(), OnSelectedBrushPropertyChanged));

        public GradientSliderUserControl gradientSliderUserControl1;
        private readonly ColorEdit colorEdit = new ColorEdit();

        public GradientBrushUserControl()
        {
            // The slider looks for this control as the parent of its Grid.
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            gradientSliderUserControl1 = new GradientSliderUserControl();
            Grid.SetRow(colorEdit, 1);
            grid.Children.Add(gradientSliderUserControl1);
            grid.Children.Add(colorEdit);
            Content = grid;

            colorEdit.ColorChanged += ColorEdit_ColorChanged;
        }

        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        public void Initialize(Brush brush)
        {
            System.Windows.Media.GradientBrush gradient = brush as System.Windows.Media.GradientBrush;
            if (gradient != null)
            {
                gradientSliderUserControl1.setGradientSliders(gradient);
            }
        }

        public Brush GetBrush()
        {
            return SelectedBrush;
        }

        private void ColorEdit_ColorChanged(object sender, RoutedEventArgs e)
        {
            // Colours the slider's active stop; the slider then hands the new gradient up.
            gradientSliderUserControl1.SelectedBrush = new SolidColorBrush(colorEdit.Color);
        }

        private static void OnSelectedBrushPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
        {
            GradientBrushUserControl control = relatedObject as GradientBrushUserControl;
            try
            {
                if (control.OnDataChanged != null)
                {
                    control.OnDataChanged((Brush)e.NewValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
