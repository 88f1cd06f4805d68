/*
 * Quantities a meter value can carry, 22 members numbered 0 to 21 in the same order as
 * SampledValueMeasurand. Without serialization attributes, ToString yields underscore names such
 * as Energy_Active_Import_Register, not dotted protocol names.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum Measurand
    {
        Energy_Active_Export_Register,
        Energy_Active_Import_Register,
        Energy_Reactive_Export_Register,
        Energy_Reactive_Import_Register,
        Energy_Active_Export_Interval,
        Energy_Active_Import_Interval,
        Energy_Reactive_Export_Interval,
        Energy_Reactive_Import_Interval,
        Power_Active_Export,
        Power_Active_Import,
        Power_Offered,
        Power_Reactive_Export,
        Power_Reactive_Import,
        Power_Factor,
        Current_Import,
        Current_Export,
        Current_Offered,
        Voltage,
        Frequency,
        Temperature,
        SoC,
        RPM 
    }
}
