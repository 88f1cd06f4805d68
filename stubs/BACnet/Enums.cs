// Stand-in for the BACnet library (System.IO.BACnet): the enumerations the callers name, with the numbers of
// ASHRAE 135 where the standard gives them. Only the members the callers use.
namespace System.IO.BACnet
{
    /// <summary>Maximum number of segments accepted (the 3 bits of a confirmed request).</summary>
    public enum BacnetMaxSegments : byte
    {
        MAX_SEG0 = 0x00,
        MAX_SEGMENTS_0 = 0x00,
        MAX_SEG2 = 0x10,
        MAX_SEG4 = 0x20,
        MAX_SEG8 = 0x30,
        MAX_SEG16 = 0x40,
        MAX_SEG32 = 0x50,
        MAX_SEG64 = 0x60,
        MAX_SEG65 = 0x70
    }

    public enum BacnetConfirmedServices : byte
    {
        SERVICE_CONFIRMED_COV_NOTIFICATION = 1,
        SERVICE_CONFIRMED_EVENT_NOTIFICATION = 2,
        SERVICE_CONFIRMED_SUBSCRIBE_COV = 5,
        SERVICE_CONFIRMED_ATOMIC_READ_FILE = 6,
        SERVICE_CONFIRMED_ATOMIC_WRITE_FILE = 7,
        SERVICE_CONFIRMED_READ_PROPERTY = 12,
        SERVICE_CONFIRMED_READ_PROP_MULTIPLE = 14,
        SERVICE_CONFIRMED_WRITE_PROPERTY = 15,
        SERVICE_CONFIRMED_WRITE_PROP_MULTIPLE = 16,
        SERVICE_CONFIRMED_DEVICE_COMMUNICATION_CONTROL = 17,
        SERVICE_CONFIRMED_REINITIALIZE_DEVICE = 20,
        SERVICE_CONFIRMED_READ_RANGE = 26,
        SERVICE_CONFIRMED_SUBSCRIBE_COV_PROPERTY = 28
    }

    public enum BacnetUnconfirmedServices : byte
    {
        SERVICE_UNCONFIRMED_I_AM = 0,
        SERVICE_UNCONFIRMED_I_HAVE = 1,
        SERVICE_UNCONFIRMED_COV_NOTIFICATION = 2,
        SERVICE_UNCONFIRMED_EVENT_NOTIFICATION = 3,
        SERVICE_UNCONFIRMED_WHO_HAS = 7,
        SERVICE_UNCONFIRMED_WHO_IS = 8
    }

    public enum BacnetErrorClasses
    {
        ERROR_CLASS_DEVICE = 0,
        ERROR_CLASS_OBJECT = 1,
        ERROR_CLASS_PROPERTY = 2,
        ERROR_CLASS_SERVICES = 5
    }

    public enum BacnetErrorCodes
    {
        ERROR_CODE_OTHER = 0,
        ERROR_CODE_INVALID_FILE_START_POSITION = 27,
        ERROR_CODE_UNKNOWN_OBJECT = 31,
        ERROR_CODE_VALUE_OUT_OF_RANGE = 37,
        ERROR_CODE_INVALID_ARRAY_INDEX = 42,
        ERROR_CODE_OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED = 45,
        ERROR_CODE_ABORT_OTHER = 56,
        ERROR_CODE_COV_SUBSCRIPTION_FAILED = 43,
        ERROR_CODE_INTERNAL_ERROR = 61
    }

    public enum BacnetSegmentations
    {
        SEGMENTATION_BOTH = 0,
        SEGMENTATION_TRANSMIT = 1,
        SEGMENTATION_RECEIVE = 2,
        SEGMENTATION_NONE = 3
    }

    /// <summary>The kind of a trend log datum (the choice of BACnetLogRecord's log-datum).</summary>
    public enum BacnetTrendLogValueType : byte
    {
        TL_TYPE_STATUS = 0,
        TL_TYPE_BOOL = 1,
        TL_TYPE_REAL = 2,
        TL_TYPE_ENUM = 3,
        TL_TYPE_UNSIGN = 4,
        TL_TYPE_SIGN = 5,
        TL_TYPE_BITS = 6,
        TL_TYPE_NULL = 7,
        TL_TYPE_ERROR = 8,
        TL_TYPE_DELTA = 9,
        TL_TYPE_ANY = 10
    }

    /// <summary>Context tag numbers that open and close a composed value.</summary>
    public enum BacnetOpeningAndClosingTags : byte
    {
        TAG_DATE_RANGE = 0
    }

    public enum BacnetEventStates
    {
        EVENT_STATE_NORMAL = 0,
        EVENT_STATE_FAULT = 1,
        EVENT_STATE_OFFNORMAL = 2,
        EVENT_STATE_HIGH_LIMIT = 3,
        EVENT_STATE_LOW_LIMIT = 4
    }

    public enum BacnetNotifyTypes
    {
        NOTIFY_ALARM = 0,
        NOTIFY_EVENT = 1,
        NOTIFY_ACK_NOTIFICATION = 2
    }

    public enum BacnetEventTypes
    {
        EVENT_CHANGE_OF_VALUE = 2,
        EVENT_OUT_OF_RANGE = 5
    }

    public enum BacnetReinitializedStates
    {
        REINIT_COLDSTART = 0,
        REINIT_WARMSTART = 1
    }

    /// <summary>Bit positions of Protocol_Services_Supported.</summary>
    public enum BacnetServicesSupported
    {
        SERVICE_SUPPORTED_CONFIRMED_COV_NOTIFICATION = 1,
        SERVICE_SUPPORTED_SUBSCRIBE_COV = 5,
        SERVICE_SUPPORTED_ATOMIC_READ_FILE = 6,
        SERVICE_SUPPORTED_ATOMIC_WRITE_FILE = 7,
        SERVICE_SUPPORTED_READ_PROPERTY = 12,
        SERVICE_SUPPORTED_READ_PROP_MULTIPLE = 14,
        SERVICE_SUPPORTED_WRITE_PROPERTY = 15,
        SERVICE_SUPPORTED_WRITE_PROP_MULTIPLE = 16,
        SERVICE_SUPPORTED_I_AM = 26,
        SERVICE_SUPPORTED_I_HAVE = 27,
        SERVICE_SUPPORTED_UNCONFIRMED_COV_NOTIFICATION = 28,
        SERVICE_SUPPORTED_WHO_HAS = 33,
        SERVICE_SUPPORTED_WHO_IS = 34
    }

    /// <summary>How 039's object lists are ordered.</summary>
    public enum BACnetObjectSorting
    {
        ByIdentifier
    }
}
