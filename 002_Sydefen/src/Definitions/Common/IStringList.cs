namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// A list of texts (StringList) as the OCPP trimmers hold the names of a channel's shared
    /// properties; they read it as the list it is.
    /// </summary>
    public interface IStringList
    {
    }
}
