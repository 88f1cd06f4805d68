namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// Kinds of request to the Koubachi cloud: a query (GET) or a task reported (PUT).
    /// </summary>
    public enum RequestTypes
    {
        Query,
        Put
    }
}
