using System;
using System.IO;
using NModbus.Message;

namespace NModbus.IO
{
    /// <summary>
    /// What the three framings share: the timeouts of the stream resource, the request/response
    /// exchange of a master (one at a time) and reading a fixed number of bytes.
    /// </summary>
    public abstract class ModbusTransport : IModbusTransport
    {
        private readonly object _syncLock = new object();

        protected ModbusTransport(IStreamResource streamResource, IModbusFactory modbusFactory)
        {
            StreamResource = streamResource ?? throw new ArgumentNullException(nameof(streamResource));
            ModbusFactory = modbusFactory;
        }

        public IStreamResource StreamResource { get; private set; }

        protected IModbusFactory ModbusFactory { get; }

        public int ReadTimeout
        {
            get { return StreamResource.ReadTimeout; }
            set { StreamResource.ReadTimeout = value; }
        }

        public int WriteTimeout
        {
            get { return StreamResource.WriteTimeout; }
            set { StreamResource.WriteTimeout = value; }
        }

        public IModbusMessage UnicastMessage(IModbusMessage request)
        {
            lock (_syncLock)
            {
                OnBeforeSend(request);
                Write(request);
                IModbusMessage response = ReadResponse(request);
                (request as IModbusRequest)?.ValidateResponse(response);
                return response;
            }
        }

        /// <summary>
        /// Called before a master's request is written (the IP framing numbers it here).
        /// </summary>
        protected virtual void OnBeforeSend(IModbusMessage request)
        {
        }

        public abstract IModbusMessage ReadRequest();

        /// <summary>
        /// Reads the response to a request.
        /// </summary>
        protected abstract IModbusMessage ReadResponse(IModbusMessage request);

        public abstract void Write(IModbusMessage message);

        /// <summary>
        /// Reads exactly count bytes; a stream that ends or fails before gives an IOException.
        /// </summary>
        protected byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = StreamResource.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException("Read resulted in 0 bytes returned.");
                read += n;
            }
            return buffer;
        }

        protected static IModbusMessage CreateMessage(byte[] frame)
        {
            ModbusMessage message = new ModbusMessage();
            message.Initialize(frame);
            return message;
        }

        protected IModbusFunctionService GetFunctionService(byte functionCode)
        {
            IModbusFunctionService service = ModbusFactory?.GetFunctionService((byte)(functionCode & 0x7F));
            if (service == null)
            {
                StreamResource.DiscardInBuffer();
                throw new IOException($"Function code {functionCode & 0x7F} is not supported: the frame length is unknown.");
            }
            return service;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                StreamResource?.Dispose();
                StreamResource = null;
            }
        }
    }
}
