/*
 * Serves one named-pipe connection. The constructor creates an asynchronous message-mode server
 * stream and starts waiting for a client; once one connects, it raises Connected and passes itself
 * to the reader-start callback.
 */
using System;
using System.IO;
using System.IO.Pipes;

namespace Sydefen.Utils.NamedPipeCommunication
{
    public class ServerPipe : BasicPipe
    {
        // named pipe:
        protected NamedPipeServerStream serverPipeStream;

        protected string PipeName { get; set; }

        public ServerPipe(string pipeName, Action<BasicPipe> asyncReaderStart)
        {
            this.asyncReaderStart = asyncReaderStart;
            PipeName = pipeName;
            // -1 allows the maximum number of server instances for this pipe name. Message mode
            // keeps each write as a separate message.
            serverPipeStream = new NamedPipeServerStream(pipeName, PipeDirection.InOut, -1, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            pipeStream = serverPipeStream;

            serverPipeStream.BeginWaitForConnection(new AsyncCallback(PipeConnected), null);
        }

        protected void PipeConnected(IAsyncResult ar)
        {
            // Completes the wait; if it failed, such as the stream having been disposed, no client
            // is connected and nothing further is done.
            try
            {
                serverPipeStream.EndWaitForConnection(ar);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (IOException)
            {
                return;
            }
            // Connected is raised before the reader-start callback runs, so handlers see the
            // connection first.
            Connected?.Invoke(this, new());

            asyncReaderStart(this);
        }

        public event EventHandler<EventArgs> Connected;
    }
}
