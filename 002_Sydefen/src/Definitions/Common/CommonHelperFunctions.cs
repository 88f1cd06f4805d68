namespace Sydefen.Definitions.Common
{
    public class CommonHelperFunctions
    {
    }
}
