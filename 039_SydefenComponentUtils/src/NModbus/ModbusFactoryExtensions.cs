using NModbus.IO;

namespace NModbus
{
    /// <summary>
    /// Shortcuts for a serial master over a stream resource.
    /// </summary>
    public static class ModbusFactoryExtensions
    {
        /// <summary>
        /// Creates a master with RTU framing over the stream resource.
        /// </summary>
        public static IModbusSerialMaster CreateRtuMaster(this IModbusFactory factory, IStreamResource streamResource)
        {
            return factory.CreateMaster(factory.CreateRtuTransport(streamResource));
        }

        /// <summary>
        /// Creates a master with ASCII framing over the stream resource.
        /// </summary>
        public static IModbusSerialMaster CreateAsciiMaster(this IModbusFactory factory, IStreamResource streamResource)
        {
            return factory.CreateMaster(factory.CreateAsciiTransport(streamResource));
        }
    }
}
