/*
 * Attached bool property used as a trigger that navigates a Chromium browser back one page. The
 * handler runs on each change of value, so flipping false to true and later true to false goes
 * back twice, while setting the value it already has does nothing. Nothing happens before the
 * browser is initialized or when there is no back history.
 */
using CefSharp.Wpf;
using Sydefen.Definitions;
using System;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    public static class WebControlBackTriggerAttachedProperty
    {

        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(bool), typeof(WebControlBackTriggerAttachedProperty),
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
                // On an element that is not a ChromiumWebBrowser the value is only stored.
                ChromiumWebBrowser webBrowser = o as ChromiumWebBrowser;
                if (webBrowser != null)
                {
                    if (!webBrowser.IsBrowserInitialized)
                    {
                        return;
                    }

                    if (webBrowser.CanGoBack)
                    {
                        webBrowser.BackCommand.Execute(null);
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
