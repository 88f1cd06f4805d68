/*
 * Pairs a channel list with the register blocks that cover it; neither list is created here, so
 * both start as null.
 */
using Sydefen.Definitions.Modbus;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Modbus
{
    public class FunctionSpecificBlockInformation
    {
        public List<ModbusChannel> Channels;
        public List<RegisterBlock> RegisterBlocks;

    }
}
