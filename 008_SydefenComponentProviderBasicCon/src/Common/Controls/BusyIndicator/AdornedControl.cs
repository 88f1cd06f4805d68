using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.BasicControls.WPF.Common.Controls.BusyIndicator
{
    /// <summary>
    /// Tells whether the busy cover of an AdornedControl is now shown.
    /// </summary>
    public delegate void AdornerVisibleChangedDelegate(bool bVisible);

    /// <summary>
    /// Holds content that can be covered by a busy sign while the content loads: while
    /// IsAdornerVisible (or the bound IsBusy) is true, a half transparent cover lies over the
    /// content and takes the mouse and keyboard, showing BusyContent when HasContent is set.
    /// VisibleChanged tells when the cover comes and goes. The template is in Themes/Generic.xaml.
    /// </summary>
    public class AdornedControl : ContentControl
    {
        #region --- Dependency properties -------------------------
        public static readonly DependencyProperty IsAdornerVisibleProperty = DependencyProperty.Register("IsAdornerVisible", typeof(bool), typeof(AdornedControl), new FrameworkPropertyMetadata(false, OnIsAdornerVisibleChanged));
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(AdornedControl), new FrameworkPropertyMetadata(false, OnIsBusyChanged));
        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register("BusyContent", typeof(object), typeof(AdornedControl), new FrameworkPropertyMetadata(null));
        public static new readonly DependencyProperty HasContentProperty = DependencyProperty.Register("HasContent", typeof(bool), typeof(AdornedControl), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(AdornedControl), new FrameworkPropertyMetadata(new CornerRadius(0)));
        #endregion

        public event AdornerVisibleChangedDelegate VisibleChanged;

        static AdornedControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AdornedControl), new FrameworkPropertyMetadata(typeof(AdornedControl)));
        }

        #region --- Properties ------------------------------------
        /// <summary>
        /// Shows or hides the busy cover.
        /// </summary>
        public bool IsAdornerVisible
        {
            get { return (bool)GetValue(IsAdornerVisibleProperty); }
            set { SetValue(IsAdornerVisibleProperty, value); }
        }

        /// <summary>
        /// Bound to the view model's busy state; shows or hides the cover as it changes.
        /// </summary>
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// What the cover shows (a text such as "loading ...").
        /// </summary>
        public object BusyContent
        {
            get { return GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }

        /// <summary>
        /// true: the cover shows BusyContent; false: it only dims the content.
        /// </summary>
        public new bool HasContent
        {
            get { return (bool)GetValue(HasContentProperty); }
            set { SetValue(HasContentProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        #endregion

        private static void OnIsBusyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((AdornedControl)obj).IsAdornerVisible = (bool)args.NewValue;
        }

        private static void OnIsAdornerVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            AdornedControl control = (AdornedControl)obj;
            control.VisibleChanged?.Invoke((bool)args.NewValue);
        }
    }
}
