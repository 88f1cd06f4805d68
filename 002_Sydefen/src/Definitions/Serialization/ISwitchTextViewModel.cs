namespace Sydefen.Definitions.Serialization
{
    /// <summary>
    /// Marks the view model of the switch text.
    /// </summary>
    public interface ISwitchTextViewModel
    {
    }
}
