namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// Sender of FaultManagerToDisplayData; the display passes on to its views only what the
    /// fault manager sent.
    /// </summary>
    public enum FaultmanagerDataSender
    {
        FaultManager,
        Display
    }
}
