namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// Whether a door phone's media is encrypted (SRTP). Stored in the settings by name, so each
    /// name keeps its own value.
    /// </summary>
    public enum EibSRTPMode
    {
        None,
        Force,
        Prefer,
        Mandatory,
        Optional,
        MBYOptional,
        Default,
        Disable
    }
}
