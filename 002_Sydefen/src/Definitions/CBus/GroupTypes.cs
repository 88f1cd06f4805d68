namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// What a C-Bus group is to the component: a dimmed light (on/off, dim, ramp), a switched
    /// light, a shutter (position, angle, up/down, stop), a network variable of the enable
    /// application, a trigger group (actions, min, max, indicator kill), or a clock; UNKNOWN
    /// while the project import has not decided.
    /// </summary>
    public enum GroupTypes
    {
        UNKNOWN,
        Lighting,
        Switching,
        Shutter,
        NetworkVariable,
        Trigger,
        CLOCK
    }
}
