namespace Sydefen.ComponentProvider.Components.SonosConnection
{
    /// <summary>
    /// A command queued for the Sonos player: the name of the shared property it came in on (the
    /// command, e.g. "Play", "Volume") and its value.
    /// </summary>
    public class SonosSendDataArguments
    {
        public SonosSendDataArguments(string sharedPropertyName, object arg)
        {
            SharedPropertyName = sharedPropertyName;
            Arg = arg;
        }

        public string SharedPropertyName { get; private set; }

        public object Arg { get; private set; }
    }
}
