/*
 * Direction of a Modbus point access; Read is 0, the default.
 */
namespace Sydefen.ComponentUtils.Modbus
{
    public enum PointOperation
    {
        Read,
        Write,
    }
}
