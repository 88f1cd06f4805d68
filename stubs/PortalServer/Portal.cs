// Stand-in for the maker's portal server (not to be had), written from the protocol of the portal connector
// (012 PingServer): packets of a 4-byte header (length of header and payload, high byte first; packet type;
// connection id) and a payload. It checks the connector's login, answers its pings, and tunnels each TCP
// connection made to the public port through the logged-in connector to its Sydefen server (FORWARD_SYDEFEN).
// Plain TCP only (the connector's useSSL must be False).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PortalServer
{
    public class Portal
    {
        // Packet types, numbered as the connector's PacketType.
        private const byte STRING = 1, AUTH = 2, PING = 3, FORWARD_SYDEFEN = 4, END_OF_TRANSMISSION = 5, DISCONNECTED = 8;
        private const int HEADER_SIZE = 4;
        private const int MAX_PAYLOAD = 65531;

        private readonly string username;
        private readonly string password;
        private readonly TcpListener connectorListener;
        private readonly TcpListener publicListener;
        private readonly TcpClient[] tunnels = new TcpClient[256];
        private readonly ManualResetEvent loggedIn = new ManualResetEvent(false);
        private readonly object writeLock = new object();
        private Stream connector;
        private bool stopped;

        /// <summary>Port 0 takes a free port.</summary>
        public Portal(int connectorPort, int publicPort, string username, string password)
        {
            this.username = username;
            this.password = password;
            connectorListener = new TcpListener(IPAddress.Loopback, connectorPort);
            publicListener = new TcpListener(IPAddress.Loopback, publicPort);
        }

        public int ConnectorPort
        {
            get { return ((IPEndPoint)connectorListener.LocalEndpoint).Port; }
        }

        public int PublicPort
        {
            get { return ((IPEndPoint)publicListener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            connectorListener.Start();
            publicListener.Start();
            StartThread(() => AcceptLoop(connectorListener, ServeConnector));
            StartThread(() => AcceptLoop(publicListener, OpenTunnel));
        }

        /// <summary>Waits until a connector has logged in.</summary>
        public bool WaitForConnector(int milliseconds)
        {
            return loggedIn.WaitOne(milliseconds);
        }

        /// <summary>Closes the listeners, the connector's link and every tunnel.</summary>
        public void Stop()
        {
            stopped = true;
            connectorListener.Stop();
            publicListener.Stop();
            Stream link = connector;
            if (link != null) link.Close();
        }

        private static void StartThread(ThreadStart job)
        {
            new Thread(job) { IsBackground = true }.Start();
        }

        private void AcceptLoop(TcpListener listener, Action<TcpClient> serve)
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                StartThread(() => serve(client));
            }
        }

        private void ServeConnector(TcpClient client)
        {
            Stream stream = client.GetStream();
            byte[] header = new byte[HEADER_SIZE];
            try
            {
                while (ReadFully(stream, header, HEADER_SIZE))
                {
                    byte[] payload = new byte[((header[0] << 8) + header[1]) - HEADER_SIZE];
                    if (!ReadFully(stream, payload, payload.Length)) break;
                    byte type = header[2];
                    byte connId = header[3];
                    if (type == AUTH)
                    {
                        if (!Login(stream, payload)) break;
                    }
                    else if (stream != connector)
                    {
                        Console.WriteLine("Packet before login, closing.");
                        break;
                    }
                    else if (type == PING)
                    {
                        Send(stream, PING, 0, new byte[0], 0);
                    }
                    else if (type == FORWARD_SYDEFEN)
                    {
                        TcpClient tunnel = tunnels[connId];
                        if (tunnel != null) tunnel.GetStream().Write(payload, 0, payload.Length);
                    }
                    else if (type == END_OF_TRANSMISSION)
                    {
                        CloseTunnel(connId);
                    }
                    else
                    {
                        Console.WriteLine("Unknown packet type: " + type);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Connector link failed: " + e.Message);
            }
            client.Close();
            if (stream == connector)
            {
                Console.WriteLine("Connector disconnected.");
                connector = null;
                loggedIn.Reset();
                for (int i = 0; i < tunnels.Length; i++) CloseTunnel((byte)i);
            }
        }

        /// <summary>AUTH payload: server index, user name length, user name, password length, password (UTF-8).</summary>
        private bool Login(Stream stream, byte[] payload)
        {
            byte serverIndex = payload[0];
            int userLength = payload[1];
            string user = Encoding.UTF8.GetString(payload, 2, userLength);
            string pass = Encoding.UTF8.GetString(payload, 3 + userLength, payload[2 + userLength]);
            bool ok = user == username && pass == password;
            Console.WriteLine("Login of " + user + " (server index " + serverIndex + "): " + (ok ? "OK" : "refused"));
            byte[] answer = Encoding.UTF8.GetBytes(ok ? "OK" : "REFUSED");
            Send(stream, STRING, 0, answer, answer.Length);
            if (ok)
            {
                connector = stream;
                loggedIn.Set();
            }
            return ok;
        }

        /// <summary>Tunnels a public connection through the connector: bytes in go out as FORWARD_SYDEFEN.</summary>
        private void OpenTunnel(TcpClient client)
        {
            Stream link = connector;
            int connId = 0;
            lock (tunnels)
            {
                if (link != null) connId = Array.FindIndex(tunnels, 1, t => t == null);
                if (connId > 0) tunnels[connId] = client;
            }
            if (connId <= 0)
            {
                Console.WriteLine(link == null ? "No connector logged in." : "No free tunnel.");
                client.Close();
                return;
            }
            byte[] buffer = new byte[MAX_PAYLOAD];
            try
            {
                int read;
                while ((read = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    Send(link, FORWARD_SYDEFEN, (byte)connId, buffer, read);
                }
            }
            catch (Exception)
            {
            }
            if (tunnels[connId] == client)
            {
                CloseTunnel((byte)connId);
                try { Send(link, DISCONNECTED, (byte)connId, new byte[0], 0); }
                catch (Exception) { }
            }
        }

        private void CloseTunnel(byte connId)
        {
            TcpClient tunnel = tunnels[connId];
            tunnels[connId] = null;
            if (tunnel != null) tunnel.Close();
        }

        private void Send(Stream stream, byte type, byte connId, byte[] payload, int length)
        {
            byte[] packet = new byte[HEADER_SIZE + length];
            packet[0] = (byte)(packet.Length >> 8);
            packet[1] = (byte)packet.Length;
            packet[2] = type;
            packet[3] = connId;
            Array.Copy(payload, 0, packet, HEADER_SIZE, length);
            lock (writeLock)
            {
                stream.Write(packet, 0, packet.Length);
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int length)
        {
            int pos = 0;
            while (pos < length)
            {
                int read = stream.Read(buffer, pos, length - pos);
                if (read <= 0) return false;
                pos += read;
            }
            return true;
        }
    }
}
