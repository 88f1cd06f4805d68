namespace Sydefen.Utils.Geolocation.OpenStreetMap
{
    /// <summary>
    /// One place of the OpenStreetMap search answer; the member names are the answer's JSON keys
    /// (coordinates come as text).
    /// </summary>
    public class LocationResult
    {
        public long osm_id;
        public string display_name;
        public string lat;
        public string lon;
    }
}
