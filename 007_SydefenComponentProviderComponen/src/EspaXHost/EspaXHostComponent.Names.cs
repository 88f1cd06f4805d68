using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.EspaXHost
{
    /// <summary>
    /// The names of the ESPA-X host's own shared properties (as its property descriptions name
    /// them) and the one-argument form of its debug output, which no file held.
    /// </summary>
    public partial class EspaXHostComponent : SydefenComponent, IDataStoreAccess
    {
        private const string cs_in_out_active = "Active";
        private const string cs_out_DriverDebugInfo = "DebugInfo";
        private const string cs_out_DriverDebugError = "DebugError";
        private const string cs_out_DriverState = "DriverState";
        private const string cs_out_DebugMessageReceivedLog = "DebugMessageLog";
        private const string cs_out_DebugMessageSentLog = "DebugMessageSentLog";
        private const string cs_out_RequestErrorTrigger = "RequestErrorTrigger";
        private const string cs_out_ErrorIndicationTrigger = "ErrorIndicationTrigger";
        private const string cs_out_ErrorIndicationCode = "ErrorIndicationCode";
        private const string cs_out_ErrorIndicationCodeDescription = "ErrorIndicationCodeDescription";
        private const string cs_out_ErrorIndicationReason = "ErrorIndicationReason";
        private const string cs_out_ErrorIndicationInfo = "ErrorIndicationInfo";
        private const string cs_out_SystemStateHotStandby = "SystemStateHotStandby";
        private const string cs_out_SystemStateHealth = "SystemStateHealth";
        private const string cs_out_SystemStateHealthNoData = "SystemStateHealthNoData";
        private const string cs_out_SystemStateHealthOk = "SystemStateHealthOk";
        private const string cs_out_SystemStateHealthOutOfService = "SystemStateHealthOutOfService";
        private const string cs_out_SystemStateHealthProblem = "SystemStateHealthProblem";
        private const string cs_out_SystemStateLoad = "SystemStateLoad";
        private const string cs_out_SystemStateLoadFull = "SystemStateLoadFull";
        private const string cs_out_SystemStateLoadHeavy = "SystemStateLoadHeavy";
        private const string cs_out_SystemStateLoadLow = "SystemStateLoadLow";
        private const string cs_out_SystemStateLoadMedium = "SystemStateLoadMedium";
        private const string cs_out_SystemStateLoadNo = "SystemStateLoadNo";
        private const string cs_out_SystemStateLoadNormal = "SystemStateLoadNormal";
        private const string cs_out_SystemStateLoadOverload = "SystemStateLoadOverload";
        private const string cs_out_SystemStateLoadUnknown = "SystemStateLoadUnknown";

        /// <summary>
        /// An information (not an error) on the debug output.
        /// </summary>
        private void PrintMessageToDebugSp(string message)
        {
            PrintMessageToDebugSp(message, false);
        }
    }
}
