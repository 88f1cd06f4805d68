/*
 * Copies a DALI channel's identity, location, device data, test state and failure flags between
 * DaliChannel and DaliChannelPacket. The two methods mirror each other, so a property added to one
 * type needs a matching line in both initializers to survive a round trip.
 */
using Sydefen.Definitions.Dali;

namespace Sydefen.DataPackets
{
    public static class DaliChannelConverter
    {
		public static DaliChannelPacket GetDaliChannelPacket(DaliChannel channel)
        {
            // Two names change on the way out: the channel's Description becomes the packet's Name
            // and GatewayName becomes Gateway; the test fields and all eight Failure flags keep
            // their names.
            DaliChannelPacket packet = new DaliChannelPacket
            {
                Id = channel.Id,
                Name = channel.Description,
                Floor = channel.Floor,
                Gateway = channel.GatewayName,
                GatewayType = channel.GatewayType,
                DeviceType = channel.DeviceType,
                DeviceId = channel.DeviceId,
                LuminaireManufacturerCode = channel.LuminaireManufacturerCode,
                Position = channel.Position,
                TestGroup = channel.TestGroup,
                IsRunningTest = channel.IsRunningTest,
                CurrentTestRunning = channel.CurrentTestRunning,
                LastOverallTestPassed = channel.LastOverallTestPassed,
                FailureBatteryError = channel.FailureBatteryError,
                FailureBatteryInsufficient = channel.FailureBatteryInsufficient,
                FailureCircuitError = channel.FailureCircuitError,
                FailureDurationTestFailed = channel.FailureDurationTestFailed,
                FailureDurationTestNotStarted = channel.FailureDurationTestNotStarted,
                FailureEmergencyLightingError = channel.FailureEmergencyLightingError,
                FailureFunctionTestFailed = channel.FailureFunctionTestFailed,
                FailureFunctionTestNotStarted = channel.FailureFunctionTestNotStarted
            };

            return packet;
        }
		
		public static DaliChannel GetDaliChannel(DaliChannelPacket packet)
        {
            // The reverse mapping lists the same twenty-one properties in a different order,
            // turning Name back into Description and Gateway back into GatewayName.
            DaliChannel channel = new DaliChannel
            {
                Id = packet.Id,
                Description = packet.Name,
                LuminaireManufacturerCode = packet.LuminaireManufacturerCode,
                Floor = packet.Floor,
                GatewayName = packet.Gateway,
                GatewayType = packet.GatewayType,
                DeviceId = packet.DeviceId,
                DeviceType = packet.DeviceType,
                Position = packet.Position,
                TestGroup = packet.TestGroup,
                IsRunningTest = packet.IsRunningTest,
                CurrentTestRunning = packet.CurrentTestRunning,
                LastOverallTestPassed = packet.LastOverallTestPassed,
                FailureBatteryError = packet.FailureBatteryError,
                FailureBatteryInsufficient = packet.FailureBatteryInsufficient,
                FailureCircuitError = packet.FailureCircuitError,
                FailureDurationTestFailed = packet.FailureDurationTestFailed,
                FailureDurationTestNotStarted = packet.FailureDurationTestNotStarted,
                FailureEmergencyLightingError = packet.FailureEmergencyLightingError,
                FailureFunctionTestFailed = packet.FailureFunctionTestFailed,
                FailureFunctionTestNotStarted = packet.FailureFunctionTestNotStarted
            };

			
            return channel;
        }
    }
}
