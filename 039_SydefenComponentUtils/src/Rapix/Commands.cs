/*
 * Maps each Rapix category and each command of a category to the text held in its StringValue
 * attribute, so callers choose a member and use that text instead of typing strings. Categories
 * and commands are separate enums, with one command enum per category. Some members are second
 * names for another member's value and carry the same text.
 */
using System;

namespace Sydefen.ComponentUtils.Rapix
{
    public enum RapixCategories
    {

        [StringValue("system")]
        SYSTEM,

        [StringValue("zone")]
        ZONE,

        [StringValue("xiene")]
        XI_SCENES,

        [StringValue("xi_op_prop")]
        XI_OPERATING_PROPERTIES,

        [StringValue("xi_flag")]
        XI_FLAGS,

        [StringValue("device")]
        DEVICE,

        [StringValue("dali")]
        DALI,

        // The names the component's message handler uses for the same categories.
        [StringValue("zone")]
        Zone = ZONE,

        /// <summary>
        /// An alias has the same numeric value as its target, so the two cannot be told apart once
        /// stored. Both carry the same text, so the result is the same whichever name a value
        /// resolves to.
        /// </summary>
        [StringValue("xiene")]
        XieneSceneSettings = XI_SCENES,

        [StringValue("xi_op_prop")]
        OperatingProperties = XI_OPERATING_PROPERTIES,

        [StringValue("xi_flag")]
        Flags = XI_FLAGS,

        [StringValue("dali")]
        Dali = DALI,

    }

    public enum RapixSystemCommands
    {
        [StringValue("login")]
        LOGIN,

        [StringValue("get_time")]
        GET_TIME,

        [StringValue("get_property")]
        GET_PROPERTY,
    }

    public enum RapixZoneCommands
    {
        [StringValue("on")]
        ON,

        [StringValue("off")]
        OFF,

        [StringValue("min")]
        MIN,

        /// <summary>
        /// Member names need not match the text. LEVEL, COLOR, SET_EVENTS and SET_EXTENDED_STATUS
        /// carry texts that differ from their names, so the attribute text, not the name, is the
        /// command string.
        /// </summary>
        [StringValue("fade_to_level")]
        LEVEL,

        [StringValue("fade_to_color")]
        COLOR,

        [StringValue("up")]
        UP,

        [StringValue("down")]
        DOWN,

        [StringValue("up_on")]
        UP_ON,

        [StringValue("down_off")]
        DOWN_OFF,

        [StringValue("nudge")]
        NUDGE,

        [StringValue("fade_time")]
        FADE_TIME,

        [StringValue("get_status")]
        GET_STATUS,

        [StringValue("get_version")]
        GET_VERSION,

        [StringValue("get_list")]
        GET_LIST,

        [StringValue("get_members")]
        GET_MEMBERS,

        [StringValue("events")]
        SET_EVENTS,

        [StringValue("extended")]
        SET_EXTENDED_STATUS,

        [StringValue("set_zone_range")]
        SET_ZONE_RANGE,
    }

    public enum RapixXieneCommands
    {
        [StringValue("get_list")]
        GET_LIST,

        [StringValue("set")]
        SET,

        [StringValue("off")]
        OFF,

        [StringValue("nudge")]
        NUDGE,

        [StringValue("offset")]
        OFFSET,

        [StringValue("get_status")]
        GET_STATUS,

        [StringValue("events")]
        SET_EVENTS,

        [StringValue("store_current_levels")]
        STORE,
    }

    public enum RapixXiOperatingPropertiesCommands
    {
        [StringValue("get_list")]
        GET_LIST,

        [StringValue("set")]
        SET,

        [StringValue("get_status")]
        GET_STATUS,

        [StringValue("events")]
        SET_EVENTS,
    }

    public enum RapixXiFlagCommands
    {
        [StringValue("get_group_list")]
        GET_GROUP_LIST,

        [StringValue("get_flag_list")]
        GET_FLAG_LIST,

        [StringValue("set")]
        SET,

        [StringValue("get_status")]
        GET_STATUS,

        [StringValue("events")]
        SET_EVENTS,
    }

    public enum RapixDeviceCommands
    {
        [StringValue("reporting")]
        REPORTING,
    }

    public enum RapixDaliCommands
    {
        [StringValue("get_status_list")]
        GET_STATUS,
    }

    /// <summary>
    /// The explicit values 0 to 2 fix each state's number, whatever the order of declaration.
    /// </summary>
    public enum RapixReportingStates
    {
        Disabled = 0,
        Enables = 1,
        Single = 2,
    }

    /// <summary>
    /// The signature for handlers that receive a RapixEventReceivedEventArgs.
    /// </summary>
    public delegate void RapixEventDelegate(RapixEventReceivedEventArgs Args);

}
