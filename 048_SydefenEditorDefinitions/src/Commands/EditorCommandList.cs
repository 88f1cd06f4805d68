/*
 * A List of IEditorCommand under its own type name, adding nothing.
 */
using System.Collections.Generic;



namespace Sydefen.Editor.Definitions.Commands
{
    public class EditorCommandList : List<IEditorCommand>
    {
    }
}
