// Stand-in for the namespace of IXXAT's VCI 4 .NET API (vcinet4). 039's Tesla controller imports it and calls
// nothing in it; this marker type only makes the namespace exist.
namespace vcinet4
{
    /// <summary>Marker: the VCI 4 namespace. Nothing in the project calls into it.</summary>
    public static class Vci4Namespace
    {
    }
}
