namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// A room of the structure file.
    /// </summary>
    public class Room
    {
        public string UuidString { get; set; } = "";

        public string Name { get; set; } = "";

        public string Image { get; set; } = "";

        public string Type { get; set; } = "";
    }
}
