using System;

namespace Sydefen.Definitions.Lua
{
    /// <summary>
    /// The interpreter of the script component: the language and, for Python, where the Python
    /// runtime is installed.
    /// </summary>
    [Serializable]
    public class ScriptInterpreterConfig : ICloneable
    {
        public Language Language { get; set; } = Language.Lua;

        /// <summary>
        /// Folder of the Python installation.
        /// </summary>
        public string Python_BasePath { get; set; } = string.Empty;

        /// <summary>
        /// Folder of Python's library (the PYTHONHOME).
        /// </summary>
        public string Python_LibHomePath { get; set; } = string.Empty;

        /// <summary>
        /// File name of the Python runtime library (e.g. python311.dll).
        /// </summary>
        public string Python_Dll { get; set; } = string.Empty;

        /// <summary>
        /// Further folders of scripts that are added to Python's module path.
        /// </summary>
        public string Python_AdditionalScriptsPath { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
