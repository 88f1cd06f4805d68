// Stand-in for the WSMBT component's COM wrapper namespace (MBTComWrapper). 007's DigitalStrom component imports
// the namespace but calls nothing in it; an internal marker type makes the namespace exist.
namespace MBTComWrapper
{
    internal static class NamespaceMarker { }
}
