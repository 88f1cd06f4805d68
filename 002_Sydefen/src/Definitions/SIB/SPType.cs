namespace Sydefen.Definitions.SIB
{
    /// <summary>
    /// Kinds of the SIB component's numbered shared properties (outputs, inputs and monitor
    /// addresses 1..252 with a three-digit suffix, groups 1..99 with a two-digit suffix).
    /// </summary>
    public enum SPType
    {
        Output,
        Input,
        ReleaseOutput,
        BlockOutput,
        Monitor,
        Group,
        ReleaseGroup,
        BlockGroup
    }
}
