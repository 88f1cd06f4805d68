// Stand-in for Dart PowerSNMP (Dart.Snmp): a UDP socket of a manager or agent: requests with their responses
// (matched by request id, within the receive timeout), table walks with get-next (v1) or get-bulk (v2c), and
// sending and receiving single messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Dart.Snmp
{
    public class SnmpSocket : IDisposable
    {
        private readonly UdpClient _Client;

        /// <summary>A socket on any free local port, for the owner's requests.</summary>
        public SnmpSocket(SnmpBase owner) : this(new IPEndPoint(string.Empty, 0)) { }

        internal SnmpSocket(IPEndPoint local)
        {
            local = local ?? new IPEndPoint(string.Empty, 0);
            _Client = new UdpClient(local.AddressFamily);
            _Client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _Client.Client.Bind(local);
            ReceiveTimeout = 5000;
        }

        /// <summary>How long a request waits for its response, in milliseconds.</summary>
        public int ReceiveTimeout { get; set; }

        public IPEndPoint LocalEndPoint { get { return (System.Net.IPEndPoint)_Client.Client.LocalEndPoint; } }

        public void Send(MessageBase message, IPEndPoint remote)
        {
            byte[] datagram = message.ToArray();
            _Client.Send(datagram, datagram.Length, remote);
        }

        /// <summary>The next message, or null when none came within the timeout. A datagram that is no SNMP
        /// message is skipped.</summary>
        public MessageBase Receive(int timeout)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
            while (true)
            {
                int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0) return null;
                _Client.Client.ReceiveTimeout = left;
                System.Net.IPEndPoint from = new System.Net.IPEndPoint(IPAddress.Any, 0);
                byte[] datagram;
                try
                {
                    datagram = _Client.Receive(ref from);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock)
                {
                    return null;
                }
                try
                {
                    return MessageBase.Parse(datagram, from);
                }
                catch (Exception)
                {
                    // not an SNMP message (or a version this stand-in does not read)
                }
            }
        }

        /// <summary>Sends the request and returns its response; a TimeoutException when none came.</summary>
        public ResponseMessage GetResponse(RequestMessage request, IPEndPoint remote)
        {
            return GetResponse(request, remote, ReceiveTimeout);
        }

        public ResponseMessage GetResponse(RequestMessage request, IPEndPoint remote, int timeout)
        {
            return GetResponse(request, remote, timeout, 0);
        }

        /// <summary>Sends the request to a host (name or address) and port.</summary>
        public ResponseMessage GetResponse(RequestMessage request, string hostNameOrAddress, int port)
        {
            return GetResponse(request, new IPEndPoint(hostNameOrAddress, port), ReceiveTimeout);
        }

        /// <summary>Sends the request, again up to retries times while no response comes.</summary>
        public ResponseMessage GetResponse(RequestMessage request, IPEndPoint remote, int timeout, int retries)
        {
            for (int attempt = 0; attempt <= retries; attempt++)
            {
                Send(request, remote);
                DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
                while (true)
                {
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    MessageBase answer = left > 0 ? Receive(left) : null;
                    if (answer == null) break;
                    ResponseMessage response = answer as ResponseMessage;
                    if (response != null && response.RequestId == request.RequestId) return response;
                }
            }
            throw new TimeoutException("No response from " + remote + " within " + timeout + " ms.");
        }

        /// <summary>Sends the request to every agent on the local network (broadcast to port 161) and returns
        /// the responses that come within the timeout.</summary>
        public ResponseMessage[] GetResponses(RequestMessage request)
        {
            _Client.EnableBroadcast = true;
            Send(request, new System.Net.IPEndPoint(IPAddress.Broadcast, 161));
            List<ResponseMessage> responses = new List<ResponseMessage>();
            DateTime end = DateTime.UtcNow.AddMilliseconds(ReceiveTimeout);
            while (true)
            {
                int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                MessageBase answer = left > 0 ? Receive(left) : null;
                if (answer == null) break;
                ResponseMessage response = answer as ResponseMessage;
                if (response != null && response.RequestId == request.RequestId) responses.Add(response);
            }
            return responses.ToArray();
        }

        /// <summary>The same walk for a v3 user given alone (no engine id).</summary>
        public Variable[,] GetTable(string tableOid, SnmpVersion version, string community, User user, IPEndPoint agent, int retries)
        {
            return GetTable(tableOid, version, community, user == null ? null : new Security { User = user }, agent, retries, int.MaxValue);
        }

        public Variable[,] GetTable(string tableOid, SnmpVersion version, string community, Security security, IPEndPoint agent, int retries)
        {
            return GetTable(tableOid, version, community, security, agent, retries, int.MaxValue);
        }

        /// <summary>The rows of a table (at most maxRows) with one column each: walked with get-next (v1) or
        /// get-bulk (v2c) from the table's OID until the walk leaves it. [row, column], columns in OID order.</summary>
        public Variable[,] GetTable(string tableOid, SnmpVersion version, string community, Security security, IPEndPoint agent, int retries, int maxRows)
        {
            List<Variable> cells = new List<Variable>();
            string last = tableOid;
            bool done = false;
            while (!done)
            {
                RequestMessage request = version == SnmpVersion.V1
                    ? (RequestMessage)new GetNextMessage()
                    : new GetBulkMessage { MaxRepetitions = 20 };
                request.Version = version;
                request.Community = community;
                request.Security = security ?? new Security();
                request.Variables.Add(new Variable(last));
                ResponseMessage response = GetResponse(request, agent, ReceiveTimeout, retries);
                if (response.ErrorStatus != ErrorStatus.NoError || response.Variables.Count == 0) break;
                foreach (Variable v in response.Variables)
                {
                    if (v.Value is SimpleType.Exception || !Oid.StartsWith(v.Id, tableOid) || Oid.Compare(v.Id, last) <= 0) { done = true; break; }
                    cells.Add(v);
                    last = v.Id;
                }
            }
            // entry.column.index: the column is the arc after the entry, the row is the rest
            int depth = Oid.Parse(tableOid).Length + 2;
            List<string> columns = cells.Select(c => string.Join(".", Oid.Parse(c.Id).Take(depth))).Distinct().ToList();
            List<string> rows = cells.Select(c => string.Join(".", Oid.Parse(c.Id).Skip(depth))).Distinct().Take(maxRows).ToList();
            Variable[,] table = new Variable[rows.Count, columns.Count];
            foreach (Variable cell in cells)
            {
                int row = rows.IndexOf(string.Join(".", Oid.Parse(cell.Id).Skip(depth)));
                int column = columns.IndexOf(string.Join(".", Oid.Parse(cell.Id).Take(depth)));
                if (row >= 0) table[row, column] = cell;
            }
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < columns.Count; c++)
                    if (table[r, c] == null) table[r, c] = new Variable(columns[c] + "." + rows[r]);
            return table;
        }

        public void Close()
        {
            _Client.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
