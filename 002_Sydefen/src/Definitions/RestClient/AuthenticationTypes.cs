namespace Sydefen.Definitions.RestClient
{
    /// <summary>
    /// How the REST client authenticates at its API; the editor's names (NoneOrOther, HttpBasic,
    /// OAuth2) and the client's (none, BasicAuth, OAuth) stand for the same kinds.
    /// </summary>
    public enum AuthenticationTypes
    {
        None,
        none = None,
        NoneOrOther = None,
        BasicAuth,
        HttpBasic = BasicAuth,
        /// <summary>A fixed token given with the request.</summary>
        Token,
        OAuth,
        OAuth2 = OAuth
    }
}
