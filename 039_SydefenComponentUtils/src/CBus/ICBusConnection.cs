/*
 * Declares what a C-Bus connection offers: open with untyped parameters, initialise with
 * monitoring, timeout and check interval, switch MMI, send lighting, trigger and enable commands
 * addressed by network bytes, application and group, and request levels, with events for received
 * messages and status reports.
 */
namespace Sydefen.ComponentUtils.CBus
{
    interface ICBusConnection
    {
        bool IsConnected();

        bool Open(object[] param);

        void Close();

        bool Init(bool cyclicMonitoring, int timeout, int checkInterval);

        event CBusReceivedDelegate OnMessageReceived;

        event CBusStatusReportDelegate OnStatusReportReceived;

        bool SetMMI(bool enable);


        bool SendLightingCommand(byte[] network, byte application, byte cmd, byte group, byte rampToValue);

        bool SendTriggerCommand(byte[] network, byte application, byte cmd, byte group, byte value);

        bool SendEnableCommand(byte[] network, byte application, byte cmd, byte group, byte value);

        void RequestLevel(byte[] network, byte application, byte start_group);
    }
}
