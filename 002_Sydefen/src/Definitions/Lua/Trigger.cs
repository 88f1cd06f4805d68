namespace Sydefen.Definitions.Lua
{
    /// <summary>
    /// When the script component runs its script: when a trigger input changes (OnChange: once
    /// for each change; OnChangedList: once for all changes that arrived meanwhile), cyclically,
    /// or both.
    /// </summary>
    public enum Trigger
    {
        OnChange,
        OnChangedList,
        Cyclic,
        Both
    }
}
