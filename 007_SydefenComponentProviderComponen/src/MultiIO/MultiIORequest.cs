/*
 * An internal holder that pairs a MultiIOEntry channel with a string value, which starts out
 * empty.
 */
using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    internal class MultiIORequest
    {
        public MultiIOEntry _Channel = null;
        public string _Value = "";

        public MultiIORequest()
        {
        }
    }
}
