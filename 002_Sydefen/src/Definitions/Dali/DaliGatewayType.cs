namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The gateway through which a DALI device is reached.
    /// </summary>
    public enum DaliGatewayType
    {
        ABB_DGNS1161,
        /// <summary>
        /// A DALI (version 1) gateway, as the test records name theirs.
        /// </summary>
        Dali1,

        // The gateways of the channel list editor.
        WAGO,
        DPT_CTR_C,
        Single_ABB_DGSX6411_Status,
        Single_DPT_237600_DALI_DIAG,
        DigiNET,

        // Gateways whose devices have their own communication points (one per device, not per
        // gateway): a 6-octet test result with test state, battery info and converter data
        // request (the instabus web interface), an 8-bit test trigger with a 3-octet result (the
        // instabus converters, the editor's INSTA), a 2-octet result. The versions of the DALI
        // component name each under several names.
        Helvar910,
        NotifierDigiDali,
        FigaroDaliBalanced,
        BokuGw,

        // The other gateways the DALI component treats on their own.
        NADALIFCDBT,
        LunatoneDiaLuxIoT,
        Rapix,
        EACN = Helvar910,
        cmEgw = Helvar910,
        EtsCorridorFunction = Helvar910,
        InstaWebInterface = Helvar910,
        NADALI2K = NotifierDigiDali,
        TPIbxGw = NotifierDigiDali,
        CytezaDaliGateway = NotifierDigiDali,
        INSTA = NotifierDigiDali,
        NADALIFCD = FigaroDaliBalanced,
        SecScan = FigaroDaliBalanced,
        CytezaDali_2f_Gateway = FigaroDaliBalanced,

        Insta = INSTA
    }
}
