namespace Sydefen.Definitions
{
    /// <summary>
    /// How a web request authenticates. Several names of one kind stand for the same value.
    /// </summary>
    public enum AuthenticationTypes
    {
        None,
        NONE = None,
        none = None,
        NoAuthentication = None,
        Anonymous = None,
        NoneOrOther = None,
        /// <summary>User and password in a Basic authorization header.</summary>
        Basic,
        BasicAuth = Basic,
        BasicAuthentication = Basic,
        HttpBasic = Basic,
        /// <summary>User and password as network credentials.</summary>
        Plain,
        Password = Plain,
        Digest,
        /// <summary>A token in a Bearer authorization header.</summary>
        Bearer,
        Token = Bearer,
        OAuth,
        OAuth2,
        Oauth2 = OAuth2,
        Everyone
    }
}
