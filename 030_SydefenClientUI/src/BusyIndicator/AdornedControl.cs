using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sydefen.Client.UI.BusyIndicator
{
    /// <summary>
    /// Holds content that can be covered by another element (the loading page): while
    /// IsAdornerVisible is true, AdornerContent lies over the content in the adorner layer, as large
    /// as the content.
    /// </summary>
    public class AdornedControl : ContentControl
    {
        #region Dependency properties
        public static readonly DependencyProperty IsAdornerVisibleProperty = DependencyProperty.Register("IsAdornerVisible", typeof(bool), typeof(AdornedControl), new FrameworkPropertyMetadata(false, OnAdornerChanged));
        public static readonly DependencyProperty AdornerContentProperty = DependencyProperty.Register("AdornerContent", typeof(FrameworkElement), typeof(AdornedControl), new FrameworkPropertyMetadata(null, OnAdornerChanged));
        #endregion

        #region Attributes
        private FrameworkElementAdorner _Adorner;
        #endregion

        #region Properties
        public bool IsAdornerVisible
        {
            get { return (bool)GetValue(IsAdornerVisibleProperty); }
            set { SetValue(IsAdornerVisibleProperty, value); }
        }

        public FrameworkElement AdornerContent
        {
            get { return (FrameworkElement)GetValue(AdornerContentProperty); }
            set { SetValue(AdornerContentProperty, value); }
        }
        #endregion

        #region Adorner
        private static void OnAdornerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((AdornedControl)o).UpdateAdorner();
        }

        /// <summary>
        /// Takes the old cover away and lays the current content over the control when it is to be
        /// seen. Without an adorner layer (the control is not shown yet) nothing is laid.
        /// </summary>
        private void UpdateAdorner()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (_Adorner != null)
            {
                if (layer != null) layer.Remove(_Adorner);
                _Adorner.DisconnectChild();
                _Adorner = null;
            }
            if (IsAdornerVisible && AdornerContent != null && layer != null)
            {
                _Adorner = new FrameworkElementAdorner(AdornerContent, this);
                layer.Add(_Adorner);
            }
        }
        #endregion
    }
}
