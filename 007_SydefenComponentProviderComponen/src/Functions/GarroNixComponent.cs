/*
 * Component type defining only a parameterless constructor that calls the SydefenComponent base.
 */
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.Functions
{
    public class GarroNixComponent : SydefenComponent
    {
        public GarroNixComponent() : base() { }
    } //public class GarroNixComponent : SydefenComponent
}
