/*
 * Provides the "USB" bus driver by giving the generic backend a USB wrapper to drive, and lists
 * the USB devices it can use. One static device manager is shared by every instance, so all USB
 * backends see the same device list. A device-closed callback turns a closed device into the base
 * class's disconnect event.
 */
namespace Sydefen.CYTEZA.Backend
{
    using System.Collections;
    using Sydefen.Driver.Usb;

    [EIBDriverName("USB")]
    public class EIBComponentBackendUSB : EIBComponentBackendGeneric
    {
        /// <summary>
        /// Static, so it is created once per type and shared by every instance, not once per
        /// backend.
        /// </summary>
        protected static CytezaUSBDeviceManager _DeviceManager = new CytezaUSBDeviceManager();
        string _UsbDeviceName = "";

        public EIBComponentBackendUSB()
        {
            _EIBWrapper = new Sydefen.CYTEZA.USB.EIBUSBWrapper();
        }


        /// <summary>
        /// Returns the full name of each device in the manager's list, in list order. No devices
        /// gives an empty array, not null.
        /// </summary>
        public string[] Strings()
        {
            ArrayList al = new ArrayList();

            foreach (CytezaUSBDevice device in _DeviceManager.ListOfDevices)
            {
                al.Add(device.FullDeviceName);
            }

            // ToArray with typeof(string) returns a typed array. Every element is a string here,
            // so the cast to string[] holds.
            return (string[])al.ToArray(typeof(string));
        }

        /// <summary>
        /// Forwards a closed device straight to the shared disconnect event, whichever device
        /// closed.
        /// </summary>
        private void device_OnDeviceClosed(CytezaUSBDevice device)
        {
            ExecuteOnEIBDeviceDisconnected();
        }


        static string ELT_EIBComponent_EIBComponentBackendUSB_2016_2_usbgeraet = "USB-Gerät";
        static string ELT_EIBComponent_EIBComponentBackendUSB_2016_3_eib = "EIB";
        static string ELT_EIBComponent_EIBComponentBackendUSB_2016_4_welches_der_gefundenen_eibgeraete_soll_benutzt_werden = "Welches der gefundenen EIB-Geräte soll benutzt werden?";
        static string ELT_EIBComponent_EIBComponentBackendUSB_2064_0_fehler_beim_benutzen_des_usbgeraetes = "Fehler beim Benutzen des USB-Gerätes";
    /// <summary>
    /// Looks up each field's key, which matches its own name, in the shared resources, and
    /// overwrites the German default by reference.
    /// </summary>
    private static void InitStaticStrings()
        {
global::System.Resources.ResourceManager rm = new global::System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());


global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendUSB_2016_2_usbgeraet", ref ELT_EIBComponent_EIBComponentBackendUSB_2016_2_usbgeraet);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendUSB_2016_3_eib", ref ELT_EIBComponent_EIBComponentBackendUSB_2016_3_eib);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendUSB_2016_4_welches_der_gefundenen_eibgeraete_soll_benutzt_werden", ref ELT_EIBComponent_EIBComponentBackendUSB_2016_4_welches_der_gefundenen_eibgeraete_soll_benutzt_werden);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendUSB_2064_0_fehler_beim_benutzen_des_usbgeraetes", ref ELT_EIBComponent_EIBComponentBackendUSB_2064_0_fehler_beim_benutzen_des_usbgeraetes);
}
    }

}
