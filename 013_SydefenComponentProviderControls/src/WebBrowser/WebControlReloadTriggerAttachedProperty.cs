/*
 * Attached bool property used as a trigger that reloads a Chromium browser's page on each change
 * of value, in either direction; setting the value it already holds does nothing.
 */
using CefSharp.Wpf;
using Sydefen.Definitions;

using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    public static class WebControlReloadTriggerAttachedProperty
    {

        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(bool), typeof(WebControlReloadTriggerAttachedProperty),
            new UIPropertyMetadata(false, BindableSourcePropertyChanged));

        public static bool GetBindableSource(DependencyObject obj)
        {
            return (bool)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, bool value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ChromiumWebBrowser webBrowser = o as ChromiumWebBrowser;
                // This test uses the element's WPF IsInitialized flag, not IsBrowserInitialized as
                // the back and forward triggers do.
                if (webBrowser != null && webBrowser.IsInitialized)
                {
                    webBrowser.ReloadCommand.Execute(null);
                }
            }
            catch(System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
