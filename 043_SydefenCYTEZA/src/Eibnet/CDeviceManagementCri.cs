namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// DeviceManagement CRI for device management connection request specific information
    /// </summary>
    public class CDeviceManagementCri : CCri
    {

        /// <summary>
        /// Constructor
        /// </summary>
      public  CDeviceManagementCri()
        {
            // Keeps the base length of 2, so the block has no data of its own.
            m_eConnectionType = ConnType.ConnTypeDeviceMgmtConnection;
        }
    }
}
