// Stand-in for the namespaces of the e!Sankey API (a program's COM automation API). 007's Loxone and Honeywell
// components import Ifu.eSankey.API and eSankey.API.Native.Abstraction and call nothing in them; these marker types
// only make the namespaces exist.
namespace Ifu.eSankey.API
{
    /// <summary>Marker: the e!Sankey API namespace. Nothing in the project calls into it.</summary>
    public static class ESankeyApiNamespace
    {
    }
}

namespace eSankey.API.Native.Abstraction
{
    /// <summary>Marker: the e!Sankey native abstraction namespace. Nothing in the project calls into it.</summary>
    public static class NativeAbstractionNamespace
    {
    }
}
