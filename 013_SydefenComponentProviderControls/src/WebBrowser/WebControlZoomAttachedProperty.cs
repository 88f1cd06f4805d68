/*
 * Attached integer property that sets the zoom level of an initialized Chromium browser. Values
 * from 0 to 4999 are converted to double and assigned, so 3 sets ZoomLevel to 3.0; values outside
 * that range, and any change before the browser is initialized, are ignored and leave the zoom as
 * it was. Unlike the WPF variant the default is 0, not 100.
 */
using CefSharp.Wpf;
using Sydefen.ComponentProvider.ViewModelVisible.WebBrowser;
using Sydefen.Definitions;
using System;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    public class WebControlZoomAttachedProperty
    {

        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(int?), typeof(WebControlZoomAttachedProperty),
            new UIPropertyMetadata(0, BindableSourcePropertyChanged));

        public static int? GetBindableSource(DependencyObject obj)
        {
            return (int?)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, int? value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ChromiumWebBrowser webBrowser = o as ChromiumWebBrowser;
            try
            {
                if (webBrowser != null)
                {
                    if (webBrowser.IsBrowserInitialized)
                    {
                        // A null value fails the int cast and is logged by the catch below.
                        if (((int)e.NewValue) >= 0 && ((int)e.NewValue) < 5000)
                        {
                            webBrowser.ZoomLevel = Convert.ToDouble(e.NewValue);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

        }
    }
}
