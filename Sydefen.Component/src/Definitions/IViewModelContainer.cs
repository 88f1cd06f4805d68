namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A component or view model that holds other components (panel, macro panel).
    /// </summary>
    public interface IViewModelContainer
    {
        /// <summary>
        /// The IDs of the held components.
        /// </summary>
        ViewModelContainer Container { get; }
    }
}
