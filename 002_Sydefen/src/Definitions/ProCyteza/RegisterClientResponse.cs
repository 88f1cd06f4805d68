namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Answer to a good registration: the token the client sends with each request (?token=).
    /// </summary>
    public class RegisterClientResponse
    {
        public string token { get; set; }
    }
}
