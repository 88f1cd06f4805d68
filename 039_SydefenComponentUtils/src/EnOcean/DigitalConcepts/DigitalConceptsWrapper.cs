using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.EnOcean;
using Sydefen.Definitions.EnOcean.DigitalConcepts;
using Sydefen.Definitions.EnOcean.DigitalConcepts.Telegrams;

namespace Sydefen.ComponentUtils.EnOcean.DigitalConcepts
{
    /// <summary>
    /// Client of the Digital Concepts EnOcean gateway's HTTP API (digest authentication): the
    /// system information as the connection check, the device list and profiles, commands to a
    /// device's state, and the stream of the gateway (GET /devices/stream), whose JSON messages
    /// (a "states" message of all devices when it opens, then a "telegram" message for each
    /// telegram of a device) are raised as events. No file names the stream's address: it is
    /// the one the gateway's API gives for it. A stream that ends is opened again after a pause
    /// until Close.
    /// </summary>
    public class DigitalConceptsWrapper
    {
        #region Attributes
        private const int _ReconnectPauseMS = 5000;

        private readonly ConnectionConfig _Connection;
        private readonly object _StreamLock = new object();
        private Thread _StreamThread;
        private HttpWebRequest _StreamRequest;
        private volatile bool _Closed;
        private volatile bool _StreamOpen;
        #endregion Attributes

        #region Events
        public event EnOceanTelegramReceivedDelegate OnEnOceanTelegramReceived;
        public event EnOceanStatesTelegramReceivedDelegate OnEnOceanStatesTelegramReceived;
        #endregion Events

        public DigitalConceptsWrapper(ConnectionConfig connection)
        {
            _Connection = connection;
        }

        #region Methods
        /// <summary>
        /// Asks the gateway for its system information: true when it answers.
        /// </summary>
        public bool Init(out string response, out HttpStatusCode statusCode)
        {
            DigitalConceptsJsonSystemInfo sysInfo;
            return EnOceanFunctions.GetSysInfo(_Connection, out sysInfo, out response, out statusCode);
        }

        public bool GetDevices(ref DigitalConceptsJsonDevices devices, ref string response, ref HttpStatusCode statusCode)
        {
            return EnOceanFunctions.GetDevices(_Connection, out devices, out response, out statusCode);
        }

        public bool GetProfile(string deviceId, ref DigitalConceptsJsonProfile profile, ref string response, ref HttpStatusCode statusCode)
        {
            return EnOceanFunctions.GetProfile(_Connection, deviceId, out profile, out response, out statusCode);
        }

        /// <summary>
        /// Sets the functions of a device to the given values (key, value as text).
        /// </summary>
        public bool SendValuesToKeys(string deviceId, Dictionary<string, string> values, out string response)
        {
            return EnOceanFunctions.SendValuesToKeys(_Connection, deviceId, values, out response);
        }

        /// <summary>
        /// True while the gateway's stream is open.
        /// </summary>
        public bool IsConnected()
        {
            return _StreamOpen;
        }

        public void OpenStream()
        {
            lock (_StreamLock)
            {
                if (_StreamThread != null || _Closed)
                {
                    return;
                }
                _StreamThread = new Thread(ReadStream) { IsBackground = true, Name = "EnOcean stream" };
                _StreamThread.Start();
            }
        }

        public void Close()
        {
            _Closed = true;
            HttpWebRequest request;
            lock (_StreamLock)
            {
                request = _StreamRequest;
            }
            if (request != null)
            {
                try
                {
                    request.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private void ReadStream()
        {
            while (!_Closed)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + _Connection.DigitalConceptsServer + ":" + _Connection.DigitalConceptsPort + "/devices/stream");
                    request.Credentials = new NetworkCredential(_Connection.DigitalConceptsUser, _Connection.DigitalConceptsPassword);
                    request.Timeout = _Connection.DigitalConceptsTimeout;
                    request.ReadWriteTimeout = Timeout.Infinite;
                    lock (_StreamLock)
                    {
                        _StreamRequest = request;
                    }
                    if (_Closed)
                    {
                        return;
                    }
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (JsonTextReader reader = new JsonTextReader(new StreamReader(response.GetResponseStream())) { SupportMultipleContent = true })
                    {
                        _StreamOpen = true;
                        while (!_Closed && reader.Read())
                        {
                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                Dispatch(JObject.Load(reader), response.StatusCode);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    if (!_Closed)
                    {
                        SimpleTrace.Error("EnOcean stream: " + e.Message);
                    }
                }
                _StreamOpen = false;
                for (int waited = 0; waited < _ReconnectPauseMS && !_Closed; waited += 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Raises a stream message by what its header says it holds; others are left out.
        /// </summary>
        private void Dispatch(JObject message, HttpStatusCode statusCode)
        {
            string content = (string)message.SelectToken("header.content");
            try
            {
                if (content == "telegram")
                {
                    OnEnOceanTelegramReceived?.Invoke(new EnOceanTelegramReceivedEventArgs { responseStatusCode = statusCode, telegram = message.ToObject<DigitalConceptsJsonTelegram>() });
                }
                else if (content == "states")
                {
                    OnEnOceanStatesTelegramReceived?.Invoke(new EnOceanStatesTelegramReceivedEventArgs { responseStatusCode = statusCode, telegram = message.ToObject<DigitalConceptsJsonStatesTelegram>() });
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("EnOcean stream message: " + e.Message);
            }
        }
        #endregion Methods
    }
}
