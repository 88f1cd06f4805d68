/*
 * Holds the PowerShade protocol codes: motor direction, limit positions, one-byte opcodes for the
 * main protocol and one-byte UDP opcodes. The opcodes number implicitly, so inserting or
 * reordering members shifts every later code. The two opcode sets are numbered independently:
 * Op_JogUp is 25 while UdpOp_JogUp is 3.
 */
using System.Net.Sockets;
using Sydefen.Resources;
using System.Net.NetworkInformation;

namespace Sydefen.Utils.PowerShade
{
    /// <summary>
    /// NORMAL = 0, REVERSE = 1, stored as ushort.
    /// </summary>
    public enum Direction_Code : ushort
    {
        NORMAL = 0,
        REVERSE,
    }

    /// <summary>
    /// Counted from Op_KeepAlive = 0, the values run to Op_Direction = 38; for example,
    /// Op_SetPosition is 10.
    /// </summary>
    public enum OP_CODES : byte
    {
        Op_KeepAlive = 0,
        Op_GetID,
        Op_GetStatus,
        Op_SetServer,
        Op_Reflash,
        Op_ColdStart,
        Op_KeyExchange,
        Op_SetTimeout,
        Op_FactoryCommand,
        Op_SetClock,
        Op_SetPosition,
        Op_SavePosition,
        Op_RecallPosition,
        Op_EraseSchedule,
        Op_AddSchedule,
        Op_EraseControllers,
        Op_AddController,
        Op_Beep,
        Op_EnterFactoryMode,
        Op_ExitFactoryMode,
        Op_RemoteCommand,
        Op_AddRemote,
        Op_RemoveRemote,
        Op_SendId,
        Op_GetHardwareId,
        Op_JogUp,
        Op_JogDown,
        Op_JogStop,
        Op_Pair,
        Op_UnPair,
        Op_GetGatewayMode,
        Op_SetRFID,
        Op_Reboot,
        Op_P2Button,
        Op_ReadModule,
        Op_LinkFeedback,
        Op_DotUp,
        Op_DotDown,
        Op_Direction
    }

    /// <summary>
    /// TOP_LIMIT 0, BOTTOM_LIMIT 1, MIDDLE_LIMIT 2.
    /// </summary>
    public enum Set_Limit_Codes : ushort
    {
        TOP_LIMIT = 0,
        BOTTOM_LIMIT,
        MIDDLE_LIMIT
    }

    /// <summary>
    /// The first block runs from 0 (GetSerialNumber) to 38 (GetPoeDebugInfoQuery). A second block
    /// starts at 0x80, giving EraseSchedule 128 through TestCommand 131.
    /// </summary>
    public enum UDP_OP_CODES : byte
    {
        UdpOp_GetSerialNumber = 0,
        UdpOp_SetEndStop,
        UdpOp_MoveToEndStop,
        UdpOp_JogUp,
        UdpOp_JogDown,
        UdpOp_JogStop,
        UdpOp_PairDevice,
        UdpOp_UnPairDevice,
        UdpOp_SetDirection,
        UdpOp_Beep,
        UdpOp_GetServerHostname,
        UdpOp_SetServerHostname,
        UdpOp_SetIpAddress,
        UdpOp_GetIpAddress,
        UdpOp_SetSerialNumber,
        UdpOp_GetAltServerHostname,
        UdpOp_SetAltServerHostname,
        UdpOp_SetCommandMode,
        UdpOp_SetLocalMode,
        UdpOp_SetWhiteListIp,
        UdpOp_GetGatewayMode,
        UdpOp_SetGatewayMode,
        UdpOp_P2Button,
        UdpOp_SetRFID,
        UdpOp_ColdStart,
        UdpOp_Commission,
        UdpOp_SetPosition,
        UdpOp_GetDebugInfo,
        UdpOp_ReadModule,
        UdpOp_GetStatus,
        UdpOp_ClearLimit,
        UdpOp_SaveLimit,
        UdpOp_FactoryCommand,
        UdpOp_PairDeviceHub,
        UdpOp_PairDeviceRemote,
        UdpOp_DotUp,
        UdpOp_DotDown,
        UdpOp_Direction,
        UdpOp_GetPoeDebugInfoQuery,
        UdpOp_EraseSchedule = 0x80,
        UdpOp_AddSchedule,
        UdpOp_DeviceCommand,
        UdpOp_TestCommand
    }
}
