// Stand-in for the WSMBT component's COM wrapper namespace (MBTComWrapper). 007's DigitalStrom component imports
// the namespace but calls nothing in it; this marker type only makes the namespace exist.
namespace MBTComWrapper
{
    /// <summary>Marker: the namespace of the WSMBT COM wrapper. Nothing in the project calls into it.</summary>
    public static class ComWrapperNamespace
    {
    }
}
