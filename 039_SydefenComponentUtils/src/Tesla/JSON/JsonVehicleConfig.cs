namespace Sydefen.ComponentUtils.Tesla.JSON
{
    /// <summary>
    /// The answer of the vehicle config request: {"response": {...}}.
    /// </summary>
    public class JsonVehicleConfig
    {
        public JsonVehicleConfigResponse response { get; set; }
    }
}
