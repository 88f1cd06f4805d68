namespace Sydefen.Definitions.MultiStateFanSwitch
{
    /// <summary>
    /// Stage of a multi-state fan switch: automatic, off or one of the three speeds.
    /// </summary>
    public enum MultiStateFanSwitchState
    {
        /// <summary>
        /// No stage known.
        /// </summary>
        __NONE,
        AutoState,
        OffState,
        StateI,
        StateII,
        StateIII,

        /// <summary>
        /// The view's names of the same states.
        /// </summary>
        Undefined = __NONE,
        Auto = AutoState,
        IState = StateI,
        IIState = StateII,
        IIIState = StateIII,

        /// <summary>
        /// The switch control's names of the same states.
        /// </summary>
        AUTO = AutoState,
        O = OffState,
        Istate = StateI,
        IIstate = StateII,
        IIIstate = StateIII
    }
}
