namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// Commands to the Hue bridge: the increments of a group's brightness, hue and saturation;
    /// the state of a lamp or group, its effect or alert, a scene recalled. The component queues
    /// them under one name and sends them under another; both stand for one value.
    /// </summary>
    public enum Commands
    {
        INCBRI,
        INCHUE,
        INCSAT,
        SENDLAMPCOMMAND,
        SENDGROUPCOMMAND,
        SENDLAMPEFFECT,
        SENDGROUPEFFECT,
        SENDLAMPALARM,
        SENDGROUPALARM,
        SENDSCENECOMMAND,

        SENDGROUPINCBRIGHTNESSUP = INCBRI,
        SENDGROUPINCHUEUP = INCHUE,
        SENDGROUPINCSATTUARATIONUP = INCSAT,
        IncrementBrightnessValue = INCBRI,
        IncrementHueValue = INCHUE,
        IncrementSaturationValue = INCSAT,
        SetState = SENDLAMPCOMMAND,
        SetLightValues = SENDGROUPCOMMAND,
        LampSetEffect = SENDLAMPEFFECT,
        GroupSetEffect = SENDGROUPEFFECT,
        LampSetAlert = SENDLAMPALARM,
        GroupSetAlert = SENDGROUPALARM,
        SetSceneValue = SENDSCENECOMMAND
    }
}
