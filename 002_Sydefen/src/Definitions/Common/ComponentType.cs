namespace Sydefen.Definitions.Common
{
    public class ComponentType
    {
    }
}
