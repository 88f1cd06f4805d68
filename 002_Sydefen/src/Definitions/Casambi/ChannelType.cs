using System;

namespace Sydefen.Definitions.Casambi
{
    /// <summary>
    /// Level of a Casambi channel in the channel tree (site, network, group, unit, scene, and a
    /// unit's function). The trimmer and the connection info creator name the same levels by the
    /// kind of data points they carry; those names are the same values.
    /// </summary>
    [Serializable]
    public enum ChannelType
    {
        Site,
        Network,
        Group,
        Unit,
        Scene,
        Function,

        /// <summary>
        /// A unit's function (dimmer, vertical, CCT, colour source, colour, white) as the component names it.
        /// </summary>
        Control = Function,

        // The trimmer's names.
        stdonoff = Scene,
        stdvalue = Network,
        light = Group,
        state = Unit,
        level = Function,

        // The connection info creator's names.
        MonostableSwitch = Network,
        FlaggedSlot = Unit,
        Heartbeat = Scene,
        Text = Group,
        Slider = Function,
    }
}
