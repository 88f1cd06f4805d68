namespace Sydefen.Definitions.Common
{
    public class DLMStationData
    {
    }
}
