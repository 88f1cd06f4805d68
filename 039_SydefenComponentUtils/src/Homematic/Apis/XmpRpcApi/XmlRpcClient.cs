/*
 * Serves one accepted TCP connection on its own thread, reading up to 1024 bytes per Read and
 * raising OnEvent with each chunk decoded as UTF-8. A chunk that contains "listMethods" first gets
 * a fixed empty methodResponse written back. Because each chunk becomes its own event, one request
 * split across reads reaches subscribers in pieces. startClient must run before Stop, and Stop
 * ends the loop by setting a flag that the loop checks between reads.
 */
using Sydefen.Utils;
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Sydefen.ComponentUtils.Homematic.Apis.XmpRpcApi
{
    public class XmlRpcClientEvent : System.EventArgs
    {
        public string Message;
    }

    public class ClientHandler
    {
        private Thread ctThread;
        private TcpClient clientSocket;

        private bool _stopRequested;
        private bool _trheadRunning = false;

        public event XmlRpcClientEventReceivedDelegate OnEvent;

        public void startClient(TcpClient inClientSocket)
        {
            this.clientSocket = inClientSocket;
            this.ctThread = new Thread(ProcessHandling);
            this.ctThread.Start();
        }

        /// <summary>
        /// Waits in 100 ms steps while the reader thread still runs, giving up at the 1000 ms limit
        /// passed to TimeFunctions. If the thread is still blocked in Read after that, closing the
        /// socket makes Read fail, and the loop then sees the stop flag and exits.
        /// </summary>
        public void Stop()
        {
            _stopRequested = true;

            int tickEnd = Environment.TickCount;
            while (!TimeFunctions.IsTimeoutEllapsed(tickEnd, 1000) && _trheadRunning)
            {
                System.Threading.Thread.Sleep(100);
            }

            if (_trheadRunning && ctThread != null)
            {
                clientSocket?.Close();
            }
        }

        private void ProcessHandling()
        {
            _trheadRunning = true;
            byte[] incoming = new byte[clientSocket.ReceiveBufferSize];

            NetworkStream networkStream = clientSocket.GetStream();
            while (!_stopRequested &&  clientSocket.Connected)
            {
                try
                {
                    byte[] buffer2 = new byte[1024];

                    int bytesRead = networkStream.Read(buffer2, 0, buffer2.Length);
                    // A read of zero bytes means the peer closed the connection, so the loop ends.
                    if (bytesRead <= 0)
                        break;

                    String strForm = Encoding.UTF8.GetString(buffer2, 0, bytesRead);
                    if (strForm.Contains("listMethods"))
                    {
                        string answer = "<?xml version=\"1.0\" ?><methodResponse><params><param><value /></param></params></methodResponse>";
                        byte[] answerB = Encoding.UTF8.GetBytes(answer);

                        networkStream.Write(answerB, 0, answerB.Length);
                    }

                    OnEvent?.Invoke(new XmlRpcClientEvent()
                    {
                        Message = strForm
                    });
                }
                catch (Exception ex)
                {
                    // Read errors are only printed, and the loop keeps going until a stop is
                    // requested or the socket reports it is disconnected.
                    System.Console.WriteLine(" >> " + ex.ToString());
                }
            }

            _trheadRunning = false;
        }
    }
}
