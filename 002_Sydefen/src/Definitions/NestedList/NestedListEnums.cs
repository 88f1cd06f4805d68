namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// The kind of a node of a nested list: the list itself (its root), a group of nodes, or a
    /// control. The editor shows them by their numbers (0 root, 1 group, 2 control).
    /// </summary>
    public enum NestedListNodeType
    {
        Root = 0,
        Group = 1,
        Control = 2,

        /// <summary>The name the component looks the root up by.</summary>
        root = Root,
    }

    /// <summary>
    /// The kind of a control node. The editor offers them by their numbers (0 to 9; 10 none) under
    /// the short names; the component tells them apart by the long names, which are the same
    /// values.
    /// </summary>
    public enum NestedListControlType
    {
        Switch = 0,
        Dimmer = 1,
        Jalousie = 2,
        RTR = 3,
        Action = 4,
        Cam = 5,
        ColorShow = 6,
        SwitchText = 7,
        DoorPhone = 8,
        Calendar = 9,
        None = 10,

        SWITCHBUTTON_CONTROL = Switch,
        DIMMERCONTROLLER_CONTROL = Dimmer,
        JALOUSIE_CONTROL = Jalousie,
        RTR_PROFIL_CONTROL = RTR,
        VALUE_ACTION = Action,
        COLORSHOW_CONTROL = ColorShow,
        CTRLTEXT_CONTROL = SwitchText,
        SIMPLECALENDAR_CONTROL = Calendar,
    }

    /// <summary>
    /// What a channel of a control node carries; the channel's shared property is named after
    /// the control's path and the text in brackets.
    /// </summary>
    public enum SharedPropertyType
    {
        /// <summary>Switch: the state it reports ("#State").</summary>
        SP_CTRL_BOOL_STATE,
        /// <summary>Switch: the value it switches to ("#Switch").</summary>
        SP_CTRL_BOOL_SWITCH,
        /// <summary>Dimmer: the value it reports ("#Status Input").</summary>
        DIMMERCONTROLLER_SP_VALUE,
        /// <summary>Dimmer: the value it is set to ("#Value On").</summary>
        DIMMERCONTROLLER_SP_VALUEON,
        /// <summary>Jalousie: up (false) or down (true) ("#Up Down").</summary>
        JALOUSIE_SP_DIRECTION,
        /// <summary>Jalousie: a short hit stops it ("#Stop").</summary>
        JALOUSIE_SP_HIT,
        /// <summary>Room temperature profile: the heating state, as number ("#SwitState").</summary>
        SP_CTRL_RTPROFIL_SWITCH,
        /// <summary>Room temperature profile: the nominal temperature reported ("#Nominal Temperature").</summary>
        SP_CTRL_TEMP_NOMINAL,
        /// <summary>Room temperature profile: the measured temperature ("#Current Temperature").</summary>
        SP_CTRL_TEMP_CURRENT,
        /// <summary>Room temperature profile: the base nominal temperature ("#Base Nominal Temperature").</summary>
        SP_CTRL_TEMP_BNOMINAL,
        /// <summary>Room temperature profile: sent on entering comfort ("#Comfort Value On").</summary>
        SP_CTRL_TEMP_COMFORTON,
        /// <summary>Room temperature profile: sent on leaving comfort ("#Comfort Value Off").</summary>
        SP_CTRL_TEMP_COMFORTOFF,
        /// <summary>Room temperature profile: sent on entering night ("#Night On").</summary>
        SP_CTRL_TEMP_NIGHTON,
        /// <summary>Room temperature profile: sent on leaving night ("#Night Off").</summary>
        SP_CTRL_TEMP_NIGHTOFF,
        /// <summary>Room temperature profile: sent on entering standby ("#Standby Value On").</summary>
        SP_CTRL_TEMP_STANDBYON,
        /// <summary>Room temperature profile: sent on leaving standby ("#Standby Value Off").</summary>
        SP_CTRL_TEMP_STANDBYOFF,
        /// <summary>Action: the value it sends ("#Value").</summary>
        SP_CTRL_VALUE_ACTION,
        /// <summary>Colour show: the data exchanged with the colour show ("#ColorShow").</summary>
        SP_CTRL_COLORSHOW,
        /// <summary>Switch text: the value shown ("#Display Value").</summary>
        SWITCHTEXT_CONTROL_SP_DISPLAYVALUE,
        /// <summary>Switch text: on or off ("#Text State").</summary>
        SWITCHTEXT_CONTROL_SP_STATE,
        /// <summary>Simple calendar: the data exchanged with the calendar ("#Calendar").</summary>
        SP_CTRL_CALENDAR_APPOINTMENT,
    }

    /// <summary>
    /// The kind of stream of a camera control; Invalid while none is chosen.
    /// </summary>
    public enum CameraType
    {
        Invalid = -1,
    }
}
