/*
 * Keeps a line-based telnet session to a HEOS device open and turns whatever arrives into events.
 * Open creates the TelnetConnection and, on success, starts a below-normal-priority thread. That
 * thread loops on Read, splits each chunk on CR/LF and raises OnEventReceived once per non-empty
 * line. SendMessage writes through the same client and raises OnMessageSent after a successful
 * write. Close and the thread coordinate through volatile flags: Close sets _StopRequested and
 * drops the client, then polls _ReadThreadRunning until it clears or the 2000 timeout check
 * passes, aborting the thread if it still runs. DenonHeosCommon reads the heos tag of parsed
 * responses and deserializes JSON into a given type.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.DenonHeos;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;

namespace Sydefen.ComponentUtils.DenonHeos
{
    static class DenonHeosCommon
    {
        /// <summary>
        /// Treats heosTag.message as a query string: it splits on '&amp;', then each pair on '=',
        /// and returns the value of the first pair whose name matches exactly and case-sensitively.
        /// Pairs with no '=' or with several are skipped, so in "pid=5&amp;url=a=b" pid gives "5"
        /// and url gives "". Values are returned as they stand, not URL-decoded. The result is ""
        /// when the response, tag or message is null or nothing matches.
        /// </summary>
        public static string GetArgument(IResponse responseObject, string argumentName)
        {
            string Retval = "";
            if (responseObject != null && responseObject.heosTag != null && responseObject.heosTag.message != null)                  // has the response a message tag and is it not null 
            {
                string[] args = responseObject.heosTag.message.Split('&');
                foreach (string arg in args)
                {
                    string[] s = arg.Split('=');
                    if (s.Length == 2 && s[0] == argumentName)
                    {
                        Retval = s[1];
                        break;
                    }
                }
            }
            return Retval;
        }

        public static string GetSequenceId(IResponse responseObject)
        {
            return GetArgument(responseObject, "SEQUENCE");
        }

        /// <summary>
        /// Returns true only when heosTag.result equals "success" exactly. message receives the raw
        /// tag message whatever the result, or "" when it is null.
        /// </summary>
        public static bool CheckSuccsess(IResponse responseObject, out string message)
        {
            bool Retval = false;
            message = "";
            if (responseObject != null && responseObject.heosTag != null)
            {
                if (responseObject.heosTag.result != null)
                {
                    Retval = responseObject.heosTag.result == "success";
                }
                if (responseObject.heosTag.message != null)
                {
                    message = responseObject.heosTag.message;
                }
            }

            return Retval;
        }

        /// <summary>
        /// The string is encoded as UTF-16 before reaching the serializer. Any parse failure is
        /// swallowed and null returned, so callers must check for null instead of catching.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer s = new DataContractJsonSerializer(responseobjectType);
            object Retval = null;

            try
            {
                using (MemoryStream stream = new MemoryStream(
                    Encoding.Unicode.GetBytes(responseString)))
                {
                    Retval = s.ReadObject(stream);
                }
            }
            catch (Exception) { }
            return Retval;
        }
    }

    public class DebugEventArgs : EventArgs
    {
        public string info;
    };

    public class SentMessagesEventArgs : EventArgs
    {
        public string sentMessage;
    };

    public class EventReceivedEventArgs : EventArgs
    {
        public string ReceivedString = "";
        public DefaultResponse parsedEvent;
        public EventTypes? eventType = null;
        public Dictionary<string, string> Arguments;
    };

    public class DenonHeosTelnetConnection
    {
        public event EventDelegate OnEventReceived;
        public event DebugDelegate OnDebugInfo;
        public event SentMessagesDelegate OnMessageSent;

        private TelnetConnection _Client;
        private Thread _ReadThread;
        /// <summary>
        /// Set true by the read thread when it starts and false when it exits; Close polls it to
        /// learn when the thread has finished.
        /// </summary>
        private volatile bool _ReadThreadRunning;
        private volatile bool _StopRequested;
        /// <summary>
        /// Environment.TickCount of the last successful Read, written only by the read thread.
        /// </summary>
        private volatile int _LastCommunicationTimestamp;
        private DenonHeosConnectionInfo _ConnectionInfo;
        private String _ClientId;
        private bool _Connected;

        public DenonHeosTelnetConnection(DenonHeosConnectionInfo connection)
        {
            _ConnectionInfo = connection;
        }

        /// <summary>
        /// _Connected and _StopRequested are set before the client is closed, so the read loop
        /// leaves at its next check. Errors are logged, not thrown, so Open can call this when
        /// reconnecting.
        /// </summary>
        public void Close()
        {
            try
            {
                _Connected = false;
                _StopRequested = true;
                if (_Client != null)
                {
                    _Client.Close();
                    _Client = null;
                }
                if (_ReadThread != null)
                {
                    int tickStart = Environment.TickCount;
                    while (_ReadThreadRunning && !Utils.TimeFunctions.IsTimeoutEllapsed(tickStart, 2000))
                    {
                        Thread.Sleep(100);
                    }
                    if (_ReadThreadRunning)
                    {
                        _ReadThread.Abort();
                    }
                    _ReadThread = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Denon Telnet Connection - Close() Error: " + ex.Message);
            }
        }
        public bool IsConnected()
        {
            return _Connected;
        }
        /// <summary>
        /// Any existing client is closed first, so one instance runs at most one read thread.
        /// errorMessage collects progress text on both success and failure but is replaced on an
        /// exception. Returns false when _ConnectionInfo is null.
        /// </summary>
        public bool Open(out string errorMessage)
        {
            errorMessage = "opening Telnet-connection...";
            bool Retval = false;
            if (_ConnectionInfo != null)
            {
                if (_Client != null)
                {
                    Close();
                }
                try
                {
                    _Client = new TelnetConnection(_ConnectionInfo.Server, _ConnectionInfo.Port);
                    if (_Client.IsConnected)
                    {
                        Retval = true;
                        errorMessage += " ... connection established.";
                    }
                    else
                    {
                        errorMessage += " ... error connecting to device.";
                    }
                    if (Retval)
                    {
                        _Connected = true;
                        // An earlier Close left this true; without the reset the new thread would
                        // exit at once.
                        _StopRequested = false;
                        _ReadThread = new Thread(this.ReadThreadFunction);
                        _ReadThread.Priority = ThreadPriority.BelowNormal;
                        _ReadThread.Start();
                        // Gives the new thread a moment to start before Open returns.
                        Thread.Sleep(100);
                    }
                    else
                    {
                        errorMessage += " ... could not establis telnet connection.";
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = " ... Exception opening connection: " + ex.Message;
                }
            }
            else
            {
                errorMessage = "_Connection is null";
            }
            return Retval;
        }


        /// <summary>
        /// Returns false with "Client is null" before Open has succeeded. OnMessageSent fires only
        /// when WriteLine reports success.
        /// </summary>
        public bool SendMessage(string message, bool addLineFeed, out string error)
        {
            bool Retval = false;
            error = "";
            if (_Client != null)
            {
                Retval = _Client.WriteLine(message, addLineFeed, out error);
                if (Retval && OnMessageSent != null)
                {
                    SentMessagesEventArgs eventArgs = new SentMessagesEventArgs();
                    eventArgs.sentMessage = message;
                    OnMessageSent(eventArgs);

                }
            }
            else
            {
                error = "Client is null";
            }
            return Retval;
        }

        public void ReadThreadFunction()
        {
            _ReadThreadRunning = true;
            if (_Client != null)
            {
                TelnetConnection client;
                // _Client is copied into a local each pass, so Close nulling the field
                // concurrently cannot cause a null dereference partway through an iteration.
                while (!_StopRequested && (client = _Client) != null && client.IsConnected)
                {
                    try
                    {
                        string data = client.Read();
                        // null from Read means the server closed the connection; an empty string
                        // only refreshes the timestamp.
                        if (data == null)
                        {
                            if (OnDebugInfo != null)
                            {
                                DebugEventArgs dbgEventArgs = new DebugEventArgs();
                                dbgEventArgs.info = "Event Check Thread exited ... Server closed connection.";
                                OnDebugInfo(dbgEventArgs);
                            }
                            _Connected = false;
                            break;
                        }
                        _LastCommunicationTimestamp = Environment.TickCount;
                        if (!String.IsNullOrEmpty(data) && OnEventReceived != null)
                        {
                            string[] responses = data.Split(new char[] { '\r', '\n' });
                            foreach (string response in responses)
                            {
                                if (!String.IsNullOrEmpty(response))
                                {
                                    // Only ReceivedString is filled; parsedEvent, eventType and
                                    // Arguments are left for handlers.
                                    EventReceivedEventArgs eventArgs = new EventReceivedEventArgs();
                                    eventArgs.ReceivedString = response;
                                    OnEventReceived(eventArgs);
                                }
                            }
                        }
                        Thread.Sleep(10);
                    }
                    catch (Exception eRead)
                    {
                        // Read errors are logged and reported, and the loop then continues rather
                        // than ending the thread.
                        SimpleTrace.Error("Denon Heos TelnetConnection CommunicationThreadFunction() Exception: " + eRead.Message);
                        if (OnDebugInfo != null)
                        {
                            DebugEventArgs dbgEventArgs = new DebugEventArgs();
                            dbgEventArgs.info = "Event Check Thread Exception -> " + eRead.Message;
                            OnDebugInfo(dbgEventArgs);
                        }
                    }
                }
            }
            _ReadThreadRunning = false;
        }
    }

}
