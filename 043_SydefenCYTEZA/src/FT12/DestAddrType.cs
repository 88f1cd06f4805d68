/*
 * Destination address kind: GROUP 0, INDIVIDUAL 1; the default value is GROUP.
 */
namespace Sydefen.CYTEZA.FT12
{
    public enum DestAddrType
    {
        GROUP = 0, INDIVIDUAL = 1
    }
}
