namespace Sydefen.Definitions.RestClient
{
    /// <summary>
    /// The OAuth 2 grant the REST client gets its token with (the editor offers all but the
    /// client assertion).
    /// </summary>
    public enum OAuthTypes
    {
        ClientCredentialsGrant,
        ClientCredentials = ClientCredentialsGrant,
        ResourceOwnerPasswordGrant,
        ResourceOwnerPassword = ResourceOwnerPasswordGrant,
        AuthorizationCodeGrant,
        AuthorizationCodeWithManualCopy,
        ClientUrlRedirect,
        DeviceAuthorizationGrant,
        AuthorizationFlow_AzureKey,
        ClientAssertionType
    }
}
