namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// How a door phone sends its DTMF tones: in the audio stream or as separate events. The
    /// values follow the softphone's own DTMF modes (Inband 0, Outband 1, SipInfo 2).
    /// </summary>
    public enum EibDtmfSignalingMode
    {
        Inband,
        Outband,
        SipInfo
    }
}
