namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// The kind of an element of a device type's message structure: a device type (the top
    /// element) or a group of elements, or a value of a type. The component, its trimmers and the
    /// editor name the same kind differently; those names are extra names of one value. The editor
    /// offers Device and Object as two kinds, so Object is the group; the trimmers' pair of container
    /// kinds (Object, Array) then gives Array to the top element.
    /// </summary>
    public enum DeviceStructureChannelType
    {
        Device = 0,
        Message = Device,
        Array = Device,

        Folder = 1,
        Group = Folder,
        Object = Folder,

        Bool = 2,
        SubdeviceBool = Bool,
        boolean = Bool,

        Double = 3,
        SubdeviceDouble = Double,
        number = Double,
        Float = Double,

        Int = 4,
        SubdeviceLong = Int,
        integer = Int,
        Integer = Int,

        String = 5,
        SubdeviceString = String,

        ULongInt = 6,
        SubdeviceULong = ULongInt,
        unsigned_integer = ULongInt,
        UInt = ULongInt
    }
}
