namespace Sydefen.Definitions
{
    /// <summary>
    /// A command of a page's or a component's context menu in the editor (copy, cut, delete, select all, ...).
    /// </summary>
    public delegate void ContextMenuActionDelegate();
}
