/*
 * Contract for driving a Lightware device: connect (returning the serial number), close, and
 * routing, mute, lock and video channel commands, with feedback also through four events. Each
 * switch and channel command returns a bool and hands out the device response, an error text and
 * the exact command string sent.
 */
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Lightware
{
    public interface ILightware
    {
        event DebugMessageReceivedDelegate OnDebugMessage;
        event ConnectionStateReceivedDelegate OnConnection;
        event PacketReceivedDelegate OnPacket;
        event StatusReceivedDelegate OnStatus;

        bool Connect(out string serialNumber, out string error, bool disableCyclicCheck = false);
        void Close();
        bool GetSerialNumber(out string serialNumber, out string error, out string sentCommand);
        bool SwitchMuteOutput(int output, bool muteState, out string response, out string error, out string sentCommand);
        bool SwitchLockOutput(int output, bool lockState, out string response, out string error, out string sentCommand);
        bool SwitchInputToOutput(int input, int output, out string response, out string error, out string sentCommand);
        bool SwitchInputToAllOutputs(int input, out string response, out string error, out string sentCommand);
        /// <summary>
        /// A dictionary holds each key once, so one batch cannot give the same key two targets.
        /// </summary>
        bool SwitchInputToOutputBatch(Dictionary<int, int> outputMapping, out string response, out string error, out string sentCommand);
        bool SetVideoChannel(int channel, out string response, out string error, out string sentCommand);
    }
}
