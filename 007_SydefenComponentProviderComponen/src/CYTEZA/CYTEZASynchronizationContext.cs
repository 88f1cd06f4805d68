using System.Threading;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    /// <summary>
    /// Shared across CYTEZA parts so that only one holder at a time works with the gateway
    /// connections.
    /// </summary>
    public static class CYTEZASynchronizationContext
    {
        public static SemaphoreSlim Semaphore = new SemaphoreSlim(1, 1);
    }


}
