using Sydefen.Definitions;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.PJLink
{
    /// <summary>
    /// Überschreibt die PropertyEditorInfos des PJLinkComponent
    /// </summary>
    public class PJLinkPropertyEditorInfos
    {
        /// <summary>
        /// Editor Descriptoren der Properties des Components registrieren.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // The key has the form "Type.Property" and must match the type and property names used
            // in the descriptions; it gives the password a password-string editor instead of the
            // default editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("PJLinkComponent.Password", typeof(Sydefen.Editors.EditorDescriptorPasswordString));
        }
    }
}
