/*
 * A UserControl that shows a WriteableBitmap: its Source dependency property forwards every new
 * value to the inner image element WbmImage. Binding a different bitmap replaces the displayed
 * image, and any exception from the assignment is traced rather than thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MediaViewer
{
    /// <summary>
    /// Interaction logic for WbmpImage.xaml
    /// </summary>
    public partial class WbmpImage : UserControl, IDisposable
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
        nameof(Source),
        typeof(WriteableBitmap),
        typeof(WbmpImage),
        new PropertyMetadata(null, OnSourcePropertyChanged));

        public WriteableBitmap Source
        {
            get => (WriteableBitmap)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        private static void OnSourcePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (source is WbmpImage wbmp)
                {
                    // The as cast turns null, or any non-WriteableBitmap value, into null, which
                    // clears the image. The null default never triggers this callback.
                    wbmp.WbmImage.Source = e.NewValue as WriteableBitmap;
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public WbmpImage()
        {
            InitializeComponent();
        }
        public void Dispose()
        {
            
        }
    }
}
