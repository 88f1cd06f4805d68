/*
 * Component type with only a constructor; behavior comes from SydefenComponent.
 */
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.Functions
{
    public class ByteSplitterComponent : SydefenComponent
    {
        public ByteSplitterComponent() : base() { }
    }
}
