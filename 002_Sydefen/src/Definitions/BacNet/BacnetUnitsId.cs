namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// The BACnet engineering units (ASHRAE 135 BACnetEngineeringUnits) the components name.
    /// </summary>
    public enum BacnetUnitsId
    {
        UNITS_NO_UNITS = 95
    }
}
