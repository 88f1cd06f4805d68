namespace Sydefen.Editor.Definitions.Actions
{
    /// <summary>
    /// Parameter handed to an editor action when it runs; each action casts it to its own parameter
    /// type (e.g. TriggerSelectPageOrComponentParameter).
    /// </summary>
    public interface IEditorActionParameter
    {
    }
}
