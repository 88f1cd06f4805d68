namespace Sydefen.Component.Definitions.Editor
{
    /// <summary>
    /// A view model whose contents the user can edit in the editor (macro panel): EditMode is on
    /// while they are edited.
    /// </summary>
    public interface IHasEditMode
    {
        bool EditMode { get; set; }
    }
}
