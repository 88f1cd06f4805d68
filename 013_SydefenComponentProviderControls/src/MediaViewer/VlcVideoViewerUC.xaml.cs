/*
 * Builds a user control from its XAML through InitializeComponent; the constructor and Loaded
 * handler read DataContext into a local, while Unloaded and Dispose do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MediaViewer
{
    /// <summary>
    /// Interaktionslogik für VlcVideoViewerUC.xaml
    /// </summary>
    public partial class VlcVideoViewerUC : UserControl, IDisposable
    {
        public VlcVideoViewerUC()
        {
            InitializeComponent();
            var vm = this.DataContext;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext;
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        public void Dispose()
        {
        }
    }
}
