using System;

namespace Sydefen.Definitions.Lua
{
    /// <summary>
    /// The code of a script component as its code editor hands it over, with the password that
    /// guards editing it.
    /// </summary>
    [Serializable]
    public class LuaCodeData
    {
        public string Code { get; set; } = string.Empty;

        /// <summary>
        /// The password asked for before the code is edited; empty means none.
        /// </summary>
        public string Pwd { get; set; } = string.Empty;
    }
}
