namespace Sydefen.Definitions.LightwareModular
{
    /// <summary>
    /// Whether a Lightware modular device (an extender endpoint) is a video input or output.
    /// </summary>
    public enum Types
    {
        Input,
        Output
    }
}
