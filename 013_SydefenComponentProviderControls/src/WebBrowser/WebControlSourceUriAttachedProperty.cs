using CefSharp.Wpf;
using Sydefen.ComponentProvider.ViewModelVisible.WebBrowser;
using Sydefen.Definitions;
using System;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    public static class WebControlSourceUriAttachedProperty
    {

        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(WebControlSourceUriAttachedProperty),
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
                ChromiumWebBrowser webBrowser = o as ChromiumWebBrowser;
                if (webBrowser != null)
                {
                    Uri uri;
                    Uri.TryCreate((string)e.NewValue, UriKind.Absolute, out uri);

                    if (uri != null)
                    {
                        if (uri.IsFile && !System.IO.File.Exists(uri.LocalPath))
                        {
                            Uri.TryCreate("about:blank", UriKind.Absolute, out uri);
                        }

                        // Unlike the back and forward triggers, no browser initialization check is
                        // made; the address is set whenever a valid URI results.
                        webBrowser.Address = uri.ToString();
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
