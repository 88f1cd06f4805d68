namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// When a component property is handed to the views (the flags of AddProperty).
    /// </summary>
    public enum SendBehavior : ushort
    {
        Default = 0,
        /// <summary>
        /// Whenever the component model changes it.
        /// </summary>
        OnModelChanged = 1
    }
}
