namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// What the forecast of one panel group is asked with: time-out (s), API key, the site's
    /// position and the panels' declination, azimuth and installed power (W).
    /// </summary>
    public class RequestSettings
    {
        public RequestSettings(int timeout, string apiKey, double longitude, double latitude, double declination, double azimuth, double installedPower)
        {
            Timeout = timeout;
            ApiKey = apiKey;
            Longitude = longitude;
            Latitude = latitude;
            Declination = declination;
            Azimuth = azimuth;
            InstalledPower = installedPower;
        }

        public int Timeout { get; set; }

        public string ApiKey { get; set; }

        public double Longitude { get; set; }

        public double Latitude { get; set; }

        public double Declination { get; set; }

        public double Azimuth { get; set; }

        public double InstalledPower { get; set; }
    }
}
