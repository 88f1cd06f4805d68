/*
 * Component type that relies on SydefenComponent, defining nothing but a parameterless
 * constructor.
 */
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.Functions
{
    public class FileLoggerComponent : SydefenComponent
    {
        public FileLoggerComponent() : base() { }
    } //public class FileLoggerComponent : SydefenComponent
}
