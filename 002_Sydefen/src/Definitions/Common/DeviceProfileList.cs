using System.Collections.Generic;
namespace Sydefen.Definitions.Common
{
    public class DeviceProfileList : List<DeviceProfile>
    {
    }
}
