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
        LAYER,
        Other,
        Redo,
        UI,
        UILayer,
        UIView,
        User,
        UserInterfaceProperties,
        // One sender under the names its callers and the controller use.
        COMPONENT_PROPERTIES_WINDOW = UserInterfaceProperties,
        LAYER_CONTROL_WINDOW = ILayerControl,
        IPageDesigner = Control
    }
}
