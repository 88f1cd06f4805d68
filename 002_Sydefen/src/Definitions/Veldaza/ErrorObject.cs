namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Answer to a request that failed: a status (401 without a valid login, else 0) and why.
    /// </summary>
    public class ErrorObject
    {
        public int status { get; set; }
        public string message { get; set; }
    }
}
