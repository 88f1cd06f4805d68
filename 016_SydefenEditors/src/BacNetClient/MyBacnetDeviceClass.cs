/*
 * Groups a BACnet device's info, network address, endpoint text and device id with the client
 * channels that belong to it.
 */
using DevExpress.XtraVerticalGrid.Rows;
using Sydefen.ComponentUtils.BACNet;
using Sydefen.Definitions.BacNetClient;
using System.ComponentModel;

namespace Sydefen.Editors.BacNetClient
{
    public class MyBacnetDeviceClass
    {
        public BACnetDeviceInfos device;
        public System.IO.BACnet.BacnetAddress Address;
        public string Endpoint { get; set; }
        public uint DeviceId;
        /// <summary>
        /// BindingList raises change notifications, so bound controls refresh when channels are
        /// added or removed.
        /// </summary>
        public BindingList<BacNetClientChannel> channels = new BindingList<BacNetClientChannel>();

    }
}
