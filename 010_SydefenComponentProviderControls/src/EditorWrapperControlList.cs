/*
 * Names a plain list type for EditorWrapperControl items, adding no behaviour.
 */
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class EditorWrapperControlList : List<EditorWrapperControl>
    {
        public EditorWrapperControlList()
        {
        }
    }
}
