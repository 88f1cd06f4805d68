namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Body of POST /veldaza/api/login: the user and password the component is set to.
    /// </summary>
    public class LoginRequest
    {
        public string User { get; set; }
        public string Password { get; set; }
    }
}
