using System;

namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// The service of a push notification sender and its settings: the Pushover application
    /// token and the retry interval and expiry (seconds) of its emergency messages, the Prowl
    /// application name and provider key, the redOne server (address, port, message source,
    /// escape sequences, encoding, channel name in the text) and the Sydefen portal (address,
    /// user, password, resend interval and expiry in seconds).
    /// </summary>
    [Serializable]
    public class ServiceConfiguration : ICloneable
    {
        public ServiceType Service { get; set; } = ServiceType.Pushover;

        public string PushoverApiToken { get; set; } = string.Empty;
        public int PushoverRetryInterval { get; set; } = 60;
        public int PushoverExpireTime { get; set; } = 3600;

        public string PrawlApplicationName { get; set; } = string.Empty;
        public string PrawlProviderKey { get; set; } = string.Empty;

        public string RedOneServer { get; set; } = string.Empty;
        public int RedOnePort { get; set; } = 8001;
        public string RedOneMessageSource { get; set; } = "Sydefen";
        public bool RedOneUseEscapeSequences { get; set; }
        public Encodings RedOneEncoding { get; set; } = Encodings.Windows1252;
        public bool RedOneAddChannelNameToMessage { get; set; }

        public string SydefenPortalserver { get; set; } = string.Empty;
        public string SydefenUser { get; set; } = string.Empty;
        public string SydefenPassword { get; set; } = string.Empty;
        public int SydefenResendInterval { get; set; }
        public int SydefenResendExpireTime { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
