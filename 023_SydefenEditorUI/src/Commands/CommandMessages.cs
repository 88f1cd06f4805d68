namespace Sydefen.Editor.UI.Commands
{
    /// <summary>
    /// Texts of the editor's commands (undo list entries, error messages); {0} is the property's
    /// name, {1} the ID of its component or page.
    /// </summary>
    public static class CommandMessages
    {
        public const string INFO_MSG_PROPERTY_CHANGED = "Property {0} of {1} changed";
        public const string ERROR_MSG_CHANGE_PROPERTY = "Property {0} of {1} could not be changed:";
    }
}
