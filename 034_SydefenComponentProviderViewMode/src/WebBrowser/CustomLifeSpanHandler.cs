/*
 * Handles CefSharp browser lifecycle callbacks so that a page asking for a popup is loaded into
 * the same browser instead of opening a new window. Closing is left to the default behaviour, and
 * the creation and close notifications do nothing.
 */
using CefSharp;

namespace Sydefen.ComponentProvider.ViewModelVisible.WebBrowser
{
    using CefSharp;

    public class CustomLifeSpanHandler : ILifeSpanHandler
    {
        #region ILifeSpanHandler Members

        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            // Returning false lets CefSharp carry on with its normal close handling.
            return false;
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // The out parameter must be assigned, and it stays null because no popup browser is
            // created.
            newBrowser = null;
            chromiumWebBrowser.Load(targetUrl);//Load content in same browser
            // Returning true cancels the popup after its target URL has been sent to the existing
            // browser.
            return true; //Cancel popup
        }
        #endregion
    }
}
