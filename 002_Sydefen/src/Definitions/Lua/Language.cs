namespace Sydefen.Definitions.Lua
{
    /// <summary>
    /// The language the script component runs its code in. LUA and NLua are names of Lua.
    /// </summary>
    public enum Language
    {
        Lua,
        Python,

        LUA = Lua,
        NLua = Lua
    }
}
