/*
 * Keeps a TCP connection to the host and port in a ConnectionConfig. It sends ASCII command lines
 * ending in a carriage return and an optional line feed, and a background thread reads incoming
 * lines and raises each one as an event. Open closes any existing client, connects, and starts the
 * reader thread only when the socket reports it is connected. Close sets _StopRequested and closes
 * the socket, then waits up to 2000 ms for the reader to clear _ReadThreadRunning before aborting
 * it. The volatile fields are the state shared between the caller's thread and the reader thread.
 */
#nullable enable
#pragma warning disable CS0108
#pragma warning disable CS0169
#pragma warning disable CS0219
#pragma warning disable CS8981

using Sydefen.Definitions;
using Sydefen.Definitions.Lutron;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.IO;
using static Sydefen.Resources.GeneratedResources;

namespace Sydefen.Utils.Lutron
{
    public class LutronConnectionTcpRaw : ILutronConnection
    {
        private TcpClient? _Client = null;
        private Thread? _ReadThread = null;
        /// <summary>
        /// Only the reader thread sets this, true on entry and false on exit, and Close polls it to
        /// know when that thread has finished.
        /// </summary>
        private volatile bool _ReadThreadRunning;
        private volatile bool _StopRequested;
        private volatile int _LastCommunicationTimestamp;
        private ConnectionConfig? _Connection;
        private string _ClientId;
        /// <summary>
        /// Cached state that IsConnected returns; only Open and Close write it.
        /// </summary>
        private bool _Connected;

        public event LutronEventDelegate? OnEventReceived;
        public event LutronDebugDelegate? OnDebugInfo;
        public event LutronSentMessagesDelegate? OnMessageSent;

        public LutronConnectionTcpRaw(ConnectionConfig connection)
        {
            _Connection = connection;
        }


        public void Close()
        {
            try
            {
                _StopRequested = true;

                int ts = Environment.TickCount;
                // Closing the socket first makes a blocked ReadLine in the reader thread fail, so
                // its loop can see _StopRequested and end.
                _Client?.Close();

                // Polls every 100 ms, timed against ts with the 2000 ms limit.
                while ((_ReadThreadRunning) && (false == TimeFunctions.IsTimeoutEllapsed(ts, 2000)))
                {
                    Thread.Sleep(100);
                }

                if (_ReadThreadRunning)
                {
                    // Reached only when the reader is still running after the wait.
                    _ReadThread?.Abort();
                }
                
                _Client?.Close();
                _Client = null;
                _Connected = false;
                _ReadThread = null;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so fields after the failing step can
                // keep their old values.
                SimpleTrace.Error("LutronWrapper - Close() Error: " + ex.Message);
            }
        }

        public bool IsConnected()
        {
            return _Connected;
        }

        public bool Open(out string errorMessage)
        {
            errorMessage = "";
            bool open = false;

            if (_Connection != null)
            {
                // Reopening tears down the previous client and reader thread before a new client
                // is created.
                if (_Client != null)
                {
                    Close();
                }

                _Client = new TcpClient();

                try
                {
                    _Client.Connect(_Connection.TcpServer, _Connection.TcpPort);
                    // Only the send timeout is set, after connecting, so reads in the reader
                    // thread block with no timeout.
                    _Client.SendTimeout = _Connection.TcpTimeout;
                    
                    open = _Client.Connected;
                    _Connected = open;
                    if (open)
                    {
                        _StopRequested = false;

                        // start thread reading telegrams from tcp connection
                        _ReadThread = new Thread(new ThreadStart(ReadThreadFunction));
                        _ReadThread.Priority = ThreadPriority.BelowNormal;
                        _ReadThread.Start();
                        // Gives the new thread a 100 ms head start before Open returns.
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    // On failure open stays false, but the new client stays in _Client, so the
                    // next Open closes it first.
                    errorMessage = ex.Message;
                }

            }

            // Returns false with an empty errorMessage when no ConnectionConfig was supplied.
            return open;
        }

        public bool SendMessage(string message, bool addLineFeed, out string error)
        {
            bool success = false;
            error = "";

            if (_Client != null)
            {
                try
                {
                    // A new writer is made on each call over the shared stream; it is flushed but
                    // not disposed, because disposing it would close the network stream.
                    var writer = new StreamWriter(_Client.GetStream(), Encoding.ASCII);

                    // Example: "ABC" with addLineFeed true becomes "ABC\r\n"; with false it
                    // becomes "ABC\r".
                    message += "\r";
                    if (addLineFeed)
                    {
                        message += "\n";
                    }

                    writer.Write(message);
                    writer.Flush();

                    if (OnMessageSent != null)
                    {
                        LutronSentMessagesEventArgs args = new LutronSentMessagesEventArgs();
                        // Subscribers receive the text with the terminators added.
                        args.sentMessage = message;
                        OnMessageSent(args);
                    }

                    success = true;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
            }
            else
            {
                error = "Client is null";
            }

            return success;
        }





        /// <summary>
        /// Runs on the thread started by Open and depends on _Client having been connected there.
        /// </summary>
        public void ReadThreadFunction()
        {
            _ReadThreadRunning = true;

            if (_Client != null)
            {
                NetworkStream stream = _Client.GetStream();
                StreamReader reader = new StreamReader(stream);

                // The loop ends when Close asks it to stop, when the client is cleared, or when
                // the socket reports it is disconnected.
                while ((false == _StopRequested) && (_Client != null) && (_Client.Connected == true))
                {
                    try
                    {
                        // ReadLine splits on \r, \n or \r\n and returns null at end of stream,
                        // which happens when the server closes the connection.
                        string? message = reader.ReadLine();
                        if (message == null)
                        {
                            if (OnDebugInfo != null)
                            {
                                LutronDebugEventArgs args = new LutronDebugEventArgs();
                                args.info = "Event Check Thread exited ... Server closed connection.";
                                OnDebugInfo(args);
                            }

                            break;
                        }

                        _LastCommunicationTimestamp = Environment.TickCount;

                        if (OnEventReceived != null)
                        {
                            LutronEventReceivedEventArgs args = new LutronEventReceivedEventArgs();
                            args.ReceivedString = message;
                            OnEventReceived(args);
                        }

                    }
                    catch (Exception ex)
                    {
                        // After an error, such as the socket being closed by Close, the loop
                        // checks its conditions again instead of exiting at once.
                        SimpleTrace.Error("Lutron CommunicationThreadFunction() Exception: " + ex.Message);

                        if (OnDebugInfo != null)
                        {
                            LutronDebugEventArgs args = new LutronDebugEventArgs();
                            args.info = "Event Check Thread Exception -> " + ex.Message;
                            OnDebugInfo(args);
                        }
                    }
                }
            }

            // Cleared on every exit path so that the wait in Close can end.
            _ReadThreadRunning = false;
        }
    }
}
