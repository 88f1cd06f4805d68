namespace Sydefen.Definitions.HttpListener
{
    /// <summary>
    /// Direction of a channel of the HTTP components (listener, client, macro panel). There are
    /// three directions; each component names them its own way, and the names of one direction
    /// are one value, so a notification sent by one component is understood by the other:
    /// Input: the channel takes values from the net and hands them out over HTTP;
    /// Output: the channel takes values from HTTP and sends them on the net;
    /// OutGet: both.
    /// </summary>
    public enum ChannelTypeEnum
    {
        Input,
        Output,
        OutGet,

        // The HTTP client's names: it sends its Event channels' values to the listener, gets the
        // values of its Polling channels back, and Inout does both.
        Event = Input,
        Polling = Output,
        Inout = OutGet,

        // The names of the listener's channel list.
        HttpListenDataChannel = Input,
        HttpSenderChannel = Output,
        HttpListenChannel = OutGet,

        // The macro panel's names.
        ClientToComponent = Input,
        ComponentToClient = Output,
        ClientComponentBidirectional = OutGet
    }
}
