namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// The service a push notification sender sends through. The component, its trimmer, its
    /// connection info and its editors name some services otherwise; those names are aliases of
    /// the same values.
    /// </summary>
    public enum ServiceType
    {
        Pushover = 0,
        Prowl = 1,
        redOne = 2,
        SydefenPortal = 3,
        Switchboard = 4,
        Ifttt = 5,
        HomeServer = 6,
        ConfigurableHttpSender = 7,
        DartIoT = 8,
        PRO = 9,
        PLUS = 10,
        ASSISTANT = 11,

        pushsafer = Pushover,
        prowl = Prowl,
        redone = redOne,
        RedOne = redOne,
        RED_ONE = redOne,
        Sydefen = SydefenPortal
    }
}
