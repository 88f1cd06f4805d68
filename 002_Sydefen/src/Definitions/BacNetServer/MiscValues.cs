using Sydefen.Definitions.BacNet;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// Fixed values of the BACnet server: the device object properties a new server component
    /// offers to set (beside those the server fills itself).
    /// </summary>
    public static class MiscValues
    {
        public static readonly BacNetServerProperty[] Properties =
        {
            new BacNetServerProperty { Name = "Location", Property = BacnetPropertyIds.PROP_LOCATION, ApplicationTag = BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, DefaultValue = string.Empty },
        };
    }
}
