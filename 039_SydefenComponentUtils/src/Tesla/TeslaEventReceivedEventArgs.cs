using System;

namespace Sydefen.ComponentUtils.Tesla
{
    /// <summary>
    /// An event of a car that the Tesla service sent: the car's id and the event's text.
    /// </summary>
    public class TeslaEventReceivedEventArgs : EventArgs
    {
        public long VehicleId { get; set; }

        public string Data { get; set; }
    }
}
