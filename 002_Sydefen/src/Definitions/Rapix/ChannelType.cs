using System;

namespace Sydefen.Definitions.Rapix
{
    /// <summary>
    /// Kind of a Rapix channel. A zone is a DALI zone, so Zone, DALI and ZoneInfo name one value
    /// (the component, the trimmer and the connection view each use another name); so do Scene and
    /// SceneInfo.
    /// </summary>
    [Serializable]
    public enum ChannelType
    {
        Zone = 0,
        DALI = Zone,
        ZoneInfo = Zone,
        Scene = 1,
        SceneInfo = Scene,
        OperatingProperty = 2,
        Flag = 3
    }
}
