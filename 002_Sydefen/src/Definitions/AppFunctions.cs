using System;
using System.Reflection;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Which program the shared code runs in. The client and the editor are told apart by the name
    /// of the program's assembly; every other program (the server console, the service, tools)
    /// hosts the server runtime.
    /// </summary>
    public static class AppFunctions
    {
        private const string CLIENT_ASSEMBLY_PREFIX = "Sydefen.Client";
        private const string EDITOR_ASSEMBLY_PART = "Editor";
        private const string SERVER_CONSOLE_ASSEMBLY = "SydeFenServerConsole";

        private static string EntryAssemblyName
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry == null ? string.Empty : entry.GetName().Name;
            }
        }

        public static bool IsClient()
        {
            return EntryAssemblyName.StartsWith(CLIENT_ASSEMBLY_PREFIX, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsEditor()
        {
            return EntryAssemblyName.IndexOf(EDITOR_ASSEMBLY_PART, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsServer()
        {
            return !IsClient() && !IsEditor();
        }

        /// <summary>
        /// True in the server console (the server started by the editor), not in the service.
        /// </summary>
        public static bool IsServerConsole()
        {
            return string.Equals(EntryAssemblyName, SERVER_CONSOLE_ASSEMBLY, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The client runs minimised to the tray (set by its start with SetTrayMode).
        /// </summary>
        public static bool IsTrayMode { get; private set; }

        /// <summary>
        /// The client runs as a small gadget window (set by its start with SetGadgetMode).
        /// </summary>
        public static bool IsGadgetMode { get; private set; }

        public static void SetTrayMode(bool bTrayMode)
        {
            IsTrayMode = bTrayMode;
        }

        public static void SetGadgetMode(bool bGadgetMode)
        {
            IsGadgetMode = bGadgetMode;
        }

        /// <summary>
        /// Set by the bus component once the bus SDK accepted its unlock.
        /// </summary>
        public static bool FalconCytezaSdkUnlocked { get; set; }
    }
}
