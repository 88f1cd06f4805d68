/*
 * Wraps a browser template that may hold a Chromium browser, a WPF WebBrowser, or both, found by
 * name when the template is applied. Frame load start and end events from the Chromium browser are
 * marshalled to the UI thread and handed to the WebBrowserViewModel in the data context. For the
 * WPF browser, script error dialogs are silenced through reflection. Dispose releases the Chromium
 * browser kept from the last template.
 */
using CefSharp.Wpf;
using Sydefen.Definitions;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    /// <summary>
    /// Interaction logic for WebBrowserControlUC.xaml
    /// </summary>
    public partial class WebBrowserControlUC : UserControl,IDisposable
    {

        /// <summary>
        /// Chromium browser found in the current template; kept so its handlers can be detached and
        /// it can be disposed.
        /// </summary>
        private ChromiumWebBrowser webControl = null;
        public WebBrowserControlUC()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {

                ChromiumWebBrowser wb = this.Template.FindName("webControl", this) as ChromiumWebBrowser;

                // A new template without a Chromium browser: the one taken from the previous
                // template is unhooked and disposed.
                if (wb == null && webControl != null)
                {
                    webControl.FrameLoadStart -= WebControl_FrameLoadStart;
                    webControl.Dispose();
                }
                else if(wb != null)
                {
                    webControl = wb;

                    // Removing before adding keeps a single subscription when the same browser
                    // comes back with a reapplied template.
                    webControl.FrameLoadStart -= WebControl_FrameLoadStart;
                    webControl.FrameLoadStart += WebControl_FrameLoadStart;

                    webControl.FrameLoadEnd -= WebControl_FrameLoadEnd;
                    webControl.FrameLoadEnd += WebControl_FrameLoadEnd;
                }


                System.Windows.Controls.WebBrowser WebControl = this.Template.FindName("webBrowser1", this) as System.Windows.Controls.WebBrowser;

                if (WebControl != null)
                {
                    HideScriptErrors(WebControl, true);
                }
            }
            catch(System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void WebControl_FrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            try
            {
                // CefSharp raises frame events off the UI thread, so DataContext is read on the
                // dispatcher; Invoke blocks until the view model call returns, and errors are
                // swallowed.
                this.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        ViewModelVisible.WebBrowser.WebBrowserViewModel webBrowserViewModel = this.DataContext as ViewModelVisible.WebBrowser.WebBrowserViewModel;
                        if (webBrowserViewModel != null)
                        {
                            webBrowserViewModel.WebControl_LoadingFrameComplete(this,e);
                        }
                    }
                    catch
                    {

                    }
                });
            }
            catch
            {

            }
        }

        private void WebControl_FrameLoadStart(object sender, CefSharp.FrameLoadStartEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() => 
                {
                    try
                    {
                        ViewModelVisible.WebBrowser.WebBrowserViewModel webBrowserViewModel = this.DataContext as ViewModelVisible.WebBrowser.WebBrowserViewModel;
                        if (webBrowserViewModel != null)
                        {
                            webBrowserViewModel.WebControl_LoadingFrame(this, e);
                        }
                    }
                    catch
                    {

                    }
                });
            }
            catch
            {

            }

        }

        public void HideScriptErrors(System.Windows.Controls.WebBrowser wb, bool hide)
        {
            // The ActiveX browser object sits in a private field of the WPF WebBrowser; if that
            // field cannot be found nothing is changed.
            FieldInfo fld = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);

            if (fld == null)
                return;

            object obj = fld.GetValue(wb);
            // The ActiveX object exists only once the control has been created, so the call is
            // repeated when the control is loaded.
            if (obj == null)
            {
                wb.Loaded += (o, s) => HideScriptErrors(wb, hide);
                return;
            }
            
            // Setting Silent by late binding stops the browser from showing script error dialogs.
            obj.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, obj, new object[] { hide });
        }

        private void Browser_FrameLoadStart(object sender, CefSharp.FrameLoadStartEventArgs e)
        {
        }

        public void Dispose()
        {
            if (webControl != null)
            {
                webControl.Dispose();
            }
        }
    }
}
