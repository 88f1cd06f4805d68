using System;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The VoIP settings of a client machine or door phone, handed between the settings window
    /// and the component that applies them.
    /// </summary>
    [Serializable]
    public class VoipConfigurationContainer
    {
    }
}
