using System;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// A channel of a Modbus master component: one value at a register address of a device. The
    /// register update events carry it; its settings come with the master component wrapper that
    /// reads them.
    /// </summary>
    [Serializable]
    public class ModbusChannel
    {
    }
}
