using System;
using System.IO.Pipes;
using System.Text;

namespace Sydefen.Utils.NamedPipeCommunication
{
    /// <summary>
    /// Base of the two ends of a named pipe: the stream, the callback that starts reading once
    /// the pipe is connected (given to the constructor of ServerPipe and ClientPipe), reading in
    /// the background (bytes or UTF-8 text, each read reported as PipeEventArgs), writing and
    /// closing.
    /// </summary>
    public abstract class BasicPipe
    {
        protected PipeStream pipeStream;

        protected Action<BasicPipe> asyncReaderStart;

        public event EventHandler<PipeEventArgs> DataReceived;

        public event EventHandler<EventArgs> PipeClosed;

        /// <summary>
        /// Reads in the background until the other end closes; each read is raised as bytes.
        /// </summary>
        public void StartByteReaderAsync()
        {
            byte[] buffer = new byte[4096];
            pipeStream.BeginRead(buffer, 0, buffer.Length, ar =>
            {
                int len = EndRead(ar);
                if (len > 0)
                {
                    DataReceived?.Invoke(this, new PipeEventArgs(buffer, len));
                    StartByteReaderAsync();
                }
            }, null);
        }

        /// <summary>
        /// As StartByteReaderAsync, each read raised as UTF-8 text.
        /// </summary>
        public void StartStringReaderAsync()
        {
            byte[] buffer = new byte[4096];
            pipeStream.BeginRead(buffer, 0, buffer.Length, ar =>
            {
                int len = EndRead(ar);
                if (len > 0)
                {
                    DataReceived?.Invoke(this, new PipeEventArgs(Encoding.UTF8.GetString(buffer, 0, len)));
                    StartStringReaderAsync();
                }
            }, null);
        }

        public void WriteBytes(byte[] data)
        {
            pipeStream.Write(data, 0, data.Length);
            pipeStream.Flush();
        }

        public void WriteString(string text)
        {
            WriteBytes(Encoding.UTF8.GetBytes(text));
        }

        public void Close()
        {
            pipeStream.Close();
        }

        /// <summary>
        /// Ends a read; 0 when the pipe was closed (then PipeClosed is raised).
        /// </summary>
        private int EndRead(IAsyncResult ar)
        {
            int len = 0;
            try
            {
                len = pipeStream.EndRead(ar);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (System.IO.IOException)
            {
            }
            if (len == 0)
            {
                PipeClosed?.Invoke(this, EventArgs.Empty);
            }
            return len;
        }
    }
}
