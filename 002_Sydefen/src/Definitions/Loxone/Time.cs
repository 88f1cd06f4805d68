namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// A time of the structure file's times: its number, name and whether it is analog.
    /// </summary>
    public class Time
    {
        public int Id { get; set; }

        public string Name { get; set; } = "";

        public bool Analog { get; set; }
    }
}
