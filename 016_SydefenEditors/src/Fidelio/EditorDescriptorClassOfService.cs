using Sydefen.Definitions.Fidelio;

namespace Sydefen.Editors.Fidelio
{
    /// <summary>
    /// Editor of the class-of-service settings: the names of the four class-of-service points and
    /// the values they send when set and left, in the property grid popup.
    /// </summary>
    public class EditorDescriptorClassOfService : PropertyGridPopupEditorDescriptor<ClassOfServiceSettings>
    {
    }
}
