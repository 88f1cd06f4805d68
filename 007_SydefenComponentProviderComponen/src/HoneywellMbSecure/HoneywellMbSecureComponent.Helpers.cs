using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    /// <summary>
    /// The forms of members the component's files call that none of them holds.
    /// </summary>
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
        /// <summary>
        /// The component's shared properties, as the code that adds the channels' properties
        /// names them.
        /// </summary>
        private ISharedPropertyBag Base
        {
            get { return SharedProperties; }
        }

        /// <summary>
        /// A message always shown on the debug output, not traced.
        /// </summary>
        private void PrintMessageToDebugSp(string message)
        {
            PrintMessageToDebugSp(message, false, false);
        }

        /// <summary>
        /// A message shown on the debug output, only in verbose mode when verboseOnly; not traced.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool verboseOnly)
        {
            PrintMessageToDebugSp(message, false, verboseOnly);
        }
    }
}
