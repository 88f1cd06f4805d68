namespace Sydefen.ComponentUtils.BACNet
{
    /// <summary>
    /// What the BACnet discovery keeps of a device beside its address (the editor's discovered
    /// device holds one; nothing of it is read yet).
    /// </summary>
    public class BACnetDeviceInfos
    {
    }
}
