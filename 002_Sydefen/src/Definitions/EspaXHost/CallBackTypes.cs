using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// How the called party may call back (none, phone, phone with voice channel, by the nurse call interface with its variants).
    /// </summary>
    public enum CallBackTypes
    {
        [Description("NONE")]
        None,
        [Description("PHONE")]
        Phone,
        [Description("PHONE-VC")]
        PhoneVc,
        [Description("NC-IF")]
        NcIf,
        [Description("NC-IF-DTHRU")]
        NcIfDthru,
        [Description("NC-IF-DTMF")]
        NcIfDtmf,
        [Description("NC-IF-PREP")]
        NcIfPrep,
    }
}
