namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// The guest language a Fidelio component assumes when the hotel system sends none.
    /// </summary>
    public enum Languages
    {
        EnglishUk,
        German,
        French,
        Italian,
        Spanish,
        Japanese
    }
}
