namespace Sydefen.Definitions
{
    /// <summary>
    /// The type of a property that holds a password: the property grid edits it with a masked text editor
    /// (EditorCreator registers EditorDescriptorPasswordString for it).
    /// </summary>
    public class PasswordStringType
    {
    }
}
