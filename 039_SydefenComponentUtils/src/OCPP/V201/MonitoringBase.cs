/*
 * Names the monitor base sets: all, factory default or hard-wired only.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum MonitoringBase
    {
        All,
        FactoryDefault,
        HardWiredOnly
    }
}
