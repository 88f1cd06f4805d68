using System;

namespace Sydefen.Definitions.Tesla
{
    /// <summary>
    /// Names of the data points of the cars: the car's name, its id at the cloud service, the group
    /// and the suffix, joined by "#" ("Model S#123#ChargeState#SpNameSuffixBatteryLevel"); the id
    /// leads a written data point back to its car.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetTaskSpName(TeslaVehicle vehicle, string spNameSuffix) { return GetSpName(vehicle, "Task", spNameSuffix); }

        public static string GetVehicleStatusSpName(TeslaVehicle vehicle, string spNameSuffix) { return GetSpName(vehicle, "VehicleState", spNameSuffix); }

        public static string GetDriverAndPositionSpName(TeslaVehicle vehicle, string spNameSuffix) { return GetSpName(vehicle, "DriveState", spNameSuffix); }

        public static string GetClimateStateSpName(TeslaVehicle vehicle, string spNameSuffix) { return GetSpName(vehicle, "ClimateState", spNameSuffix); }

        public static string GetChargeStateSpName(TeslaVehicle vehicle, string spNameSuffix) { return GetSpName(vehicle, "ChargeState", spNameSuffix); }

        public static string GetVehicleConfigSpName(TeslaVehicle vehicle, string spNameSuffix) { return GetSpName(vehicle, "VehicleConfig", spNameSuffix); }

        /// <summary>
        /// The car id of a data point's name (0 when the name holds none).
        /// </summary>
        public static long GetVehicleIdFromSpName(string spName)
        {
            string[] parts = (spName ?? "").Split('#');
            long id;
            if (parts.Length >= 4 && long.TryParse(parts[parts.Length - 3], out id))
            {
                return id;
            }
            return 0;
        }

        private static string GetSpName(TeslaVehicle vehicle, string group, string spNameSuffix)
        {
            return vehicle.Name + "#" + vehicle.VehicleId + "#" + group + "#" + spNameSuffix;
        }
    }
}
