namespace Sydefen.ComponentUtils.Wallbe
{
    /// <summary>
    /// The paths of the Wallbe cloud that the wrapper calls, below the API server of the
    /// connection (the token path below the authentication server).
    /// </summary>
    public static class WallbeController
    {
        public const string TokenPath = "/oauth/token";

        public const string ChargingStationsPath = "/charging-stations";

        public const string ChargingProcessesPath = "/charging-processes";

        /// <summary>
        /// Header that names the tenant of the account.
        /// </summary>
        public const string TenantHeader = "X-Tenant-Id";
    }
}
