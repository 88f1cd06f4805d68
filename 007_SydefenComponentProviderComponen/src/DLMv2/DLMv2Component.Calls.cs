using System;
using System.Collections.Generic;
using Sydefen.Definitions.ChargeHistoryBridge;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    /// <summary>
    /// The forms of the load management's members that its parts call and no part declares:
    /// the debug output with the named options of the later parts, the history read without
    /// printing it, and the suffix names the parts name by nameof.
    /// </summary>
    public partial class DLMv2Component
    {
        #region Suffixes named by nameof

        private const string SpSuffix_MeterSetLastPeriodValue = "SpSuffix_MeterSetLastPeriodValue";
        private const string SpSuffix_MeterConsumptionCurrentPeriod = "SpSuffix_MeterConsumptionCurrentPeriod";
        private const string SpSuffix_TransferedEnergyTotal = "SpSuffix_TransferedEnergyTotal";

        #endregion Suffixes named by nameof

        /// <summary>
        /// Debug output: an error (errorFlag) or a message for the file (toFile) also goes to the
        /// trace log; reactOnlyIfDebug and a verbose or log level above 1 make it verbose output.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool errorFlag = false, int verboseLevel = 1, bool reactOnlyIfDebug = false,
            bool toFile = false, int logLevel = 1)
        {
            PrintMessageToDebugSp(message, errorFlag || toFile, reactOnlyIfDebug || verboseLevel > 1 || logLevel > 1, Math.Max(verboseLevel, logLevel));
        }

        private void PrintMessageToDebugSp(string message)
        {
            PrintMessageToDebugSp(message, false, false);
        }

        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            PrintMessageToDebugSp(message, traceLog, false);
        }

        private SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> GetHistory(string id, bool isStationId)
        {
            return GetHistory(id, isStationId, false);
        }
    }
}
