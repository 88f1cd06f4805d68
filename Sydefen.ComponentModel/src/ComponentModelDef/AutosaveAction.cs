namespace Sydefen.ComponentModel.ComponentModelDef
{
    /// <summary>
    /// The user's answer when the editor's autosave asks: save the solution now, or not this time.
    /// </summary>
    public enum AutosaveAction
    {
        DoAutosave,
        DoNotSave
    }
}
