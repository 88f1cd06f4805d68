/*
 * Attached bool property used as a trigger that makes a Chromium browser go forward one page. Each
 * change of value, in either direction, runs the forward command once; setting the value it
 * already has does not. It acts only once the browser is initialized.
 */
using CefSharp.Wpf;
using Sydefen.Definitions;
using System;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    public static class WebControlNextTriggerAttachedProperty
    {

        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(bool), typeof(WebControlNextTriggerAttachedProperty),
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
                if (webBrowser != null && webBrowser.IsBrowserInitialized)
                {
                    if (webBrowser.IsBrowserInitialized)
                    {
                        // Unlike the back trigger, no check is made here for forward history
                        // before the command is executed.
                        webBrowser.ForwardCommand.Execute(null);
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
