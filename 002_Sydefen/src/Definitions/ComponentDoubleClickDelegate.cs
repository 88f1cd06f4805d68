namespace Sydefen.Definitions
{
    /// <summary>
    /// A component's control on an editor page was double-clicked.
    /// </summary>
    public delegate void ComponentDoubleClickDelegate();
}
