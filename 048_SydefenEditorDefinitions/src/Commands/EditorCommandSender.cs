namespace Sydefen.Editor.Definitions.Commands
{
    /// <summary>
    /// Identifies which part of the UI issued a command.
    /// </summary>
    public enum EditorCommandSender
    {
        eNotImportant,
        eMenu,
        ePageManager,
        eNetPresenter,
        eComponentPropertiesPresenter,
        eCommunicationPresenter,
        eLayerPresenter,
        eSolutionViewPresenter
    }
}
