namespace Sydefen.Utils.WpfUtils
{
    /// <summary>
    /// Extensions of WPF windows. The consumption value input editor names this class (through an
    /// alias) but calls none of its members, so none are written.
    /// </summary>
    public static class WindowExtensions
    {
    }
}
