namespace Sydefen.Definitions.Common
{
    public class Gateways
    {
    }
}
