using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;

namespace Sydefen.ComponentUtils.PushNotificationSender.Prowl
{
    /// <summary>
    /// Client of the Prowl API (publicapi: add, verify, retrieve/token). Its answers are XML: a
    /// success element with code 200, or an error element with the code and its text.
    /// Timeouts are in milliseconds.
    /// </summary>
    public class ProwlClient
    {
        #region Attributes
        private readonly ProwlClientConfiguration _Config;
        #endregion Attributes

        public ProwlClient(ProwlClientConfiguration config)
        {
            _Config = config;
        }

        /// <summary>
        /// Checks the keys: the provider key when one is set (it needs no user key), else the
        /// API key. False with the API's error when refused or not reached.
        /// </summary>
        public bool ValidateUser(int timeout, out string error)
        {
            string url = string.IsNullOrEmpty(_Config.ProviderKey)
                ? _Config.BaseUrl + "/verify?apikey=" + HttpUtility.UrlEncode(_Config.ApiKeychain)
                : _Config.BaseUrl + "/retrieve/token?providerkey=" + HttpUtility.UrlEncode(_Config.ProviderKey);
            return Call("GET", url, null, timeout, out error);
        }

        /// <summary>
        /// Sends the notification to the configured API keys; false with the API's error when
        /// refused or not reached.
        /// </summary>
        public bool PostNotification(ProwlNotification notification, int timeout, out string error)
        {
            int priority = Math.Max(-2, Math.Min(2, (int)notification.Priority));
            StringBuilder body = new StringBuilder();
            body.Append("apikey=").Append(HttpUtility.UrlEncode(_Config.ApiKeychain));
            if (!string.IsNullOrEmpty(_Config.ProviderKey))
                body.Append("&providerkey=").Append(HttpUtility.UrlEncode(_Config.ProviderKey));
            body.Append("&application=").Append(HttpUtility.UrlEncode(_Config.ApplicationName));
            body.Append("&event=").Append(HttpUtility.UrlEncode(notification.Event ?? string.Empty));
            body.Append("&description=").Append(HttpUtility.UrlEncode(notification.Description ?? string.Empty));
            body.Append("&priority=").Append(priority);
            return Call("POST", _Config.BaseUrl + "/add", body.ToString(), timeout, out error);
        }

        private static bool Call(string method, string url, string form, int timeout, out string error)
        {
            error = string.Empty;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                if (form != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(form);
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = bytes.Length;
                    using (Stream s = request.GetRequestStream())
                    {
                        s.Write(bytes, 0, bytes.Length);
                    }
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException wex) when (wex.Response is HttpWebResponse)
                {
                    response = (HttpWebResponse)wex.Response;
                }
                string xml;
                using (response)
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    xml = reader.ReadToEnd();
                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlNode success = doc.SelectSingleNode("/prowl/success");
                if (success != null && success.Attributes["code"] != null && success.Attributes["code"].Value == "200")
                {
                    return true;
                }
                XmlNode err = doc.SelectSingleNode("/prowl/error");
                error = err != null
                    ? "Prowl error " + (err.Attributes["code"] != null ? err.Attributes["code"].Value : "") + ": " + err.InnerText
                    : "Unexpected Prowl answer: " + xml;
                return false;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }
    }
}
