namespace Sydefen.Definitions.RichText
{
    /// <summary>
    /// Which value on the rich text's dispatch input sends the text on: true, false, or either.
    /// </summary>
    public enum SendTrigger
    {
        OnEachTrueTrigger,
        OnEachFalseTrigger,
        ByAllTrigger
    }
}
