using System;

namespace Sydefen.ComponentUtils.PushNotificationSender.Prowl
{
    /// <summary>
    /// Settings of a Prowl client: the users' API keys (comma separated), the application name
    /// shown with the notifications, the provider key (optional) and the API's address.
    /// </summary>
    public class ProwlClientConfiguration
    {
        public string ApiKeychain { get; set; } = string.Empty;
        public string ApplicationName { get; set; } = string.Empty;
        public string ProviderKey { get; set; } = string.Empty;
        public string BaseUrl { get; set; } = "https://api.prowlapp.com/publicapi";

        /// <summary>
        /// Throws ArgumentException when a setting the API needs is missing or too long (API key,
        /// application name of at most 256 characters, the address).
        /// </summary>
        public void Validate()
        {
            if (string.IsNullOrEmpty(ApiKeychain))
                throw new ArgumentException("No API key.");
            if (string.IsNullOrEmpty(ApplicationName) || ApplicationName.Length > 256)
                throw new ArgumentException("The application name must have 1 to 256 characters.");
            if (ProviderKey != null && ProviderKey.Length > 40)
                throw new ArgumentException("The provider key has at most 40 characters.");
            if (string.IsNullOrEmpty(BaseUrl))
                throw new ArgumentException("No API address.");
        }
    }
}
