// Stand-in for the namespaces of the e!Sankey API (a program's COM automation API). 007's Loxone and Honeywell
// components import Ifu.eSankey.API and eSankey.API.Native.Abstraction and call nothing in them; internal marker types
// make the namespaces exist.
namespace Ifu.eSankey.API
{
    internal static class NamespaceMarker { }
}

namespace eSankey.API.Native.Abstraction
{
    internal static class NamespaceMarker { }
}
