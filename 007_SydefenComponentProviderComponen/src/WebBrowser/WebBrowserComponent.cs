using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Webbrowser;

namespace Sydefen.ComponentProvider.Components.WebBrowser
{
    /// <summary>
    /// Web browser on a page: its data points steer the views (SP_Url navigates, SP_Back, SP_Next,
    /// SP_Home, SP_Reload and SP_Print act on a true value, SP_ZoomFactor sets the zoom in percent);
    /// what the views report goes out (SP_Loading while a page loads, SP_Url the address loaded).
    /// The address, home site and engine are the view model's settings.
    /// </summary>
    public class WebBrowserComponent : SydefenVisibleComponent
    {
        private SharedProperty _SpUrl;
        private SharedProperty _SpLoading;

        #region Init
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            GetComponentIDDelegate id = new GetComponentIDDelegate(GetID);
            _SpUrl = SharedProperties.AddSharedProperty(id, "SP_Url", typeof(string), new Type[] { typeof(string) }, SPHandler_UrlReceived);
            SharedProperties.AddSharedProperty(id, "SP_Back", null, new Type[] { typeof(bool) }, SPHandler_TriggerReceived);
            SharedProperties.AddSharedProperty(id, "SP_Next", null, new Type[] { typeof(bool) }, SPHandler_TriggerReceived);
            SharedProperties.AddSharedProperty(id, "SP_Home", null, new Type[] { typeof(bool) }, SPHandler_TriggerReceived);
            SharedProperties.AddSharedProperty(id, "SP_Reload", null, new Type[] { typeof(bool) }, SPHandler_TriggerReceived);
            SharedProperties.AddSharedProperty(id, "SP_Print", null, new Type[] { typeof(bool) }, SPHandler_TriggerReceived);
            SharedProperties.AddSharedProperty(id, "SP_ZoomFactor", null, new Type[] { typeof(int) }, SPHandler_ZoomReceived);
            _SpLoading = SharedProperties.AddSharedProperty(id, "SP_Loading", typeof(bool));
        }
        #endregion

        #region From the net
        private void SPHandler_UrlReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value != null)
            {
                SendToViews(WebbrowserToViewCommands.NavigateUrl, value.ToString(), 0);
            }
        }

        private void SPHandler_TriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (!Convert.ToBoolean(value))
                {
                    return;
                }
                switch (sharedProperty.Name)
                {
                    case "SP_Back": SendToViews(WebbrowserToViewCommands.Back, null, 0); break;
                    case "SP_Next": SendToViews(WebbrowserToViewCommands.Next, null, 0); break;
                    // The view goes to its home site on this command.
                    case "SP_Home": SendToViews(WebbrowserToViewCommands.GoToItemIndex, null, 0); break;
                    case "SP_Reload": SendToViews(WebbrowserToViewCommands.Reload, null, 0); break;
                    case "SP_Print": SendToViews(WebbrowserToViewCommands.Print, null, 0); break;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_ZoomReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                SendToViews(WebbrowserToViewCommands.SetZoom, null, Convert.ToInt32(value));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SendToViews(WebbrowserToViewCommands action, string url, int zoom)
        {
            SendDataToView(new WebBrowserTCDP(ID) { ActionRequest = action, URL = url, ZoomFactor = zoom });
        }
        #endregion

        #region From the views
        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            WebBrowserCommandPacket packet = value as WebBrowserCommandPacket;
            if (packet == null)
            {
                return;
            }
            switch (packet.Action)
            {
                case WebbrowserToComponentCommands.BeginDocumentLoad:
                    _SpLoading.SendValue(true);
                    break;
                case WebbrowserToComponentCommands.EndDocumentLoad:
                    _SpLoading.SendValue(false);
                    SendUrl(packet.Parameter);
                    break;
                case WebbrowserToComponentCommands.Refresh:
                    SendUrl(packet.Parameter);
                    break;
            }
        }

        private void SendUrl(object url)
        {
            if (url != null)
            {
                _SpUrl.SendValue(url.ToString());
            }
        }
        #endregion
    }
}
