using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Sydefen.Definitions.PushNotificationSender;

namespace Sydefen.ComponentUtils.PushNotificationSender.Pushover
{
    /// <summary>
    /// Client of the Pushover API (https://api.pushover.net/1) for one application token:
    /// messages (emergency ones with retry and expiry, to chosen devices, with an image), the
    /// receipts of emergency messages and their cancelling, the application's message limit.
    /// Timeouts are in milliseconds.
    /// </summary>
    public class Pushover
    {
        #region Attributes
        private readonly string _ApiToken;
        #endregion Attributes

        public Pushover(string apiToken)
        {
            _ApiToken = apiToken;
            BaseUrl = "https://api.pushover.net/1";
        }

        /// <summary>
        /// Address of the API.
        /// </summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// Sends a message to a user (or group) key. Emergency messages (priority 2) are repeated
        /// every retry seconds until acknowledged or expire seconds passed; the answer holds their
        /// receipt. devices: the user's devices (comma separated), all when empty; attachment:
        /// the path of an image. The answer's status is 0 with its errors when the API or the
        /// connection refused.
        /// </summary>
        public PushResponse PushNotification(string title, string message, int timeout, string recipient, NotificationPriority priority,
            int retry, int expire, string devices, string attachment)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields["token"] = _ApiToken;
            fields["user"] = recipient;
            fields["title"] = title;
            fields["message"] = message;
            int prio = Math.Max(-2, Math.Min(2, (int)priority));
            fields["priority"] = prio.ToString();
            if (prio == 2)
            {
                fields["retry"] = retry.ToString();
                fields["expire"] = expire.ToString();
            }
            if (!string.IsNullOrEmpty(devices))
            {
                fields["device"] = devices;
            }
            return Call<PushResponse>("POST", BaseUrl + "/messages.json", fields, attachment, timeout, out string _, out HttpStatusCode _);
        }

        /// <summary>
        /// The application's message limit: the answer (status 1) with the messages left this
        /// month, the raw answer or error (result) and the HTTP status; null when nothing came.
        /// </summary>
        public PushResponse CheckLicenseCredits(int timeout, out string result, out HttpStatusCode httpStatus, out int monthlyRequestsRemaining)
        {
            PushResponse response = Call<PushResponse>("GET", BaseUrl + "/apps/limits.json?token=" + HttpUtility.UrlEncode(_ApiToken), null, null, timeout, out result, out httpStatus);
            monthlyRequestsRemaining = response != null ? response.Remaining : 0;
            return response;
        }

        /// <summary>
        /// Queries the receipt of an emergency message: true with a ReceiptCheckResponse when the
        /// API answered, else false with a PushResponse of the errors.
        /// </summary>
        public bool CheckEmergencyAcknowledged(string receipt, int timeout, out object response)
        {
            ReceiptCheckResponse r = Call<ReceiptCheckResponse>("GET", BaseUrl + "/receipts/" + HttpUtility.UrlEncode(receipt) + ".json?token=" + HttpUtility.UrlEncode(_ApiToken),
                null, null, timeout, out string raw, out HttpStatusCode _);
            if (r != null && r.Status == 1)
            {
                response = r;
                return true;
            }
            response = new PushResponse { Status = 0, Errors = r != null ? r.Errors : new List<string> { raw } };
            return false;
        }

        /// <summary>
        /// Stops the retries of an emergency message: true when the API accepted (response: its
        /// PushResponse).
        /// </summary>
        public bool CancelEmergencyRetries(string receipt, int timeout, out object response)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields["token"] = _ApiToken;
            PushResponse r = Call<PushResponse>("POST", BaseUrl + "/receipts/" + HttpUtility.UrlEncode(receipt) + "/cancel.json", fields, null, timeout, out string _, out HttpStatusCode _);
            response = r;
            return r != null && r.Status == 1;
        }

        /// <summary>
        /// One API call: a form (multipart with the attachment) or a GET; the JSON answer read as
        /// T (also for 4xx answers, which carry the errors); on a connection error a response of
        /// status 0 with the error for PushResponse, else null.
        /// </summary>
        private T Call<T>(string method, string url, Dictionary<string, string> fields, string attachment, int timeout,
            out string raw, out HttpStatusCode status) where T : class
        {
            raw = string.Empty;
            status = 0;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                if (fields != null)
                {
                    byte[] body;
                    if (!string.IsNullOrEmpty(attachment) && File.Exists(attachment))
                    {
                        string boundary = "----" + Guid.NewGuid().ToString("N");
                        request.ContentType = "multipart/form-data; boundary=" + boundary;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            foreach (KeyValuePair<string, string> f in fields)
                            {
                                Write(ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                            }
                            string fileName = Path.GetFileName(attachment);
                            Write(ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"attachment\"; filename=\"" + fileName
                                + "\"\r\nContent-Type: " + MimeMapping.GetMimeMapping(fileName) + "\r\n\r\n");
                            byte[] file = File.ReadAllBytes(attachment);
                            ms.Write(file, 0, file.Length);
                            Write(ms, "\r\n--" + boundary + "--\r\n");
                            body = ms.ToArray();
                        }
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (KeyValuePair<string, string> f in fields)
                        {
                            if (sb.Length > 0) sb.Append('&');
                            sb.Append(HttpUtility.UrlEncode(f.Key)).Append('=').Append(HttpUtility.UrlEncode(f.Value ?? string.Empty));
                        }
                        request.ContentType = "application/x-www-form-urlencoded";
                        body = Encoding.UTF8.GetBytes(sb.ToString());
                    }
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream())
                    {
                        s.Write(body, 0, body.Length);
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
                using (response)
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    status = response.StatusCode;
                    raw = reader.ReadToEnd();
                }
                return JsonConvert.DeserializeObject<T>(raw);
            }
            catch (Exception ex)
            {
                raw = ex.Message;
                if (typeof(T) == typeof(PushResponse))
                {
                    return new PushResponse { Status = 0, Errors = new List<string> { ex.Message } } as T;
                }
                return null;
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
