namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Answer to a request that failed: a status (401 without a valid token or login, else 0) and why.
    /// </summary>
    public class ErrorObject
    {
        public int status { get; set; }
        public string message { get; set; }
    }
}
