namespace Sydefen.Definitions.Common
{
    public class JsonElement
    {
    }
}
