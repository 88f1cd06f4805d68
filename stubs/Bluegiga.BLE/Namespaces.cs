// Stand-in for the namespaces of Bluegiga's BGLib (BLE dongle library). 039's iKettle controller imports
// Bluegiga.BLE.Events.Connection and Bluegiga.BLE.Events.GAP and calls nothing in them; internal marker types make the
// namespaces exist.
namespace Bluegiga.BLE.Events.Connection
{
    internal static class NamespaceMarker { }
}

namespace Bluegiga.BLE.Events.GAP
{
    internal static class NamespaceMarker { }
}
