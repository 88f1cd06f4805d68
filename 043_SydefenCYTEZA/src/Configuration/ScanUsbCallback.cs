/*
 * Declares a parameterless callback type, named for USB device scans.
 */
namespace Sydefen.CYTEZA.Configuration
{
    public delegate void ScanUsbDevicesCallback();
}
