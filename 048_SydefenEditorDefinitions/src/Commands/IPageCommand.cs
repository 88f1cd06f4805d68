/*
 * Command contract that also exposes a read-only PPCID.
 */
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.Definitions.Commands
{
    public interface IPageCommand : IEditorCommand
    {
        PPCID ID { get; }
    }
}
