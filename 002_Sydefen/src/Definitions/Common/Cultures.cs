namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The culture a component reads the dates, times and numbers of a reply with (see
    /// CommonHelperFunctions.GetCultureInfo). The members follow the order of the texts of 016's
    /// EditorDescriptorCulture (German, English), the invariant culture after them.
    /// </summary>
    public enum Cultures
    {
        DE_DE,
        EN_US,
        INVARIANT
    }
}
