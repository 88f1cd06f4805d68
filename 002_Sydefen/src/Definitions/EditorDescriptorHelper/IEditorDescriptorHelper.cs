using System;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// What the editor hands an editor descriptor beside the property's value: access to the project (media,
    /// pages, components) that the descriptor's editor needs. The kinds of helper derive from it.
    /// </summary>
    public interface IEditorDescriptorHelper : IDisposable
    {
    }
}
