namespace Sydefen.Component.Definitions.TypeInfo
{
    /// <summary>
    /// The property descriptions of one component type (display names, help texts, sort order),
    /// registered with the items provider under the component type name.
    /// </summary>
    public interface IPropertyDescriptionBag
    {
        /// <summary>
        /// Releases the descriptions; the items provider calls it when it is disposed.
        /// </summary>
        void Dispose();
    }
}
