using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    /// <summary>
    /// Implementation of an Tesla Component.
    /// </summary>
    public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
    {
    }
}
