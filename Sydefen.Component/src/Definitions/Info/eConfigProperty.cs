namespace Sydefen.Component.Definitions.Info
{
    /// <summary>
    /// The kind of value a component property marked with ComponentPropertyAttribute holds, for a
    /// generated settings form.
    /// </summary>
    public enum eConfigProperty
    {
        NONE,
        BOOL,
        STRING,
        CHANNELLIST,
    }
}
