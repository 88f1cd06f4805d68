/*
 * Handler types for received digitalSTROM events and their debug messages.
 */
namespace Sydefen.ComponentUtils.DigitalStrom
{
    public delegate void DigitalStromEventDelegate(DigitalStromEventReceivedEventArgs Args);
    public delegate void DigitalStromEventDebugDelegate(DigitalStromEventDebugEventArgs Args);
}
