/*
 * Component type that adds nothing beyond its SydefenComponent base.
 */
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.Functions
{
    public class AutoResetComponent : SydefenComponent
    {
        public AutoResetComponent() : base() { }
    }
}
