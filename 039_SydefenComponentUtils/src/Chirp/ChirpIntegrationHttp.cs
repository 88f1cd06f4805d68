/*
 * Receives device events as HTTP POST requests and passes them on through the same integration
 * events that the MQTT variant raises. Init stops any earlier listener and creates a new
 * HttpListener on the configured local port, using http or https according to Connection.SSL. It
 * starts the listener and reports the result through OnConnection. A background task then waits on
 * GetContext in a loop and hands each request to the thread pool. ProcessRequest checks the method
 * and query, reads and parses the JSON body, and raises OnDeviceEvent with an MQTT-shaped topic.
 * SendResponseString then writes the status code and closes the response.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using static Sydefen.ComponentUtils.Mqtt.MqttClientWrapper;

namespace Sydefen.ComponentUtils.Chirp
{
    class ChirpIntegrationHttp : IChirpIntegration
    {
        public event ChirpDebugEventDelegate OnDebug;
        public event ChirpEventSystemConnectionEventDelegate OnConnection;
        /// <summary>
        /// These events are raised from ProcessRequest on thread-pool threads, one per request, so
        /// handlers can run concurrently with each other.
        /// </summary>
        public event ChirpDeviceMessageEventDelegate OnDeviceEvent;

        /// <summary>
        /// Init replaces this with a fresh instance each time. The field initializer gives the
        /// first StopListening call a non-null listener to test.
        /// </summary>
        HttpListener _RestServer = new HttpListener();

        /// <summary>
        /// This supplies the SSL flag and the LocalPort used to build the listener prefix.
        /// </summary>
        Connection Connection;

        // Control Data Declarations
        private bool StopProcessRequest;


        // Public methods
        public ChirpIntegrationHttp(Connection connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// Returns true whenever no exception escapes, even if the listener did not start. Whether
        /// it is actually listening is reported only through the connected value of the
        /// OnConnection event.
        /// </summary>
        public bool Init(Definitions.Chirp.ChirpDeviceList devices)
        {
            bool ReturnValue = false;

            try
            {
                // enable process
                StopProcessRequest = false;

                // REST Server
                StopListening();

                _RestServer = new HttpListener();
                // ServerRunning takes the listener's IsListening state, not merely whether an
                // exception occurred while starting.
                ServerRunning = StartListening(out var errMsg);
                OnConnection?.Invoke(new ChirpEventSystemConnectionEventArgs()
                {
                    connected = ServerRunning,
                });

                ReturnValue = true;
            }
            catch
            {
            }

            return ReturnValue;
        }

        /// <summary>
        /// Only sets the flag that the CreateListener loop reads before each wait for a request;
        /// the listener itself is not stopped here.
        /// </summary>
        public void Close()
        {
            // disable process
            StopProcessRequest = true;
        }

        private void SendDebug(string message, bool verbose  )
        {
            OnDebug?.Invoke(new ChirpDebugEventArgs()
            {
                message = message,
                verbose = verbose,
            });
        }

        /// <summary>
        /// Volatile because it is written by Init and StopListening, which can run on different
        /// threads from the listener loop.
        /// </summary>
        private volatile bool ServerRunning;

        /// <summary>
        /// Runs on the task started by StartListening. GetContext blocks until a request arrives,
        /// and each context is queued to the thread pool so that accepting the next request does
        /// not wait on the current one. An exception from GetContext, such as the one thrown once
        /// the listener is stopped, ends the loop and is traced.
        /// </summary>
        private void CreateListener()
        {
            try
            {
                while (true)
                {
                    // The flag is checked once per accepted request, before the next blocking
                    // GetContext call.
                    if (StopProcessRequest)
                    {
                        break;
                    }

                    // Get request 
                    ThreadPool.QueueUserWorkItem(ProcessRequest, _RestServer.GetContext());
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.Message);
            }
        }

        /// <summary>
        /// Start the local REST server
        /// </summary>
        /// <param name="error">(out) error message, if failed</param>
        /// <returns>True if listening</returns>
        private bool StartListening(out string error)
        {
            error = "";

            try
            {
                // Clearing the prefixes first keeps repeated calls from stacking duplicate
                // prefixes on the same listener.
                _RestServer.Prefixes.Clear();

                if (Connection.SSL)
                {
                    _RestServer.Prefixes.Add(string.Format("{0}:{1}/", "https://*", Connection.LocalPort));

                }
                else
                {
                    _RestServer.Prefixes.Add(string.Format("{0}:{1}/", "http://*", Connection.LocalPort));
                }
                // This must be reset here because StopListening, which Init calls just before, set
                // it to true. Without the reset, the new loop would exit on its first check.
                StopProcessRequest = false;
                // If Start throws, the catch below records the message in error, and IsListening
                // then reports false.
                _RestServer.Start();

                // The accept loop runs on its own task so that Init can return while requests are
                // being served.
                Task.Factory.StartNew(CreateListener);
            }
            catch (Exception exc)
            {
                error = exc.Message;
            }

            return _RestServer.IsListening;
        }

        /// <summary>
        /// Stop the REST server
        /// </summary>
        private void StopListening()
        {
            try
            {
                // Both flags are cleared before stopping, so the accept loop will not continue
                // once GetContext returns or throws.
                ServerRunning = false;
                StopProcessRequest = true;

                // Server closed?
                if (_RestServer.IsListening == false)
                {
                    // A listener that is not running is left as it is, and no disconnect event is
                    // raised.
                    return;
                }
                _RestServer.Stop();
            }
            catch(Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }

            // A disconnect is reported only when the listener is confirmed stopped after the Stop
            // attempt.
            if(_RestServer.IsListening == false) {
                OnConnection?.Invoke(new ChirpEventSystemConnectionEventArgs()
                {
                    connected = false,
                });
            }
        }

        private void ProcessRequest(object o)
        {
            // This is the starting status; the branches below overwrite it.
            HttpStatusCode returnCode = HttpStatusCode.NotImplemented;
            // Never assigned afterwards, so every response carries an empty body and only the
            // status code.
            string responseString = "";

            // check for valid HttpListinerContext object
            HttpListenerContext context = o as HttpListenerContext;
            // Work items that are not an HttpListenerContext are dropped without any response.
            if (context == null)
            {
                return;
            }

            HttpListenerRequest request = context.Request;       	// to get query parameters or string data
            HttpListenerResponse response = context.Response;    // setting error code or response string

            string rawPostData = "";
            string rawUrl = "";

            try
            {
                rawUrl = request.RawUrl;
                //Request-IP                
                if (context.Request.RemoteEndPoint != null)
                    String.IsNullOrEmpty(context.Request.RemoteEndPoint.ToString());
                else
                    string.Empty.ToString();
                //RequestPath
                String[] path = rawUrl.Split('/');
                //HTTP Request Method
                if (request.HttpMethod.Equals("POST"))
                {
                    // A query string is required. For example, "POST /?event=up" continues here,
                    // while "POST /" gets 400.
                    if (rawUrl.Contains("?"))
                    {
                        // Only the text after the last '?' is parsed as the query.
                        string[] getParams = rawUrl.Split('?');
                        System.Collections.Specialized.NameValueCollection queryString = HttpUtility.ParseQueryString(getParams[getParams.Length - 1]);
                        //Request - Body
                        try
                        {
                            // Disposing the reader and the stream releases the request body once
                            // it has been read.
                            using (System.IO.Stream body = request.InputStream) // here we have data
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(body, request.ContentEncoding))
                            {
                                try
                                {
                                    rawPostData = reader.ReadToEnd();
                                }
                                catch (Exception exc)
                                {
                                    // Processing continues after a read failure. The empty body
                                    // then fails JSON parsing below, so the request still ends
                                    // with 500.
                                    returnCode = HttpStatusCode.InternalServerError;
                                    SendDebug("Error reading body: " + exc.Message, false);
                                }
                            }
                        }
                        catch
                        {
                            returnCode = HttpStatusCode.InternalServerError;
                        }
                        //Request-Type
                        if (queryString.Get("event") != null)
                        {
                            if (rawPostData != null)
                            {
                                try
                                {
                                    // Example: the body
                                    // {"deviceInfo":{"applicationId":"a1","devEui":"0102"}} with
                                    // ?event=up gives the topic
                                    // "application/a1/device/0102/event/up". If an id is missing,
                                    // its string is null and the segment becomes empty, as in
                                    // "application//device//event/up".
                                    JObject json = JObject.Parse(rawPostData);
                                    // The event goes on as the MQTT integration gives it: the ids
                                    // come from the body (v4 in deviceInfo, v3 at the top level),
                                    // the event type from the query.
                                    JObject deviceInfo = json["deviceInfo"] as JObject ?? json;
                                    string appId = (string)(deviceInfo["applicationId"] ?? deviceInfo["applicationID"]);
                                    string deviceId = (string)(deviceInfo["devEui"] ?? deviceInfo["devEUI"]);
                                    OnDeviceEvent?.Invoke(new ChirpDeviceMessageEventArgs()
                                    {
                                        topic = "application/" + appId + "/device/" + deviceId + "/event/" + queryString.Get("event"),
                                        message = rawPostData,
                                        deviceId = deviceId,
                                        appId = appId
                                    });
                                    // OK is set only after the OnDeviceEvent handlers return. An
                                    // exception thrown by a handler is caught below and turned
                                    // into 500.
                                    returnCode = HttpStatusCode.OK;
                                }
                                catch (Exception exc)
                                {
                                    returnCode = HttpStatusCode.InternalServerError;
                                    SendDebug("Error parsing body: " + exc.Message, false);
                                }
                            }
                        }
                        else
                        {
                            // The request was a POST with a query but without an event parameter.
                            returnCode = HttpStatusCode.BadRequest;
                        }
                    }
                    else
                    {
                        returnCode = HttpStatusCode.BadRequest;
                    }
                }
                else
                {
                    // Any method other than POST is rejected with 400.
                    returnCode = HttpStatusCode.BadRequest;
                }

            }
            catch (Exception exc)
            {
                // Any other failure during request handling, for example in the URL or header
                // access, is reported through OnDebug and answered with 500.
                SendDebug("ProcessRequest() Exception: " + exc.Message, false);
                returnCode = HttpStatusCode.InternalServerError;
            }
            // Every request with a valid context reaches this call, so each one gets exactly one
            // response.
            SendResponseString(response, returnCode, responseString);
        }

        /// <summary>
        /// Sends the content of a HTTP response output stream
        /// back to the caller.
        /// </summary>
        /// <param name="response">The HTTP response object to which content should be written</param>
        /// <param name="statusCode">Status code of request (from HTTPListenerResponse class)</param>
        /// <param name="responseString">The string content that should be sent back to the caller</param>
        private void SendResponseString(HttpListenerResponse response, HttpStatusCode statusCode, string responseString)
        {
            try
            {
                // For an empty string, the buffer is empty and the Content-Length sent is 0.
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
                response.StatusCode = (int)statusCode;
                // ContentLength64 must be set before the output stream is written to.
                response.ContentLength64 = buffer.Length;
                System.IO.Stream output = response.OutputStream;
                output.Write(buffer, 0, buffer.Length);
                // Closing the output stream and then the response completes the exchange with the
                // client. A failure here is only traced, because no other response can be sent.
                output.Close();
                response.Close();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }
    }
}
