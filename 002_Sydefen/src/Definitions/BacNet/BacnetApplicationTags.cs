namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// The BACnet application tags (ASHRAE 135, 0-12) and, above them, the kinds of composed
    /// values the BACnet components handle as one value (date and time, an error, a read access
    /// result, no value).
    /// </summary>
    public enum BacnetApplicationTags
    {
        BACNET_APPLICATION_TAG_NULL = 0,
        BACNET_APPLICATION_TAG_BOOLEAN = 1,
        BACNET_APPLICATION_TAG_UNSIGNED_INT = 2,
        BACNET_APPLICATION_TAG_SIGNED_INT = 3,
        BACNET_APPLICATION_TAG_REAL = 4,
        BACNET_APPLICATION_TAG_DOUBLE = 5,
        BACNET_APPLICATION_TAG_OCTET_STRING = 6,
        BACNET_APPLICATION_TAG_CHARACTER_STRING = 7,
        BACNET_APPLICATION_TAG_BIT_STRING = 8,
        BACNET_APPLICATION_TAG_ENUMERATED = 9,
        BACNET_APPLICATION_TAG_DATE = 10,
        BAC_APPLTAG_DATE = 10,
        BACNET_APPLICATION_TAG_TIME = 11,
        BAC_APPLTAG_TIME = 11,
        BACNET_APPLICATION_TAG_OBJECT_ID = 12,
        BACNET_APPLICATION_TAG_OBJECTID = 12,
        BACNET_APPLICATION_TAG_DATETIME = 13,
        BACNET_APPLICATION_TAG_ERROR = 14,
        BACNET_APPLICATION_TAG_READ_ACCESS_RESULT = 15,
        BACNET_APPLICATION_TAG_NO_VALUE = 16
    }
}
