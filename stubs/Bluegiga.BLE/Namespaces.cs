// Stand-in for the namespaces of Bluegiga's BGLib (BLE dongle library). 039's iKettle controller imports
// Bluegiga.BLE.Events.Connection and Bluegiga.BLE.Events.GAP and calls nothing in them; these marker types only
// make the namespaces exist.
namespace Bluegiga.BLE.Events.Connection
{
    /// <summary>Marker: the BGLib connection events namespace. Nothing in the project calls into it.</summary>
    public static class ConnectionEventsNamespace
    {
    }
}

namespace Bluegiga.BLE.Events.GAP
{
    /// <summary>Marker: the BGLib GAP events namespace. Nothing in the project calls into it.</summary>
    public static class GapEventsNamespace
    {
    }
}
