// Stand-in for the namespace of the Windows Input Simulator library (WindowsInput). 027's light bar settings import
// it and call nothing in it; an internal marker type makes the namespace exist.
namespace WindowsInput
{
    internal static class NamespaceMarker { }
}
