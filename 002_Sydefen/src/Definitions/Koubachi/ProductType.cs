namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// Koubachi products a device channel can be.
    /// </summary>
    public enum ProductType
    {
        PlantSensor,
        PlantPartner,
        S_1000_B,
        HOME_PLUS,
        PROF,
        CONNECTOR_ADDITIONAL_SENSOR
    }
}
