namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// The settings an archiver is initialized with; each archiver takes its own kind.
    /// </summary>
    public interface ITelegramArchiverParameter
    {
    }
}
