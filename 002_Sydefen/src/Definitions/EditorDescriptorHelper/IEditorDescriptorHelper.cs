using System;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// What the editor hands an editor descriptor beside the property's value: access to the project (media,
    /// pages, components) that the descriptor's editor needs. The kinds of helper derive from it.
    /// </summary>
    public interface IEditorDescriptorHelper : IDisposable
    {
        /// <summary>
        /// Width of the component whose property is edited (0 where it has no size).
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// The component's height (the name as its callers spell it).
        /// </summary>
        int Heigth { get; set; }
    }
}
