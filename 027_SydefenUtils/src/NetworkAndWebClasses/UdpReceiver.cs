/*
 * Shares one UDP listener per local IP and port among any number of subscribers, and reports the
 * datagrams it receives through events. GetReceiver looks up or creates the instance in a static
 * two-level registry, keyed by IP and then by port, and records the caller's Guid. Unsubscribe
 * removes the Guid and, once none remain, stops the listener and drops the registry entry. Start
 * launches Listening, which binds a UdpClient inside a thread-pool task and loops on a blocking
 * Receive until Close sets the stop flag and closes the socket. Events are raised on that task's
 * thread, and most failures are reported through an error string or OnDebugMessage rather than
 * thrown.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Net;
using System.Windows.Threading;
using Sydefen.Utils;

namespace Sydefen.Utils.NetworkAndWebClasses
{
    public class UdpReceiver
    {
        private UdpClient _client = null;
        /// <summary>
        /// Set by Close and cleared by Start; the receive loop checks it after each datagram or
        /// error.
        /// </summary>
        private volatile bool _StopRequested = false;
        /// <summary>
        /// True from the moment the listener task begins until it finishes; Start uses it to avoid
        /// running a second loop for the same receiver.
        /// </summary>
        private volatile bool _ListenerRunning = false;
        private string _LocalIp = "";
        private int _LocalPort = 0;
        /// <summary>
        /// Registry of live receivers by local IP, then by port, so each pair maps to at most one
        /// instance.
        /// </summary>
        static Dictionary<string, Dictionary<int, UdpReceiver>> _Receivers = new Dictionary<string, Dictionary<int, UdpReceiver>>();
        /// <summary>
        /// Guards _Receivers across all instances.
        /// </summary>
        static Object ReceiverLock = new Object();
        public event UdpReceiverListeningStateReceivedDelegate OnListeningState;
        public event UdpReceiverMessageReceivedDelegate OnMessageReceived;
        public event UdpReceiverDebugMessageReceivedDelegate OnDebugMessage;
        /// <summary>
        /// Guids of current subscribers. It is a List, so a Guid added twice needs two Unsubscribe
        /// calls to go away.
        /// </summary>
        private List<Guid> _Subscriper = new List<Guid>();
        private Object SubscriberLock = new Object();


        /// <summary>
        /// Private, so instances are only created through GetReceiver.
        /// </summary>
        private UdpReceiver(string localIp, int localPort)
        {
            _LocalIp = localIp;
            _LocalPort = localPort;
        }
        public static UdpReceiver GetReceiver(string localIp, int localPort, Guid guid, out string error)
        {
            UdpReceiver receiver = null;
            error = "";
            lock (ReceiverLock)
            {
                try
                {
                    // A fresh instance is built on every call but kept only when the IP/port pair
                    // is new; otherwise the registered instance is returned.
                    UdpReceiver newReceiver = new UdpReceiver(localIp, localPort);
                    if (_Receivers.ContainsKey(localIp) == false)
                    {
                        receiver = newReceiver;
                        var portDict = new Dictionary<int, UdpReceiver>();
                        portDict.Add(localPort, receiver);
                        _Receivers.Add(localIp, portDict);
                    }
                    else if (_Receivers[localIp].ContainsKey(localPort) == false)
                    {
                        receiver = newReceiver;
                        _Receivers[localIp].Add(localPort, receiver);
                    }
                    else
                    {
                        receiver = _Receivers[localIp][localPort];
                    }
                }
                catch (Exception ex)
                {
                    // On failure receiver stays null, nothing is subscribed, and the caller gets
                    // null together with this message.
                    error = "UdpReceiver GetReceiver(" + localIp + ":" + localPort.ToString() + ") exception adding receiver to list: " + ex.Message;
                }
            }
            // if a receiver available subscribe
            if (receiver != null)
            {
                // ReceiverLock is released before SubscriberLock is taken, so this path never
                // holds both locks at once. Unsubscribe nests them in the order SubscriberLock,
                // then ReceiverLock.
                lock (receiver.SubscriberLock)
                {
                    receiver._Subscriper.Add(guid);
                }
            }
            return receiver;
        }
        public void Unsubscribe(Guid guid)
        {
            lock (SubscriberLock)
            {
                try
                {
                    // Remove the Guiod from subscriper list
                    try
                    {
                        if (_Subscriper.Contains(guid))
                        {
                            _Subscriper.Remove(guid);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (OnDebugMessage != null)
                        {
                            UdpReceiverDebugMessageReceivedEventArgs args = new UdpReceiverDebugMessageReceivedEventArgs();
                            args.message = "UdpReceiver " + _LocalIp + ":" + _LocalPort.ToString() + "  Unsubscribe() exception removing the guid from list: " + ex.Message;
                            OnDebugMessage(args);
                        }
                    }
                    // if no more subscribers the close and remove the receiver
                    if (_Subscriper.Count == 0)
                    {
                        // Stops the loop and the socket; once removed below, the receiver is no
                        // longer found, so a later GetReceiver for the same pair creates a new
                        // instance.
                        Close();
                        lock (ReceiverLock)
                        {
                            try
                            {
                                if (_Receivers.ContainsKey(_LocalIp))
                                {
                                    if (_Receivers[_LocalIp].ContainsKey(_LocalPort))
                                    {
                                        _Receivers[_LocalIp].Remove(_LocalPort);
                                    }
                                    // Drops the IP entry once its last port is gone, so empty
                                    // inner dictionaries do not remain.
                                    if (_Receivers[_LocalIp].Count == 0)
                                    {
                                        _Receivers.Remove(_LocalIp);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Without a debug handler the error is dropped; returning here
                                // skips nothing, because no work follows this catch.
                                if (OnDebugMessage == null) return;
                                UdpReceiverDebugMessageReceivedEventArgs args = new UdpReceiverDebugMessageReceivedEventArgs();
                                args.message = "UdpReceiver " + _LocalIp + ":" + _LocalPort.ToString() + "  Unsubscribe() exception receiver from list: " + ex.Message;
                                OnDebugMessage(args);
                            }
                        } // lock (ReceiverLock)
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        public void Start()
        {
            // Clears any earlier stop request before deciding whether to start a loop.
            _StopRequested = false;
            // When a loop is already running, subscribers only get listening=true and a debug note
            // instead of a second bind.
            if (_ListenerRunning == false)
            {
                Listening();
            }
            else
            {
                if (OnListeningState != null)
                {
                    UdpReceiverListeningStateReceivedEventArgs args = new UdpReceiverListeningStateReceivedEventArgs();
                    args.listening = true;
                    OnListeningState(args);
                }
                if (OnDebugMessage != null)
                {
                    UdpReceiverDebugMessageReceivedEventArgs args = new UdpReceiverDebugMessageReceivedEventArgs();
                    args.message = "UdpReceiver " + _LocalIp + ":" + _LocalPort.ToString() + " Listening() already running";
                    OnDebugMessage(args);
                }
            }
        }
        private void Close()
        {
            try
            {
                // Closing the client makes a pending Receive throw; the loop catches that, sees
                // this flag and exits.
                _StopRequested = true;
                if (_client != null)
                {
                    _client.Close();
                }
            }
            catch (Exception ex)
            {
                if (OnDebugMessage == null) return;
                UdpReceiverDebugMessageReceivedEventArgs args = new UdpReceiverDebugMessageReceivedEventArgs();
                args.message = "UdpReceiver " + _LocalIp + ":" + _LocalPort.ToString() + "  Close() exception: " + ex.Message;
                OnDebugMessage(args);
            }
        }
        private void Listening()
        {
            // The loop runs on a thread-pool task, so Start returns at once and all events below
            // are raised from that thread.
            Task.Run(() =>
            {
                string error = "UdpReceiver " + _LocalIp + ":" + _LocalPort.ToString() + " Listening() started";
                if (OnDebugMessage != null)
                {
                    UdpReceiverDebugMessageReceivedEventArgs args = new UdpReceiverDebugMessageReceivedEventArgs();
                    args.message = error;
                    OnDebugMessage(args);
                }
                // Set inside the task rather than by Start, so it only becomes true once the task
                // actually runs.
                _ListenerRunning = true;
                int LastErrorUpdate = 0;
                int errorCounter = 0;

                try
                {
                    // IPAddress.Parse throws on a malformed address, which lands in the init catch
                    // below.
                    IPAddress localAdd = IPAddress.Parse(_LocalIp);
                    IPEndPoint localEP = new IPEndPoint(localAdd, _LocalPort);
                    _client = new UdpClient(localEP);
                    // Broadcast is enabled so datagrams sent to a broadcast address can also be
                    // received.
                    _client.EnableBroadcast = true;
                    if (OnListeningState != null)
                    {
                        UdpReceiverListeningStateReceivedEventArgs args = new UdpReceiverListeningStateReceivedEventArgs();
                        args.listening = true;
                        OnListeningState(args);
                    }
                }
                catch (Exception ex)
                {
                    // An init failure raises no listening=false event; it only resets the running
                    // flag, so a later Start can try again.
                    error = "UdpReceiver " + _LocalIp + ":" + _LocalPort.ToString() + " Listening() exception during init: " + ex.Message;
                    if (OnDebugMessage != null)
                    {
                        UdpReceiverDebugMessageReceivedEventArgs args = new UdpReceiverDebugMessageReceivedEventArgs();
                        args.message = error;
                        OnDebugMessage(args);
                    }
                    _ListenerRunning = false;
                    return;
                }

                LastErrorUpdate = 0;
                errorCounter = 0;

                while (_StopRequested == false && _client != null)
                {
                    try
                    {
                        // Blocks until a message returns on this socket from a remote host.
                        IPEndPoint remoteIPEndPoint = new IPEndPoint(IPAddress.Any, 0);
                        // Blocks until a datagram arrives; remoteIPEndPoint is overwritten with
                        // the sender's address and port.
                        Byte[] receiveBytes = _client.Receive(ref remoteIPEndPoint);

                        if (OnMessageReceived != null)
                        {
                            UdpReceiverMessageReceivedEventArgs args = new UdpReceiverMessageReceivedEventArgs();
                            args.remoteEndpoint = remoteIPEndPoint;
                            args.data = receiveBytes;
                            OnMessageReceived(args);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are counted and reported at most once per 10 s. For example, with
                        // errors at ticks 100000, 100500, 105000 and 111000, the first is reported
                        // with count 1. The next two are only counted, and the one at 111000
                        // (11000 ms later) is reported with ErrorCount=3, after which the counter
                        // resets.
                        errorCounter++;
                        // LastErrorUpdate starts at 0, so the first error is reported at once
                        // whenever TickCount is above 10000.
                        if ((Environment.TickCount - LastErrorUpdate) > 10000)
                        {
                            error = $"UdpReceiver {_LocalIp}:{_LocalPort} Listening() loop exception (ErrorCount={errorCounter}): " + ex.Message;
                            errorCounter = 0;
                            LastErrorUpdate = Environment.TickCount;
                            if (OnDebugMessage != null)
                            {
                                UdpReceiverDebugMessageReceivedEventArgs args = new UdpReceiverDebugMessageReceivedEventArgs();
                                args.message = error;
                                OnDebugMessage(args);
                            }
                        }
                    }
                }

                // Runs Close again after the loop; it only re-sets the flag and re-closes the
                // client.
                Close();
                if (OnListeningState != null)
                {
                    UdpReceiverListeningStateReceivedEventArgs args = new UdpReceiverListeningStateReceivedEventArgs();
                    args.listening = false;
                    OnListeningState(args);
                }
                error = "UdpReceiver " + _LocalIp + ":" + _LocalPort.ToString() + " Listening() finished";
                if (OnDebugMessage != null)
                {
                    UdpReceiverDebugMessageReceivedEventArgs args = new UdpReceiverDebugMessageReceivedEventArgs();
                    args.message = error;
                    OnDebugMessage(args);
                }
                // Cleared last, so a Start during shutdown still sees a running loop and does not
                // start another one until this point.
                _ListenerRunning = false;
            });
        }
    }
}
