using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using Sydefen.Definitions;

namespace Sydefen.Editors.BrushEditor.SolidBrush
{
    /// <summary>
    /// The solid colour page of the brush editor: a colour chosen in the palette becomes a SolidColorBrush.
    /// </summary>
    public class SolidBrushUserControl : UserControl, ISolidBrush
    {
        public event SolidBrushDelegate OnDataChanged;

        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(SolidBrushUserControl), new UIPropertyMetadata(new SolidColorBrush(System.Windows.Media.Colors.Black)));

        private readonly ColorEdit colorEdit = new ColorEdit();
        private bool _Initialize = false;

        public SolidBrushUserControl()
        {
            Content = colorEdit;
            colorEdit.ColorChanged += ColorEdit_ColorChanged;
        }

        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set
            {
                SetValue(SelectedBrushProperty, value);
                // The palette shows the brush's colour without reporting it as a change.
                SolidColorBrush solid = value as SolidColorBrush;
                if (solid != null)
                {
                    _Initialize = true;
                    try
                    {
                        colorEdit.Color = solid.Color;
                    }
                    finally
                    {
                        _Initialize = false;
                    }
                }
            }
        }

        public void Initialize(Brush brush)
        {
            SelectedBrush = brush;
        }

        public Brush GetBrush()
        {
            return SelectedBrush;
        }

        private void ColorEdit_ColorChanged(object sender, RoutedEventArgs e)
        {
            if (_Initialize)
            {
                return;
            }
            try
            {
                SetValue(SelectedBrushProperty, new SolidColorBrush(colorEdit.Color));
                if (OnDataChanged != null)
                {
                    OnDataChanged(SelectedBrush);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
