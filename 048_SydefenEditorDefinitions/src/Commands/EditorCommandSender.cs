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
        eSolutionViewPresenter,
        // The senders as the editor (023) names them.
        Command,
        Control,
        COMPONENT,
        EditorShare,
        ILayerControl,
        InteractiveUser,
        IPageDesigner,
        LAYER,
        Other,
        Redo,
        UI,
        UILayer,
        UIView,
        User,
        UserInterfaceProperties,
        COMPONENT_PROPERTIES_WINDOW,
        LAYER_CONTROL_WINDOW
    }
}
