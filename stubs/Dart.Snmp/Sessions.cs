// Stand-in for Dart PowerSNMP (Dart.Snmp): managers and agents. Start runs a worker on its own thread with a
// socket of its own, or listens on a local endpoint and hands each received message (notifications to a
// manager, requests to an agent) to a callback on a thread of the listener. Marshal raises the events with
// what a worker found (responses, tables, errors, requests).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Dart.Snmp
{
    public delegate void SnmpSocketWorker(SnmpSocket socket, object state);
    public delegate void NotificationReceived(Manager manager, MessageBase notification, object state);
    public delegate void RequestReceived(Agent agent, RequestMessage request, object state);

    public class ErrorEventArgs : EventArgs
    {
        private readonly Exception _Exception;
        public ErrorEventArgs(Exception exception) { _Exception = exception; }
        public Exception GetException() { return _Exception; }
        public override string ToString() { return _Exception == null ? "Error" : _Exception.GetType().Name; }
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(MessageBase[] messages, string tag, object state) { Messages = messages; Tag = tag; State = state; }
        public MessageBase[] Messages { get; private set; }
        public string Tag { get; private set; }
        public object State { get; private set; }
    }

    public class TableEventArgs : EventArgs
    {
        public TableEventArgs(string oid, Variable[,] table, string tag, object state) { Oid = oid; Table = table; Tag = tag; State = state; }
        public string Oid { get; private set; }
        public Variable[,] Table { get; private set; }
        public string Tag { get; private set; }
        public object State { get; private set; }
    }

    public class RequestEventArgs : EventArgs
    {
        public RequestEventArgs(RequestMessage[] requests, string tag, object state) { Requests = requests; Tag = tag; State = state; }
        public RequestMessage[] Requests { get; private set; }
        public string Tag { get; private set; }
        public object State { get; private set; }
    }

    /// <summary>What managers and agents share: the MIB, the session security, the listening socket.</summary>
    public abstract class SnmpBase : IDisposable
    {
        private readonly List<SnmpSocket> _Sockets = new List<SnmpSocket>();
        private volatile bool _Closed;

        protected SnmpBase()
        {
            Mib = new Mib();
            Security = new SessionSecurity();
        }

        public Mib Mib { get; set; }
        public SessionSecurity Security { get; set; }
        /// <summary>The socket the session listens on (null until Start with a callback).</summary>
        public SnmpSocket Socket { get; private set; }

        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>Runs the worker on a new thread with a socket on any free local port.</summary>
        public void Start(SnmpSocketWorker worker, object state)
        {
            Start(worker, null, state);
        }

        /// <summary>Runs the worker on a new thread with a socket on the local endpoint (any port for port 0).</summary>
        public void Start(SnmpSocketWorker worker, IPEndPoint local, object state)
        {
            SnmpSocket socket = new SnmpSocket(local);
            Thread thread = new Thread(() =>
            {
                try
                {
                    worker(socket, state);
                }
                catch (Exception e)
                {
                    Marshal(e);
                }
                finally
                {
                    socket.Close();
                }
            }) { IsBackground = true, Name = "SNMP worker" };
            thread.Start();
        }

        /// <summary>Listens on the local endpoint and hands each message to handle.</summary>
        protected void Listen(IPEndPoint local, Action<MessageBase> handle)
        {
            Socket = new SnmpSocket(local);
            _Closed = false;
            SnmpSocket socket = Socket;
            Thread thread = new Thread(() =>
            {
                while (!_Closed)
                {
                    try
                    {
                        MessageBase message = socket.Receive(500);
                        if (message != null) handle(message);
                    }
                    catch (ObjectDisposedException)
                    {
                        break;
                    }
                    catch (Exception e)
                    {
                        if (_Closed) break;
                        Marshal(e);
                    }
                }
            }) { IsBackground = true, Name = "SNMP listener" };
            thread.Start();
        }

        /// <summary>Sends the message from the listening socket, or from a socket of its own.</summary>
        public void Send(MessageBase message, IPEndPoint remote)
        {
            if (Socket != null && !_Closed)
            {
                Socket.Send(message, remote);
                return;
            }
            using (SnmpSocket socket = new SnmpSocket(new IPEndPoint(string.Empty, remote.AddressFamily, 0)))
                socket.Send(message, remote);
        }

        /// <summary>Raises Error with the exception.</summary>
        public void Marshal(Exception exception)
        {
            Error?.Invoke(this, new ErrorEventArgs(exception));
        }

        public void Close()
        {
            _Closed = true;
            Socket?.Close();
            Socket = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class Manager : SnmpBase
    {
        public event EventHandler<MessageEventArgs> Message;
        public event EventHandler<TableEventArgs> Table;

        /// <summary>Listens for notifications (traps, informs) on the local endpoint.</summary>
        public void Start(NotificationReceived callback, IPEndPoint local)
        {
            Start(callback, local, null);
        }

        public void Start(NotificationReceived callback, IPEndPoint local, object state)
        {
            Listen(local, message => callback(this, message, state));
        }

        /// <summary>The same; reuse is always on for the stand-in's sockets.</summary>
        public void Start(NotificationReceived callback, IPEndPoint local, bool reuseAddress, object state)
        {
            Start(callback, local, state);
        }

        /// <summary>The response to a request (an inform): its variables back, no error.</summary>
        public ResponseMessage CreateResponse(RequestMessage request)
        {
            return new ResponseMessage(request, null);
        }

        /// <summary>Raises Message with the responses a worker got.</summary>
        public void Marshal(ResponseMessage[] responses, string tag, object state)
        {
            Message?.Invoke(this, new MessageEventArgs(responses.Cast<MessageBase>().ToArray(), tag, state));
        }

        /// <summary>Raises Message with received messages.</summary>
        public void Marshal(MessageBase[] messages)
        {
            Message?.Invoke(this, new MessageEventArgs(messages, string.Empty, null));
        }

        /// <summary>Raises Message without messages (a worker's note, e.g. "clear").</summary>
        public void Marshal(string tag, object state)
        {
            Message?.Invoke(this, new MessageEventArgs(new MessageBase[0], tag, state));
        }

        /// <summary>Raises Table with a table a worker read.</summary>
        public void Marshal(string oid, Variable[,] table, string tag, object state)
        {
            Table?.Invoke(this, new TableEventArgs(oid, table, tag, state));
        }

        public new void Marshal(Exception exception)
        {
            base.Marshal(exception);
        }
    }

    public class Agent : SnmpBase
    {
        private readonly DateTime _Start = DateTime.UtcNow;

        public event EventHandler<RequestEventArgs> Request;

        /// <summary>The agent's variables by instance id, which CreateResponse answers from.</summary>
        public VariableList Variables { get; set; } = new VariableList();

        /// <summary>Hundredths of a second since the agent was made.</summary>
        public uint SysUpTime { get { return (uint)((DateTime.UtcNow - _Start).TotalMilliseconds / 10); } }

        /// <summary>Listens for requests on the local endpoint.</summary>
        public void Start(RequestReceived callback, IPEndPoint local)
        {
            Start(callback, local, null);
        }

        public void Start(RequestReceived callback, IPEndPoint local, object state)
        {
            Listen(local, message =>
            {
                RequestMessage request = message as RequestMessage;
                if (request != null) callback(this, request, state);
            });
        }

        /// <summary>
        /// The response to a request from Variables: a get gives each variable's value, a get-next (and
        /// get-bulk) the next variable in OID order, a set stores the values. An unknown variable is
        /// noSuchName (v1, with its index) or a noSuchObject / endOfMibView value (v2c).
        /// </summary>
        public ResponseMessage CreateResponse(RequestMessage request)
        {
            ResponseMessage response = new ResponseMessage(request, null);
            response.Variables.Clear();
            List<string> sorted = Variables.SortedIds();
            for (int i = 0; i < request.Variables.Count; i++)
            {
                Variable asked = request.Variables[i];
                Variable answer = null;
                if (request is GetNextMessage || request is GetBulkMessage)
                {
                    string next = sorted.FirstOrDefault(id => Oid.Compare(id, asked.Id) > 0);
                    if (next != null) answer = new Variable(next, Variables[next].Value) { Definition = Variables[next].Definition };
                    else if (request.Version != SnmpVersion.V1) answer = new Variable(asked.Id, new SimpleType.Exception(Lextm.SharpSnmpLib.SnmpType.EndOfMibView));
                }
                else
                {
                    Variable known;
                    if (Variables.TryGetValue(asked.Id, out known))
                    {
                        if (request is SetMessage) known.Value = asked.Value;
                        answer = new Variable(known.Id, known.Value) { Definition = known.Definition };
                    }
                    else if (request.Version != SnmpVersion.V1)
                    {
                        answer = new Variable(asked.Id, new SimpleType.Exception(Lextm.SharpSnmpLib.SnmpType.NoSuchObject));
                    }
                }
                if (answer == null)
                {
                    response.ErrorStatus = ErrorStatus.NoSuchName;
                    response.ErrorIndex = i + 1;
                    response.Variables.Clear();
                    response.Variables.AddRange(request.Variables);
                    return response;
                }
                response.Variables.Add(answer);
            }
            return response;
        }

        /// <summary>Raises Request with requests the agent took.</summary>
        public void Marshal(RequestMessage[] requests, string tag, object state)
        {
            Request?.Invoke(this, new RequestEventArgs(requests, tag, state));
        }

        public new void Marshal(Exception exception)
        {
            base.Marshal(exception);
        }
    }
}
