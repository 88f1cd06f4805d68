/*
 * Names the readings and status groups of a CommeoCcuHV source, numbered in order from Voltage at
 * 0 to Infos at 15.
 */
namespace Sydefen.ComponentUtils.CommeoCcuHV
{
    public enum States
    {
        Voltage,
        Current,
        SoC,
        Power,
        SystemState,
        RelayState,
        TemperatureMin,
        TemperatureMax,
        TemperatureAvg,
        SopDischarge,
        SopCharge,
        MaxChargeCurrent,
        Errors_Crit,
        Errors_Op,
        Warnings,
        Infos
    }

}
