using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.MaximumMonitor
{
    public delegate void TriggerSpDelegate(SharedPropertyID spID, object value);
}
