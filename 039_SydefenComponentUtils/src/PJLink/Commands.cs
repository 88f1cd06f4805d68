namespace Sydefen.ComponentUtils.PJLink
{
    public enum Commands
    {
        /// <summary>
        /// Undefined is value 0; the other members are the four-letter command names sent as is.
        /// </summary>
        Undefined,
        POWR,
        INPT,
        AVMT,
        SVOL,
        FREZ,
        CLSS,
        ERST,
        LAMP,
        NAME,
        INF1,
        INF2,
        INFO,
        SNUM,
        SVER,
        IRES,
        RRES,
        FILT,

        /// <summary>
        /// The component's names of the same commands; on the wire a command is always sent by
        /// its four-letter name (PJLinkWrapper.CommandCode).
        /// </summary>
        Unknown = Undefined,
        Power = POWR,
        Input = INPT,
        MuteUnmute = AVMT,
        VolumeIncDec = SVOL,
        Freeze = FREZ,
        Infomation = CLSS,
        Name = NAME,
        InformationManufacturerName = INF1,
        InformationModelName = INF2,
        InformationOtherInformation = INFO,
        Information_Serial = SNUM,
        Information_Software = SVER,
        InputResolution = IRES
    }
}
