using System.Windows.Forms.Integration;

namespace Sydefen.Editor.WpfControls
{
    /// <summary>
    /// The WinForms container of a WPF editor control (the editors' popups that show a WPF page).
    /// The IEC 60870 server's connection editor names it; nothing of the tree calls a member of it.
    /// </summary>
    public class SydefenEditorContainer : ElementHost
    {
    }
}
