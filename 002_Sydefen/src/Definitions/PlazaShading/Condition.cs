namespace Sydefen.Definitions.PlazaShading
{
    /// <summary>
    /// The flags the Plaza shading component registers its properties with: Analyzing is the plain
    /// property without editor flags (0, as the other components give it).
    /// </summary>
    public enum Condition : ushort
    {
        Analyzing = 0
    }
}
