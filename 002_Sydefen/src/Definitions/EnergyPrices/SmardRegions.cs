using System.ComponentModel;

namespace Sydefen.Definitions.EnergyPrices
{
    /// <summary>
    /// Market area of the SMARD data; the description is the area's name in the service's
    /// addresses.
    /// </summary>
    public enum SmardRegions
    {
        [Description("DE-LU")]
        DE_LU
    }
}
