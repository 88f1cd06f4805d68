namespace Sydefen.Editor.UI.NetWindow
{
    /// <summary>
    /// The view of the network panel, handed to its presenter's Initialize.
    /// </summary>
    public interface INetView
    {
    }
}
