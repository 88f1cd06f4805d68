namespace Sydefen.Definitions.Common
{
    public class Seperators
    {
    }
}
