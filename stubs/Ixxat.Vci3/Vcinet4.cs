// Stand-in for the namespace of IXXAT's VCI 4 .NET API (vcinet4). 039's Tesla controller imports it and calls
// nothing in it; an internal marker type makes the namespace exist.
namespace vcinet4
{
    internal static class NamespaceMarker { }
}
