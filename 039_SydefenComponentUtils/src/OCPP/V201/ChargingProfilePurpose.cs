using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Defines the purpose of the schedule transferred by this profile.
    /// </summary>    
    public enum ChargingProfilePurpose
    {
        /// <summary>
        /// The four purposes are distinct values; a profile has exactly one of them.
        /// </summary>
        ChargingStationExternalConstraints,

        ChargingStationMaxProfile,

        TxDefaultProfile,

        TxProfile
    }
}
