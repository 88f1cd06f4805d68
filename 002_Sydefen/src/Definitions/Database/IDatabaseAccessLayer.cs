namespace Sydefen.Definitions.Database
{
    /// <summary>
    /// Marks the classes that keep a part's data in a database table (the access layers of
    /// Sydefen.Utils.Database).
    /// </summary>
    public interface IDatabaseAccessLayer
    {
    }
}
