/*
 * Runs an HTTP server that lets clients read and write the component's configured channels, which
 * are exposed as shared properties. InitStaticProperties registers the settings and the status
 * outputs and sets the listener prefixes. InitDynamicProperties creates one shared property per
 * channel, and AfterLoad copies each property's SPID onto its channel.
 * SendValuesAfterAllComponentsAreTurnedOn can start listening and seeds ChannelState. A background
 * loop blocks for each request and queues it to the thread pool, where ProcessRequest filters by
 * remote address and then handles POST notification XML or GET set/get queries. Setting changes
 * arrive through TriggerValue and may restart the listener.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.HttpListener;
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions.CrossComponentEvent;
using System.IO;
using System.Text;
using System.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.Components.HttpListener
{
    public class HttpListenerComponent : SydefenComponent
    {
        /// <summary>
        /// One listener serves the component's whole lifetime. Start and Stop toggle it,
        /// SetListenerPrefixes edits its prefixes in place, and only Dispose closes it.
        /// </summary>
        private System.Net.HttpListener _Listener = new System.Net.HttpListener();
        /// <summary>
        /// Last known value per channel, keyed by SPID. Input and OutGet channels are seeded with
        /// null, and a channel with no key is left out of GET replies. Values are either converted
        /// .NET values (from SPInChannelReceived and SetChannels) or raw notification strings (from
        /// ProcessRequestData). Every reader calls ToString, so both forms work. Both communication
        /// callbacks and request threads use it.
        /// </summary>
        private Dictionary<SharedPropertyID, object> ChannelState = new Dictionary<SharedPropertyID, object>();
        /// <summary>
        /// Sends true after a successful start and false after a stop.
        /// </summary>
        private SharedProperty _SpOutIsListening;
        private SharedProperty _SpOutLastRequestUrl;
        /// <summary>
        /// Receives the raw path and query of each accepted request.
        /// </summary>
        private SharedProperty _SpOutLastRequest;
        /// <summary>
        /// Written only by PrintMessageToDebugSp.
        /// </summary>
        private SharedProperty _SpOutDebug;

        /// <summary>
        /// CreateListener checks this flag between requests. Because GetContext blocks, the flag
        /// alone cannot end a waiting loop. Stopping the listener makes GetContext throw, and the
        /// catch ends the loop.
        /// </summary>
        private bool _StopProcessRequest;
        /// <summary>
        /// Each POST writes this field in ProcessRequest and reads it right after. Being a field,
        /// it is shared by all request threads.
        /// </summary>
        private HttpServiceNotificationList _RequestNotifications;

        #region Properties

        /// <summary>
        /// Channel definitions, keyed internally. Each channel's Name is also the internal name of
        /// its shared property.
        /// </summary>
        public HttpServiceChannelList HttpServiceChannels
        {
            get { return (Sydefen.Definitions.HttpListener.HttpServiceChannelList)GetValue("HttpServiceChannels"); }
            set { SetValue("HttpServiceChannels", value); }
        }

        public string Prefixes
        {
            get { return (string)GetValue("Prefixes"); }
            set { SetValue("Prefixes", value); }
        }

        /// <summary>
        /// Only stored and used to trigger a restart in TriggerPort. Listener addresses come from
        /// Prefixes alone.
        /// </summary>
        public int Port
        {
            get { return (int)GetValue("Port"); }
            set { SetValue("Port", value); }
        }

        /// <summary>
        /// Read once, in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public bool StartAutomatic
        {
            get { return (bool)GetValue("StartAutomatic"); }
            set { SetValue("StartAutomatic", value); }
        }

        /// <summary>
        /// When AcceptAllRequests is false, a request's remote IP text must equal one of the
        /// entries.
        /// </summary>
        public HttpServiceAcceptedUrlList AcceptedUrls
        {
            get { return (HttpServiceAcceptedUrlList)GetValue("AcceptedUrls"); }
            set { SetValue("AcceptedUrls", value); }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("HttpServiceChannels", typeof(HttpServiceChannelList), PropertyType.Addressable | PropertyType.Config, new HttpServiceChannelList());            
            // The default accepts every request, so address filtering stays off until it is
            // configured.
            AddProperty("AcceptedUrls", typeof(HttpServiceAcceptedUrlList), PropertyType.Config, new HttpServiceAcceptedUrlList() { AcceptAllRequests = true });
            AddProperty("Prefixes", typeof(string), PropertyType.Config, "http://*:9090/");
            AddProperty("Port", typeof(int), PropertyType.Config, 9090);
            AddProperty("StartAutomatic", typeof(bool), PropertyType.Config, false);
                        
            // Status outputs that carry no request delegate. The component only pushes values to
            // them.
            _SpOutIsListening = SharedProperties.AddSharedProperty(GetID, "SpOutIsListening", typeof(bool), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _SpOutLastRequestUrl = SharedProperties.AddSharedProperty(GetID, "SpOutLastRequestUrl", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _SpOutLastRequest = SharedProperties.AddSharedProperty(GetID, "SpOutLastRequest", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            _SpOutDebug = SharedProperties.AddSharedProperty(GetID, "SpOutDebug", typeof(string), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);

            // Start/stop input. Each received value is converted to bool: true starts the
            // listener, false stops it.
            SharedProperties.AddSharedProperty(GetID, "SpInStartStopListener", ChannelTypeEnum.Output.GetValueTypes(), SpInStartStopListenerReceived, null, true, false);

            // Must run after the Prefixes property is added, because SetListenerPrefixes reads it
            // through GetValue.
            SetListenerPrefixes();
        }

        /// <summary>
        /// Builds a sample list of two notifications, serializes it to XML and writes it to the
        /// error trace.
        /// </summary>
        private void Test()
        {
            HttpServiceNotificationList notifications = new HttpServiceNotificationList();
            notifications.Add(new HttpServiceNotification()
            {
                ChannelType = ChannelTypeEnum.Input,
                TimeStamp = DateTime.Now.ToString(),
                Value = "10.5",
                Name = "Eingang"
            });

            notifications.Add(new HttpServiceNotification()
            {
                ChannelType = ChannelTypeEnum.Output,
                TimeStamp = DateTime.Now.ToString(),
                Value = "true",
                Name = "Ausgang"
            });

            string xml = notifications.SerializeToXml();
            SimpleTrace.Error(xml);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // SPIDs must be set before any SPID lookups (ChannelState keys, GetSharedProperty). A
            // channel whose name matches no shared property keeps its previous SPID.
            foreach (HttpServiceChannel channel in HttpServiceChannels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            // Reapplied here because the loaded Prefixes value may differ from the default applied
            // during static initialisation.
            SetListenerPrefixes();
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Input channels get SPInChannelReceived so values flowing in are cached for HTTP
            // replies. Output channels only send. OutGet channels both send and receive, typed as
            // object. Any other channel type gets no property.
            foreach (HttpServiceChannel channel in HttpServiceChannels.Values)
            {
                if (channel.ChannelType == ChannelTypeEnum.Input)
                {
                    SharedProperties.AddSharedProperty(GetID, channel.Name, channel.GetTypeSending(), channel.GetTypeReceiving(), SPInChannelReceived, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false);
                }
                else if (channel.ChannelType == ChannelTypeEnum.Output)
                {
                    SharedProperties.AddSharedProperty(GetID, channel.Name, channel.GetTypeSending(), (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false);
                }
                else if (channel.ChannelType == ChannelTypeEnum.OutGet)
                {
                    SharedProperties.AddSharedProperty(GetID, channel.Name, typeof(object), new Type[] { typeof(object) }, SPInChannelReceived, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false);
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

            // Stops without closing, so the listener can be started again later.
            StopListening();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (StartAutomatic)
            {
                if (!_Listener.IsListening)
                {
                    StartListening();
                }
                SimpleTrace.Info(_Listener.IsListening.ToString());
            }

            // Seeds every non-Output channel so GET replies report it, with "null" until a value
            // arrives.
            foreach (HttpServiceChannel channel in HttpServiceChannels.Values)
            {
                if (channel.ChannelType != ChannelTypeEnum.Output)
                {
                    // FirstOrDefault on a dictionary yields a default KeyValuePair when the key is
                    // missing, and its Key is the default SharedPropertyID checked by IsEmpty. Add
                    // runs only for absent keys, since Add throws on a duplicate.
                    if (ChannelState.FirstOrDefault(x => x.Key == channel.SPID).Key.IsEmpty())
                    {
                        ChannelState.Add(channel.SPID, null);
                    }
                }
            }
        }

        private void SpInStartStopListenerReceived(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // Conversion failures land in the catch and are only logged.
                if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    StartListening();
                }
                else
                {
                    StopListening();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The value is cached after conversion by the first check that matches, in order boolean,
        /// numeric, string. A value matching none of them is stored as null. The indexer adds or
        /// replaces the entry.
        /// </summary>
        private void SPInChannelReceived(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                object valueType = null;
                if (SydefenValueChecker.IsBoolean(value))
                {
                    valueType = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    valueType = SydefenValueConverter.ConvertToNumericDotNetType(value);
                }
                else if (SydefenValueChecker.IsString(value))
                {
                    valueType = SydefenValueConverter.ConvertToStringDotNetType(value);
                }

                ChannelState[sp.SPID] = valueType;                
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Runs on its own task. Each GetContext blocks until a request arrives, and the context is
        /// handed to the thread pool as state, so requests are handled concurrently. Any exception,
        /// including the one raised when the listener stops, ends the loop and logs only its
        /// message.
        /// </summary>
        private void CreateListener()
        {
            try
            {
                while (true)
                {
                    if (_StopProcessRequest)
                    {
                        break;
                    }
                    ThreadPool.QueueUserWorkItem((o) =>
                    {
                        ProcessRequest(o);
                    }, _Listener.GetContext());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        /// <summary>
        /// Returns early when already listening, so a second call never starts a second accept
        /// loop.
        /// </summary>
        private void StartListening()
        {
            try
            {
                if (_Listener.IsListening)
                {
                    return;
                }

                // Cleared before Start so a flag left by an earlier stop does not end the new loop
                // immediately.
                _StopProcessRequest = false;
                _Listener.Start();
                System.Threading.Tasks.Task.Factory.StartNew(() => { CreateListener(); });
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            // If Start threw, IsListening stays false and no true value is sent.
            if (_Listener.IsListening)
            {
                _SpOutIsListening.SendValue(true);
            }
        }

        private void SetListenerPrefixes()
        {
            try
            {
                if (_Listener.Prefixes != null)
                {
                    _Listener.Prefixes.Clear();
                }
                
                string[] arrPrefix = Prefixes.Split(';');
                foreach (var prefix in arrPrefix)
                {
                    this._Listener.Prefixes.Add(prefix);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the flag first, so a pending loop exits even if the listener is already stopped.
        /// Stop makes the blocked GetContext throw, which ends CreateListener.
        /// </summary>
        private void StopListening()
        {
            try
            {
                _StopProcessRequest = true;
                
                if (!_Listener.IsListening)
                {
                    return;
                }

                _Listener.Stop(); 
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            // False is sent only when the listener really stopped, and also when it was already
            // stopped and the early return was taken.
            if (!_Listener.IsListening)
            {
                _SpOutIsListening.SendValue(false);
            }
        }

        /// <summary>
        /// Rejected requests get 403 and are closed before any status output is updated. POST
        /// bodies are parsed as notification lists and answered with XML. GET requests are routed
        /// by path in ProcessGetRequestData. Other methods fall through without a body being
        /// written here.
        /// </summary>
        private void ProcessRequest(object o)
        {
            try
            {
                HttpListenerContext context = o as HttpListenerContext;
                if (context == null)
                {
                    return;
                }

                HttpListenerRequest request = context.Request;
                HttpListenerResponse response = context.Response;

                
                if (AcceptedUrls.AcceptAllRequests == false && !CheckUrl(request.RemoteEndPoint))
                {
                    SendNotAllowedResponse(response);
                    return;
                }

                
                
                _SpOutLastRequest.SendValue(request.RawUrl);
                // Sends the current time and the remote endpoint, or an empty endpoint text when
                // the endpoint is null.
                _SpOutLastRequestUrl.SendValue(string.Format("{0}-{1}", DateTime.Now.ToString(), context.Request.RemoteEndPoint == null ? string.Empty : context.Request.RemoteEndPoint.ToString()));
                string requestData = string.Empty;
                                
                if (request.HttpMethod.Equals("POST"))
                {
                    using (Stream body = request.InputStream) // here we have data
                    {
                        using (StreamReader reader = new System.IO.StreamReader(body, request.ContentEncoding))
                        {
                            requestData = reader.ReadToEnd();
                            // A null result from Create is answered with the plain text "No Data
                            // found".
                            _RequestNotifications = HttpServiceNotificationList.Create(requestData);
                            if (_RequestNotifications != null)
                            {
                                SendResponse(response, _RequestNotifications);
                            }
                            else
                            {
                                SendResponse(response, null, "No Data found");
                            }
                        }
                    }
                }
                else if(request.HttpMethod.Equals("GET"))
                {
                    ProcessGetRequestData(request.Url, request.QueryString, response);
                }

                // Logs the body text, which is empty for GET requests, at error level.
                SimpleTrace.Error(requestData);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private bool CheckUrl(IPEndPoint remoteEndPoint)
        {
            bool acceptUrl = false;

            // The requesting host's address, not the Host header the client writes itself.
            string hostLower = remoteEndPoint == null ? string.Empty : remoteEndPoint.Address.ToString();

            string acceptedUrl = AcceptedUrls.FirstOrDefault(x => x.Equals(hostLower.ToLowerInvariant()));
            if (acceptedUrl != null)
            {
                acceptUrl = true;
            }

            return acceptUrl;
        }

        /// <summary>
        /// Routes by substring of the lowercased path, and "set" is tested before "get".
        /// "/api/set?Lamp=1" writes channels, while "/getset" and "/settings" also take the set
        /// branch. Every branch writes to response, so a caller must pass one.
        /// </summary>
        private void ProcessGetRequestData(Uri url, System.Collections.Specialized.NameValueCollection QueryString, HttpListenerResponse response = null)
        {
            if (url.AbsolutePath.ToLower().Contains("set"))
            {
                // Answered like the query without path below, so the caller's request ends.
                bool found = SetChannels(QueryString);
                response.StatusCode = found ? 200 : 404;
                SendResponseString(response, found ? "OK" : "At least one item not found");
                return;
            }
            
            if (url.AbsolutePath.ToLower().Contains("get"))
            {
                GetChannels(response, QueryString);
                return;
            }

            // A query with any named, non-null item but no keyword in its path is handled as a
            // set. "/?Lamp=1" behaves like "/set?Lamp=1".
            bool backWardQueryString = false;
            foreach (var key in QueryString.Keys)
            {
                // Keys can be null for query items that have no name. Such items are skipped.
                if (key != null)
                {
                    object value = QueryString[key.ToString()];
                    if (value != null)
                    {
                        backWardQueryString = true;
                        break;
                    }
                }
            }

            if (backWardQueryString)
            {
                if (SetChannels(QueryString))
                {
                    response.StatusCode = 200;
                    SendResponseString(response, "OK");
                }
                else
                {
                    response.StatusCode = 404;
                    SendResponseString(response, "At least one item not found");
                }
            }
            else
            {
                // No path keyword and no usable query item yields 404 with "Error".
                response.StatusCode = 404;
                SendResponseString(response, "Error");
            }
        }


        /// <summary>
        /// Every non-null key must equal a channel name exactly (case-sensitive), or the result is
        /// false. Keys after a miss are still processed, so valid items are applied. An Input
        /// channel counts as found, but nothing is sent to it. Example: "?Lamp=1&amp;Foo=2" with
        /// Lamp as Output sends Lamp's value and returns false, giving 404.
        /// </summary>
        private bool SetChannels(System.Collections.Specialized.NameValueCollection QueryString)
        {
            if (QueryString == null)
            {
                return false;
            }

            bool foundAll = true;
            
            foreach (string key in QueryString.Keys)
            {
                if (key != null)
                {                    
                    bool found = false;
                    foreach (HttpServiceChannel channel in HttpServiceChannels.Values)
                    {                        
                        if (key.Equals(channel.Name))
                        {
                            found = true;
                            if (channel.ChannelType == ChannelTypeEnum.Output
                                || channel.ChannelType == ChannelTypeEnum.OutGet)
                            {
                                SharedProperty sp = SharedProperties.GetSharedProperty(channel.SPID);
                                // NameValueCollection.Get joins repeated keys with commas, so
                                // "?Lamp=1&Lamp=0" converts the text "1,0".
                                object value = HttpCommunicationHelper.Converter(QueryString.Get(key));

                                if (channel.ChannelType == ChannelTypeEnum.OutGet)
                                {
                                    // Only OutGet values are cached here, so a later get returns
                                    // what was last set.
                                    ChannelState[channel.SPID] = value;
                                }

                                sp.SendValue(value);
                            }
                            
                        }
                    }
                    if (!found)
                    {
                        foundAll = false;
                    }
                }                
            }

            return foundAll;
        }

        /// <summary>
        /// Reads the "channels" key, matched case-insensitively. "all" returns every Input or
        /// OutGet channel present in ChannelState. Otherwise a ';' list is matched by name,
        /// ignoring case: "?channels=Temp;Lamp" includes Temp if it is Input but skips Lamp if it
        /// is Output. Unknown names are ignored. The status code is never set here.
        /// </summary>
        private void GetChannels(HttpListenerResponse response, System.Collections.Specialized.NameValueCollection QueryString)
        {
            HttpServiceNotificationList requestedChannels = new HttpServiceNotificationList();
            if (QueryString == null)
            {
                // Returns before the try, so no reply is written in this case.
                return;
            }

            try
            {
                foreach (string key in QueryString.Keys)
                {
                    // A null key throws here. The catch logs it, and the finally still sends
                    // whatever was collected.
                    if (key.ToLower().Equals("channels"))
                    {
                        if (QueryString[key].ToLower().Equals("all"))
                        {
                            foreach (HttpServiceChannel channel in HttpServiceChannels.Values)
                            {
                                if (channel.ChannelType == ChannelTypeEnum.Input
                                    || channel.ChannelType == ChannelTypeEnum.OutGet)
                                {
                                    if (ChannelState.ContainsKey(channel.SPID))
                                    {
                                        requestedChannels.Add(new HttpServiceNotification()
                                        {
                                            ChannelType = channel.ChannelType,
                                            Name = channel.Name,
                                            TimeStamp = DateTime.Now.ToString(),
                                            Value = ChannelState[channel.SPID] == null ? "null" : ChannelState[channel.SPID].ToString()
                                        });
                                    }
                                }
                            }
                        }
                        else
                        {
                            string[] channelNames = QueryString[key].Split(';');
                            if (channelNames.Length > 0)
                            {
                                foreach (var channelName in channelNames)
                                {
                                    foreach (HttpServiceChannel channel in HttpServiceChannels.Values)
                                    {
                                        if (channel.Name.ToLower().Equals(channelName.ToLower()))
                                        {
                                            if (channel.ChannelType == ChannelTypeEnum.Input
                                                || channel.ChannelType == ChannelTypeEnum.OutGet)
                                            {
                                                if (ChannelState.ContainsKey(channel.SPID))
                                                {
                                                    requestedChannels.Add(new HttpServiceNotification()
                                                    {
                                                        ChannelType = channel.ChannelType,
                                                        Name = channel.Name,
                                                        TimeStamp = DateTime.Now.ToString(),
                                                        Value = ChannelState[channel.SPID] == null ? "null" : ChannelState[channel.SPID].ToString()
                                                    });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                

                // The return still runs the finally block, which writes the XML reply.
                return;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                // Always sends the serialized list, even an empty one or after an exception.
                SendResponseString(response, requestedChannels.SerializeToXml());
            }
        }

        private void SendGetResponse(HttpListenerResponse response, HttpServiceNotificationList notifications)
        {

        }

        /// <summary>
        /// With no responseString, the notifications go through ProcessRequestData and the result
        /// is returned as XML. Otherwise the given text is sent as is.
        /// </summary>
        private void SendResponse(HttpListenerResponse response, HttpServiceNotificationList Notifications, string responseString = null)
        {
            try
            {                
                if (string.IsNullOrEmpty(responseString))
                {
                    HttpServiceNotificationList responseNotifications = ProcessRequestData(Notifications);
                    
                    string responseXml = responseNotifications.SerializeToXml();
                    SendResponseString(response, responseXml);
                }
                else
                {
                    SendResponseString(response, responseString);
                }

            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SendNotAllowedResponse(HttpListenerResponse response)
        {
            // Replies 403 with no body. Close sends the response and releases the context.
            response.Headers.Clear();
            response.StatusCode = (int)HttpStatusCode.Forbidden;

            response.Close();
        }

        /// <summary>
        /// Encodes the text as UTF-8 and sets ContentLength64 before writing, since the length must
        /// be known before output starts. Closing the output stream completes the response.
        /// </summary>
        private void SendResponseString(HttpListenerResponse response, string responseString)
        {
            try
            {
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
                response.ContentLength64 = buffer.Length;
                System.IO.Stream output = response.OutputStream;
                output.Write(buffer, 0, buffer.Length);
                output.Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// For each configured channel, takes the first notification with exactly the same name.
        /// The notification's ChannelType, not the channel's, drives handling. OutGet and Output
        /// values are sent and cached only when HttpCommunicationHelper.Compare returns true for
        /// the converted request value and the cached value. Input and OutGet notifications add a
        /// reply entry holding the cached value. Output adds none.
        /// </summary>
        private HttpServiceNotificationList ProcessRequestData(HttpServiceNotificationList Notifications)
        {
            HttpServiceNotificationList responseNotifications = new HttpServiceNotificationList();
            try
            {
                foreach (HttpServiceChannel channel in HttpServiceChannels.Values)
                {
                    HttpServiceNotification channelNotification = Notifications.FirstOrDefault(x => x.Name == channel.Name);
                    if (channelNotification != null)
                    {
                        if (channelNotification.ChannelType == ChannelTypeEnum.OutGet)
                        {
                            var sp = this.SharedProperties.GetSharedProperty(channel.SPID);
                            if (sp != null)
                            {
                                object requestValue = HttpCommunicationHelper.Converter(channelNotification.Value);

                                object stateVaue = null;

                                if (ChannelState.ContainsKey(channel.SPID))
                                {
                                    if ((ChannelState[channel.SPID] != null))
                                    {
                                        // The cached value is converted from its string form, so
                                        // raw strings and converted values are compared alike.
                                        stateVaue = HttpCommunicationHelper.Converter(ChannelState[channel.SPID].ToString());
                                    }
                                }

                                bool equal = HttpCommunicationHelper.Compare(requestValue, stateVaue);

                                if (equal)
                                {
                                    sp.SendValue(requestValue);
                                    // Caches the raw notification string, not the converted value.
                                    ChannelState[channel.SPID] = channelNotification.Value;
                                }
                            }
                        }

                        if (channelNotification.ChannelType == ChannelTypeEnum.Input
                                    || channelNotification.ChannelType == ChannelTypeEnum.OutGet)
                        {
                            // The indexer throws if the SPID was never seeded. The outer catch
                            // then ends the loop, and the entries built so far are returned.
                            object state = ChannelState[channel.SPID];
                            responseNotifications.Add(new HttpServiceNotification()
                            {
                                Name = channel.Name,
                                TimeStamp = DateTime.Now.ToString(),
                                ChannelType = channel.ChannelType,
                                Value = state != null ? state.ToString() : "null"
                            });
                        }
                        else if (channelNotification.ChannelType == ChannelTypeEnum.Output)
                        {
                            var sp = this.SharedProperties.GetSharedProperty(channel.SPID);
                            if (sp != null)
                            {
                                object receivedValue = HttpCommunicationHelper.Converter(channelNotification.Value);

                                object stateValue = null;
                                
                                if(ChannelState.ContainsKey(channel.SPID))
                                {
                                    if((ChannelState[channel.SPID] != null))
                                    {
                                        stateValue = HttpCommunicationHelper.Converter(ChannelState[channel.SPID].ToString());
                                    }                                    
                                }
                                
                                bool changedValue = HttpCommunicationHelper.Compare(receivedValue, stateValue);

                                if (changedValue)
                                {
                                    sp.SendValue(receivedValue);
                                    ChannelState[channel.SPID] = channelNotification.Value;
                                }
                            }
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return responseNotifications;
        }

        /// <summary>
        /// The base call runs first. For the names below, its result is replaced by the specific
        /// handler's result. Handler error texts go into the local errMsg, so errorMessage carries
        /// only what the base call set.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            string errMsg = string.Empty;

            bool bRet = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            switch (sInternalPropertyName)
            {
                case "HttpServiceChannels":
                    bRet = TriggerHttpServiceChannels(value, ref errMsg);
                    break;
                case "Port":
                    bRet = TriggerPort(value, ref errMsg);
                    break;
                case "Prefixes":
                    bRet = TriggerPrefix(value, ref errMsg);
                    break;
                case "StartAutomatic":
                    bRet = TriggerStartAutomatic(value, ref errMsg);
                    break;
                case "AcceptedUrls":
                    bRet = TriggerAcceptedUrls(value, ref errMsg);
                    break;
            }

            return bRet;
        }

        /// <summary>
        /// The old list gets the new flag before the property is replaced. A value that is not a
        /// list is ignored, and the result is always true.
        /// </summary>
        private bool TriggerAcceptedUrls(object value, ref string ErrMsg)
        {
            bool bRet = true;
            try
            {
                var acceptedList = value as HttpServiceAcceptedUrlList;
                if (acceptedList != null)
                {
                    AcceptedUrls.AcceptAllRequests = acceptedList.AcceptAllRequests;

                    AcceptedUrls = acceptedList;
                }

            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return bRet;
        }

        private bool TriggerHttpServiceChannels(object value, ref string ErrMsg)
        {
            bool bRet = true;
            try
            {
                HttpServiceChannelList receivedChannelList = value as HttpServiceChannelList;
                if (receivedChannelList != null)
                {
                    // Passes the received and the current channel lists, the receive callback and
                    // the communication facade to the trimmer.
                    HttpServiceChannelSharedPropertyTrimmer.Trim(GetID, SPInChannelReceived, null, SharedProperties, receivedChannelList, HttpServiceChannels, ComponentCommunicationFacade.Singleton);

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
        /// Stores the port, then stops and starts the listener, so a port change also starts a
        /// listener that was stopped. A conversion failure returns false before any restart.
        /// </summary>
        private bool TriggerPort(object value, ref string ErrMsg)
        {
            bool bRet = true;
            try
            {
                Port = Convert.ToInt32(value);
                StopListening();
                StartListening();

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
        /// A value that is not a string keeps the old text but still reapplies it. The listener
        /// restarts only if it was listening.
        /// </summary>
        private bool TriggerPrefix(object value, ref string ErrMsg)
        {
            bool bRet = true;
            try
            {
                string prefixes = value as string;
                if (prefixes != null)
                {
                    Prefixes = prefixes;
                }

                SetListenerPrefixes();
                if (this._Listener.IsListening)
                {
                    StopListening();
                    StartListening();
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
        /// Takes effect at the next SendValuesAfterAllComponentsAreTurnedOn, not immediately.
        /// </summary>
        private bool TriggerStartAutomatic(object value, ref string ErrMsg)
        {
            bool bRet = true;
            try
            {

                StartAutomatic = Convert.ToBoolean(value);

            }
            catch (Exception ex)
            {
                bRet = false;
                ErrMsg = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return bRet;
        }

        public override void Dispose()
        {
            base.Dispose();

            // Stops first so the accept loop ends, then closes the listener for good. A later
            // StartListening would throw inside its catch.
            StopListening();
            _Listener.Close();
            
        }

        /// <summary>
        /// Sends the message to the debug output when that property exists. When traceLog is true,
        /// it also writes the message, with a fixed prefix, to the error trace.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string strMessage = message;
            if (_SpOutDebug != null)
            {
                _SpOutDebug.SendValue(strMessage);
            }

            if (traceLog)
            {
                SimpleTrace.Error("Veldaza: " + message);
            }
        }

        #endregion Methode
    }
}
