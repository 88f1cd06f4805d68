using System;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions.OCPP;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// Names and helpers of the OCPP component that its other parts call: the keys of the runtime
    /// store and of shared properties taken by nameof, the debug prefix and the authorization asked
    /// again for a connector whose transaction could not be resumed.
    /// </summary>
    public partial class OCPPComponent
    {
        /// <summary>
        /// Names taken by nameof: runtime store groups (RuntimeValuesStore) and shared property
        /// suffixes.
        /// </summary>
        private enum _Keys
        {
            CurrentTransactions,
            ExternalMeterCurrentValues,
            ExternalMeterLastPeriodValues,
            TotalEnergyMeters,
            SpNameSuffixChargePowerPlot,
            SpNameSuffixChargePowerPlotHttp,
            SpNameSuffixConnected,
            SpNameSuffixMeterConsumptionCurrentPeriod,
            SpNameSuffixMeterConsumptionLastPeriod,
            SpNameSuffixMeterSetLastPeriodValue,
        }

        /// <summary>
        /// The names of the runtime store groups of the local authorization lists.
        /// </summary>
        private static class RuntimeStates
        {
            public const string PerChannelListsStoreName = "PerChannelLists";
            public const string PerChannelGlobalListVersionsStoreName = "PerChannelGlobalListVersions";
            public const string PerChannelLocalListVersionsStoreName = "PerChannelLocalListVersions";
        }

        // Taken by nameof only: the runtime store groups of the local authorization lists.
        private const string PerChannelLists = RuntimeStates.PerChannelListsStoreName;
        private const string PerChannelGlobalListVersions = RuntimeStates.PerChannelGlobalListVersionsStoreName;
        private const string PerChannelLocalListVersions = RuntimeStates.PerChannelLocalListVersionsStoreName;

        /// <summary>
        /// The head of a message that concerns no single station.
        /// </summary>
        private string GetDebugPrefix()
        {
            return "OCPP ";
        }

        /// <summary>
        /// Authorizes the id tag again for the connector (as an Authorize of the station would)
        /// and, when accepted, asks the station to start the transaction; else the connector's
        /// waiting id tag is dropped.
        /// </summary>
        private void RequestAccessAuthorization(ChargePoint chargePoint, int connectorId, string idTag, string accountNumber, string reason)
        {
            OCPPChannel channel = chargePoint?.channel;
            if (channel == null || string.IsNullOrEmpty(idTag) || _ocpp == null)
                return;
            try
            {
                bool accepted = CheckAuthorization(channel, chargePoint.Serial, idTag.ToUpper(), out long _, out IdTagInfoStatus status, out DateTime _);
                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connectorId)} (RequestAccessAuthorization) {idTag} ({accountNumber}) {reason} -> {status}", false, true);
                if (accepted && _ocpp.RemoteStartTransaction(chargePoint, connectorId, idTag, null, out RemoteStartTransactionResponse _, out string error))
                    return;
                channel.Connectors[connectorId].CurrentIdTag = "";
                channel.Connectors[connectorId].TransactionStarted = false;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connectorId)} (RequestAccessAuthorization) Exception: {ex.Message}", true, false);
            }
        }
    }
}
