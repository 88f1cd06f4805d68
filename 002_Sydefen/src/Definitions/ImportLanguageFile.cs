namespace Sydefen.Definitions
{
    /// <summary>
    /// Imports a language file into the translations; true when it was taken.
    /// </summary>
    public delegate bool ImportLanguageFile(string fileName);
}
