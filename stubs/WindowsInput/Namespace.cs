// Stand-in for the namespace of the Windows Input Simulator library (WindowsInput). 027's light bar settings import
// it and call nothing in it; this marker type only makes the namespace exist.
namespace WindowsInput
{
    /// <summary>Marker: the WindowsInput namespace. Nothing in the project calls into it.</summary>
    public static class InputSimulatorNamespace
    {
    }
}
