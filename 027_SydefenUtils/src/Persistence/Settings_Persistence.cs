using System.Diagnostics;

namespace Sydefen.Utils.Persistence
{
    /// <summary>
    /// Diagnostics of the persistence of control layouts: with the switch "Persistence" set to
    /// Verbose in the program's config, the stored column and window values are traced.
    /// </summary>
    internal static class Settings_Persistence
    {
        public static readonly TraceSwitch DiagSwitch = new TraceSwitch("Persistence", "Traces the stored control layouts");
    }
}
