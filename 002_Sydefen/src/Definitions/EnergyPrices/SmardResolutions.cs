using System.ComponentModel;

namespace Sydefen.Definitions.EnergyPrices
{
    /// <summary>
    /// Time resolution of the SMARD data; the description is its name in the service's addresses.
    /// </summary>
    public enum SmardResolutions
    {
        [Description("hour")]
        Hourly
    }
}
