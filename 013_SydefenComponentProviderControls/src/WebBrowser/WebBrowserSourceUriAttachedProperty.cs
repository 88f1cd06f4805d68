using Sydefen.Definitions;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    public static class WebBrowserSourceUriAttachedProperty
    {

        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(WebBrowserSourceUriAttachedProperty),
            new UIPropertyMetadata(null, BindableSourcePropertyChanged));

        public static string GetBindableSource(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, string value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Set on any other kind of element, the property is stored but has no effect.
                System.Windows.Controls.WebBrowser webBrowser = o as System.Windows.Controls.WebBrowser;
                if (webBrowser != null)
                {
                    Uri uri;
                    Uri.TryCreate((string)e.NewValue, UriKind.Absolute, out uri);

                    if (uri != null)
                    {
                        if(uri.IsFile && !System.IO.File.Exists(uri.LocalPath) )
                        {
                            Uri.TryCreate("about:blank", UriKind.Absolute, out uri); 
                        }

                        webBrowser.Navigate(uri);
                    }
                }
            }
            catch(System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

        }
    }
}
