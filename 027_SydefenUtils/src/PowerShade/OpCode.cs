namespace Sydefen.Utils.PowerShade
{
    /// <summary>
    /// Opcodes of the frames the gateway sends unasked. A status reply carries the opcode of the
    /// status request it answers (the wrapper's RequestStatus checks the same).
    /// </summary>
    public enum OpCode : byte
    {
        udpGetStatusReply = PowerShadeFrame.ModelPowerShade.UART_UDP_GET_STATUS
    }
}
