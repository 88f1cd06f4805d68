/*
 * Two handler signatures for Z-Wave device notifications, each taking a single event-args object.
 */
using Sydefen.Utils.Common;

using Newtonsoft.Json.Linq;

namespace Sydefen.Utils.ZWave.FibaroHomeCenter
{
    public delegate void ZWaveEventsEventDelegate(ZWaveDeviceEventsReceivedEventArgs Args);
    public delegate void ZWaveDeviceEventDelegate(ZWaveDeviceSatesReceivedEventArgs Args);
}
