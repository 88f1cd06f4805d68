namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// The editor of a command parameter.
    /// </summary>
    public enum eCommandParamter
    {
        TextEditor,
        NumericEditor,
        CheckBox,
        ComboBox,
        FileDialog,
    }
}
