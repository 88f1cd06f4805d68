namespace Sydefen.Utils.Sonos
{
    /// <summary>
    /// A Sonos player found on the network: its room name and its UPnP unique device name
    /// ("RINCON_&lt;MAC&gt;&lt;port&gt;" after "uuid:").
    /// </summary>
    public class SonosPlayer
    {
        public string Name { get; set; }

        public string UUID { get; set; }
    }
}
