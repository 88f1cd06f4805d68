using System;
using System.Reflection;

namespace Sydefen.Definitions.Serialization
{
    /// <summary>
    /// Versions written into the solution files: ActualVersion is the number of the files' format
    /// (older files are converted step by step up to it), ThisVersion the program version that
    /// saved them.
    /// </summary>
    public class SerializationVersion
    {
        /// <summary>
        /// Format of the solution files this program writes; the conversion steps end with 19 to 20.
        /// </summary>
        public const int ACTUAL_SERIALIZATION_VERSION = 20;

        private static readonly SerializationVersion _Singleton = new SerializationVersion();

        public static SerializationVersion Singleton
        {
            get { return _Singleton; }
        }

        public int ActualVersion
        {
            get { return ACTUAL_SERIALIZATION_VERSION; }
        }

        /// <summary>
        /// Version of the running program.
        /// </summary>
        public Version ThisVersion
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version; }
        }
    }
}
