using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections.Generic;
namespace PingServer
{
    class Server
    {
        bool sydefenSSL;
        private String portalHostname = "connector-host.example";
        private ushort portalPort = 8182;
        String sydefenIp = "192.168.0.111";
        ushort sydefenPort = 8005;
        ushort websocketPort = 8006;
        uint pingInterval = 300;
        uint pingWait = 10;
        String portalUsername = "USER";
        String portalPassword = "<password>";
        byte portalServerIndex = 1;
        private TcpClient tcpClient;
        private Stream stream;
        private DateTime lastPingTime;
        int remainingSize;
        int totalBytesRec;
        private State state;
        bool waitingForPing;
        bool terminate;
        bool restart;
        bool useSSL = true;
        bool httpSecure = true;
        const int HEADER_SIZE = 4;
        const int MAX_PAYLOAD = 65531;
        private static object _locker = new object();
        public Client[] clients = new Client[256];
        bool writeInProgress = false;
        bool readInProgress = false;
        DateTime loopTime = DateTime.Now;
        int loopCount = 0;
        DateTime printStatsTime = DateTime.Now;
        const int MAX_QLEN = 64; 
        private byte[] bytes = new Byte[65536];
        private byte[] sendBuffer = new byte[0];
        List<byte[]> sendList = new List<byte[]>();
        public Server()
        {
            ReadConfig();
        }
        internal String SydefenAddress
        {
            get { return sydefenIp; }
        }
        private static void Main(string[] args)
        {

            while (true)
            {
                Server server = new Server();
                if (server.Start() != 0)
                    break;
                if (server.state == State.AUTH_EXPIRED)
                {
                    Console.WriteLine("Sleeping for 12 hours...");
                    Thread.Sleep(12 * 3600 * 1000);
                }
                else
                {
                    Console.WriteLine("Sleeping for 10 seconds...");
                    Thread.Sleep(10 * 1000);
                }
            }
            Console.WriteLine("Terminated.");
            Console.ReadKey();
        }
        private void ReadConfig()
        {
            ushort ushortValue;
            byte byteValue;
            portalHostname = ConfigurationManager.AppSettings["portalHostname"];
            if (ushort.TryParse(ConfigurationManager.AppSettings["portalPort"], out ushortValue)) portalPort = ushortValue;
            portalUsername = ConfigurationManager.AppSettings["portalUsername"];
            portalPassword = ConfigurationManager.AppSettings["portalPassword"];
            if (byte.TryParse(ConfigurationManager.AppSettings["portalServerIndex"], out byteValue)) portalServerIndex = byteValue;
            
            Console.WriteLine("Portal: " + portalUsername + ":****@" +
                portalHostname + ":" + portalPort +
                " Index: " + portalServerIndex);
            
            sydefenIp = ConfigurationManager.AppSettings["sydefenIp"];
            if (ushort.TryParse(ConfigurationManager.AppSettings["sydefenPort"], out ushortValue)) sydefenPort = ushortValue;
            if (ushort.TryParse(ConfigurationManager.AppSettings["websocketPort"], out ushortValue)) websocketPort = ushortValue;
            Console.WriteLine("SydefenIP: " + sydefenIp + " Port: " + sydefenPort + " WSPort: " + websocketPort);
            
            uint uintValue;
            bool boolValue;
            if (uint.TryParse(ConfigurationManager.AppSettings["pingInterval"], out uintValue)) pingInterval = uintValue;
            if (uint.TryParse(ConfigurationManager.AppSettings["pingWait"], out uintValue)) pingWait = uintValue;
            if (bool.TryParse(ConfigurationManager.AppSettings["useSSL"], out boolValue)) useSSL = boolValue;
            if (bool.TryParse(ConfigurationManager.AppSettings["sydefenSSL"], out boolValue)) sydefenSSL = boolValue;
            if (bool.TryParse(ConfigurationManager.AppSettings["httpSecure"], out boolValue)) httpSecure = boolValue;
            Console.WriteLine();
        }
        private void Init()
        {
            writeInProgress = false;
            totalBytesRec = 0;
            remainingSize = 0;
            state = State.AUTH_REQUEST;
        }
        private void CleanUp()
        {
            restart = false;
            sendBuffer = new byte[0];
            sendList.Clear();
            try
            {
                if (stream != null) stream.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            try
            {
                if (tcpClient != null) tcpClient.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            for(int i = 0; i < 256; i++)
            {
                if(clients[i] != null)
                {
                    clients[i].ShutDown(true);
                    clients[i] = null;
                }    
            }
        }
        public int Start()
        {
            if (Connect())
            {
                Init();
                Auth();
                Run();
            }
            CleanUp();
                
            if(terminate)
            {
                return 1;
            }
            
            return 0;
        }
        private void ReadData()
        {
            if(readInProgress)
            {
                Console.WriteLine("Read already in progress!");
            }
            readInProgress = true;
            try
            {
                StateObject state = new StateObject
                {
                    stream = null,
                    ueberStream = stream,
                    loopCount = loopCount
                };
                if (totalBytesRec < HEADER_SIZE)
                {
                    stream.BeginRead(bytes, totalBytesRec, HEADER_SIZE - totalBytesRec, new AsyncCallback(ReadPacket), state);
                }
                else if (remainingSize > 0)
                {
                    stream.BeginRead(bytes, totalBytesRec, remainingSize, new AsyncCallback(ReadPacket), state);
                } else
                {
                    Console.WriteLine("This should not happen");
                    restart = true;
                }     
            }
            catch (Exception e)
            {
                if (e.HResult == -2146232800) Console.WriteLine("Portal disconnected.");
                else if (e.HResult == -2146232798) Console.WriteLine("Disposed.");
                else
                {
                    Console.WriteLine(e.HResult);
                    Console.WriteLine("Read failed: " + e.Message);
                }
                restart = true;
            }
        }
        private static bool ValidateServerCertificate(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        private bool Connect()
        {
            try
            {
                if (stream != null)
                {
                    try
                    {
                        stream.Close();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                if (tcpClient != null)
                {
                    try
                    {
                        tcpClient.Close();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                new SocketPermission(NetworkAccess.Connect, TransportType.Tcp, "", SocketPermission.AllPorts).Demand();
                Console.WriteLine("Connecting to: " + portalHostname); 
                tcpClient = new TcpClient(AddressFamily.InterNetwork);
                tcpClient.Connect(portalHostname, portalPort);
                if (useSSL)
                {
                    Console.WriteLine("Using SSL");
                    stream = new SslStream(tcpClient.GetStream(), false,
                                           new RemoteCertificateValidationCallback(ValidateServerCertificate),
                                           null
                                           );
                    ((SslStream)stream).AuthenticateAsClient(portalHostname);
                    
                    Console.WriteLine("SSL OK");
                }
                else
                {
                    stream = tcpClient.GetStream();
                }
                Console.WriteLine("Connect OK");
                ReadData();
                lastPingTime = DateTime.Now;
                waitingForPing = false;
                return true;
            }
            catch(Exception e)
            {
                Console.WriteLine("Connect failed: " + e.Message);
                return false;
            }

        }
        private void Auth()
        {
            Console.WriteLine("Auth()");
            try
            {
                byte[] indexByte = { portalServerIndex };
                byte[] usernameBytes = Encoding.UTF8.GetBytes(portalUsername);
                byte[] usernameLengthByte = { (byte)usernameBytes.Length };
                byte[] passwordBytes = Encoding.UTF8.GetBytes(portalPassword);
                byte[] passwordLengthByte = { (byte)passwordBytes.Length };

                SendPackets(PacketType.AUTH, 0, indexByte
                    .Concat(usernameLengthByte)
                    .Concat(usernameBytes)
                    .Concat(passwordLengthByte)
                    .Concat(passwordBytes)
                    .ToArray()
                );
            }
            catch(Exception e)
            {
                
                Console.WriteLine("Send failed: " + e.ToString());
            }
        }
        private void ProcessData()
        {
            PacketType packetType = (PacketType)bytes[2];
            byte connId = bytes[3];
            DateTime processDataTime = DateTime.Now;
            switch (packetType)
            {
                case PacketType.STRING:
                    ReadString();
                    break;
                case PacketType.PING:
                    
                    waitingForPing = false;
                    Console.WriteLine("PONG. Time taken: " + DateTime.Now.Subtract(lastPingTime).TotalMilliseconds + "ms");
                    break;
                case PacketType.FORWARD_SYDEFEN:
                case PacketType.FORWARD_WEBSOCKET:
                case PacketType.FORWARD_EXTERNAL:
                case PacketType.FORWARD_EXTERNAL_SSL:
                    UniversalForward(connId, packetType);
                    break;
                case PacketType.DISCONNECTED:
                    Disconnect(connId);
                    break;
                default:
                    Console.WriteLine("Unknown packet type: " + packetType);
                    break;
            }
            
            TimeSpan processDataDuration = DateTime.Now.Subtract(processDataTime);
            if (processDataDuration.TotalMilliseconds > 20)
            {
                Console.WriteLine("ProcessData duration: " + processDataDuration.TotalMilliseconds + "ms, type " + packetType);
            }
            
        }
        private void ReadString()
        {
            Console.WriteLine("ReadString()");
            String result = Encoding.UTF8.GetString(bytes, 4, (int)totalBytesRec-HEADER_SIZE);
            Console.WriteLine("String response (" + result.Length + "): " + result);
            if (state == State.AUTH_REQUEST)
            {
                if (result.Equals("OK")) state = State.AUTH_OK;
                else if (result.Equals("EXPIRED")) state = State.AUTH_EXPIRED;
                else state = State.AUTH_FAIL;
            }
        }
        private void SendData(byte[] bytes, bool force)
        {
            try
            {
                lock (_locker)
                {
                    if (!force && writeInProgress)
                    {
                        sendList.Add(bytes);
                        return;
                    }
                    writeInProgress = true;
                }
                stream.BeginWrite(bytes, 0, bytes.Length, new AsyncCallback(WriteCallback), new StateObject { ueberStream = stream });
            }
            catch (Exception e)
            {
                Console.WriteLine("Write 1 failed: " + e.Message);
                writeInProgress = false;
            }


        }
        private void WriteCallback(IAsyncResult result)
        {
            try
            {
                ((StateObject)result.AsyncState).ueberStream.EndWrite(result);
                lock (_locker)
                {
                    if (sendList.Count > 0)
                    {
                        byte[] nextSend = sendList[0];
                        sendList.RemoveAt(0);
                        SendData(nextSend, true);
                    }
                    else
                    {
                        writeInProgress = false;
                    }
                }

            }
            catch (ObjectDisposedException)
            {
                Console.WriteLine("Write failed: Disposed!");
                restart = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Write 2 failed: " + e.Message);
                restart = true;
            }
        }
        private byte[] Packetize(PacketType packetType, byte connId, byte[] bytes)
        {
            byte[] response;

            int pos = 0;
            int totalLen = bytes.Length;
            IEnumerable<byte> merge = new byte[0];
            do
            {
                int payLen = Math.Min((totalLen - pos), MAX_PAYLOAD);
                byte[] payload = bytes.Skip(pos).Take(payLen).ToArray();
                int packetLen = 4+payLen;
                byte[] header = {
                        (byte)((packetLen & 0xFF00) >> 8),
                        (byte)(packetLen & 0xFF),
                        (byte)packetType,
                        connId
                     };
                merge = merge.ToArray().Concat(header).Concat(payload);
                pos += payLen;
            } while (totalLen > pos);
            
            response = merge.ToArray();
            return response;
        }

        public void SendPackets(PacketType packetType, byte connId, byte[] bytes)
        {
            try
            {
                int chunkSize = 8096;
                byte[] buffer = Packetize(packetType, connId, bytes);
                lock (_locker)
                {
                    int pos = 0;
                    while (pos < buffer.Length)
                    {
                        int amount = Math.Min(buffer.Length - pos, chunkSize);
                        SendData(buffer.Skip(pos).Take(amount).ToArray(), false);
                        pos += chunkSize;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Send failed: " + e.ToString());
            }
        }
        private void SendString(String message, byte connId)
        {
            Console.WriteLine("Sendstring(): " + message);
            byte[] messageBytes = Encoding.UTF8.GetBytes(message);
            SendPackets(PacketType.STRING, connId, messageBytes);
        }

        private void UniversalForward(byte connId, PacketType type)
        {
            byte[] data = bytes.Skip(HEADER_SIZE).Take(totalBytesRec - HEADER_SIZE).ToArray();

            try
            {
                if (clients[connId] == null)
                {
                    String SydefenHost = sydefenIp;
                    ushort ePort = (type == PacketType.FORWARD_WEBSOCKET) ? websocketPort : sydefenPort;

                    bool clientssl = type == PacketType.FORWARD_EXTERNAL_SSL || (type == PacketType.FORWARD_WEBSOCKET && sydefenSSL);

                    if (type == PacketType.FORWARD_EXTERNAL || type == PacketType.FORWARD_EXTERNAL_SSL)
                    {
                        // connect to external host
                        Console.WriteLine("External connection");
                        string[] data3 = Regex.Split(Encoding.UTF8.GetString(data), "\r\n");
                        foreach (var d in data3)
                        {
                            Console.WriteLine(string.Format("===== UniversalForward() -> PacketType: {0} -> data: {1}", type, d));
                            if (d.StartsWith("Host: "))
                            {
                                SydefenHost = d.Substring(6); //strip "Host: "
                                ePort = (type == PacketType.FORWARD_EXTERNAL_SSL) ? (ushort)443 : (ushort)80;
                                int portpos = SydefenHost.IndexOf(':');
                                if (portpos == -1) break;
                                ePort = Convert.ToUInt16(SydefenHost.Substring(portpos + 1));
                                SydefenHost = SydefenHost.Substring(0, portpos);
                                break;
                            }

                        }
                    }

                    if (type == PacketType.FORWARD_SYDEFEN)
                    {
                        clients[connId] = new Client(SydefenHost, ePort, connId, clientssl, this, httpSecure, true);
                    }
                    else
                    { 
                        clients[connId] = new Client(SydefenHost, ePort, connId, clientssl, this);
                    }
                }
                DateTime sendDataTime = DateTime.Now;
                clients[connId].SendData(data);
                TimeSpan sendDataDuration = DateTime.Now.Subtract(sendDataTime);
                if (sendDataDuration.TotalMilliseconds > 20)
                {
                    Console.WriteLine("SendData duration: " + sendDataDuration.TotalMilliseconds + "ms, type " + type);
                }
                
            }
            catch (Exception e)
            {
                Console.WriteLine("Send failed: " + e.Message);
            }
        }

        private void Disconnect(byte connId)
        {
            Console.WriteLine("Remote disconnect: " + connId);
            if (clients[connId] == null) return;
            clients[connId].ShutDown(true);

        }
        private void ReadPacket(IAsyncResult result)
        {
            StateObject state = (StateObject)result.AsyncState;
            Stream curStream = state.ueberStream;
            int bytesRead;
            try
            {
                if(state.loopCount != loopCount)
                {
                    Console.WriteLine("Loop count does not match: " + state.loopCount + " != " + loopCount);
                    return;
                }
                readInProgress = false;
                bytesRead = curStream.EndRead(result);
            }
            catch (ObjectDisposedException e)
            {
                 Console.WriteLine("Stream disposed: " + e.Message);
                 restart = true;
                 return;
            }
            catch(Exception e)
            {
                Console.WriteLine("Read failed: " + e.Message);
                if(e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.Message);
                }
                ReadData();
                return;
            }
            
            if (bytesRead > 0)
            {
                totalBytesRec += bytesRead;
                if (totalBytesRec < HEADER_SIZE)
                {
                    ReadData();
                    return;
                }
                else remainingSize = (bytes[0] << 8) + bytes[1] - totalBytesRec;
                if (remainingSize > 0)
                {
                    ReadData();
                    return;
                }
            } else
            {
                if (this.state == State.AUTH_FAIL || this.state == State.AUTH_EXPIRED) return;
                Console.WriteLine("Nothing received");
                restart = true;
                return;
            }

            ProcessData();
            totalBytesRec = 0;
            ReadData();

        }
        private void SendPing()
        {
            lastPingTime = DateTime.Now;
            if (writeInProgress || sendList.Count > 0)
            {
                Console.WriteLine("Not sending PING: upload is busy");
            } else
            {
                SendPackets(PacketType.PING, 0, new byte[0]);
                waitingForPing = true;
                Console.WriteLine("PING");
            }
        }
        private void Run()
        {
            Console.WriteLine("Run()");
            while (!restart)
            {
                try
                {
                    TimeSpan timeSinceLastLoop = DateTime.Now.Subtract(loopTime);
                    if (timeSinceLastLoop.TotalMilliseconds > 1100)
                    {
                        Console.WriteLine("Long loop duration: " + timeSinceLastLoop.TotalMilliseconds + "ms");
                    }
                    loopTime = DateTime.Now;
                    if (state == State.AUTH_FAIL)
                    {
                        Console.WriteLine("Authorization failed. Exiting...");
                        terminate = true;
                        break;
                    }
                    if (state == State.AUTH_EXPIRED)
                    {
                        Console.WriteLine("Access expired. Retrying later...");
                        break;
                    }
                    TimeSpan ts = DateTime.Now.Subtract(lastPingTime);
                    if (waitingForPing && ts.TotalSeconds > pingWait)
                    {
                        Console.WriteLine("Ping timed out.");
                        break;
                    }
                    if (ts.TotalSeconds > pingInterval)
                    {
                        SendPing();
                    }
                    Thread.Sleep(100);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Read failed: " + e.Message);
                    break;
                }
               

            }
        }
        private int CountClients()
        {
            int count = 0;
            for(int i = 0; i < 256; i++)
            {
                if (clients[i] != null) 
                    count++;
            }
            return count;
        }
        public bool QueueIsFull()
        {
            return sendList.Count >= MAX_QLEN;
        }
        private int QueueDataSize()
        {
            int dataSize = 0;
            for (int i = 0; i < sendList.Count; i++)
            {
                dataSize += sendList[i].Length;
            }
            return dataSize;
        }
    }
    class StateObject
    {
        public NetworkStream stream;
        public SslStream sslStream;
        public Stream ueberStream;
        public int loopCount;
    }
    enum PacketType
    {
        NONE,
        STRING, 
        AUTH, 
        PING,
        FORWARD_SYDEFEN,
        END_OF_TRANSMISSION,
        FORWARD_WEBSOCKET,
        FORWARD_EXTERNAL,
        DISCONNECTED,
        FORWARD_EXTERNAL_SSL,

    }
    enum State
    {
        AUTH_REQUEST,
        AUTH_OK,
        AUTH_FAIL,
        AUTH_EXPIRED
    }
}
