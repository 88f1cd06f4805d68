/*
 * Calls the portal's push endpoints with user and pass as form fields, plus a "data" field that
 * holds JSON built with Newtonsoft.Json. WebRequests sends the POST, and the reply is parsed into
 * the matching response type. A call returns true only when the request reported success and the
 * reply parsed into an object.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.Utils.NetworkAndWebClasses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;

namespace Sydefen.ComponentUtils.PushNotificationSender.SydefenPortal
{
    public static class Functions
    {
        #region Helper Classes

        # region Message Parameters

        /// <summary>
        /// Serialized as {"messages":[{"receivers":[...],"data":{...}}]}; SendMessage always fills
        /// exactly one message with one receiver.
        /// </summary>
        public class MessageObject
        {
            public List<Message> messages;
            public MessageObject()
            {
            }
        }

        public class Message
        {
            public List<string> receivers;
            public MessageData data;
            public Message()
            {
            }
        }

        public class MessageData
        {
            public string title;
            public string message;
            public string priority;
            public string ppcid;
            public string pageId;
            public string messageId;
            public MessageData()
            {
            }
        }

        #endregion

        /// <summary>
        /// Builds an application/x-www-form-urlencoded body. With user "a b" and password "x" it
        /// gives "user=a+b&amp;pass=x". pass is added only when user is also set, and data is
        /// joined with '&amp;' only if a field came before it.
        /// </summary>
        private static string GetEncodedBody(string bodyString, string user = null, string password = null)
        {
            string body = "";
            if (!String.IsNullOrEmpty(user))
            {
                body += "user=" + HttpUtility.UrlEncode(user);
                if (!String.IsNullOrEmpty(password))
                {
                    body += "&pass=" + HttpUtility.UrlEncode(password);
                }
            }


            if (!String.IsNullOrEmpty(bodyString))
            {
                // Each backslash-quote is swapped for a marker word before encoding and the marker
                // is replaced afterwards, so every \" in the JSON appears in the body as %5C%22.
                bodyString = bodyString.Replace("\\\"", "anfuehrungszeichen");
                if (!String.IsNullOrEmpty(body))
                {
                    body += "&";
                }
                body += "data=" + HttpUtility.UrlEncode(bodyString);
                body = body.Replace("anfuehrungszeichen", "%5C%22");
            }

            return body;
        }
        #endregion
        #region Public Function


        /// <summary>
        /// Returns true only when the reply parses and has a non-null list. On a failed request,
        /// the error is appended to response after " -&gt; ". Without success, receivers is an
        /// empty GetReceiversResponse, never null.
        /// </summary>
        public static bool GetReceivers(string server, string user, string password, int timeout, out GetReceiversResponse receivers, out string response)
        {
            receivers = new GetReceiversResponse();
            string body = GetEncodedBody(null, user, password);
            response = "";
            string error;
            bool result = false;
            bool status = WebRequests.Request(server + "/push/getreceivers", null, null, body, timeout, WebRequestTypes.POST, QueryFormat.URLencoded, out response, out error);

            if (!String.IsNullOrEmpty(error))
            {
                SimpleTrace.Error("Sydefen Portal Server - Receiver Import error: " + error);
            }

            if (status)
            {
                GetReceiversResponse o = (GetReceiversResponse)SydefenPortalPushNotificationCommon.GetResponseObject(typeof(GetReceiversResponse), response);
                if (SydefenPortalPushNotificationCommon.CheckSuccsess(o))
                {
                    if (o.Receivers != null)
                    {
                        receivers = o;
                        result = true;
                    }
                }
            }
            else
            {
                response += " -> " + error;
            }

            return result;
        }


        /// <summary>
        /// Priority is sent as the numeric value of the enum in string form. result true means only
        /// that the reply parsed; the per-message entries in responseObject.Results still need
        /// checking. responseObject stays null when the request fails.
        /// </summary>
        public static bool SendMessage(string server, string user, string password, int timeout, string title, string messageText, string recipient, NotificationPriority prio, string messageId, string componentId, string pageId, string attachment, out SendMessageResponse responseObject, out string response, out string error)
        {
            MessageObject mObj = new MessageObject();
            mObj.messages = new List<Message>();
            mObj.messages.Add(new Message());
            mObj.messages[0].receivers = new List<string>();
            mObj.messages[0].receivers.Add(recipient);
            mObj.messages[0].data = new MessageData();
            mObj.messages[0].data.title = title;
            mObj.messages[0].data.message = messageText;
            mObj.messages[0].data.messageId = messageId;
            mObj.messages[0].data.pageId = pageId;
            mObj.messages[0].data.ppcid = componentId;
            mObj.messages[0].data.priority = ((int)prio).ToString();

            string messageBody = JsonConvert.SerializeObject(mObj);

            string body = GetEncodedBody(messageBody, user, password);
            response = "";
            bool result = false;
            error = "";

            bool status;

            // With an attachment, the file is read fully into memory and sent as multipart form
            // data. data holds the raw JSON there, without the marker handling of GetEncodedBody,
            // and the MIME type is looked up from the file name.
            if (!String.IsNullOrEmpty(attachment))
            {
                FileInfo inf = new FileInfo(attachment);
                FileStream f = new FileStream(attachment, FileMode.Open, FileAccess.Read);
                Byte[] file = new Byte[f.Length];
                f.Read(file, 0, file.Length);
                f.Close();
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("user", user);
                param.Add("pass", password);
                param.Add("data", messageBody);
                param.Add("attachment", new WebRequests.FileParameter(file, inf.Name, MimeMapping.GetMimeMapping(inf.Name)));

                status = WebRequests.RequestPostMultipartForm(server + "/push/sendmessage", null, null, param, timeout, WebRequestTypes.POST, QueryFormat.Multipart, out response, out HttpStatusCode _, out error);
            }
            else
            {
                status = WebRequests.Request(server + "/push/sendmessage", null, null, body, timeout, WebRequestTypes.POST, QueryFormat.URLencoded, out response, out error);
            }

            if (!String.IsNullOrEmpty(error))
            {
                Console.WriteLine(error);
            }

            responseObject = null;
            if (status)
            {
                responseObject = (SendMessageResponse)SydefenPortalPushNotificationCommon.GetResponseObject(typeof(SendMessageResponse), response);
                if (SydefenPortalPushNotificationCommon.CheckSuccsess(responseObject))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// result reports that the reply parsed; alive copies the portal's own answer and stays
        /// false whenever result is false.
        /// </summary>
        public static bool CheckAlive(string server, string user, string password, int timeout, out bool alive, out string response)
        {
            CheckAliveResponse o;
            string body = GetEncodedBody(null, user, password);
            response = "";
            string error;
            bool result = false;
            alive = false;
            bool status = WebRequests.Request(server + "/push/checkalive", null, null, body, timeout, WebRequestTypes.POST, QueryFormat.URLencoded, out response, out error);

            if (!String.IsNullOrEmpty(error))
            {
                Console.WriteLine(error);
            }

            if (status)
            {
                o = (CheckAliveResponse)SydefenPortalPushNotificationCommon.GetResponseObject(typeof(CheckAliveResponse), response);
                if (SydefenPortalPushNotificationCommon.CheckSuccsess(o))
                {
                    alive = o.Alive;
                    result = true;
                }
            }

            return result;
        }
        #endregion
    }
}
