// Stand-in for CefSharp (browser interfaces, settings, events) and CefSharp.Wpf.ChromiumWebBrowser, written from the
// project's calls. The browser is the WPF WebBrowser inside a content control; Address, navigation commands, zoom
// and the frame load events go through it. The LifeSpanHandler is kept; the WPF browser opens pop-ups itself.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CefSharp
{
    public interface IBrowser { }
    public interface IFrame { }
    public interface IPopupFeatures { }
    public interface IWindowInfo { }
    public interface IBrowserSettings { }
    public interface IBrowserProcessHandler { }

    public interface IWebBrowser : IDisposable
    {
        string Address { get; }
        void Load(string url);
    }

    public enum WindowOpenDisposition { Unknown, CurrentTab, SingletonTab, NewForegroundTab, NewBackgroundTab, NewPopup, NewWindow, SaveToDisk, OffTheRecord, IgnoreAction }

    public enum LogSeverity { Default, Verbose, Info, Warning, Error, Fatal, Disable = 99 }

    public interface ILifeSpanHandler
    {
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(IWebBrowser browser, string url) { Browser = browser; Url = url; }
        public IWebBrowser Browser { get; }
        public string Url { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IWebBrowser browser, string url, int httpStatusCode) { Browser = browser; Url = url; HttpStatusCode = httpStatusCode; }
        public IWebBrowser Browser { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    public class CefSettingsBase
    {
        public string CachePath { get; set; }
        public string LogFile { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public bool ChromeRuntime { get; set; }
        public string Locale { get; set; }
    }

    /// <summary>The one-time browser set-up of the process; here it only records the settings.</summary>
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }
        public static CefSettingsBase Settings { get; private set; }

        public static bool Initialize(CefSettingsBase settings, bool performDependencyCheck, IBrowserProcessHandler browserProcessHandler)
        {
            Settings = settings;
            IsInitialized = true;
            return true;
        }

        public static void Shutdown() => IsInitialized = false;
    }
}

namespace CefSharp.Wpf
{
    public class CefSettings : CefSharpSettings { }
    public class CefSharpSettings : CefSettingsBase { }

    /// <summary>A browser control: the WPF WebBrowser showing Address.</summary>
    public class ChromiumWebBrowser : ContentControl, IWebBrowser
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register("Address", typeof(string), typeof(ChromiumWebBrowser), new PropertyMetadata(null, (d, e) => ((ChromiumWebBrowser)d).Navigate(e.NewValue as string)));
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(double), typeof(ChromiumWebBrowser), new PropertyMetadata(0.0, (d, e) => ((ChromiumWebBrowser)d).ApplyZoom()));

        private readonly WebBrowser _Browser = new WebBrowser();

        public ChromiumWebBrowser()
        {
            Content = _Browser;
            _Browser.Navigating += (s, e) => FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(this, e.Uri?.ToString()));
            _Browser.LoadCompleted += (s, e) => { ApplyZoom(); FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(this, e.Uri?.ToString(), 200)); CommandManager.InvalidateRequerySuggested(); };
            BackCommand = new BrowserCommand(() => _Browser.GoBack(), () => _Browser.CanGoBack);
            ForwardCommand = new BrowserCommand(() => _Browser.GoForward(), () => _Browser.CanGoForward);
            ReloadCommand = new BrowserCommand(() => _Browser.Refresh(), () => _Browser.Source != null);
        }

        public string Address { get { return (string)GetValue(AddressProperty); } set { SetValue(AddressProperty, value); } }
        public double ZoomLevel { get { return (double)GetValue(ZoomLevelProperty); } set { SetValue(ZoomLevelProperty, value); } }
        public bool IsBrowserInitialized => true;
        public bool CanGoBack => _Browser.CanGoBack;
        public bool CanGoForward => _Browser.CanGoForward;
        public ICommand BackCommand { get; }
        public ICommand ForwardCommand { get; }
        public ICommand ReloadCommand { get; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public void Load(string url) => Address = url;

        private void Navigate(string url)
        {
            if (!string.IsNullOrEmpty(url) && Uri.TryCreate(url, UriKind.Absolute, out var uri)) _Browser.Navigate(uri);
        }

        /// <summary>Chromium zoom levels are steps of 20 % from 100 % at level 0; the page's CSS zoom shows it.</summary>
        private void ApplyZoom()
        {
            try
            {
                dynamic document = _Browser.Document;
                if (document?.body != null) document.body.style.zoom = $"{Math.Pow(1.2, ZoomLevel) * 100:0}%";
            }
            catch (Exception) { }
        }

        public void Dispose() => _Browser.Dispose();

        private class BrowserCommand : ICommand
        {
            private readonly Action _Execute;
            private readonly Func<bool> _CanExecute;
            public BrowserCommand(Action execute, Func<bool> canExecute) { _Execute = execute; _CanExecute = canExecute; }
            public event EventHandler CanExecuteChanged { add { CommandManager.RequerySuggested += value; } remove { CommandManager.RequerySuggested -= value; } }
            public bool CanExecute(object parameter) => _CanExecute();
            public void Execute(object parameter) { if (_CanExecute()) _Execute(); }
        }
    }
}
