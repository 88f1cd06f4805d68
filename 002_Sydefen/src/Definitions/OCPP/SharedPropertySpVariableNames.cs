namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// Suffixes of the OCPP component's shared properties of a station (see HelperFunctions): the
    /// station's local list version and the requests written to the station.
    /// </summary>
    public static class SharedPropertySpVariableNames
    {
        public const string SpNameSuffixLocalListVersion = "SpNameSuffixLocalListVersion";
        public const string SpNameSuffixRequestCancelReservation = "SpNameSuffixRequestCancelReservation";
        public const string SpNameSuffixRequestClearCache = "SpNameSuffixRequestClearCache";
        public const string SpNameSuffixRequestClearProfiles = "SpNameSuffixRequestClearProfiles";
        public const string SpNameSuffixRequestCompositeSchedule = "SpNameSuffixRequestCompositeSchedule";
        public const string SpNameSuffixRequestFWUpdate = "SpNameSuffixRequestFWUpdate";
        public const string SpNameSuffixRequestGetLocalListVersion = "SpNameSuffixRequestGetLocalListVersion";
        public const string SpNameSuffixRequestRemoteStartTransaction = "SpNameSuffixRequestRemoteStartTransaction";
        public const string SpNameSuffixRequestRemoteStopTransaction = "SpNameSuffixRequestRemoteStopTransaction";
        public const string SpNameSuffixRequestReserveNow = "SpNameSuffixRequestReserveNow";
        public const string SpNameSuffixRequestReserveNowSetId = "SpNameSuffixRequestReserveNowSetId";
        public const string SpNameSuffixRequestResetHard = "SpNameSuffixRequestResetHard";
        public const string SpNameSuffixRequestResetSoft = "SpNameSuffixRequestResetSoft";
        public const string SpNameSuffixRequestSendLocalList = "SpNameSuffixRequestSendLocalList";
        public const string SpNameSuffixRequestTemoraryForceFreeCharge = "SpNameSuffixRequestTemoraryForceFreeCharge";
        public const string SpNameSuffixRequestUnlockConnector = "SpNameSuffixRequestUnlockConnector";
        public const string SpNameSuffixRequesttSetAvailable = "SpNameSuffixRequesttSetAvailable";
    }
}
