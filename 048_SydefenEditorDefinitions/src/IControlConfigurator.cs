/*
 * Contract for setting up a WinForms control with the editor items provider.
 */
using Sydefen.Editor.Definitions.EditorItemProvider;

namespace Sydefen.Editor.Definitions
{
    public interface IControlConfigurator
    {
        void Configure(System.Windows.Forms.Control ctrl, IEditorItemsProvider eip);
    }
}
