namespace Sydefen.Definitions.Lists
{
    /// <summary>
    /// The user added a custom variable of the translation dictionary.
    /// </summary>
    public delegate void AddCustomVariable(string VariableName);
}
