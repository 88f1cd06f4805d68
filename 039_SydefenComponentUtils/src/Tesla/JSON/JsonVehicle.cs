namespace Sydefen.ComponentUtils.Tesla.JSON
{
    /// <summary>
    /// One car of the vehicle list: its ids, name, state ("online", "asleep") and options.
    /// </summary>
    public class JsonVehicle
    {
        public long id { get; set; }

        public long vehicle_id { get; set; }

        public string vin { get; set; }

        public string display_name { get; set; }

        public string state { get; set; }

        public object option_codes { get; set; }

        public object calendar_enabled { get; set; }
    }
}
