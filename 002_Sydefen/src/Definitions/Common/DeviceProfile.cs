namespace Sydefen.Definitions.Common
{
    public class DeviceProfile
    {
    }
}
