namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// A phase of a channel's currents; All is the value that stands for all phases together.
    /// The numbers are the index the phase's data points carry (1 to 3). Each row of names is
    /// one value.
    /// </summary>
    public enum Phases
    {
        All = 0,
        ALL = All,
        L1 = 1,
        Ph1x_230V = L1,
        L2 = 2,
        Ph2x_230V = L2,
        L3 = 3,
        Ph3x_230V = L3,
    }
}
