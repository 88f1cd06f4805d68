using System;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// A video codec of a door phone by its name, and whether it is enabled.
    /// </summary>
    [Serializable]
    public class VoipVideoCodecInfo
    {
        public string Name { get; set; }

        public bool IsSelected { get; set; }
    }
}
