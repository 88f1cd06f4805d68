/*
 * Opens the client end of a two-way asynchronous named pipe and, once it is connected, passes
 * itself to a callback supplied by the caller that starts reading.
 */
using System;
using System.IO.Pipes;

namespace Sydefen.Utils.NamedPipeCommunication
{
    public class ClientPipe : BasicPipe
    {
        protected NamedPipeClientStream clientPipeStream;

        public ClientPipe(string serverName, string pipeName, Action<BasicPipe> asyncReaderStart)
        {
            this.asyncReaderStart = asyncReaderStart;
            clientPipeStream = new NamedPipeClientStream(serverName, pipeName,
                PipeDirection.InOut,
                PipeOptions.Asynchronous);
            this.pipeStream = clientPipeStream;
        }

        public void Connect()
        {
            clientPipeStream.Connect();
            // Reading starts only after Connect returns, so the reader never sees an unconnected
            // stream.
            asyncReaderStart(this);
        }
    }
}
