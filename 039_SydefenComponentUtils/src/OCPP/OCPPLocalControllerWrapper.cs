/*
 * Runs a local WebSocket server for OCPP 1.6 charge stations. Each incoming connection is matched
 * to a configured station by the last segment of its URL path. For stations set to use an external
 * backend, it can also proxy their traffic to that backend over a second, outgoing WebSocket.
 * Frames from a station enter through the socket.OnMessage handler set up in OnClientConnect.
 * Replies to requests sent by this class are stored in the station's AwaitedResponses, where the
 * polling SendRequest picks them up. Other requests go to Handle* methods, which raise events and
 * either answer locally or leave the answer to the backend before the frame is forwarded. Backend
 * frames go through Backend_HandleMessage, which may drop, rewrite or answer them before they
 * reach the station. A one-second timer watches heartbeats and retries backend connections. Init
 * must run before any station can connect, and Close tears everything down.
 */
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement;
using Sydefen.ComponentUtils.OCPP.V16.ListManagement;
using Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger;
using Sydefen.ComponentUtils.OCPP.V16.Reservation;
using Sydefen.ComponentUtils.OCPP.V16.SmartCharging;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils;
using Fleck12;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using WebSocketSharp;
using TransactionData = Sydefen.Definitions.OCPP.TransactionData;

namespace Sydefen.ComponentUtils.OCPP
{
    /// <summary>
    /// Public command methods share one pattern: build an OCPP request, send it through SendRequest
    /// and wait for the answer, parse the matching response type, then turn its status into a bool
    /// plus an info text. Any exception ends up in info and makes the method return false, so
    /// callers never see a throw from these methods.
    /// </summary>
    public class OCPPLocalControllerWrapper
    {
        /// <summary>
        /// When true, SendEventExtendedDebug passes its messages on. Several handlers then also
        /// report extra detail, such as the keys of AwaitedResponses on a timeout or the frames
        /// that were kept from the backend.
        /// </summary>
        public bool ExtendedVerboseDebug = false;

        /// <summary>
        /// Created and started in Init, and disposed and set back to null in Close; it stays null
        /// until Init gets past construction.
        /// </summary>
        private WebSocketServer _wsServer;

        private ConnectionConfig _connection;

        /// <summary>
        /// Keyed by the configured StationId. The constructor fills it with one socket-less
        /// ChargePoint per channel. A successful OnOpen swaps that entry for the live connection
        /// object, so lookups by station id (SendRequest's fallback, the timer, the backend
        /// handlers) reach the current socket. Its lock is also used as a class-wide mutex around
        /// compound steps.
        /// </summary>
        private ConcurrentDictionary<string, ChargePoint> _chargePoints = new ConcurrentDictionary<string, ChargePoint>();

        /// <summary>
        /// Keyed by the serial taken from the connection URL. It holds only connections that passed
        /// OnOpen, and OnClose removes them again. Close walks this map, not _chargePoints, to shut
        /// station and backend sockets.
        /// </summary>
        private ConcurrentDictionary<string, ChargePoint> _allClientConnections = new ConcurrentDictionary<string, ChargePoint>();

        /// <summary>
        /// Created in Init with a one-second interval. Close unhooks and stops it.
        /// </summary>
        private System.Timers.Timer _connectionCheckTimer = null;

        /// <summary>
        /// Tick count of the last full backend check. The timer callback compares it against 60 s,
        /// so backend reconnect attempts run at most once a minute even though the timer fires
        /// every second.
        /// </summary>
        private int LastBackendConnectionCheck = Environment.TickCount; // time since last backend connection check

        public event CommandDelegate OnCommand;

        public event DebugMessageReceivedDelegate OnDebug;

        public event MessageReceivedDelegate OnMessage;

        public event TransmissionDelegate OnTransmission;

        public event ConnectionDelegate OnConnection;

        public event BackendConnectionDelegate OnBackendConnection;

        public bool CloseAllConnectionsOnUnexpectedReconnect = false; // if set to true, any existing connection will be closed on an unexpected reconnect instead of switching to the new connection
        public bool DisableConnectionCheck = false; // disable the heartbeat timeout check
        /// <summary>
        /// SendRequest adds the id of every request it sends, and TriggerMessage adds its own as
        /// well. When the station's reply arrives on the unsolicited path, the forwarding block in
        /// OnMessage finds the id, keeps the frame from the backend and removes the id, so each
        /// entry is used once.
        /// </summary>
        private List<string> MessageIdsNotToForwardToBackend = new List<string>(); // message ids within this list are used for requests that are initiated from the local head software. no response forwarded to backend needed...
        /// <summary>
        /// Filled by SendBufferedBootAndStatus and SendBufferedStartStopTransactions with the ids
        /// of frames replayed to the backend. Backend_HandleMessage drops any backend frame
        /// carrying such an id and removes the id, so replies to replays never reach the station.
        /// </summary>
        private List<string> MessageIdsToIgnore = new List<string>(); // message ids within this list are used for messages that are initiated from the local head software or other instances of the localcontroller dll. do not forward response as we are still connected to the backend...

        /// <summary>
        /// Set while the timer callback walks the stations and cleared after the lock is released.
        /// A later Elapsed raised on another thread while a walk is still running sees it and
        /// returns at once instead of queueing behind the lock.
        /// </summary>
        public bool ConnectionCheckInProgress = false;
        #region public methods

        /// <summary>
        /// Builds one ChargePoint per OCPPChannel, keyed by StationId, with no socket yet. Because
        /// TryAdd is used, a duplicate StationId keeps the first channel and silently drops the
        /// later ones.
        /// </summary>
        public OCPPLocalControllerWrapper(ConnectionConfig connection, List<OCPPChannel> chargePoints) 
        {
            _connection = connection;

            _chargePoints = new ConcurrentDictionary<string, ChargePoint>();

            // The lock on the dictionary object serialises this fill against the other code paths
            // that take the same lock, on top of the dictionary's own thread safety.
            lock (_chargePoints)
            {
                foreach (OCPPChannel cp in chargePoints)
                {
                    _chargePoints.TryAdd(cp.StationId, new ChargePoint() { Serial = cp.StationId, channel = cp, Controller = this });
                }
            }
        }

        /// <summary>
        /// Returns null when the id is unknown. The backend socket handlers depend on it, because
        /// they only know the station through the last path segment of the backend URL.
        /// </summary>
        private ChargePoint GetChargePointFromStationId(string stationId)
        {
            ChargePoint chargePoint = null;
            lock (_chargePoints)
            {
                _chargePoints.TryGetValue(stationId, out chargePoint);
            }
            return chargePoint;
        }


        /// <summary>
        /// Replaces the entry for oldId with a fresh ChargePoint for the given channel. The new
        /// entry has no socket and default connection state, even if a station was connected under
        /// oldId. A failed removal is only reported, and the add still runs. If cp.StationId
        /// already exists as a key, TryAdd fails and only a debug message is raised.
        /// </summary>
        public void UpdateKnownChargePointId(string oldId, OCPPChannel cp)
        {
            lock (_chargePoints)
            {
                ChargePoint x;
                if (!_chargePoints.TryRemove(oldId, out x))
                {
                    OnDebug?.Invoke(new DebugMessageReceivedEventArgs { Message = "UpdateKnownChargePointId() TryRemove(" + oldId + ") failed." });
                }

                if (_chargePoints.TryAdd(cp.StationId,
                                          new ChargePoint()
                                          {
                                              Serial = cp.StationId,
                                              channel = cp,
                                              Controller = this
                                          }))
                {
                    OnDebug?.Invoke(new DebugMessageReceivedEventArgs { Message = "UpdateKnownChargePointId() succeeded. Removed " + oldId + " and added " + cp.StationId });
                }
                else
                {
                    OnDebug?.Invoke(new DebugMessageReceivedEventArgs { Message = "UpdateKnownChargePointId() TryAdd(" + cp.StationId + ") failed." });
                }
            }
        }


        public bool Init(out string error)
        {
            bool ret = false;

            error = "";

            try
            {
                string protocol = _connection.UseSecureconnection ? "wss" : "ws";
                // The secure and plain ports are separate settings, and only the one that matches
                // the chosen scheme is used. int.Parse below turns it back into a number for the
                // server.
                string port = _connection.UseSecureconnection ? _connection.PortSecure.ToString() : _connection.Port.ToString();

                string location = protocol + "://" + _connection.LocalIp + ":" + port;

                string baseUrl = "";

                if (_connection.BaseUrl.StartsWith("/") == false)
                {
                    baseUrl += "/";
                }
                baseUrl += _connection.BaseUrl;

                // IPAddress.Parse throws a FormatException for text that is not an address. The
                // catch below turns that into the error string.
                IPAddress ipAddress = IPAddress.Parse(_connection.LocalIp);
                _wsServer = new WebSocketServer(ipAddress, int.Parse(port), location, "", false);
                _wsServer.OnDebug += _ws_onDebug;

                // Only the ocpp1.6 subprotocol is offered to stations, even though the backend
                // side can also negotiate ocpp2.0.1.
                _wsServer.SupportedSubProtocols = new[] { "ocpp1.6" };

                if (_connection.UseSecureconnection)
                {
                    // The certificate is loaded with the password when one is configured, and
                    // without it otherwise. A load failure throws and makes Init return false
                    // before the server starts.
                    if (string.IsNullOrEmpty(_connection.CertificatePassword) == false)
                    {
                        _wsServer.Certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(_connection.Certificate, _connection.CertificatePassword);
                    }
                    else
                    {
                        _wsServer.Certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(_connection.Certificate);
                    }
                    _wsServer.EnabledSslProtocols = System.Security.Authentication.SslProtocols.None;
                }

                // OnClientConnect is called for each accepted socket and attaches the
                // per-connection handlers. From here on, stations can connect.
                _wsServer.Start(OnClientConnect);

                ret = true;

                _connectionCheckTimer = new System.Timers.Timer();
                _connectionCheckTimer.Interval = 1000;
                _connectionCheckTimer.Elapsed += _connectionCheckTimer_Elapsed;
                _connectionCheckTimer.Start();
            }
            catch (Exception e)
            {
                error = "Error: " + e.Message;
            }

            return ret;
        }

        /// <summary>
        /// Answers a StartTransaction received from the station by echoing its MessageId, which
        /// lets the station match the reply. No answer is awaited, so true only means the frame was
        /// handed to the socket. parentIdTag and expireDate stay null in IdTagInfo when not given.
        /// </summary>
        public bool ConfirmStartTransaction(
                                                    ChargePoint ocppClient,
                                                    StartTransactionRequest request,
                                                    long transactionId,
                                                    IdTagInfoStatus status,
                                                    out string error,
                                                    string parentIdTag = null,
                                                    DateTime? expireDate = null
                                                )
        {
            error = "";
            bool success = false;

            try
            {   
                // OnMessage never answers StartTransaction itself and does not forward it from
                // there, so this call is how the station gets its transaction id.
                StartTransactionResponse response = new StartTransactionResponse
                {
                    MessageId = request.MessageId,
                    IdTagInfo = new IdTagInfo { Status = status, ParentIdTag = parentIdTag, ExpiryDate = expireDate },
                    TransactionId = transactionId
                };

                success = SendResponse(ocppClient, response);
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            return success;
        }


        /// <summary>
        /// Counterpart of ConfirmStartTransaction for StopTransaction. The reply carries only
        /// IdTagInfo and the echoed MessageId, and success again only means the frame was sent.
        /// </summary>
        public bool ConfirmStopTransaction(ChargePoint ocppClient,
                                            StopTransactionRequest request,
                                            IdTagInfoStatus status,
                                            out string info, string parentIdTag = null,
                                            DateTime? expireDate = null
                                          )
        {
            info = "";
            bool success = false;

            try
            {
                StopTransactionResponse response = new StopTransactionResponse
                {
                    MessageId = request.MessageId,
                    IdTagInfo = new IdTagInfo { Status = status, ParentIdTag = parentIdTag, ExpiryDate = expireDate }
                };

                success = SendResponse(ocppClient, response);
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }


        /// <summary>
        /// Accepted and Scheduled both count as success, and only Rejected fails. info starts with
        /// SendRequest's own text and gets a suffix for either outcome. When no answer arrives,
        /// response stays null and info holds the timeout text.
        /// </summary>
        public bool SetAvailability(ChargePoint ocppClient,
                                    int connectorId,
                                    Sydefen.ComponentUtils.OCPP.V16.Core.ChangeAvailabilityRequestType status,
                                    out ChangeAvailabilityResponse response,
                                    out string info)
        {
            info = "";
            response = null;

            bool success = false;

            try
            {
                var request = new ChangeAvailabilityRequest { ConnectorId = connectorId, Type = status };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<ChangeAvailabilityResponse>(true) as ChangeAvailabilityResponse;
                    // Scheduled means the station will apply the change later, which is why it is
                    // still reported as success.
                    success = response.Status != ChangeAvailabilityResponseStatus.Rejected;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point.";
                    }
                    else if (response.Status == ChangeAvailabilityResponseStatus.Scheduled)
                    {
                        info += " - request scheduled by the charge point";
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Only Accepted counts as success. On a rejection, info keeps SendRequest's text and gets
        /// the rejection suffix appended.
        /// </summary>
        public bool ClearCache(ChargePoint ocppClient,
                                out ClearCacheResponse response,
                                out string info)
        {
            info = "";
            response = null;

            bool success = false;

            try
            {
                var request = new ClearCacheRequest();

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<ClearCacheResponse>(true) as ClearCacheResponse;
                    success = response.Status == ClearCacheResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point.";
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Asks the station to fetch firmware from url. RetrieveDate is set to the current UTC time
        /// so the download may start at once, with 3 retries 60 s apart. An invalid url throws in
        /// new Uri, which the catch turns into info.
        /// </summary>
        public bool SendFwUpdate(string url,
                                 ChargePoint ocppClient,
                                 out UpdateFirmwareResponse response,
                                 out string info)
        {
            info = "";
            response = null;

            bool success = false;

            try
            {
                var uri = new Uri(url);
                var request = new UpdateFirmwareRequest
                {
                    Location = uri,
                    RetrieveDate = DateTime.UtcNow,
                    Retries = 3,
                    RetryInterval = 60
                };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<UpdateFirmwareResponse>(true) as UpdateFirmwareResponse;
                    // An UpdateFirmware reply carries no status field in OCPP 1.6, so any answer
                    // counts as success.
                    success = true;
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Null or empty keys leave Key unset, which in OCPP asks the station for all of its
        /// configuration. The reply can be large, so this request gets a longer timeout than the
        /// others.
        /// </summary>
        public bool GetConfiguration(ChargePoint ocppClient,
                                     List<string> keys,
                                     out GetConfigurationResponse response,
                                     out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new GetConfigurationRequest { };

                if (keys != null && keys.Count > 0)
                {
                    request.Key = keys;
                }

                // The wait is at least 60 s. A configured Timeout above 60 is doubled: Timeout 90
                // gives 180 s, Timeout 30 gives 60 s, and Timeout 61 already jumps to 122 s.
                int timeout = 60;

                if (_connection.Timeout > timeout)
                {
                    timeout = 2 * _connection.Timeout;
                }
                
                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info, timeout))
                {
                    response = msg.Parse<GetConfigurationResponse>(true) as GetConfigurationResponse;
                    success = true;
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Any status other than Accepted, including RebootRequired, counts as failure. info is
        /// then replaced with just the status name, whereas SetConfiguration, which sends the same
        /// request, appends a suffix instead.
        /// </summary>
        public bool ChangeConfiguration(ChargePoint ocppClient,
                                        string key,
                                        string value,
                                        out ChangeConfigurationResponse response,
                                        out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new ChangeConfigurationRequest { Key = key, Value = value };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<ChangeConfigurationResponse>(true) as ChangeConfigurationResponse;
                    if (response.Status == ChangeConfigurationResponseStatus.Accepted)
                    {
                        success = true;
                    }
                    else
                    {
                        info = response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Only the optional fields passed with a value are set on the request. Any answer counts
        /// as success, and the file name the station reports is appended to info. An invalid
        /// uploadLocationUrl throws in new Uri and ends up in info.
        /// </summary>
        public bool GetDiagnostics(ChargePoint ocppClient,
                                   string uploadLocationUrl,
                                   int? retries,
                                   int? retryIntervall,
                                   DateTime? start,
                                   DateTime? end,
                                   out GetDiagnosticsResponse response,
                                   out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new GetDiagnosticsRequest { Location = new Uri(uploadLocationUrl) };

                if (retries.HasValue)
                {
                    request.Retries = retries.Value;
                }

                if (retryIntervall.HasValue)
                {
                    request.RetryInterval = retryIntervall.Value;
                }

                if (start.HasValue)
                {
                    request.StartTime = start.Value;
                }

                if (end.HasValue)
                {
                    request.StopTime = end.Value;
                }

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<GetDiagnosticsResponse>(true) as GetDiagnosticsResponse;
                    info += " - Will be uploaded as file: " + response.FileName;
                    success = true;
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// version keeps -1 unless an answer was parsed, so callers should rely on the return value
        /// to tell whether the number came from the station.
        /// </summary>
        public bool GetLocalListVersion(ChargePoint ocppClient,
                                        out int version,
                                        out GetLocalListVersionResponse response,
                                        out string info)
        {
            info = "";
            version = -1;
            bool success = false;
            response = null;

            try
            {
                var request = new GetLocalListVersionRequest();

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<GetLocalListVersionResponse>(true) as GetLocalListVersionResponse;
                    version = response.ListVersion;
                    success = true;
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Only Accepted counts as success. Other statuses, such as a version mismatch, are
        /// appended to info by name.
        /// </summary>
        public bool SendLocalList(ChargePoint ocppClient, 
                                  int version,
                                  SendLocalListRequestUpdateType type,
                                  List<LocalAuthorizationList> list,
                                  out SendLocalListResponse response,
                                  out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new SendLocalListRequest
                {
                    ListVersion = version,
                    UpdateType = type,
                    LocalAuthorizationList = list
                };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<SendLocalListResponse>(true) as SendLocalListResponse;

                    success = response.Status == SendLocalListResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// With waitForAnswer false, the connection-check timer uses this method to send a
        /// heartbeat trigger without blocking. In that case the result only says the frame got past
        /// SendRequest's socket checks, and response stays null.
        /// </summary>
        public bool TriggerMessage(ChargePoint ocppClient, 
                                   int? connectorId,
                                   TriggerMessageRequestRequestedMessage type,
                                   out TriggerMessageResponse response,
                                   out string info,
                                   bool waitForAnswer)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new TriggerMessageRequest { RequestedMessage = type };

                if (connectorId.HasValue)
                {
                    request.ConnectorId = connectorId.Value;
                }

                // For proxied stations, the id is recorded so the station's reply is not forwarded
                // to a backend that never sent this request. That reply takes the unsolicited path
                // whenever it is not awaited. SendRequest records the composed id too, and its
                // Contains check avoids a second entry.
                if (ocppClient.channel.UseExternalBackend)
                {
                    MessageIdsNotToForwardToBackend.Add(request.MessageId);
                }
                 
                OcppMessage msg;
                success = SendRequest(ocppClient, request, out msg, waitForAnswer, out info);
                // msg stays null on a timeout or when no answer was awaited, so parsing only
                // happens when a reply was actually stored.
                if (msg != null && waitForAnswer)
                {
                    response = msg.Parse<TriggerMessageResponse>(true) as TriggerMessageResponse;
                    success = response.Status == TriggerMessageResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }
        
        /// <summary>
        /// Same request as ChangeConfiguration, but a non-Accepted status is appended to info after
        /// SendRequest's text instead of replacing it.
        /// </summary>
        public bool SetConfiguration(ChargePoint ocppClient,
                                     string key,
                                     string value,
                                     out ChangeConfigurationResponse response,
                                     out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new ChangeConfigurationRequest { Key = key, Value = value };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<ChangeConfigurationResponse>(true) as ChangeConfigurationResponse;
                    success = response.Status == ChangeConfigurationResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }
        
        /// <summary>
        /// Only Unlocked counts as success. Statuses such as UnlockFailed or NotSupported are
        /// reported as a rejection.
        /// </summary>
        public bool UnlockConnector(ChargePoint ocppClient,
                            int connectorId, 
                            out UnlockConnectorResponse response,
                            out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new UnlockConnectorRequest { ConnectorId = connectorId };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<UnlockConnectorResponse>(true) as UnlockConnectorResponse;
                    success = response.Status == UnlockConnectorResponseStatus.Unlocked;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Always asks for a 60-second schedule. When connectorId is null, the request's default
        /// connector value is sent. On a rejection, info is replaced with the suffix rather than
        /// appended to.
        /// </summary>
        public bool GetCompositeSchedule(ChargePoint ocppClient,
                                        int? connectorId,
                                        out GetCompositeScheduleResponse response,
                                        out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                // Duration is in seconds per OCPP, so the station reports its composite limits for
                // the next minute.
                var request = new GetCompositeScheduleRequest{ Duration = 60 };

                if (connectorId.HasValue)
                {
                    request.ConnectorId = connectorId.Value;
                }

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<GetCompositeScheduleResponse>(true) as GetCompositeScheduleResponse;
                    success = response.Status == GetCompositeScheduleResponseStatus.Accepted;

                    if (success == false)
                    {
                        info = " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// The charging profile is attached only when one is given. Accepted only means the station
        /// took the command; the transaction itself later arrives as a StartTransaction through
        /// OnMessage. On a rejection, info is replaced rather than appended to.
        /// </summary>
        public bool RemoteStartTransaction(ChargePoint ocppClient,
                                        int? connectorId,
                                        string idTag,
                                        ChargingProfile chargeProfile,
                                        out RemoteStartTransactionResponse response,
                                        out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new RemoteStartTransactionRequest { IdTag = idTag };

                if (connectorId.HasValue)
                {
                    request.ConnectorId = connectorId.Value;
                }

                if (chargeProfile != null)
                {
                    request.ChargingProfile = chargeProfile;
                }

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<RemoteStartTransactionResponse>(true) as RemoteStartTransactionResponse;
                    success = response.Status == RemoteStartTransactionResponseStatus.Accepted;

                    if (success == false)
                    {
                        info = " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Only Accepted counts as success. transactionId must be the id the station knows for the
        /// transaction, which under local authorization is the local id, not the backend one.
        /// </summary>
        public bool RemoteStopTransaction(ChargePoint ocppClient,
                                        long transactionId,
                                        out RemoteStopTransactionResponse response,
                                        out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new RemoteStopTransactionRequest { TransactionId = transactionId };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<RemoteStopTransactionResponse>(true) as RemoteStopTransactionResponse;
                    success = response.Status == RemoteStopTransactionResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Sends the profiles for one connector. Only Accepted counts as success, and other
        /// statuses are appended to info.
        /// </summary>
        public bool SetChargingProfile(ChargePoint ocppClient, 
                                        int connectorId,
                                        CsChargingProfiles profiles,
                                        out SetChargingProfileResponse response,
                                        out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new SetChargingProfileRequest { ConnectorId = connectorId, CsChargingProfiles = profiles };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<SetChargingProfileResponse>(true) as SetChargingProfileResponse;
                    success = response.Status == SetChargingProfileResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Every filter is optional and is sent as null when not given. Per OCPP, a request with no
        /// filters asks the station to clear all of its profiles.
        /// </summary>
        public bool ClearChargingProfile(ChargePoint ocppClient, 
                                       out ClearChargingProfileResponse response,
                                       out string info,
                                       int? profileId = null,
                                       int? connectorId = null,
                                       V16.SmartCharging.ClearChargingProfileRequestChargingProfilePurpose? type = null,
                                       int? stackLevel = null)
        {
            info = "";
            response = null;
            bool success = false;

            try
            {
                var request = new ClearChargingProfileRequest 
                {
                    Id = profileId,
                    ChargingProfilePurpose = type,
                    ConnectorId = connectorId,
                    StackLevel = stackLevel
                };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<ClearChargingProfileResponse>(true) as ClearChargingProfileResponse;
                    success = response.Status == V16.SmartCharging.ClearChargingProfileResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Only Accepted counts as success. Statuses such as Occupied or Faulted are appended to
        /// info by name.
        /// </summary>
        public bool ReserveNow(ChargePoint ocppClient,
                                       int connectorId,
                                       DateTime expireDate,
                                       string idTag,
                                       int reservationId,
                                       out ReserveNowResponse response,
                                       out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new ReserveNowRequest 
                {
                    ConnectorId = connectorId,
                    ExpiryDate = expireDate,
                    IdTag = idTag,
                    ReservationId = reservationId
                };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<ReserveNowResponse>(true) as ReserveNowResponse;
                    success = response.Status == ReserveNowResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Only Accepted counts as success, for example when the station knows no reservation with
        /// that id.
        /// </summary>
        public bool CancelReservation(ChargePoint ocppClient,
                                       int reservationId,
                                       out CancelReservationResponse response,
                                       out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new CancelReservationRequest { ReservationId = reservationId };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<CancelReservationResponse>(true) as CancelReservationResponse;
                    success = response.Status == CancelReservationResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Sends a ready-made frame as it is. It is not registered in AwaitedResponses or in either
        /// id list, so any reply takes the unsolicited path in OnMessage. Every exception,
        /// including one from a null socket, is swallowed.
        /// </summary>
        public void SendMessage(ChargePoint ocppClient, string message)
        {
            try
            {
                SendEventTransmission(message, ocppClient, MessageDirection.ToStation);
                ocppClient.Socket.Send(message);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only Accepted counts as success. A station that accepts a reset will normally drop its
        /// socket, which the OnClose handler then processes.
        /// </summary>
        public bool Reset(ChargePoint ocppClient,
                          ResetRequestType type,
                          out ResetResponse response,
                          out string info)
        {
            info = "";
            bool success = false;
            response = null;

            try
            {
                var request = new ResetRequest { Type = type };

                OcppMessage msg;
                if (SendRequest(ocppClient, request, out msg, true, out info))
                {
                    response = msg.Parse<ResetResponse>(true) as ResetResponse;
                    success = response.Status == ResetResponseStatus.Accepted;

                    if (success == false)
                    {
                        info += " - Request rejected by the charge point: " + response.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                info = e.Message;
            }

            return success;
        }
        #endregion
        #region private methods
        /// <summary>
        /// Composes the CALLRESULT frame from the response, reports it via OnTransmission and sends
        /// it. The response's MessageId must be the id of the request being answered. Nothing is
        /// awaited, and any exception, for example from a null socket, just yields false.
        /// </summary>
        private bool SendResponse(ChargePoint ocppClient, IResponse response)
        {
            bool success = false;

            try
            {
                var msg = Helpers.ComposeResponseMessage(response);
                SendEventTransmission(msg, ocppClient, MessageDirection.ToStation);
                ocppClient.Socket.Send(msg);
                success = true;
            }
            catch
            {
            }

            return success;
        }

        /// <summary>
        /// Core request path used by every public command. The reply slot in AwaitedResponses is
        /// registered before the frame is sent, so a fast reply is not missed. The method then
        /// polls that slot every 50 ms until OnMessage fills it, the station disconnects or the
        /// timeout passes. timeout is in seconds, and 0 means the configured Timeout.
        /// </summary>
        private bool SendRequest(ChargePoint ocppClient,
                                 IRequest request,
                                 out OcppMessage response,
                                 bool waitForAnswer,
                                 out string info,
                                 int timeout = 0,
                                 bool doNotForwardResponseToBackend = true)
        {
            bool success = false;
            response = null;
            info = "";
            if (ocppClient == null)
            {
                info = "ocppClient is null";
                return success;
            }

            // The caller may hold a ChargePoint whose socket was cleared by OnClose, or the
            // socket-less object the constructor created. The current live object for the same
            // serial in _chargePoints is used instead when it has a socket.
            if (ocppClient.Socket == null)
            {
                info = "ocppClient.Socket is null ... try to find connection...";
                if (!string.IsNullOrEmpty(ocppClient.Serial))
                {
                    if (_chargePoints.ContainsKey(ocppClient.Serial))
                    {
                        ChargePoint ocppClient_tmp = _chargePoints[ocppClient.Serial];
                        if (ocppClient_tmp.Socket != null)
                        {
                            ocppClient = ocppClient_tmp;
                            info += "found connection to use for communication";
                            SendEventDebug("SendRequest() " + info, ocppClient);
                        }
                    }
                }
                else
                {
                    info += "no serial defined to search for.";
                }

                // If no replacement with a socket was found, the method gives up with the
                // diagnostic text built above in info.
                if (ocppClient.Socket == null)
                {
                    return success;
                }
            }

            // The composed id goes into MessageIdsNotToForwardToBackend, while AwaitedResponses is
            // keyed by request.MessageId below. The two must be the same id for OnMessage to match
            // the reply with the waiting call.
            string msg = Helpers.ComposeRequestMessage(request, out string messageId);

            // On by default, so the station's reply to any request issued here is kept from the
            // backend when it arrives on the unsolicited path.
            if (doNotForwardResponseToBackend == true)
            {
                lock (MessageIdsNotToForwardToBackend)
                {
                    try
                    {
                        if (MessageIdsNotToForwardToBackend.Contains(messageId) == false)
                        {
                            MessageIdsNotToForwardToBackend.Add(messageId);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            
            // TryAdd fails when a slot with this id already exists. The slot is then reset to null
            // so an old reply stored there is not taken for this request.
            if (waitForAnswer)
            {
                if (ocppClient.AwaitedResponses.TryAdd(request.MessageId, null) == false)
                {
                    SendEventDebug("SendRequest() _awaitedResponses=[" + string.Join("; ", ocppClient.AwaitedResponses.Keys) + "] already contains the message id " + request.MessageId + " - reset to null", ocppClient);
                    ocppClient.AwaitedResponses[request.MessageId] = null;
                }

                SendEventExtendedDebug("SendRequest() added message id " + request.MessageId + " to _awaitedResponses=[" + string.Join("; ", ocppClient.AwaitedResponses.Keys) + "]", ocppClient);
            }

            // A failed send does not end the method. With waitForAnswer the loop just runs until
            // timeout or disconnect, and the send error in info is then overwritten by the final
            // text.
            try
            {
                SendEventTransmission(msg, ocppClient, MessageDirection.ToStation);
                ocppClient.Socket.Send(msg);
            }
            catch (Exception e)
            {
                info = "ocppClient.Socket.Send() Exception: " + e.Message;
            }

            if (waitForAnswer)
            {
                try
                {
                    // Example: with timeout 0 and a configured Timeout of 30, the loop below runs
                    // for up to 30 000 ms, about 600 polls of 50 ms.
                    if (timeout == 0)
                    {
                        timeout = _connection.Timeout;
                    }

                    int start = Environment.TickCount;

                    do
                    {
                        // TryGetValue writes the slot's value into response on each pass, so
                        // response stays null until OnMessage stores the reply.
                        if (ocppClient.AwaitedResponses.TryGetValue(request.MessageId, out response) && response != null)
                        {
                            SendEventExtendedDebug("SendRequest() found response for request with message id " + request.MessageId + ". _awaitedResponses=[" + string.Join("; ", ocppClient.AwaitedResponses.Keys) + "]", ocppClient);

                            // A CALLERROR also ends the loop, but success stays false. info then
                            // gets the same timeout text, while response holds the error frame.
                            if (response.MessageType == MessageType.CALLRESULT)
                            {
                                success = true;
                                break;
                            }

                            if (response.MessageType == MessageType.CALLERROR)
                            {
                                SendEventDebug("SendRequest() CALLERROR received <" + response.FullMessage + ">", ocppClient);
                            }

                            break;
                        }

                        // The disconnect check runs after each sleep, so a station that drops ends
                        // the wait early with false instead of waiting for the full timeout.
                        Thread.Sleep(50);

                        if (ocppClient.channel.Connected == false)
                        {
                            info = "not (no longer) connected - quit waiting for answer.";
                            return false;
                        }

                    } while (!TimeFunctions.IsTimeoutEllapsed(start, timeout * 1000));

                    // The fixed texts in info are what the public methods build on when they
                    // append their own suffixes.
                    if (success)
                    {
                        info = "SendRequest answer received (MessageId=" + request.MessageId + ")";
                    }
                    else
                    {
                        info = "SendRequest Timeout receiving answer for requested message with MessageId=" + request.MessageId;

                        if (ExtendedVerboseDebug == true)
                        {
                            info += " _awaitedResponses=[" + string.Join("; ", ocppClient.AwaitedResponses.Keys) + "]";
                        }
                    }

                    OcppMessage tmp;
                    // Removing the slot means a late reply with this id no longer counts as
                    // awaited and goes through OnMessage's unsolicited path instead. If removal
                    // fails, the slot is reset to null.
                    if (ocppClient.AwaitedResponses.TryRemove(request.MessageId, out tmp) == false)
                    {
                        SendEventDebug("SendRequest() Error removing message id " + request.MessageId + " from _awaitedResponses - Reset to null. ", ocppClient);
                        ocppClient.AwaitedResponses[request.MessageId] = null;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions during the wait are only reported. The method then returns
                    // whatever success was when the exception happened.
                    SendEventDebug("SendRequest() exception during wait: " + e.Message, ocppClient, false, true);
                }
            }
            else
            {
                // Without waiting, success is reported once the socket checks passed, whether or
                // not the send itself threw.
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Wraps OnMessage so that exceptions thrown by subscribers are swallowed and cannot abort
        /// the receive path that raised the event.
        /// </summary>
        private void SendEventMessage(string info, string message, IAction action, ChargePoint connection, bool verboseOnly = false)
        {
            try
            {
                OnMessage?.Invoke(new MessageReceivedEventArgs
                {
                    Info = info,
                    Message = message,
                    action = action,
                    connection = connection,
                    verboseDebugOnly = verboseOnly
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes CR and LF so each frame is reported as a single line. Direction defaults to
        /// FromStation, and wasAwaited marks station replies that matched a waiting SendRequest.
        /// </summary>
        private void SendEventTransmission(string message, ChargePoint connection,
                                           MessageDirection dircection = MessageDirection.FromStation,
                                           bool verboseOnly = false,
                                           bool wasAwaited = false)
        {
            try
            {
                OnTransmission?.Invoke(new TransmissionEventArgs
                {
                    Direction = dircection,
                    Message = message.Replace("\r", "").Replace("\n", ""),
                    connection = connection,
                    verboseDebugOnly = verboseOnly,
                    WasAwaited = wasAwaited
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Messages are only passed on when ExtendedVerboseDebug is set, and then as verbose-only
        /// debug events.
        /// </summary>
        private void SendEventExtendedDebug(string message, ChargePoint connection)
        {
            try
            {
                if (ExtendedVerboseDebug == true)
                {
                    SendEventDebug(message, connection, true);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Prefixes "(Communication) " and swallows subscriber exceptions, as the other event
        /// helpers do. A null connection is allowed for messages about unknown stations.
        /// </summary>
        private void SendEventDebug(string message, ChargePoint connection, bool verbose = false, bool trace = false)
        {
            try
            {
                OnDebug?.Invoke(new DebugMessageReceivedEventArgs
                {
                    Message = "(Communication) " + message,
                    VerboseOnly = verbose,
                    TraceLog = trace,
                    ChargePoint = connection
                });
            }
            catch
            {
            }
        }


        #endregion

        #region connection events
        /// <summary>
        /// Passes the server library's own debug output on as verbose-only events that carry no
        /// station.
        /// </summary>
        private void _ws_onDebug(DebugEventArgs Args)
        {
            OnDebug?.Invoke(new DebugMessageReceivedEventArgs
            {
                Message = "WebSocketServer Debug message: " + Args.Message,
                VerboseOnly = true,
                TraceLog = false
            });
        }

        /// <summary>
        /// Runs every second on a timer thread. It walks all stations that have a socket, under the
        /// _chargePoints lock. Proxied, connected stations without a backend get a reconnect
        /// attempt at most once a minute. Stations that stopped sending get one heartbeat trigger,
        /// and then a 10 s grace period before they are disconnected.
        /// </summary>
        private void _connectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The flag is read without locking. The lock below then serialises the walk itself.
            if (ConnectionCheckInProgress == true)
            {
                return;
            }

            //Backend connection check-every minute:
            // 1) charge point connected but no outstanding backend connection -> try to connect
            // 2) charge point sends heartbeat process but heartbeat interval elapsed -> close connection to force reconnect
            bool doCompleteBackendCheck = TimeFunctions.IsTimeoutEllapsed(LastBackendConnectionCheck, 60 * 1000);

            if (doCompleteBackendCheck)
            {
                LastBackendConnectionCheck = Environment.TickCount;
            }

            lock (_chargePoints)
            {
                try
                {
                    ConnectionCheckInProgress = true;

                    foreach (ChargePoint cp in _chargePoints.Values)
                    {
                        // Entries without a socket are the socket-less objects from the
                        // constructor or closed connections, and they are skipped entirely.
                        if (cp.channel != null && cp.Socket != null)
                        {
                            //check for open backend connection when charge point is connected as well
                            //
                            if (cp.channel.UseExternalBackend && cp.channel.Connected)
                            {
                                if (doCompleteBackendCheck)
                                {
                                    // A null BackendConnected, meaning a connect attempt is
                                    // running, is not false, so it also prevents a second attempt
                                    // here.
                                    if (cp.channel.BackendConnected == false && cp.BackendProxy_ConnectionInProgress == false)
                                    {
                                        // NoBackendReconnectionUntil is pushed forward by
                                        // Backend_ConnectWebsocket after each failure, which
                                        // spaces out the attempts.
                                        if (cp.NoBackendReconnectionUntil < DateTime.Now)
                                        {
                                            // The connect blocks for at least two seconds, so it
                                            // runs on a worker task instead of holding the lock
                                            // and the timer. cp is a per-iteration variable of the
                                            // foreach, so each task gets its own station.
                                            Task.Factory.StartNew(() =>
                                            {
                                                SendEventDebug("Backend defined. Try to (re)establish connection -> " + cp.channel.BackendConfig.Url + "/" + cp.channel.StationId, cp, false, false);
                                                string error = "";
                                                Backend_ConnectWebsocket(cp, out error);
                                            });
                                        }
                                    }
                                }
                            }
                            
                            //check for heartbeat 
                            //
                            if (DisableConnectionCheck == false)
                            {
                                // cp.NextCheck is a tick-count deadline. This method only ever
                                // moves it 10 s ahead, and any other update happens outside this
                                // code.
                                if (cp.channel.Connected)
                                {
                                    if (Environment.TickCount > cp.NextCheck)
                                    {
                                        // TriggerMessageRequested is cleared by each successfully
                                        // parsed station frame in OnMessage. If it is still true
                                        // here, nothing arrived during the 10 s grace period.
                                        if (cp.TriggerMessageRequested)
                                        {
                                            // Connected is cleared before the socket is closed.
                                            // The OnClose handler then sees a disconnected station
                                            // and skips its own backend close and OnConnection
                                            // event, which is why both are done here. The reason
                                            // text uses the channel's interval, or 60 when that is
                                            // not positive.
                                            cp.channel.Connected = false;
                                            cp.Socket.Close();
                                            Backend_CloseConnection(cp);
                                            OnConnection?.Invoke(new ConnectionEventArgs
                                            {
                                                Connection = cp,
                                                Reason = string.Format("Heartbeat timeout ({0}s)", cp.channel.HeartbeatInterval > 0 ? cp.channel.HeartbeatInterval : 60)
                                            });
                                        }
                                        else
                                        {
                                            // Stations without RemoteTrigger support get no
                                            // request, but they still get the 10 s grace period
                                            // before the close. With waitForAnswer false, the call
                                            // does not block while the lock is held.
                                            if (cp.channel.SupportsTriggerMessage)
                                            {
                                                TriggerMessageResponse response;
                                                string info;
                                                TriggerMessage(cp, null, TriggerMessageRequestRequestedMessage.Heartbeat, out response, out info, false);
                                            }

                                            cp.TriggerMessageRequested = true;
                                            // Example: at tick 500 000 the next check comes at 510
                                            // 000. A second expiry with the flag still set takes
                                            // the disconnect branch above.
                                            cp.NextCheck = Environment.TickCount + 10 * 1000;
                                            SendEventDebug("Heartbeat is going to time out. Requesting heartbeat (if RemoteTrigger is supported) and wait additional 10s", cp, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            // Cleared only after the lock is released, so an Elapsed arriving meanwhile still
            // returns early.
            ConnectionCheckInProgress = false;
        }

        /// <summary>
        /// The timer is unhooked first so no check runs against sockets that are being closed.
        /// Station sockets and backend proxies are closed for every connection that opened, and the
        /// server is then disposed. _chargePoints and the channels' state are left as they are,
        /// apart from what the OnClose handlers change.
        /// </summary>
        public void Close()
        {
            if (_connectionCheckTimer != null)
            {
                _connectionCheckTimer.Elapsed -= _connectionCheckTimer_Elapsed;
                _connectionCheckTimer.Stop();
            }

            foreach (ChargePoint ocppClient in _allClientConnections.Values)
            {
                try
                {
                    // Each close is wrapped on its own, so a failing connection does not stop the
                    // rest from being closed.
                    ocppClient.Socket?.Close();

                    Backend_CloseConnection(ocppClient);
                }
                catch
                {
                }
            }

            _allClientConnections.Clear();

            if (_wsServer != null)
            {
                try
                {
                    _wsServer.OnDebug -= _ws_onDebug;
                    _wsServer.Dispose();
                    _wsServer = null;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Closes only the station socket. The socket's OnClose handler then marks the station
        /// disconnected, closes its backend proxy and raises OnConnection.
        /// </summary>
        public void DisconnectClient(ChargePoint ocppClient)
        {
            if (ocppClient != null)
            {
                ocppClient.Socket?.Close();
            }
        }

        /// <summary>
        /// HTTP Basic check. With no user or no password configured, every connection passes.
        /// Otherwise "Basic " is stripped from the Authorization header, and the rest is
        /// base64-decoded as ASCII and split on ':'. Example: user cp1 with password pw is sent as
        /// "Basic Y3AxOnB3", which decodes to "cp1:pw". A password that itself contains ':' splits
        /// into three parts and never matches.
        /// </summary>
        private bool CheckAuthentication(ChargePoint ocppClient, IDictionary<string, string> headers)
        {
            // An entry without a channel passes. OnOpen closes such connections later anyway, when
            // it finds the channel null.
            if (ocppClient.channel == null )
            {
                return true;
            }

            bool ok = false;
            // NetworkCredential is only used to read the password from the channel's settings into
            // a plain string.
            System.Net.NetworkCredential NC = new System.Net.NetworkCredential("", ocppClient.channel.ExtendedSettingsToUse.Password);
            if (string.IsNullOrEmpty(ocppClient.channel.ExtendedSettingsToUse.User) == false && string.IsNullOrEmpty(NC.Password) == false)
            {
                if (headers.ContainsKey("Authorization"))
                {
                    string authentication = headers["Authorization"].ToString().Replace("Basic ", "");
                    try
                    {
                        var auth = System.Convert.FromBase64String(authentication);
                        var UserPlusPass = System.Text.Encoding.ASCII.GetString(auth).Split(':');
                        if (UserPlusPass.Length == 2)
                        {
                            // The comparison is exact and case-sensitive for both user and
                            // password. A missing header or one that is not valid base64 leaves ok
                            // false.
                            ok = ocppClient.channel.ExtendedSettingsToUse.User.Equals(UserPlusPass[0]) && NC.Password.Equals(UserPlusPass[1]);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                ok = true;
            }

            return ok;
        }

        /// <summary>
        /// Called once per accepted socket. It builds a candidate ChargePoint for the URL's serial
        /// and attaches four handlers. All four handlers capture the same ocppClient variable, so
        /// when OnOpen reassigns it, the others follow.
        /// </summary>
        private void OnClientConnect(IWebSocketConnection socket)
        {
            ChargePoint ocppClient;
            string serial;

            // Sockets without ConnectionInfo get no handlers at all.
            if (socket.ConnectionInfo != null)
            {
                // Example: the path /ocpp/CP001 gives the serial CP001, which must be a configured
                // StationId for the station to be accepted.
                serial = GetSerialFromUrl(socket.ConnectionInfo.Path);

                //new connection attempt
                ocppClient = new ChargePoint()
                {
                    Socket = socket,
                    Serial = serial,
                    Controller = this,
                    Guid = Guid.NewGuid() // to log client comminication object (just for debug)
                };

                // Accepts the station only if its serial is configured, it authenticates, and its
                // channel is in use and switched on. A reconnect while the station is still marked
                // connected is handled first, in one of two ways chosen by
                // CloseAllConnectionsOnUnexpectedReconnect.
                socket.OnOpen = () =>
                {
                    try
                    {
                        ChargePoint tmp = null;

                        try
                        {
                            lock (_chargePoints)
                            {
                                // The key lookup is exact. The case-insensitive StationId
                                // comparison below only fails when the channel's StationId no
                                // longer matches the key it is stored under.
                                _chargePoints.TryGetValue(ocppClient.Serial, out tmp);
                            }

                            // Authentication is checked against the configured entry, because the
                            // new candidate object has no channel yet.
                            if (tmp != null)
                            {
                                SendEventDebug(string.Format("Station try to connect with path {0} from ip {1} with serial {2} -> (ComGuid={3})", socket.ConnectionInfo.Path, socket.ConnectionInfo.ClientIpAddress, ocppClient.Serial, ocppClient.Guid), ocppClient);

                                //verify authentication
                                if (CheckAuthentication(tmp, socket.ConnectionInfo.Headers))
                                {
                                    SendEventDebug("OnOpen() Authentication ok", ocppClient);
                                }
                                else
                                {
                                    SendEventDebug("OnOpen() Authentication failed -> Close Connection.", ocppClient, false, true);
                                    socket.Close();
                                    return;
                                }

                                // The candidate starts with no pending heartbeat trigger.
                                ocppClient.TriggerMessageRequested = false;

                                if (tmp.channel.StationId.ToUpper() == ocppClient.Serial.ToUpper())
                                {
                                    if (tmp.channel.Connected)
                                    {
                                        // Both the old and the new socket are closed, and the
                                        // method returns without marking the station connected, so
                                        // the station has to connect again.
                                        if (CloseAllConnectionsOnUnexpectedReconnect == true)
                                        {
                                            //With this behavior we close the "zombi" connection and force a new fresh one but we can not notify
                                            //the backend...
                                            SendEventDebug("Charge point is marked as already connected - close connection to try a clean reconnection. Connected with path " + socket.ConnectionInfo.Path + " from ip " +
                                                socket.ConnectionInfo.ClientIpAddress + " with serial " + ocppClient.Serial, ocppClient);

                                            tmp.CloseConection();

                                            //close backend connection and disable proxing:
                                            if (tmp.BackendProxy_WebSocket != null)
                                            {
                                                tmp.BackendProxy_WebSocket.Close();
                                            }

                                            socket.Close();

                                            // The channel is attached only so the OnConnection
                                            // subscriber can tell which station was affected.
                                            ocppClient.channel = tmp.channel;

                                            OnConnection?.Invoke(new ConnectionEventArgs
                                            {
                                                Connection = ocppClient,
                                                Reason = "socket.OnOpen() - alread connected -> disconnect all."
                                            });

                                            return;
                                        }
                                        else
                                        {
                                            SendEventDebug(string.Format("Charge point is marked as already connected - use new connection. Connected with path {0} from ip {1} with serial {2} -> (ComGuid={3})", socket.ConnectionInfo.Path, socket.ConnectionInfo.ClientIpAddress, ocppClient.Serial, ocppClient.Guid), ocppClient);

                                            // SkipCloseTasks makes the old connection's OnClose
                                            // skip marking the station disconnected and closing
                                            // its backend, because the station is coming straight
                                            // back. The 200 ms pause gives an asynchronously
                                            // raised OnClose time to see the flag before it is
                                            // reset.
                                            tmp.channel.SkipCloseTasks = true;
                                            tmp.CloseConection();
                                            Thread.Sleep(200);
                                            tmp.channel.SkipCloseTasks = false;

                                            // Reassigning the captured variable makes all four
                                            // handlers of the new socket work on the existing
                                            // object. Its backend proxy, reply slots and state
                                            // carry over, and only the socket is swapped.
                                            ocppClient = tmp; //do NOT use new client and search for channel as it can be linked to a token/different port (station has 2 or more ports)
                                            ocppClient.Socket = socket;

                                            OnConnection?.Invoke(new ConnectionEventArgs
                                            {
                                                Connection = ocppClient,
                                                Reason = "socket.OnOpen() - alread connected -> use new connection."
                                            });

                                            // Returning here skips the rest of OnOpen, so the
                                            // backend is not reconnected and the dictionaries keep
                                            // the existing object.
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    // The station is told apart from a known one and rejected. The
                                    // debug event carries no station because the connection is not
                                    // trusted.
                                    OnConnection?.Invoke(new ConnectionEventArgs
                                    {
                                        Connection = ocppClient,
                                        Reason = "socket.OnOpen() - serial mismatch " + serial
                                    });
                                    SendEventDebug( string.Format("Station <UNKNOWN> (ComGuid={0}) with serial {1} connected from ip {2} serial mismatch -> Close Connection.", ocppClient.Guid, ocppClient.Serial, ocppClient.Socket.ConnectionInfo.ClientIpAddress), null, true);
                                    socket.Close();
                                    return;
                                }
                            }
                            else
                            {
                                // Unknown serials are reported and disconnected before any of
                                // their frames are handled.
                                OnConnection?.Invoke(new ConnectionEventArgs
                                {
                                    Connection = ocppClient,
                                    Reason = "socket.OnOpen() - no charge point found with serial"
                                });

                                SendEventDebug( string.Format("Station <UNKNOWN> (ComGuid={0}) with serial {1} connected from ip {2} charge point not found -> Close Connection.", ocppClient.Guid, ocppClient.Serial, ocppClient.Socket.ConnectionInfo.ClientIpAddress), null, true);
                                socket.Close();
                                return;
                            }
                        }
                        catch
                        {
                        }

                        // The live object takes over the configured channel, which links it to the
                        // station's settings and state.
                        ocppClient.channel = tmp.channel;

                        if (ocppClient.channel == null)
                        {
                            SendEventDebug(string.Format("OnOpen(ComGuid={0}) [{1}]: Channel is null -> Close Connection.", ocppClient.Guid, ocppClient.Serial), null, false, true);
                            socket.Close();
                            return;
                        }

                        // Stations not used in the project, or switched off locally, are closed
                        // after authentication but before they count as connected.
                        if (ocppClient.channel.UseInProject == false)
                        {
                            SendEventDebug(string.Format("OnOpen(ComGuid={0}) [{1}]: connected, but is not set to be used in the project -> Close Connection.", ocppClient.Guid, ocppClient.Serial), null, false, true);
                            socket.Close();
                            return;
                        }

                        if (ocppClient.channel.StationOnOff == false)
                        {
                            SendEventDebug(string.Format("OnOpen(ComGuid={0}) [{1}]: connected, but is locally disabled -> Close Connection.", ocppClient.Guid, ocppClient.Serial), null, false, true);
                            socket.Close();
                            return;
                        }


                        // From here on, OnClose and the timer treat the station as connected.
                        ocppClient.channel.Connected = true;

                        OnConnection?.Invoke(new ConnectionEventArgs
                        {
                            Connection = ocppClient,
                            Reason = "socket.OnOpen() Fresh Connection"
                        });

                        // config proxy, if needed
                        if (ocppClient.channel.BackendConfig != null)
                        {
                            // Sets the starting throttle interval for MeterValues forwarded to the
                            // backend. A later MeterValueSampleInterval request from the backend
                            // can overwrite it.
                            ocppClient.Proxy_MeterSampleInterval = ocppClient.channel.BackendConfig.MeterUpdateInterval;
                        }

                        //update state for charger
                        ocppClient.LastSeen = Environment.TickCount;

                        // The configured entry is replaced by the live object only when the key
                        // exists, which keeps _chargePoints limited to configured stations.
                        // _allClientConnections, keyed by the URL serial, is updated without that
                        // condition.
                        lock (_chargePoints)
                            if (_chargePoints.TryRemove(ocppClient.Serial, out _))
                            {
                                _chargePoints.TryAdd(ocppClient.Serial, ocppClient);
                            }
                        _allClientConnections.TryRemove(serial, out _);
                        _allClientConnections.TryAdd(serial, ocppClient);

                        // The backend connect runs synchronously inside OnOpen and takes at least
                        // two seconds because of the waits in Backend_ConnectWebsocket. Station
                        // frames arriving meanwhile are buffered there while the attempt is in
                        // progress.
                        if (ocppClient.channel.UseExternalBackend)
                        {
                            SendEventDebug("OnOpen() External backend defined. Try to establish connection -> " + ocppClient.channel.BackendConfig.Url + "/" + ocppClient.channel.StationId, ocppClient, false, false);
                            string error = "";
                            Backend_ConnectWebsocket(ocppClient, out error);

                            if (ocppClient.BackendProxy_WebSocket == null)
                            {
                                // When the backend is required, the station is dropped. Otherwise
                                // it stays connected and the timer keeps retrying about once a
                                // minute.
                                if (ocppClient.channel.BackendConfig.BackendRequired == true)
                                {
                                    SendEventDebug("OnOpen() Could not establish connection to the external backend -> Close connection to chargepoint", ocppClient, false, true);
                                    socket.Close();
                                    return;
                                }
                                else
                                {
                                    // Callback for backend connection status
                                    OnBackendConnection?.Invoke(new ConnectionEventArgs
                                    {
                                        Connection = ocppClient,
                                        Reason = "Backend Connection on ClientConnect()"
                                    });

                                    SendEventDebug("OnOpen() Could not establish connection to the external backend -> Continue without backend (cyclic reconnection will be performed)", ocppClient, false, true);
                                }
                            }
                            else
                            {
                                SendEventDebug("OnOpen() External backend connected.", ocppClient, false, false);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SendEventDebug("OnOpen() Exception = " + e.Message + " -> Close socket. ", ocppClient, false, true);
                        socket.Close();
                    }
                };

                // Skipped entirely for connections without a channel and during the reconnect
                // handover (SkipCloseTasks). Otherwise a station still marked connected is marked
                // disconnected, its backend proxy is closed and OnConnection is raised. Finally
                // the connection is dropped from _allClientConnections and its socket reference is
                // cleared.
                socket.OnClose = () =>
                {
                    try
                    {
                        if (ocppClient.channel != null)
                        {
                            // During the handover, this close belongs to the socket being
                            // replaced, so the station's state must stay untouched.
                            if (ocppClient.channel.SkipCloseTasks == false)
                            {
                                if (ocppClient.channel != null && ocppClient.channel.Connected)
                                {
                                    SendEventDebug("OnClose() - Disconneced!", ocppClient, true);
                                    ocppClient.channel.Connected = false;

                                    Backend_CloseConnection(ocppClient);

                                    lock (_chargePoints)
                                    {
                                        // OnConnection is only raised when the serial is a
                                        // configured station.
                                        if (_chargePoints.TryGetValue(ocppClient.Serial, out _))
                                        {
                                            OnConnection?.Invoke(new ConnectionEventArgs
                                            {
                                                Connection = ocppClient,
                                                Reason = "socket.OnClose()"
                                            });
                                        }
                                    }
                                }

                                // A cleared Socket is what SendRequest and the timer check to
                                // treat this object as disconnected.
                                _allClientConnections.TryRemove(serial, out _);
                                ocppClient.Socket = null;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SendEventDebug("OnClose() Exception: " + e.Message + ".", ocppClient, false, true);
                    }

                    return;
                };

                // Errors are only reported. Closing and cleanup are left to the OnClose handler.
                socket.OnError = (Exception ex) =>
                {
                    try
                    {
                        if (socket.ConnectionInfo != null)
                        {
                            string ip = socket.ConnectionInfo.ClientIpAddress;
                        }

                        if (ocppClient.channel != null)
                        {
                            SendEventDebug(string.Format("(ComGuid={0}) [{1}]: Websocket Error -> ", ocppClient.Guid, ocppClient.Serial) + ex.Message, ocppClient);
                        }
                        else
                        {
                            SendEventDebug("OnError() Websocket Error -> " + ex.Message, ocppClient, false, true);

                        }
                    }
                    catch (Exception e)
                    {
                        SendEventDebug("OnError() Exception:" + e.Message + ".", ocppClient, false, true);
                    }
                };

                // Runs for each text frame from the station. First it repairs the dictionary
                // entry. Then it parses the frame and refreshes the liveness markers, and closes
                // stations flagged disconnected. It routes awaited replies to SendRequest.
                // Everything else goes to a handler, and for proxied stations the frame is finally
                // forwarded to the backend or held back.
                socket.OnMessage = (string message) =>
                {
                    bool forwardMessageToBackend = false;

                    try
                    {

                        OcppMessage msg = null;

                        // If the configured entry is null or has no socket, it is given this
                        // connection, so lookups by station id reach a live socket.
                        lock (_chargePoints)
                        {
                            try
                            {
                                if (_chargePoints.ContainsKey(ocppClient.Serial) == true)
                                {
                                    if (_chargePoints[ocppClient.Serial] == null)
                                    {
                                        _chargePoints[ocppClient.Serial] = ocppClient;
                                    }

                                    if (_chargePoints[ocppClient.Serial].Socket == null)
                                    {
                                        _chargePoints[ocppClient.Serial].Socket = ocppClient.Socket;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                //a null-ref-ex was reported here
                                //when another station was connected / connecting
                                //wrap into try-catch
                            }
                        }

                        try
                        {
                            // LastSeen and the trigger flag are only refreshed when the frame
                            // parses, so unparsable frames do not count as signs of life.
                            msg = new OcppMessage(message);
                            ocppClient.LastSeen = Environment.TickCount;
                            ocppClient.TriggerMessageRequested = false;
                        }
                        catch (Exception ex)
                        {
                            SendEventDebug("OnMessage() Exception parsing message " + message + ": " + ex.Message, ocppClient, false, true);
                        }

                        // A station already flagged disconnected, for example by the heartbeat
                        // timeout, is closed so it reconnects through OnOpen. This runs before the
                        // null check, so it applies even to frames that failed to parse.
                        if (ocppClient.channel != null && ocppClient.channel.Connected == false)
                        {
                            SendEventDebug("Message received from \"unconnected\" client -> disconnect to force a clean reconnection", ocppClient, false, true);
                            socket?.Close();
                            return;
                        }

                        // Frames that could not be parsed are not forwarded anywhere.
                        if (msg == null)
                        {
                            SendEventDebug("OnMessage() - msg is null - Do Nothing.", ocppClient);
                            return;
                        }

                        //handle known response                      
                        if (ocppClient.AwaitedResponses.TryGetValue(msg.MessageId, out OcppMessage request))
                        {
                            // The reply to a request sent through SendRequest is reported with
                            // wasAwaited set.
                            SendEventTransmission(message, ocppClient, MessageDirection.FromStation, false, true);

                            SendEventExtendedDebug(string.Format("OnMessage() found {0} within _awaitedResponses=[{1}] and set answer -> {2}", msg.MessageId, string.Join("; ", ocppClient.AwaitedResponses.Keys), msg), ocppClient);

                            // Storing the frame in its slot is what ends SendRequest's polling
                            // loop.
                            ocppClient.AwaitedResponses[msg.MessageId] = msg;

                            // Setting this flag skips the whole block below, so awaited replies
                            // are neither handled here nor forwarded to the backend.
                            forwardMessageToBackend = true;
                        }

                        //handle unsolicited request
                        if (forwardMessageToBackend == false)
                        {
                            SendEventTransmission(message, ocppClient, MessageDirection.FromStation, false, false);

                            // sendResponseToChargePoint decides at the end whether the frame is
                            // forwarded to the backend. saveNewMessageIdForwardedToBackend is
                            // passed on as bufferUntilConnected.
                            bool sendResponseToChargePoint = true;
                            bool saveNewMessageIdForwardedToBackend = true;

                            //handle charger station messages
                            if (ocppClient.channel == null)
                            {
                                // Without a channel there is no configuration to handle the frame
                                // with, so it is dropped.
                                SendEventDebug("Message received for an CP with null-channel -> ignore message: " + message, ocppClient);
                                return;
                            }

                            if (msg.Action == V16.Core.OcppAction.BootNotification)
                            {
                                HandleBootNotification(ocppClient, msg, message);
                                // No buffering during a connect attempt. Once connected,
                                // SendBufferedBootAndStatus replays the copy that
                                // HandleBootNotification stored.
                                saveNewMessageIdForwardedToBackend = false;
                            }
                            else if (msg.Action == V16.Core.OcppAction.StatusNotification)
                            {
                                // No buffering here either, because the last status per connector
                                // is stored and replayed after a connect.
                                HandleStatusNotification(ocppClient, msg, message);

                                //if there are any "dead" MeterValue messages it's time to persist them now...
                                if (string.IsNullOrEmpty(ocppClient.channel.LastMeterValueMessageNotForwardedToBackendBecauseOfReducedMeterIntervall) == false)
                                {
                                    // A status change is the point where the last MeterValues
                                    // frame held back by the throttle is sent. It is sent only if
                                    // the backend is connected, and the stored copy is cleared
                                    // either way.
                                    Backend_ForwardRequest(ocppClient, ocppClient.channel.LastMeterValueMessageNotForwardedToBackendBecauseOfReducedMeterIntervall, false, false);
                                    ocppClient.channel.LastMeterValueMessageNotForwardedToBackendBecauseOfReducedMeterIntervall = "";
                                }

                                saveNewMessageIdForwardedToBackend = false;
                            }
                            else if (msg.Action == V16.Core.OcppAction.Heartbeat)
                            {
                                HandleHeartbeat(ocppClient, msg, message);

                                // Throttles heartbeats to the backend. Within
                                // Proxy_HeartbeatInterval seconds of the last forwarded one, the
                                // station is answered here and the frame is held back. Example:
                                // with 300 s and a station beating every 60 s, roughly one
                                // heartbeat in five reaches the backend. With 0, all are
                                // forwarded.
                                if (ocppClient.channel.BackendConfig != null)
                                { 
                                    if (DateTime.Now < ocppClient.Proxy_LastHeartbeatTimestamp.AddSeconds(ocppClient.Proxy_HeartbeatInterval))
                                    {
                                        sendResponseToChargePoint = false;
                                        SendResponse_Heartbeat(ocppClient, msg.Parse<HeartbeatRequest>(new HeartbeatRequest()) as HeartbeatRequest);
                                    }
                                    else
                                    {
                                        ocppClient.Proxy_LastHeartbeatTimestamp = DateTime.Now;
                                    }
                                }
                            }
                            else if (msg.Action == V16.Core.OcppAction.Authorize)
                            {
                                // Authorize, StartTransaction and StopTransaction are neither
                                // forwarded from here nor answered. Authorise,
                                // ConfirmStartTransaction and ConfirmStopTransaction send those
                                // replies.
                                HandleAuthorize(ocppClient, msg, message);
                                sendResponseToChargePoint = false;
                            }
                            else if (msg.Action == V16.Core.OcppAction.StartTransaction)
                            {
                                HandleStartTransaction(ocppClient, msg, message);
                                sendResponseToChargePoint = false;
                                saveNewMessageIdForwardedToBackend = false;
                            }
                            else if (msg.Action == V16.Core.OcppAction.StopTransaction)
                            {
                                HandleStopTransaction(ocppClient, msg, message);
                                sendResponseToChargePoint = false;
                                saveNewMessageIdForwardedToBackend = false;
                            }
                            else if (msg.Action == V16.Core.OcppAction.MeterValues)
                            {
                                // HandleMeterValues returns true only when it left the answer to
                                // the backend, so only then is the frame forwarded.
                                sendResponseToChargePoint = HandleMeterValues(ocppClient, msg, message, out int dummy);
                            }
                            else if (msg.Action == V16.Core.OcppAction.DiagnosticsStatusNotification)
                            {
                                HandleDiagnosticsStatusNotification(ocppClient, msg, message);
                            }
                            else if (msg.Action == V16.Core.OcppAction.DataTransfer)
                            {
                                HandleDataTransfer(ocppClient, msg, message);
                            }
                            else if (msg.Action == V16.Core.OcppAction.FirmwareStatusNotification)
                            {
                                HandleFirmwareStatusNotification(ocppClient, msg, message);
                            }
                            else if (msg.MessageType == MessageType.CALLERROR)
                            {
                                // CALLERROR and CALLRESULT frames land here when their request was
                                // not awaited, for example after SendRequest timed out or for
                                // TriggerMessage without waiting.
                                SendEventDebug("Call-Error received: " + message, ocppClient);
                            }
                            else if (msg.MessageType != MessageType.CALLRESULT)
                            {
                                SendEventDebug("Unhandled message received: " + message, ocppClient);
                            }

                            //forward to backend:
                            if (ocppClient.channel.UseExternalBackend)
                            {
                                //local authorization - replace tx id backend <-> local if mapping exists for connector
                                if (ocppClient.channel.LocalAuthorization)
                                {
                                    // Under local authorization, the station's local transaction
                                    // id in MeterValues is replaced by the id the backend
                                    // assigned, which Backend_HandleMessage recorded per
                                    // connector. The rewrite is textual and covers the key with or
                                    // without a space after the colon; leaving out the first
                                    // letter matches both capitalisations. Example: local 5,
                                    // backend 812 turns "transactionId":5 into
                                    // "transactionId":812.
                                    if (msg.Action == V16.Core.OcppAction.MeterValues)
                                    {
                                        try
                                        {
                                            var req = msg.Parse<Sydefen.ComponentUtils.OCPP.V16.Core.MeterValuesRequest>(new Sydefen.ComponentUtils.OCPP.V16.Core.MeterValuesRequest()) as Sydefen.ComponentUtils.OCPP.V16.Core.MeterValuesRequest;

                                            TransactionIdMapping mapping = ocppClient.channel.GetTransactionIdBackendMapping(req.ConnectorId);

                                            if (mapping != null)
                                            {
                                                message = message.Replace("ransactionId\":" + mapping.local, "ransactionId\":" + mapping.backend).Replace("ransactionId\": " + mapping.local, "ransactionId\": " + mapping.backend);
                                            }
                                        }
                                        catch
                                        { }
                                    }

                                    if (msg.Action == V16.Core.OcppAction.StopTransaction)
                                    {
                                        try
                                        {
                                            StopTransactionRequest req = msg.Parse<StopTransactionRequest>(new StopTransactionRequest()) as StopTransactionRequest;
                                            TransactionData transData = ocppClient.channel.GetTransactionDataByTransactionId(req.TransactionId);

                                            if (transData != null)
                                            {
                                                TransactionIdMapping mapping = ocppClient.channel.GetTransactionIdBackendMapping(transData.ConnectorId);

                                                if (mapping != null)
                                                {
                                                    message = message.Replace("TransactionId=" + mapping.local, "TransactionId=" + mapping.backend);
                                                }
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                }

                                // Replies to requests issued by this class are held back once, and
                                // their id is removed, so a later frame with the same id is
                                // forwarded normally.
                                lock (MessageIdsNotToForwardToBackend)
                                {
                                    try
                                    {
                                        if (MessageIdsNotToForwardToBackend.Contains(msg.MessageId))
                                        {
                                            sendResponseToChargePoint = false;
                                            MessageIdsNotToForwardToBackend.Remove(msg.MessageId);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                                // bufferUntilConnected lets frames be held while a connect attempt
                                // is running, except the kinds excluded above.
                                if (sendResponseToChargePoint)
                                {
                                    //forward message to backend
                                    Backend_ForwardRequest(ocppClient, message, false, saveNewMessageIdForwardedToBackend);
                                }
                                else
                                {
                                    if (ExtendedVerboseDebug == true)
                                    {
                                        SendEventDebug("Backend BLOCK Message to backend: " + message, ocppClient, true);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SendEventDebug("Exception in socket.OnMessage Handler: " + e.Message, ocppClient, false, true);
                    }
                };
            }
        }

        /// <summary>
        /// Parses MeterValues, raises a verbose event and decides who answers. The station is
        /// answered here when there is no backend, the backend is not connected, the transaction
        /// was authorised locally, or the frame is throttled. The return value is true when the
        /// backend is left to answer.
        /// </summary>
        private bool HandleMeterValues(ChargePoint chargePoint, OcppMessage msg, string message, out int con)
        {
            bool sendResponseToStation = false;
            con = 0;
            bool allSampleAreOfContextSamplePeriodic = true;

            try
            {
                // workaroud for OcppLib issue - Metervalues Sample/Interruption/Transaction
                msg.Payload = msg.Payload.Replace("Sample.", "Sample_").Replace("Interruption.", "Interruption_").Replace("Transaction.", "Transaction_");
                // The rewrites change only msg.Payload, so the raw message that OnMessage may
                // forward keeps the original enum spellings. Example:
                // Energy.Active.Import.Register becomes Energy_Active_Import_Register, and L1-N
                // becomes L1N.
                msg.Payload = msg.Payload.Replace(".Active.", "_Active_").Replace(".Reactive.", "_Reactive_").Replace(".Register", "_Register").Replace(".Interval", "_Interval").Replace("Power.", "Power_").Replace("Current.", "Current_");
                msg.Payload = msg.Payload.Replace("L1-N", "L1N").Replace("L2-N", "L2N").Replace("L3-N", "L3N").Replace("L1-L2", "L1L2").Replace("L2-L3", "L2L3").Replace("L3-L1", "L3L1");


                var act = msg.Parse<Sydefen.ComponentUtils.OCPP.V16.Core.MeterValuesRequest>(new Sydefen.ComponentUtils.OCPP.V16.Core.MeterValuesRequest());
                var req = act as Sydefen.ComponentUtils.OCPP.V16.Core.MeterValuesRequest;
                con = req.ConnectorId;

                // Throttling only applies when every sampled value is Sample.Periodic. A single
                // clock-aligned or transaction value clears the flag. The break only leaves the
                // inner loop, but one false is enough.
                foreach (MeterValue meterValue in req.MeterValue)
                {
                    foreach (SampledValue sampleValue in meterValue.SampledValue)
                    {
                        if (sampleValue.Context != SampledValueContext.Sample_Periodic)
                        {
                            allSampleAreOfContextSamplePeriodic = false;
                            break;
                        }
                    }
                }

                SendEventMessage(string.Format(
                    "Received MeterValues. ConectorId={0} TransactionId={1}", req.ConnectorId, req.TransactionId), message, act, chargePoint, true);


                bool noExternalBackend = (chargePoint.channel.UseExternalBackend == false);

                // BackendConnected is a nullable flag, so null (a connect attempt running) counts
                // as not connected here.
                bool backendIsNotConnected = !(chargePoint.channel.BackendConnected == true);
                bool isLocalAuthorizedTransaction = !chargePoint.channel.ForwardTxMessage(req.ConnectorId);
                // Example: with Proxy_MeterSampleInterval 900 and the last forwarded frame at
                // 10:00:00, a periodic frame at 10:05 is throttled, while one at 10:15:01 goes
                // through and moves the timestamp.
                bool reduceMessageFrequency = allSampleAreOfContextSamplePeriodic && (DateTime.Now < chargePoint.GetLastMeterTimestamp(con).AddSeconds(chargePoint.Proxy_MeterSampleInterval));

                if (reduceMessageFrequency == false)
                {
                    // The timestamp moves whenever the frame is not throttled, even if it is
                    // answered here for another reason.
                    chargePoint.SetLastMeterTimestamp(con, DateTime.Now);
                }

                if (chargePoint.channel.UseExternalBackend && backendIsNotConnected && ExtendedVerboseDebug)
                {
                    SendEventDebug("HandleMeterValues() send response to station as backend is not connected.", chargePoint, true);
                }
                else if (isLocalAuthorizedTransaction == true)
                {
                    SendEventDebug("HandleMeterValues() send response to station as tx was allowed by internal white list.", chargePoint, true);
                }
                else if (reduceMessageFrequency == true && ExtendedVerboseDebug)
                {
                    SendEventDebug("HandleMeterValues() send response to station because of reduced backend meter intervall.", chargePoint, true);
                }

                // Any one condition is enough. The frame is stored as the last unforwarded
                // MeterValues only when throttled, and the stored copy is cleared otherwise, so at
                // most the latest one is kept.
                sendResponseToStation = noExternalBackend || backendIsNotConnected || isLocalAuthorizedTransaction || reduceMessageFrequency;
                
                //Special handling: reduced sample frequency
                chargePoint.channel.LastMeterValueMessageNotForwardedToBackendBecauseOfReducedMeterIntervall = (reduceMessageFrequency == true ? message : "");


                if (sendResponseToStation == true)
                {
                    SendResponse_MeterValues(chargePoint, req);
                }
                else
                {
                    SendEventMessage("Do not send MeterValuesResponse as backend is connected and should handle it.", message, act, chargePoint);
                }
            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleMeterValues() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }

            // An exception above leaves sendResponseToStation false. The frame is then recorded
            // and forwarded for the backend to answer.
            if (sendResponseToStation == false) //response is left to the backend
            {
                chargePoint.channel.LastMeterValueMessageIdForwardedToBackend = msg.MessageId;
            }

            return !sendResponseToStation;
        }
        /// <summary>
        /// The MeterValues reply has no fields other than the echoed id.
        /// </summary>
        private void SendResponse_MeterValues(ChargePoint ocppClient, Sydefen.ComponentUtils.OCPP.V16.Core.MeterValuesRequest request)
        {
            var response = new MeterValuesResponse
            {
                MessageId = request.MessageId
            };

            SendResponse(ocppClient, response);
        }

        /// <summary>
        /// Applies the same payload rewrite as HandleMeterValues because a StopTransaction can
        /// carry meter values. It only raises the event; the reply comes from
        /// ConfirmStopTransaction.
        /// </summary>
        private void HandleStopTransaction(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {
                // workaroud for OcppLib issue - Metervalues Sample/Interruption/Transaction
                msg.Payload = msg.Payload.Replace("Sample.", "Sample_").Replace("Interruption.", "Interruption_").Replace("Transaction.", "Transaction_");
                msg.Payload = msg.Payload.Replace(".Active.", "_Active_").Replace(".Reactive.", "_Reactive_").Replace(".Register", "_Register").Replace(".Interval", "_Interval").Replace("Power.", "Power_").Replace("Current.", "Current_");
                msg.Payload = msg.Payload.Replace("L1-N", "L1N").Replace("L2-N", "L2N").Replace("L3-N", "L3N").Replace("L1-L2", "L1L2").Replace("L2-L3", "L2L3").Replace("L3-L1", "L3L1");


                var act = msg.Parse<Sydefen.ComponentUtils.OCPP.V16.Core.StopTransactionRequest>(new Sydefen.ComponentUtils.OCPP.V16.Core.StopTransactionRequest());
                var req = act as Sydefen.ComponentUtils.OCPP.V16.Core.StopTransactionRequest;

                SendEventMessage(string.Format(
                    "Received StopTransaction. IdTag={0} MeterStop={1} TransactionId={2}, Reason={3}",
                    req.IdTag, req.MeterStop, req.TransactionId, req.Reason), message, act, chargePoint);

            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleStopTransaction() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }

        private void HandleStartTransaction(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {
                var act = msg.Parse<Sydefen.ComponentUtils.OCPP.V16.Core.StartTransactionRequest>(new Sydefen.ComponentUtils.OCPP.V16.Core.StartTransactionRequest());

                var req = act as Sydefen.ComponentUtils.OCPP.V16.Core.StartTransactionRequest;

                // Stores the start data under the request's message id. Backend_HandleMessage uses
                // that id to recognise the backend's StartTransaction reply and map transaction
                // ids per connector.
                chargePoint.channel.SetTransactionStartData(req.MessageId, req.ConnectorId, req.MeterStart, req.IdTag); //save for later...

                SendEventMessage(string.Format(
                    "Received StartTransaction. ConnectrorId={0} IdTag={1} MeterStart={2} ReservationId={3}",
                    req.ConnectorId, req.IdTag, req.MeterStart, req.ReservationId), message, act, chargePoint);


            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleStartTransaction() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }

        /// <summary>
        /// Only raises the event. The station is answered later through Authorise.
        /// </summary>
        private void HandleAuthorize(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {
                var act = msg.Parse<Sydefen.ComponentUtils.OCPP.V16.Core.AuthorizeRequest>(new Sydefen.ComponentUtils.OCPP.V16.Core.AuthorizeRequest());
                var req = act as Sydefen.ComponentUtils.OCPP.V16.Core.AuthorizeRequest;

                SendEventMessage("Received AuthorizeRequest. IdTag => " + req.IdTag, message, act, chargePoint);
            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleAuthorize() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }

        private void HandleStatusNotification(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {
                var action = msg.Parse<StatusNotificationRequest>(new StatusNotificationRequest());

                var req = action as StatusNotificationRequest;

                // The raw frame is kept per connector, so SendBufferedBootAndStatus can replay the
                // latest status after a backend connect.
                chargePoint.channel?.SetLastStatusNotification(req.ConnectorId, message);

                SendEventMessage(string.Format(
                    "Received StatusNotificationRequest. ConnectorId={0} ErrorCode={1} Status={2}  VendorErrorCode={3}",
                    req.ConnectorId, req.ErrorCode, req.Status, req.VendorErrorCode), message, action, chargePoint);

                // The station is answered here unless the backend is connected and will answer it;
                // a connect attempt still running counts as not connected.
                if (chargePoint.channel.UseExternalBackend && chargePoint.channel.BackendConnected == true)
                {
                    SendEventMessage("Do not send StatusNotificationResponse as backend is connected and should hanlde it.", message, action, chargePoint);
                }
                else
                {
                    if (chargePoint.channel.UseExternalBackend && ExtendedVerboseDebug)
                    {
                        SendEventDebug("HandleStatusNotification() send response to station as backend is not connected.", chargePoint);
                    }
                    SendResponse_StatusNotification(chargePoint, req);
                }


            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleStatusNotification() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }
        private void SendResponse_StatusNotification(ChargePoint ocppClient, StatusNotificationRequest request)
        {
            var response = new StatusNotificationResponse
            {
                MessageId = request.MessageId
            };

            SendResponse(ocppClient, response);
        }

        /// <summary>
        /// The event carries a new HeartbeatResponse as its action rather than the parsed request.
        /// A local reply is sent unless the backend is connected.
        /// </summary>
        private void HandleHeartbeat(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {
                var action = msg.Parse<HeartbeatRequest>(new HeartbeatRequest());

                var req = action as HeartbeatRequest;

                SendEventMessage("Received Heartbeat.", message, new HeartbeatResponse(), chargePoint, true);

                if (chargePoint.channel.UseExternalBackend && chargePoint.channel.BackendConnected == true)
                {
                    SendEventMessage("Do not send HeartbeatResponse as backend is connected and should hanlde it.", message, action, chargePoint);
                }
                else
                {
                    if (chargePoint.channel.UseExternalBackend && ExtendedVerboseDebug)
                    {
                        SendEventDebug("HandleHeartbeat() send response to station as backend is not connected.", chargePoint);
                    }

                    SendResponse_Heartbeat(chargePoint, req);
                }
            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleHeartbeat() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }

        /// <summary>
        /// CurrentTime is UTC, as OCPP expects.
        /// </summary>
        private void SendResponse_Heartbeat(ChargePoint ocppClient, HeartbeatRequest request)
        {
            var response = new HeartbeatResponse
            {
                MessageId = request.MessageId,
                CurrentTime = DateTime.UtcNow
            };

            SendResponse(ocppClient, response);
        }

        /// <summary>
        /// Answers locally unless the backend is connected. The raw frame is stored either way for
        /// replay after a later backend connect.
        /// </summary>
        private void HandleBootNotification(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {


                var action = msg.Parse<BootNotificationRequest>(new BootNotificationRequest());
                var req = action as BootNotificationRequest;

                if (chargePoint.channel.UseExternalBackend && chargePoint.channel.BackendConnected == true)
                {
                    SendEventMessage("Do not send BootNotificationResponse as backend is connected and should hanlde it.", message, action, chargePoint);
                }
                else
                {
                    if (chargePoint.channel.UseExternalBackend && ExtendedVerboseDebug)
                    {
                        SendEventDebug("HandleBootNotification() send response to station as backend is not connected.", chargePoint);
                    }
                    SendResponse_BootNotification(chargePoint, req);
                }

                chargePoint.channel.BootNotification = message;

                SendEventMessage("Received BootNotificationRequest. ChargeBoxSerialNumber => " + req.ChargeBoxSerialNumber, message, action, chargePoint);
            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleBootNotification() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }

        /// <summary>
        /// send local message to backend
        /// </summary>
        /// <param name="chargePoint"></param>
        /// <param name="message"></param>
        /// <param name="toChargePoint">False: forward message to backend, True: Forward to station</param>
        public void Backend_ForwardRequest(ChargePoint chargePoint, string message, bool toChargePoint = false, bool bufferUntilConnected = true)
        {
            try
            {
                // Toward the backend: when the backend is flagged disconnected, the frame is
                // buffered if a connect attempt is running and buffering is allowed, and dropped
                // otherwise. A null flag (connecting) skips this branch. Such frames reach the
                // else below, where they are buffered or silently dropped.
                if (toChargePoint == false)
                {
                    if (chargePoint.channel.BackendConnected == false)
                    {
                        if (chargePoint.BackendProxy_ConnectionInProgress && bufferUntilConnected)
                        {
                            lock (chargePoint.BackendProxy_BufferedMessages)
                            {
                                chargePoint.BackendProxy_BufferedMessages.Add(message);
                                SendEventExtendedDebug("BackendProxy_BufferedMessages size = " + chargePoint.BackendProxy_BufferedMessages.Count, chargePoint);
                            }
                        }
                        else
                        {
                            SendEventDebug("Backend - can not forward message to backend (not connected): " + message, chargePoint, true);
                        }

                        return;
                    }
                }

                // Toward the station: the frame is reported and sent on the current station
                // socket. Every exception is swallowed.
                if (toChargePoint)
                {
                    try
                    {
                        SendEventTransmission(message, chargePoint, MessageDirection.ToStation);

                        if (chargePoint != null)
                        {
                            chargePoint.Socket?.Send(message);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Frames are only sent when the backend socket exists and is alive.
                    if (chargePoint.BackendProxy_ConnectionInProgress && bufferUntilConnected)
                    {
                        lock (chargePoint.BackendProxy_BufferedMessages)
                        {
                            chargePoint.BackendProxy_BufferedMessages.Add(message);
                            SendEventExtendedDebug("BackendProxy_BufferedMessages size = " + chargePoint.BackendProxy_BufferedMessages.Count, chargePoint);
                        }
                    }
                    else if (chargePoint.channel.BackendConnected == true)
                    {
                        try
                        {
                            if ((chargePoint.BackendProxy_WebSocket != null) && chargePoint.BackendProxy_WebSocket.IsAlive) 
                            {
                                SendEventTransmission(message, chargePoint, MessageDirection.ToBackend);
                                chargePoint.BackendProxy_WebSocket.Send(message);
                            }
                        } 
                        catch (Exception)
                        {
                        }  
                    }
                }
            }
            catch (Exception ex)
            {
                SendEventDebug("Proxy_ForwardRequest Exception: " + ex.Message, chargePoint, false, true);
            }
        }

        /// <summary>
        /// Accepts with the channel's heartbeat interval, or 60 s when that is not positive;
        /// without a channel it rejects with 60 s. Example: HeartbeatInterval 0 gives Interval 60.
        /// </summary>
        private void SendResponse_BootNotification(ChargePoint ocppClient, Sydefen.ComponentUtils.OCPP.V16.Core.BootNotificationRequest request)
        {
            BootNotificationResponse response = null;

            if (ocppClient != null && ocppClient.channel != null)
            {
                response = new BootNotificationResponse
                {
                    MessageId = request.MessageId,
                    CurrentTime = DateTime.UtcNow,
                    Status = BootNotificationResponseStatus.Accepted,
                    Interval = ocppClient.channel.HeartbeatInterval > 0 ? ocppClient.channel.HeartbeatInterval : 60
                };
            }
            else
            {
                response = new BootNotificationResponse
                {
                    MessageId = request.MessageId,
                    CurrentTime = DateTime.UtcNow,
                    Status = BootNotificationResponseStatus.Rejected,
                    Interval = 60
                };
            }

            SendResponse(ocppClient, response);
        }

        private void HandleFirmwareStatusNotification(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {
                var action = msg.Parse<FirmwareStatusNotificationRequest>(new FirmwareStatusNotificationRequest());

                var req = action as FirmwareStatusNotificationRequest;

                SendEventMessage("Received FirmwareStatusNotificationRequest. ", message, action, chargePoint);

                if (chargePoint.channel.UseExternalBackend && chargePoint.channel.BackendConnected == true)
                {
                    SendEventMessage("Do not send FirmwareStatusNotificationResponse as backend is connected and should hanlde it.", message, action, chargePoint);
                }
                else
                {
                    if (chargePoint.channel.UseExternalBackend && ExtendedVerboseDebug)
                    {
                        SendEventDebug("HandleFirmwareStatusNotification() send response to station as backend is not connected.", chargePoint);
                    }

                    SendResponse_FirmwareStatusNotification(chargePoint, req);
                }
            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleFirmwareStatusNotification() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }

        private void HandleDataTransfer(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {
                var action = msg.Parse<DataTransferRequest>(new DataTransferRequest());
                var req = action as DataTransferRequest;

                SendEventMessage("Received DataTransferRequest. VendorId => " + req.VendorId, message, action, chargePoint);

                if (chargePoint.channel.UseExternalBackend && chargePoint.channel.BackendConnected == true)
                {
                    SendEventMessage("Do not send DataTransferResponse as backend is connected and should hanlde it.", message, action, chargePoint);
                }
                else
                {
                    if (chargePoint.channel.UseExternalBackend && ExtendedVerboseDebug)
                    {
                        SendEventDebug("HandleDataTransfer() send response to station as backend is not connected.", chargePoint);
                    }
                    SendResponse_DataTransfer(chargePoint, req);
                }
            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleDataTransfer() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }

        private void HandleDiagnosticsStatusNotification(ChargePoint chargePoint, OcppMessage msg, string message)
        {
            try
            {
                var action = msg.Parse<DiagnosticsStatusNotificationRequest>(new DiagnosticsStatusNotificationRequest());

                var req = action as DiagnosticsStatusNotificationRequest;

                SendEventMessage(string.Format(
                    "Received DiagnosticsStatusNotificationRequest. Status => {0}", req.Status), message, action, chargePoint);

                if (chargePoint.channel.UseExternalBackend && chargePoint.channel.BackendConnected == true)
                {
                    SendEventMessage("Do not send DiagnosticsStatusNotificationResponse as backend is connected and should hanlde it.", message, action, chargePoint);
                }
                else
                {
                    if (chargePoint.channel.UseExternalBackend && ExtendedVerboseDebug)
                    {
                        SendEventDebug("HandleDiagnosticsStatusNotification() send response to station as backend is not connected.", chargePoint);
                    }
                    SendResponse_DiagnosticsStatus(chargePoint, req);
                }
            }
            catch (Exception ex)
            {
                SendEventDebug("Exception in HandleDiagnosticsStatusNotification() -> " + ex.Message + "\r\nMessage was: " + message, chargePoint, false, true);
            }
        }

        /// <summary>
        /// Diagnostics and firmware status replies only echo the message id.
        /// </summary>
        private void SendResponse_DiagnosticsStatus(ChargePoint ocppClient, DiagnosticsStatusNotificationRequest request)
        {
            var response = new DiagnosticsStatusNotificationResponse
            {
                MessageId = request.MessageId
            };

            SendResponse(ocppClient, response);
        }

        private void SendResponse_FirmwareStatusNotification(ChargePoint ocppClient, FirmwareStatusNotificationRequest request)
        {
            var response = new FirmwareStatusNotificationResponse
            {
                MessageId = request.MessageId
            };

            SendResponse(ocppClient, response);
        }

        /// <summary>
        /// Every DataTransfer is answered with UnknownVendorId, whatever vendor or data it carries.
        /// </summary>
        private void SendResponse_DataTransfer(ChargePoint ocppClient, DataTransferRequest request)
        {
            var response = new DataTransferResponse
            { 
                Status = DataTransferResponseStatus.UnknownVendorId,
                MessageId = request.MessageId
            };

            try
            {
                IAction t = request;
                response.MessageId = t.MessageId;
            }
            catch
            {
            }
                

            SendResponse(ocppClient, response);
        }

        #endregion private methods
        #region control station helpers

        /// <summary>
        /// Answers an Authorize received from the station, which OnMessage never answers itself.
        /// The status and optional fields are chosen by the caller, and true only means the frame
        /// was sent.
        /// </summary>
        public bool Authorise(ChargePoint ocppClient,
                              AuthorizeRequest request,
                              IdTagInfoStatus status,
                              out string error,
                              string parentIdTag = null,
                              DateTime? expireDate = null)
        {
            error = "";
            bool success = false;

            try
            {
                var response = new AuthorizeResponse
                {
                    MessageId = request.MessageId,
                    IdTagInfo = new IdTagInfo { Status = status, ParentIdTag = parentIdTag, ExpiryDate = expireDate }
                };

                success = SendResponse(ocppClient, response);
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            return success;
        }

        #endregion control station helpers
        #region backend helpers
        /// <summary>
        /// Connects synchronously. The connection is marked in progress so forwarded frames get
        /// buffered, and a WebSocketSharp client is built for BackendConfig.Url plus "/" plus
        /// StationId. After Connect it waits about two seconds for callbacks. On success it stores
        /// the socket and replays the station's state. On failure it doubles the reconnect delay.
        /// </summary>
        private WebSocket Backend_ConnectWebsocket(ChargePoint cp, out string error)
        {
            cp.BackendProxy_ConnectionInProgress = true;

            OCPPChannel channel = cp.channel;

            error = "";
            WebSocket socket = null;

            try
            {
                // The subprotocol follows the channel's OCPP version.
                string[] protocols = new string[1];
                if (channel.Version == Definitions.OCPP.Version.V16)
                {
                    protocols[0] = "ocpp1.6";
                }
                else if (channel.Version == Definitions.OCPP.Version.V20)
                {
                    protocols[0] = "ocpp2.0.1";
                }

                socket = new WebSocket(channel.BackendConfig.Url + "/" + channel.StationId, protocols);

                socket.OnMessage += _backendWebsocket_OnMessage;
                socket.OnError += _backendWebsocket_OnError;
                socket.OnOpen += _backendWebsocket_OnOpen;
                socket.OnClose += _backendWebsocket_OnClose;


                string user = channel.BackendConfig.User;

                // With UseIdAsUser, the station id replaces the configured user name. Credentials
                // are only set when a user name results.
                if (channel.BackendConfig.UseIdAsUser == true)
                {
                    user = channel.StationId; ;
                }

                if (string.IsNullOrEmpty(user) == false)
                {
                    socket.SetCredentials(user, channel.BackendConfig.Password, true);
                }

                // Only wss URLs get the TLS setup. A server certificate is pinned only when the
                // backend certificate file exists, and the client certificate file is then loaded
                // as well.
                if (socket.IsSecure == true)
                {
                    if (string.IsNullOrEmpty(channel.BackendConfig.BackendCertificateFile) == false 
                        && File.Exists(channel.BackendConfig.BackendCertificateFile) == true)
                    {
                        channel.BackendConfig.ServerCert = new X509Certificate2(channel.BackendConfig.BackendCertificateFile);

                        socket.SslConfiguration.ClientCertificates = new X509CertificateCollection
                                                                         {
                                                                             new X509Certificate2(channel.BackendConfig.ClientCertificateFile)
                                                                         };
                    }
                    
                    // Without a pinned certificate, the platform's own validation result decides.
                    // With one, an expired peer certificate is refused, and otherwise the peer is
                    // accepted only when its thumbprint equals the pinned one. Any exception
                    // refuses the connection.
                    socket.SslConfiguration.ServerCertificateValidationCallback =
                         (sender, certificate, chain, sslPolicyErrors) =>
                         {
                             try
                             {
                                 if (channel.BackendConfig.ServerCert == null)
                                 {
                                     SendEventDebug("Backend Connection - No certificate file defined. Using default certificate validation.", cp, false, true);
                                     return sslPolicyErrors == SslPolicyErrors.None;
                                 }

                                 X509Certificate2 peer = new X509Certificate2(certificate);
                                 if (peer.NotAfter  < DateTime.Now)
                                 {
                                     SendEventDebug("Backend Connection - Certificate check failed. Certificate expired.", cp, false, true);
                                     return false;
                                 }

                                 if (channel.BackendConfig.ServerCert.Thumbprint.Equals(peer.Thumbprint) == true)
                                 {
                                     SendEventDebug("Backend Connection - Certificate check passed.", cp, false, true);
                                     return true;
                                 }
                                 else
                                 {
                                     SendEventDebug("Backend Connection - Certificate check failed. Thumbprint differs. (expected=" + channel.BackendConfig.ServerCert.Thumbprint + " / got=" + peer.Thumbprint + ")", cp, false, true);
                                     return false;
                                 }
                             }
                             catch (Exception ex)
                             {
                                 SendEventDebug("Backend Connection - Certificate check exception: " + ex.Message, cp, false, true);
                                 return false;
                             }
                         };

                    socket.SslConfiguration.EnabledSslProtocols = SslProtocols.None;
                }

                // Null marks a connect attempt in progress. _backendWebsocket_OnClose sets it to
                // false during the wait, which the check below reads.
                cp.channel.BackendConnected = null;
                socket.WaitTime = TimeSpan.FromSeconds(_connection.Timeout);
                socket.Connect();

                //give async callbacks 1s to be handled
                var t = Environment.TickCount;
                // Loops on the tick count for one second so the open and close callbacks can run.
                // The in-progress flag is then cleared, and a further second passes before the
                // result is checked.
                do { } while (!TimeFunctions.IsTimeoutEllapsed(t, 1000));

                cp.BackendProxy_ConnectionInProgress = false;

                Thread.Sleep(1000);

                // != false accepts both null (no close seen) and true.
                if (socket.IsAlive == true && cp.channel.BackendConnected != false)
                {
                    cp.BackendProxy_WebSocket = socket;
                    cp.channel.BackendConnected = true;
                    // The stored BootNotification and statuses are replayed first, then buffered
                    // start/stop transactions, then the frames buffered during the attempt, so the
                    // backend sees the boot before any transaction. The socket is stored first
                    // because SendBufferedBootAndStatus requires it.
                    SendBufferedBootAndStatus(cp);
                    SendBufferedStartStopTransactions(cp);
                    SendBufferedMessagesDuringConnection(cp);
                }
                else
                {
                    socket = null;
                }

                // Callback for backend connection status
                OnBackendConnection?.Invoke(new ConnectionEventArgs
                {
                    Connection = cp,
                    Reason = "Proxy_ConnectWebsocket()"
                });
            }
            catch (Exception e)
            {
                // A throwing connect leaves socket in place here, but the reference is still
                // stored below, and the backoff depends on whether it is null.
                error += "Error opening web socket: " + e.Message;
            }

            cp.BackendProxy_ConnectionInProgress = false;

            

            cp.BackendProxy_WebSocket = socket;

            if (socket == null)
            {
                // Backoff: the delay doubles on each failure and is capped at 60 minutes. The next
                // attempt is allowed 30 s before the delay ends, so a timer pass that lands just
                // short of it still qualifies. Example: delay 1 becomes 2, allowing a retry after
                // 1 min 30 s; then 4, 8, 16, 32, 60, 60.
                cp.ReconnectionDelayMinutes *= 2;
                if (cp.ReconnectionDelayMinutes > 60)
                {
                    cp.ReconnectionDelayMinutes = 60;
                }

                // avoid multi-reconnection within the reconnection delay
                cp.NoBackendReconnectionUntil = DateTime.Now.AddMinutes(cp.ReconnectionDelayMinutes).AddSeconds(-30);
            }
            else
            {
                // reset to 1 min after we are connected again
                cp.ReconnectionDelayMinutes = 1;
            }

            return socket;
        }

        /// <summary>
        /// Must run after BackendProxy_ConnectionInProgress is cleared. Otherwise
        /// Backend_ForwardRequest would add each frame back to the list being enumerated. The lock
        /// is re-entrant for this thread, and the list is cleared once all frames are sent.
        /// </summary>
        private void SendBufferedMessagesDuringConnection(ChargePoint cp)
        {
            lock (cp.BackendProxy_BufferedMessages)
            {
                if (cp.BackendProxy_BufferedMessages.Count > 0)
                {
                    foreach (string m in cp.BackendProxy_BufferedMessages)
                    {
                        Backend_ForwardRequest(cp, m, false, true);
                    }

                    cp.BackendProxy_BufferedMessages.Clear();
                }
            }
        }

        /// <summary>
        /// Replays the channel's buffered StartTransaction and StopTransaction frames with their
        /// original ids. Each id goes into MessageIdsToIgnore, so the backend's replies are
        /// dropped. That ignore check runs first in Backend_HandleMessage, so these replies also
        /// skip the transaction-id mapping there. Clearing the list is left to the OnCommand
        /// subscriber.
        /// </summary>
        private void SendBufferedStartStopTransactions(ChargePoint cp)
        {
            SendEventDebug("Backend SendBufferedStartStopTransactions()", cp);

            lock (cp.channel.BufferedStartStopTransactions)
            {
                try
                {
                    if (cp.channel.BufferedStartStopTransactions.Count > 0)
                    {
                        foreach (string start in cp.channel.BufferedStartStopTransactions)
                        {
                            if (string.IsNullOrEmpty(start) == false)
                            {
                                try
                                {
                                    OcppMessage msg = new OcppMessage(start);

                                    //the backend response will be ignored
                                    if (MessageIdsToIgnore.Contains(msg.MessageId) == false)
                                    {
                                        MessageIdsToIgnore.Add(msg.MessageId);
                                    }

                                    Backend_ForwardRequest(cp, start, false, true);
                                }
                                catch
                                {

                                }

                            }
                        }

                        // Raised only when the list held frames. The list itself is not cleared
                        // here.
                        OnCommand?.Invoke(new CommandEventArgs
                        {
                            Command = Commands.ClearBufferedStartStopTxMessages,
                            station = cp.channel
                        });
                    }
                }
                catch
                {

                }
            }

        }

        /// <summary>
        /// Replays the stored BootNotification and the last status of each connector, each under a
        /// fresh 32-digit GUID id. The fresh ids cannot collide with ids the station uses, and they
        /// are ignored when the backend answers. Example: with two connectors, connectors 0, 1 and
        /// 2 are checked, giving up to three status frames.
        /// </summary>
        private void SendBufferedBootAndStatus(ChargePoint cp)
        {
            if (cp == null || cp.BackendProxy_WebSocket == null)
            {
                return;
            }

            SendEventDebug("Backend SendBufferedBootAndStatus()", cp);

            lock (MessageIdsToIgnore)
            {
                try
                {
                    if (string.IsNullOrEmpty(cp.channel.BootNotification) == false)
                    {
                        try
                        {
                            OcppMessage msg = new OcppMessage(cp.channel.BootNotification);
                            msg.MessageId = System.Guid.NewGuid().ToString("N");

                            if (MessageIdsToIgnore.Contains(msg.MessageId) == false)
                            {
                                MessageIdsToIgnore.Add(msg.MessageId);
                            }

                            //new message id, the backend response will be ignored
                            Backend_ForwardRequest(cp, msg.ToString(), false, true);
                        }
                        catch
                        {

                        }
                    }

                    // The loop bound is inclusive, because connector 0 stands for the whole
                    // station in OCPP.
                    for (int connectorId = 0; connectorId <= cp.channel.NumberOfConenctors; connectorId++)
                    {
                        var statusNotificationForConnector = cp.channel.GetLastStatusNotification(connectorId);
                        if (string.IsNullOrEmpty(statusNotificationForConnector) == false)
                        {
                            try
                            {
                                OcppMessage msg = new OcppMessage(statusNotificationForConnector);
                                msg.MessageId = System.Guid.NewGuid().ToString("N");

                                if (MessageIdsToIgnore.Contains(msg.MessageId) == false)
                                {
                                    MessageIdsToIgnore.Add(msg.MessageId);
                                }
                                //new message id, the backend response will be ignored
                                Backend_ForwardRequest(cp, msg.ToString(), false, true);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Clears BackendConnected and unhooks the handlers before closing. A deliberate close
        /// therefore does not reach _backendWebsocket_OnClose: it neither closes the station nor
        /// raises OnBackendConnection. BackendProxy_WebSocket keeps referring to the closed socket.
        /// </summary>
        private void Backend_CloseConnection(ChargePoint chargePoint)
        {
            if (chargePoint != null && chargePoint.BackendProxy_WebSocket != null)
            {
                if (chargePoint.channel != null)
                {
                    chargePoint.channel.BackendConnected = false; //here to disable backend connection
                }
                chargePoint.BackendProxy_WebSocket.OnMessage -= _backendWebsocket_OnMessage;
                chargePoint.BackendProxy_WebSocket.OnError -= _backendWebsocket_OnError;
                chargePoint.BackendProxy_WebSocket.OnOpen -= _backendWebsocket_OnOpen;
                chargePoint.BackendProxy_WebSocket.OnClose -= _backendWebsocket_OnClose;

                chargePoint.BackendProxy_WebSocket.Close();
            }
        }

        /// <summary>
        /// The station is found through the last path segment of the backend URL, which is its
        /// StationId. When the backend is required, the station socket is closed too. The status
        /// event is raised at most once per drop, because a second close finds the flag already
        /// false and returns.
        /// </summary>
        private void _backendWebsocket_OnClose(object sender, CloseEventArgs e)
        {
            string url = ((WebSocket)sender).Url.AbsoluteUri;
            string serial = GetSerialFromUrl(url);
            ChargePoint cp = GetChargePointFromStationId(serial);

            string logmsg = string.Format("Backend connection closed ({0} / <Code>/<Reason> was <{1}>/<{2}>).", url, e.Code, e.Reason);

            if (cp != null)
            {
                if (cp.channel != null)
                {
                    // The station is closed before the repeat-close guard, so this step also runs
                    // on repeated close events.
                    if (cp.channel.BackendConfig.BackendRequired == true)
                    {
                        cp.Socket?.Close();
                        SendEventDebug(logmsg + " -> also close connection to charge point.", cp, false, true);
                    }

                    if (cp.channel.BackendConnected != true && cp.channel.BackendConnected != null)
                    {
                        // avoid multiple calls on close (e.g. when sending buffered message and then closing socket)
                        return;
                    }

                    cp.channel.BackendConnected = false;
                }

                // Callback for backend connection status
                OnBackendConnection?.Invoke(new ConnectionEventArgs
                {
                    Connection = cp,
                    Reason = "_backendWebsocket_OnClose() / " + e.Reason
                });
            }
            else
            {
                SendEventDebug(logmsg + "- can not find charge point object.", cp, false, true);
            }
        }

        /// <summary>
        /// Only reports the open. Whether the connection counts as established is decided by
        /// Backend_ConnectWebsocket after its wait.
        /// </summary>
        private void _backendWebsocket_OnOpen(object sender, EventArgs e)
        {
            string url = ((WebSocket)sender).Url.AbsoluteUri;
            string serial = GetSerialFromUrl(url);
            ChargePoint cp = GetChargePointFromStationId(serial);

            SendEventDebug("Backend connection opened (" + url + ").", cp);
        }

        /// <summary>
        /// Only reports the error. Any resulting close is handled by _backendWebsocket_OnClose.
        /// </summary>
        private void _backendWebsocket_OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            string url = ((WebSocket)sender).Url.AbsoluteUri;
            string serial = GetSerialFromUrl(url);
            ChargePoint cp = GetChargePointFromStationId(serial);

            SendEventDebug(string.Format("Backend connection error ({0}) -> <Message>/<Exception> = <{1}><{2}>", url, e.Message, e.Exception), cp, false, true);
        }

        /// <summary>
        /// Frames for stations that cannot be found by the URL's last segment are reported and
        /// dropped. All others are logged and then handled.
        /// </summary>
        private void _backendWebsocket_OnMessage(object sender, MessageEventArgs e)
        {
            string url = ((WebSocket)sender).Url.AbsoluteUri;
            string serial = GetSerialFromUrl(url);
            ChargePoint cp = GetChargePointFromStationId(serial);

            if (cp == null)
            {
                SendEventDebug("Backend Message - can not find charge point object. Data was: " + e.Data, cp);
                return;
            }

            SendEventTransmission(e.Data, cp, MessageDirection.FromBackend);

            Backend_HandleMessage(cp, e.Data);
        }

        /// <summary>
        /// Handles one frame from the backend. Empty frames, "{}" and frames with ignored ids are
        /// dropped. Some requests are answered directly and kept from the station, some replies are
        /// rewritten, and everything else is passed to the station. If an exception occurs, the
        /// frame is still forwarded as received, because forwardMessageToStation starts out true.
        /// </summary>
        private void Backend_HandleMessage(ChargePoint chargePoint, string message)
        {
            bool forwardMessageToStation = true;
            try
            {
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }

                if (message == "{}")
                {
                    return; //receiving empty json objects every now and then...
                }

                OcppMessage obj = new OcppMessage(message);

                // Ignoring is one-shot: the id is removed when its frame arrives.
                lock (MessageIdsToIgnore)
                {
                    try
                    {
                        if (MessageIdsToIgnore.Contains(obj.MessageId) == true)
                        {
                            SendEventExtendedDebug("Backend_HandleMessage() - ignore message <" + message + ">", chargePoint);
                            MessageIdsToIgnore.Remove(obj.MessageId);
                            return;
                        }
                    }
                    catch
                    {

                    }
                }

                //check for start-tx response only!
                //
                var startTxMessageIds = chargePoint.channel.GetTransactionStartMessageIds();
                // Only backend replies to StartTransaction frames that HandleStartTransaction
                // recorded are checked here. Under local authorization, or when the connector was
                // overruled locally, the reply is kept from the station and its transaction id is
                // stored as the connector's backend mapping. The MeterValues rewrite in OnMessage
                // uses that mapping.
                if (obj.MessageType == MessageType.CALLRESULT && startTxMessageIds.Contains(obj.MessageId))
                {
                    try
                    {
                        var request = obj.Parse<StartTransactionRequest, StartTransactionResponse>(new StartTransactionRequest(), true);
                        var start = chargePoint.channel.GetStartTransactionData(obj.MessageId);
                        var backendResponse = request as StartTransactionResponse;

                        if (start != null)
                        {
                            if (chargePoint.channel.LocalAuthorization == true)
                            {
                                SendEventDebug("Backend BLOCK StartTransactionResponse Message from backend (local authorization): " + message, chargePoint, true);
                                forwardMessageToStation = false;

                                chargePoint.channel.UpdateTransactionIdBackendMapping(start.ConnectorId, backendResponse.TransactionId);
                            }
                            else if (chargePoint.channel.ForwardTxMessage(start.ConnectorId) == false)
                            {
                                SendEventDebug("Backend BLOCK StartTransactionResponse Message from backend (local overruled): " + message, chargePoint, true);
                                forwardMessageToStation = false;

                                chargePoint.channel.UpdateTransactionIdBackendMapping(start.ConnectorId, backendResponse.TransactionId);
                            }
                            else if (chargePoint.channel.LocalAuthorization == false)
                            {
                                SendEventMessage(string.Format(
                                    "Backend received StartTransactionResponse. ConectorId={0} TransactionId={1}", start.ConnectorId, backendResponse.TransactionId), 
                                    message, request, chargePoint);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SendEventDebug("Backend HandleMessage() Exception handling StartTransaction Response.\r\nMessage was: " + message + "\r\nException:" + ex.Message
                                         , chargePoint);
                    }
                }

                // With FullTransparentProxy, nothing below applies and every frame goes to the
                // station unchanged.
                if (chargePoint.channel.FullTransparentProxy == false)
                {
                    if (obj.Action == V16.Core.OcppAction.ChangeAvailability)
                    {
                        try
                        {
                            var request = obj.Parse<ChangeAvailabilityRequest>(new ChangeAvailabilityRequest()) as ChangeAvailabilityRequest;

                            // If the connector was disabled by this controller, the backend gets a
                            // Rejected reply and the station never sees the request. Otherwise the
                            // backend's intent is recorded (Inoperative means disabled by the
                            // backend) and the request is forwarded.
                            if (chargePoint.channel.GetDisabledState(request.ConnectorId) == Definitions.OCPP.OCPPChannel.DisableSource.DisabledByLocalController)
                            {
                                SendEventDebug("Backend BLOCK ChangeAvailability Request from backend as the connector is marked as DisabledByLocalController.", chargePoint);

                                var block = Helpers.ComposeResponseMessage(new ChangeAvailabilityResponse
                                {
                                    MessageId = request.MessageId,
                                    Status = ChangeAvailabilityResponseStatus.Rejected
                                });

                                SendEventTransmission(block, chargePoint, MessageDirection.ToBackend);

                                chargePoint.BackendProxy_WebSocket?.Send(block);

                                forwardMessageToStation = false; //answer the backend but do not forward to station...
                            }
                            else
                            {
                                chargePoint.channel.LocallyDisableConnector(request.ConnectorId,
                                                                       request.Type == ChangeAvailabilityRequestType.Inoperative,
                                                                       Definitions.OCPP.OCPPChannel.DisableSource.DisabledByBackend);
                            }
                        }
                        catch (Exception ex)
                        {
                            SendEventDebug("Backend HandleMessage() Exception handling ChangeAvailability Request.\r\nMessage was: " + message + "\r\nException:" + ex.Message
                                             , chargePoint);
                        }
                    }
                    else if (obj.MessageType == MessageType.CALLRESULT && message.ToLower().Contains("currenttime") && message.ToLower().Contains("interval"))
                    {
                        // A CALLRESULT containing both "currenttime" and "interval" is treated as
                        // the BootNotification reply; a Heartbeat reply has no interval. The
                        // smaller interval wins. If ours is 300 and the backend sends 60, ours
                        // becomes 60. If ours is 60 and the backend sends 300, the reply is
                        // rewritten so the station receives 60.
                        try
                        {
                            //check heartbeat for bootnotification response from backend
                            //
                            var bootNotificationResonse = obj.Parse<BootNotificationResponse>(true) as BootNotificationResponse;

                            int interval = bootNotificationResonse.Interval;

                            if (interval < chargePoint.channel.HeartbeatInterval) // use backend defined value
                            {
                                chargePoint.channel.HeartbeatInterval = interval;
                                SendEventDebug(string.Format("Backend got interval from BootNotificationResponse from backend that is smaller than our -> use backend value: {0}", chargePoint.channel.HeartbeatInterval), chargePoint, true);
                            }
                            else if (interval > chargePoint.channel.HeartbeatInterval)
                            {
                                SendEventDebug(string.Format("Backend got heartbeat interval from BootNotificationResponse from backend that is greater than our -> patch backend value to: {0}", chargePoint.channel.HeartbeatInterval), chargePoint, true);

                                bootNotificationResonse.Interval = chargePoint.channel.HeartbeatInterval;
                                message = Helpers.ComposeResponseMessage(bootNotificationResonse);
                            }
                        }
                        catch (Exception ex)
                        {
                            SendEventDebug("Backend HandleMessage() Exception handling BootNotification Response.\r\nMessage was: " + message + "\r\nException:" + ex.Message
                                             , chargePoint);
                        }
                        forwardMessageToStation = true;
                    }

                    else if (obj.MessageType == MessageType.CALLRESULT && message.Contains("StopTransaction"))
                    {
                            // Under local authorization, StopTransaction replies from the backend
                            // are held back, because the station is answered through
                            // ConfirmStopTransaction.
                            forwardMessageToStation = chargePoint.channel.LocalAuthorization == false;
                            if (forwardMessageToStation == false)
                            {
                                SendEventDebug("Backend BLOCK StopTransactionResponse Message from backend (local authorization): " + message, chargePoint, true);
                            }
                    }
                    else if (obj.MessageType == MessageType.CALL && message.Contains("csChargingProfiles"))
                    {
                        // Any request carrying the csChargingProfiles payload field is answered
                        // Rejected toward the backend and never reaches the station.
                        SendEventDebug("Backend BLOCK MaxChargingProfile Message from backend: " + message, chargePoint, true);

                        SetChargingProfileRequest request = obj.Parse<SetChargingProfileRequest>(new SetChargingProfileRequest()) as SetChargingProfileRequest;
                        var block = Helpers.ComposeResponseMessage(new SetChargingProfileResponse() { MessageId = request.MessageId, Status = SetChargingProfileResponseStatus.Rejected });

                        SendEventTransmission(block, chargePoint, MessageDirection.ToBackend);

                        chargePoint.BackendProxy_WebSocket?.Send(block);
                        forwardMessageToStation = false; //answer the backend but do not forward to station...
                    }
                    else if (obj.MessageType == MessageType.CALL && message.Contains("ChangeConfiguration"))
                    {
                        try
                        {
                            ChangeConfigurationRequest request = obj.Parse(new ChangeConfigurationRequest() { }) as ChangeConfigurationRequest;

                            // HeartbeatInterval: a smaller value, or any value when
                            // UseBackendDefinedHeartbeat is set, is adopted and forwarded. A
                            // larger value is rejected toward the backend and kept as
                            // Proxy_HeartbeatInterval, which throttles forwarded heartbeats.
                            // Example: ours 60, backend 600 gives a rejection, and about one
                            // heartbeat in ten is forwarded. A non-numeric value parses as 0 and
                            // counts as smaller.
                            if (request.Key.ToLower().Equals("HeartbeatInterval".ToLower()))
                            {
                                int value;
                                int.TryParse(request.Value, out value);

                                if (value < chargePoint.channel.HeartbeatInterval || chargePoint.channel.BackendConfig.UseBackendDefinedHeartbeat == true) // use backend defined value
                                {
                                    if (value < chargePoint.channel.HeartbeatInterval)
                                    {
                                        SendEventDebug("Backend got heartbeat interval from ChangeConfiguration message from backend that is smaller than our -> use backend value: " + message, chargePoint, true);
                                    }
                                    else
                                    {
                                        SendEventDebug("Backend got heartbeat interval from ChangeConfiguration message from backend that is same/higher than ours but station is defined to use backend value -> use backend value: " + message, chargePoint, true);
                                    }
                                    
                                    chargePoint.channel.HeartbeatInterval = value;
                                }
                                else if (value > chargePoint.channel.HeartbeatInterval)
                                {
                                    // An equal value without UseBackendDefinedHeartbeat takes
                                    // neither branch, so the request is forwarded unchanged.
                                    SendEventDebug("Backend BLOCK got heartbeat interval from ChangeConfiguration message from backend that is greater than our -> ignore backend value (but using it for limiting the meter data to the backend): " + message, chargePoint, true);

                                    int.TryParse(request.Value, out chargePoint.Proxy_HeartbeatInterval);

                                    var block = Helpers.ComposeResponseMessage(new ChangeConfigurationResponse() { MessageId = request.MessageId, Status = ChangeConfigurationResponseStatus.Rejected });

                                    SendEventTransmission(block, chargePoint, MessageDirection.ToBackend);

                                    chargePoint.BackendProxy_WebSocket?.Send(block);
                                    forwardMessageToStation = false; //answer the backend but do not forward to station...
                                }
                            }
                            else if (request.Key.ToLower().Equals("MeterValuesSampledData".ToLower()))
                            {
                                // Changes to the sampled measurands are always refused toward the
                                // backend.
                                SendEventDebug("Backend BLOCK MeterValuesSampledData Message from backend: " + message, chargePoint, true);

                                var block = Helpers.ComposeResponseMessage(new ChangeConfigurationResponse() { MessageId = request.MessageId, Status = ChangeConfigurationResponseStatus.Rejected });

                                SendEventTransmission(block, chargePoint, MessageDirection.ToBackend);

                                chargePoint.BackendProxy_WebSocket?.Send(block);
                                forwardMessageToStation = false; //answer the backend but do not forward to station...
                            }
                            else if (request.Key.ToLower().Equals("MeterValueSampleInterval".ToLower()))
                            {
                                // The backend gets Accepted, but the station keeps its own
                                // interval. The value only sets how often periodic MeterValues are
                                // forwarded. Example: 900 lets one periodic frame through every 15
                                // minutes.
                                SendEventDebug("Backend BLOCK MeterValueSampleInterval Message from backend (but using it for limiting the meter data to the backend): " + message, chargePoint, true);

                                int.TryParse(request.Value, out chargePoint.Proxy_MeterSampleInterval);

                                var block = Helpers.ComposeResponseMessage(new ChangeConfigurationResponse() { MessageId = request.MessageId, Status =  ChangeConfigurationResponseStatus.Accepted });

                                SendEventTransmission(block, chargePoint, MessageDirection.ToBackend);

                                chargePoint.BackendProxy_WebSocket?.Send(block);
                                forwardMessageToStation = false; //answer the backend but do not forward to station...
                            }
                        }
                        catch (Exception ex)
                        {
                            SendEventDebug("Backend HandleMessage() Exception handling ChangeConfiguration Request.\r\nMessage was: " + message + "\r\nException:" + ex.Message
                                             , chargePoint);
                        }
                    }
                } //end if not fully transparent
            }
            catch (Exception ex)
            {
                SendEventDebug("Backend HandleMessage() Exception.\r\nMessage was <" + message + ">\r\nException: " + ex.Message, chargePoint);
            }

            // Frames not withheld above go to the station over its current socket.
            if (forwardMessageToStation)
            {
                //forward message to station:
                Backend_ForwardRequest(chargePoint, message, true, true);
            }
        }

        #endregion backend helpers

        #region tools
        /// <summary>
        /// Unescapes the URL and returns its last non-empty path segment, or the whole string when
        /// it has no slash. Example: /ocpp/CP%20001/ gives "CP 001". The same rule serves station
        /// paths and backend URLs, which is why backend URLs end with the StationId.
        /// </summary>
        private string GetSerialFromUrl(string url)
        {
            url = Uri.UnescapeDataString(url);

            string serial = url;

            if (url.Contains("/"))
            {
                var x = url.Split('/');

                for (int i = x.Length - 1; i >= 0; i--)
                {
                    if (!string.IsNullOrEmpty(x[i]))
                    {
                        serial = x[i];
                        break;
                    }
                }
            }

            return serial;
        }

        #endregion

    }
}
