/*
 * Links an HTTP service to shared properties, one per configured channel. When SpInTriggerRequest
 * receives true, a background task POSTs an XML notification list built from all channels to
 * HttpServiceUrl. It reads the reply and feeds the values back into the channels' shared
 * properties. Values arriving on Event and Inout channels are cached per shared-property ID in
 * ChannelState. The request sends those cached values, and reply values are compared against the
 * cache so that a property is sent a value only when HttpCommunicationHelper.Compare returns true.
 * Channel edits arrive through TriggerValue and go to the trimmer, which keeps properties and the
 * channel list in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.AdsExtensions;
using Sydefen.Definitions.HttpClient;
using Sydefen.Definitions.HttpListener;

using Sydefen.Utils.Conversion;

using Sydefen.DataPackets.Core.Http;

namespace Sydefen.ComponentProvider.Components.HttpClient
{
    public class HttpClientComponent : SydefenComponent
    {
        #region private Variables

        /// <summary>
        /// Last known value per channel property. SPInChannelReceived writes incoming values here,
        /// ProcessRequest writes reply values after comparing, and GetPostData reads it. A key
        /// holding null means no value has arrived yet.
        /// </summary>
        private Dictionary<SharedPropertyID, object> ChannelState = new Dictionary<SharedPropertyID, object>();

        #endregion

        #region public Properties

        public string HttpServiceUrl
        {
            get { return (string)GetValue("HttpServiceUrl"); }
            set { SetValue("HttpServiceUrl", value); }
        }

        public int Port
        {
            get { return (int)GetValue("Port"); }
            set { SetValue("Port", value); }
        }

        /// <summary>
        /// This list object is also the old list the trimmer edits in place, so channel edits
        /// change it without the setter being called.
        /// </summary>
        public HttpClientChannelList HttpClientChannels
        {
            get { return (HttpClientChannelList)GetValue("HttpClientChannels"); }
            set { SetValue("HttpClientChannels", value); }
        }

        #endregion

        #region Override from SydefenComponent

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("HttpClientChannels", typeof(HttpClientChannelList), 8, new HttpClientChannelList());
            AddProperty("HttpServiceUrl", typeof(string), 0, string.Empty);

            // The trigger input accepts a bool or a DataPointValue, and incoming values are
            // handled by SpInTriggerRequestReceived.
            SharedProperties.AddSharedProperty(GetID, "SpInTriggerRequest", new Type[] { typeof(bool), typeof(DataPointValue) }, SpInTriggerRequestReceived, null, true, false);

            Init();
        }

        private void Init()
        {
            // ServicePointManager is process-wide, so this callback applies to every WebRequest in
            // the process, not just this component's.
            ServicePointManager.ServerCertificateValidationCallback = AcceptAllCertifications;
        }

        /// <summary>
        /// Returns true only when TLS validation reported no policy errors. A name mismatch, a
        /// chain error or a missing certificate therefore makes the request fail.
        /// </summary>
        public bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void SpInTriggerRequestReceived(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // Only a value that converts to true starts a request; false is ignored. A failed
                // conversion is caught and traced.
                if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                {
                    DoRequest();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void DoRequest()
        {
            // The request runs on a thread-pool task so the property callback returns at once.
            // Each true trigger starts its own task, so requests may run at the same time.
            Task t3 = new Task(() => 
            {
                DoRequestAsync();
            });
            t3.Start();        
        }

        private void DoRequestAsync()
        {
            WebResponse response = null;
            Stream stream = null;
            StreamReader reader = null;
            try
            {
                Uri uri = null;
                // HttpServiceUrl must parse as an absolute URI; otherwise the failure is traced
                // and nothing is sent.
                if (Uri.TryCreate(HttpServiceUrl, UriKind.Absolute, out uri) == false)
                {
                    SimpleTrace.Error("Uri not valid . . . ");
                    return;
                }

                string input = this.GetPostData();

                WebRequest request = WebRequest.Create(uri);
                request.Method = "POST";
                request.ContentType = "application/text; charset=utf-8";
                // ContentLength must equal the bytes written, not the character count. Both this
                // helper and the writer below use StreamWriter's default UTF-8 encoding, so "ä"
                // counts as 2 bytes, not 1 character.
                request.ContentLength = this.GetStreamLengthOfString(input);
                using (StreamWriter stOut = new StreamWriter(request.GetRequestStream()))
                {
                    stOut.Write(input);
                }
                // A failure status or network error surfaces as an exception here. It is traced,
                // and ProcessRequest is not called.
                response = request.GetResponse();
                stream = response.GetResponseStream();
                reader = new StreamReader(stream);
                string outputString = reader.ReadToEnd();

                this.ProcessRequest(outputString);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                if (response != null)
                {
                    response.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the byte count by writing the text through a StreamWriter with the same default
        /// encoding as the request writer. For example, "ab" gives 2 and "äb" gives 3.
        /// </summary>
        private long GetStreamLengthOfString(string data)
        {
            MemoryStream stream = new System.IO.MemoryStream();
            System.IO.StreamWriter writerOut = new StreamWriter(stream);
            writerOut.Write(data);
            writerOut.Flush();
            stream.Position = 0;
            return stream.Length;
        }

        /// <summary>
        /// Builds one notification per channel. The type is mirrored: Event is sent as Polling,
        /// Polling as Event, and Inout unchanged. Polling channels always send the text "null". If
        /// serialization throws, the error is traced and an empty string is returned, which
        /// DoRequestAsync still posts.
        /// </summary>
        private string GetPostData()
        {
            string response = string.Empty;
            try
            {
                HttpServiceNotificationList notifications = new HttpServiceNotificationList();
                foreach (HttpClientChannel ch in HttpClientChannels.Values)
                {
                    ChannelTypeEnum tp = ChannelTypeEnum.Inout;
                    string val = "null";

                    if (ch.ChannelType == ChannelTypeEnum.Event || ch.ChannelType == ChannelTypeEnum.Inout)
                    {
                        // A SPID that was never added is sent as "null".
                        // That can happen before SendValuesAfterAllComponentsAreTurnedOn or for
                        // channels added later.
                        object stored;
                        val = ChannelState.TryGetValue(ch.SPID, out stored) && stored != null ? stored.ToString() : "null";
                    }
                    switch (ch.ChannelType)
                    {
                        case ChannelTypeEnum.Event:
                            tp = ChannelTypeEnum.Polling;
                            break;
                        case ChannelTypeEnum.Polling:
                            tp = ChannelTypeEnum.Event;
                            break;
                        case ChannelTypeEnum.Inout:
                            tp = ChannelTypeEnum.Inout;
                            break;
                        default:
                            break;
                    }

                    // The timestamp is local time formatted with the current culture.
                    notifications.Add(new HttpServiceNotification() { ChannelType = tp, TimeStamp = DateTime.Now.ToString(), Value = val, Name = ch.Name });
                }

                response = notifications.SerializeToXml();
                SimpleTrace.DebugError(response);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return response;
        }

        /// <summary>
        /// After loading, each channel takes the ID of the property whose internal name equals the
        /// channel name. Channels with no such property keep the SPID they were loaded with.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (HttpClientChannel channel in HttpClientChannels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }
        }

        /// <summary>
        /// Event and Inout channels get a property that both sends and receives, with incoming
        /// values routed to SPInChannelReceived. Every other channel type gets a send-only
        /// property.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (HttpClientChannel channel in HttpClientChannels.Values)
            {
                if (channel.ChannelType == ChannelTypeEnum.Event || channel.ChannelType == ChannelTypeEnum.Inout)
                {
                    SharedProperties.AddSharedProperty(GetID, channel.Name, channel.GetTypeSending(), channel.GetTypeReceiving(), SPInChannelReceived, null, false, true);
                }
                else
                {
                    SharedProperties.AddSharedProperty(GetID, channel.Name, channel.GetTypeSending(), null, false);
                }
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void TurnOff()
        {
            base.TurnOff();
        }

        /// <summary>
        /// Seeds ChannelState with a null entry for each channel ID not yet present, so later
        /// lookups find a key; values already cached are kept. ProcessRequest updates Polling
        /// channels only where such a key exists.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            foreach (HttpClientChannel channel in HttpClientChannels.Values)
            {
                if (!ChannelState.ContainsKey(channel.SPID))
                {
                    ChannelState.Add(channel.SPID, (object)null);
                }
            }
        }

        /// <summary>
        /// The value is normalised to a .NET bool, number or string, checked in that order. Any
        /// other kind is stored as null. Each call overwrites the entry for the property's ID.
        /// </summary>
        private void SPInChannelReceived(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                object valueout = null;
                if (SydefenValueChecker.IsBoolean(value))
                {
                    valueout = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    valueout = SydefenValueConverter.ConvertToNumericDotNetType(value);
                }
                else if (SydefenValueChecker.IsString(value))
                {
                    valueout = SydefenValueConverter.ConvertToStringDotNetType(value);
                }

                ChannelState[sp.SPID] = valueout;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Base handling runs for every name. For the three names below, the result comes from the
        /// matching handler instead of the base.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            string ErrMsg = string.Empty;
            bool bRet = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            switch (sInternalPropertyName)
            {
                case "HttpClientChannels":
                    bRet = TriggerHttpClientChannels(value, ref ErrMsg);
                    break;
                case "Port":
                    bRet = TriggerPort(value, ref ErrMsg);
                    break;
                case "HttpServiceUrl":
                    bRet = TriggerHttpServiceUrl(value, ref ErrMsg);
                    break;
            }
            return bRet;
        }

        private bool TriggerHttpServiceUrl(object value, ref string ErrMsg)
        {
            bool bRet = true;

            try
            {
                // A non-string or empty value leaves the URL unchanged, and the method still
                // returns true.
                string url = value as string;
                if (string.IsNullOrEmpty(url) == false)
                {
                    HttpServiceUrl = url;
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                ErrMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return bRet;
        }

        private bool TriggerPort(object value, ref string ErrMsg)
        {
            bool bRet = true;

            try
            {
                // Convert.ToInt32 throws on text that is not numeric or on out-of-range values;
                // this is caught, and the method returns false with the message.
                Port = Convert.ToInt32(value);
            }
            catch (Exception ex)
            {
                bRet = false;
                ErrMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return bRet;
        }

        private bool TriggerHttpClientChannels(object value, ref string ErrMsg)
        {
            bool bRet = true;

            try
            {
                // A value that is not a channel list is ignored, and the method returns true. The
                // new list itself is never stored. Its content is merged into the current
                // HttpClientChannels, with SPInChannelReceived as the receive callback for newly
                // created properties.
                HttpClientChannelList list = value as HttpClientChannelList;
                if (list != null)
                {
                    HttpClientChannelsSharedPropertyTrimmer.Trim(
                    GetID,
                    SPInChannelReceived,
                        null,
                        SharedProperties,
                        list,
                        HttpClientChannels,
                        ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                ErrMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Parses the reply and, for each configured channel, takes the first notification with the
        /// same name. If the reply marks it Inout, the value is compared with the cache and sent.
        /// Then, by the channel's own type, Inout channels always overwrite the cache, while
        /// Polling channels compare, send and update the cache. Event channels are only updated
        /// through the reply-marked Inout step. Any parse or send error is traced, and the rest of
        /// the reply is dropped.
        /// </summary>
        private void ProcessRequest(string response)
        {
            try
            {
                SimpleTrace.DebugError("PROCESSREQUEST - " + response);
                if (string.IsNullOrEmpty(response))
                {
                    return;
                }

                HttpServiceNotificationList notifications = HttpServiceNotificationList.Create(response);
                foreach (HttpClientChannel channel in HttpClientChannels.Values)
                {
                    var not = notifications.FirstOrDefault(x => x.Name == channel.Name);
                    if (not != null)
                    {
                        if (not.ChannelType == ChannelTypeEnum.Inout)
                        {
                            object oldValue = null;

                            SharedProperty sp = SharedProperties.GetSharedProperty(channel.SPID);
                            if (sp != null)
                            {
                                // Example: cache "5", reply "7". Both are converted and compared,
                                // and if Compare returns true the property is sent 7 and the cache
                                // becomes "7".
                                object newValue = HttpCommunicationHelper.Converter(not.Value);
                                if (ChannelState.ContainsKey(channel.SPID) && ChannelState[channel.SPID] != null)
                                {
                                    oldValue = HttpCommunicationHelper.Converter(ChannelState[channel.SPID].ToString());
                                }
                                bool compareResult = HttpCommunicationHelper.Compare(newValue, oldValue);
                                if (compareResult)
                                {
                                    sp.SendValue(newValue);
                                    ChannelState[channel.SPID] = not.Value;
                                }
                            }
                        }

                        //update to new
                        if (channel.ChannelType == ChannelTypeEnum.Inout)
                        {
                            // Der alte Status muss aktulliesiert werden, sonst übernimmt die Logig den Wert nicht.
                            ChannelState[channel.SPID] = HttpCommunicationHelper.Converter(not.Value);
                        }
                        else if (channel.ChannelType == ChannelTypeEnum.Polling)
                        {
                            // The cached value may be the raw reply string or an already converted
                            // value; both are read back through ToString and Converter, so either
                            // form compares the same way.
                            object oldValue = null;
                            object newValue = HttpCommunicationHelper.Converter(not.Value);
                            if (ChannelState.ContainsKey(channel.SPID) && ChannelState[channel.SPID] != null)
                            {
                                oldValue = HttpCommunicationHelper.Converter(ChannelState[channel.SPID].ToString());
                            }

                            bool compareResult = HttpCommunicationHelper.Compare(newValue, oldValue);
                            if (compareResult)
                            {
                                SharedProperty sp = SharedProperties.GetSharedProperty(channel.SPID);
                                if (sp != null)
                                {
                                    sp.SendValue(newValue);
                                }

                                // The cache is written only where
                                // SendValuesAfterAllComponentsAreTurnedOn or an incoming value
                                // already created the key.
                                if (ChannelState.ContainsKey(channel.SPID))
                                {
                                    ChannelState[channel.SPID] = not.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion
    }
}
