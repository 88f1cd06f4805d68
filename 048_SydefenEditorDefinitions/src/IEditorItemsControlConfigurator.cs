/*
 * Same Configure signature as IControlConfigurator, declared under a separate interface name.
 */
using Sydefen.Editor.Definitions.EditorItemProvider;
using System.Windows.Forms;

namespace Sydefen.Editor.Definitions
{
    public interface IEditorItemsControlConfigurator
    {
        void Configure(Control ctrl, IEditorItemsProvider eip);
    }
}
