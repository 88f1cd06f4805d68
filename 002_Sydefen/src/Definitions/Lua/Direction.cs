namespace Sydefen.Definitions.Lua
{
    /// <summary>
    /// Direction of a channel of the script component: an input the script reads, an output it
    /// writes, a static value it keeps. The upper-case names are the same values.
    /// </summary>
    public enum Direction
    {
        Input,
        Output,
        Static,

        INPUT = Input,
        OUTPUT = Output
    }
}
