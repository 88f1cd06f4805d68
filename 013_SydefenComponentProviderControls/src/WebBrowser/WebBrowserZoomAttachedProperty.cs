/*
 * Attached integer property that sets the optical zoom of a WPF WebBrowser in percent. On each
 * change the loaded document is asked, through the COM IServiceProvider interface, for the
 * browser's IWebBrowser2 interface, and ExecWB applies the zoom without prompting the user. While
 * no document is loaded nothing is done, so a value set then has no effect.
 */
using Sydefen.Definitions;
using SHDocVw;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    public class WebBrowserZoomAttachedProperty
    {

        /// <summary>
        /// COM service-provider interface, declared here so the document object can be cast to it
        /// and queried.
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
        internal interface IServiceProvider
        {
            [return: MarshalAs(UnmanagedType.IUnknown)]
            object QueryService(ref Guid guidService, ref Guid riid);
        }

        /// <summary>
        /// Service id under which the document hands out its hosting browser object.
        /// </summary>
        private static readonly Guid SID_SWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");

        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(int?), typeof(WebBrowserZoomAttachedProperty),
            new UIPropertyMetadata(100, BindableSourcePropertyChanged));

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
            System.Windows.Controls.WebBrowser webBrowser = o as System.Windows.Controls.WebBrowser;
            // Fallback zoom: values outside 1 to 4999 are replaced by 100, so 250 zooms to 250
            // percent while 0 or 6000 gives 100 percent.
            object percent = 100;
            try
            {
                if (webBrowser != null)
                {
                    IServiceProvider serviceProvider = null;
                    if (webBrowser.Document != null)
                    {
                        serviceProvider = (IServiceProvider)webBrowser.Document;
                        Guid serviceGuid = SID_SWebBrowserApp;
                        Guid iid = typeof(SHDocVw.IWebBrowser2).GUID;
                        SHDocVw.IWebBrowser2 ctl = (SHDocVw.IWebBrowser2)serviceProvider.QueryService(ref serviceGuid, ref iid);

                         
                        // A null value fails the int cast and the exception is logged in the catch
                        // below.
                        if (((int)e.NewValue) > 0 && ((int)e.NewValue) < 5000)
                        {
                            percent = e.NewValue;
                        }

                        ctl.ExecWB(SHDocVw.OLECMDID.OLECMDID_OPTICAL_ZOOM, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref percent, System.IntPtr.Zero);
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
