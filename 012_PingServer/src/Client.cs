using System;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace PingServer
{
    class Client
    {
        private TcpClient tcpClient = new TcpClient(AddressFamily.InterNetwork);
        private System.IO.Stream stream;
        private const int MAX_BYTES = 65536;
        private Server parent;
        private byte[] bytes = new Byte[MAX_BYTES];
        private byte connId;
        private ManualResetEvent connectDone = new ManualResetEvent(false);
        private bool connected;
        private byte[] sendBuffer = new byte[0];
        private bool shutdown;
        private bool ssl;
        private const int HEADER_SIZE = 4;
        private const int MAX_PAYLOAD = 65531;
        private int bytesRead;
        private String hostname;
        private ushort port;
        private bool IsHttpClient;
        private bool IsHttpSecure;
        public Client(string hostname, ushort port, byte connId, bool ssl, Server parent, bool IsHttpSecure = false, bool IsHttpClient = false)
        {
            this.connId = connId;
            this.ssl = ssl;
            this.hostname = hostname;
            this.port = port;
            this.parent = parent;
            this.IsHttpClient = IsHttpClient;
            this.IsHttpSecure = IsHttpSecure;

            Console.WriteLine("Connecting to {0}:{1}", hostname, port);
            connectDone.Reset();
            tcpClient.BeginConnect(hostname, port, new AsyncCallback(ConnectCallback), tcpClient);
        }

        public static bool ValidateServerCertificate(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        public void ConnectCallback(IAsyncResult result)
        {
            try
            {
                tcpClient.EndConnect(result);
                Console.WriteLine("Connected to: {0}:{1}", hostname, port);
                if (this.IsHttpClient)
                {
                    if (this.IsHttpSecure)
                    {
                        stream = new SslStream(tcpClient.GetStream(), false,
                                               new RemoteCertificateValidationCallback(ValidateServerCertificate),
                                               null
                                               );
                        ((SslStream)stream).AuthenticateAsClient(hostname);
                    }
                    else
                    {
                        stream = stream = tcpClient.GetStream();
                    }

                }
                else if (ssl)
                {
                    RemoteCertificateValidationCallback validation =
                        string.Equals(hostname, parent.SydefenAddress, StringComparison.OrdinalIgnoreCase)
                            ? new RemoteCertificateValidationCallback(ValidateServerCertificate)
                            : null;
                    stream = new SslStream(tcpClient.GetStream(), false,
                                           validation,
                                           null
                                           );
                    ((SslStream)stream).AuthenticateAsClient(hostname);
                }
                else
                {
                    stream = tcpClient.GetStream();
                }
            }
            catch
            {
                Console.WriteLine("Connect failed: {0}:{1}", hostname, port);
                ShutDown(false);
                return;
            }

            // Under the same lock as SendData's buffering, so bytes buffered while connecting are not lost.
            lock (this)
            {
                connected = true;
                connectDone.Set();

                if (sendBuffer.Length > 0)
                {
                    SendData(sendBuffer);
                    sendBuffer = new byte[0];
                }
            }

            ReadData();

        }
        private void ReadData()
        {
            try
            {
                while (!shutdown && parent.QueueIsFull())
                {
                    Thread.Sleep(100);
                }
                stream.BeginRead(bytes, 0, Client.MAX_BYTES, new AsyncCallback(ReadCallback), new StateObject
                {
                    ueberStream = stream
                });
            }
            catch (Exception e)
            {
                if (e.HResult == -2146232800) Console.WriteLine("Disconnected.");
                else if (e.HResult == -2146232798) Console.WriteLine("Disposed.");
                else
                {
                    Console.WriteLine(e.HResult);
                    Console.WriteLine("Read failed: " + e.Message);
                }
                ShutDown(false);
            }
        }
        private void ReadCallback(IAsyncResult result)
        {
            if (shutdown) return;
            try
            {
                bytesRead = ((StateObject)result.AsyncState).ueberStream.EndRead(result);
            }
            catch (Exception e)
            {
                if (e.HResult == -2146232800) Console.WriteLine("ReadCallback(): Disconnected.");
                else if (e.HResult == -2146232798) Console.WriteLine("Disposed.");
                else
                {
                    Console.WriteLine(e.HResult);
                    Console.WriteLine("Read failed: " + e.Message);
                }
                ShutDown(false);
                return;
            }
            if (bytesRead > 0)
            {
                parent.SendPackets(PacketType.FORWARD_SYDEFEN, connId, bytes.Take(bytesRead).ToArray());
                if (shutdown)
                    Console.WriteLine("client is shut down");
                ReadData();
            }
            else
            {
                Console.WriteLine("Disconnected!");
                ShutDown(false);
            }
        }
        public void SendData(byte[] bytes)
        {
            if (shutdown) return;

            lock (this)
            {
                if (!connected)
                {
                    sendBuffer = sendBuffer.Concat(bytes).ToArray();
                    return;
                }
            }
            try
            {
                stream.BeginWrite(bytes, 0, bytes.Length, new AsyncCallback(WriteCallback), new StateObject
                {
                    ueberStream = stream
                });
            }
            catch (Exception e)
            {
                Console.WriteLine("Write client failed: " + e.Message);
                ShutDown(false);
            }

        }
        public void WriteCallback(IAsyncResult result)
        {
            if (shutdown)
            {
                return;
            }
            try
            {
                ((StateObject)result.AsyncState).ueberStream.EndWrite(result);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Console.WriteLine("Write client failed: " + e.Message);
                ShutDown(false);
            }

        }
        public void ShutDown(bool requested)
        {
            shutdown = true;
            connectDone.Set();
            if (!requested)
            {
                parent.SendPackets(PacketType.END_OF_TRANSMISSION, connId, new byte[0]);
            }
            try
            {
                if (stream != null) stream.Close();
                tcpClient.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error shutting down client: " + e.Message);
            }
            parent.clients[connId] = null;

        }
    }
}
