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
        FILT
    }
}
