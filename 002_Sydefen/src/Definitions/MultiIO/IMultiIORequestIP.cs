namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// A telegram a MultiIO handler sends: the request, the acknowledge it waits for (none when
    /// empty) and how long it waits for an answer.
    /// </summary>
    public interface IMultiIORequestIP
    {
        object Request { get; set; }

        object ACK { get; set; }

        object NACK { get; set; }

        int TimeoutInMs { get; set; }
    }
}
