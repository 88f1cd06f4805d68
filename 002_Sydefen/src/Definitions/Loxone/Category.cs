namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// A category of the structure file.
    /// </summary>
    public class Category
    {
        public string UuidString { get; set; } = "";

        public string Name { get; set; } = "";

        public string Image { get; set; } = "";

        public string Type { get; set; } = "";

        public string Color { get; set; } = "";
    }
}
