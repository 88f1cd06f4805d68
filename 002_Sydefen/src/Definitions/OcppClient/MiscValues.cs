using System.Collections.Generic;
using Sydefen.Definitions.Modbus;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// Defaults of the OCPP client: the channels of its "System" group and of each connector
    /// (named as the component and its channel editor read them), and the OCPP states and error
    /// codes with the charger's numbers for them. No file names the charger's register
    /// addresses, so the channels start without register (address 65535) and the user gives them
    /// in the channel editor; states and errors are numbered in OCPP 1.6's order (NoError 0).
    /// </summary>
    public static class MiscValues
    {
        private static Channel Read(string name, ModbusValueTypes type = ModbusValueTypes.MODBUS_UINT16_BA, int count = 1)
        {
            return new Channel() { Name = name, Function = ModbusFunction.ReadHoldingRegisters, ValueType = type, Count = count };
        }

        private static Channel Write(string name)
        {
            return new Channel() { Name = name, Function = ModbusFunction.WriteSingleRegister };
        }

        public static List<Channel> SystemChannels
        {
            get
            {
                return new List<Channel>()
                {
                    Read("SerialNumber", ModbusValueTypes.MODBUS_STRING, 10),
                    Read("FirmwareVersion", ModbusValueTypes.MODBUS_STRING, 10),
                    Read("ModelNumber", ModbusValueTypes.MODBUS_STRING, 10),
                    Write("Restart"),
                };
            }
        }

        public static List<Channel> ConnectorChannels
        {
            get
            {
                return new List<Channel>()
                {
                    Read("ChargeState"),
                    Read("ErrorState"),
                    Read("Errorcode1"),
                    Read("Errorcode2"),
                    Read("MeassurementCurrentL1"),
                    Read("MeassurementCurrentL2"),
                    Read("MeassurementCurrentL3"),
                    Read("MeassurementVoltageL1"),
                    Read("MeassurementVoltageL2"),
                    Read("MeassurementVoltageL3"),
                    Read("MeassurementPowerL1"),
                    Read("MeassurementPowerL2"),
                    Read("MeassurementPowerL3"),
                    Read("MeassurementPowerTotal"),
                    Read("MeassurementEnergy", ModbusValueTypes.MODBUS_UINT32_DCBA),
                    Read("MeassurementEnergyInSession", ModbusValueTypes.MODBUS_UINT32_DCBA),
                    Read("ChargeCurrentDC"),
                    Read("ChargeVoltageDC"),
                    Read("ChargePowerDC"),
                    Read("StateOfCharge"),
                    Read("RFID", ModbusValueTypes.MODBUS_STRING, 10),
                    Write("Enable"),
                    Write("LimitCurrent"),
                    Write("LimitPower"),
                    Write("StartTransaction"),
                    Write("StopTransaction"),
                    Write("Unlock"),
                };
            }
        }

        public static Dictionary<string, int> States
        {
            get
            {
                return new Dictionary<string, int>()
                {
                    { "State_Available", 0 },
                    { "State_Preparing", 1 },
                    { "State_Charging", 2 },
                    { "State_SuspendedEVSE", 3 },
                    { "State_SuspendedEV", 4 },
                    { "State_Finishing", 5 },
                    { "State_Reserved", 6 },
                    { "State_Unavailable", 7 },
                    { "State_Faulted", 8 },
                };
            }
        }

        public static Dictionary<string, int> Errors
        {
            get
            {
                return new Dictionary<string, int>()
                {
                    { "Error_NoError", 0 },
                    { "Error_ConnectorLockFailure", 1 },
                    { "Error_EVCommunicationError", 2 },
                    { "Error_GroundFailure", 3 },
                    { "Error_HighTemperature", 4 },
                    { "Error_InternalError", 5 },
                    { "Error_LocalListConflict", 6 },
                    { "Error_OtherError", 7 },
                    { "Error_OverCurrentFailure", 8 },
                    { "Error_PowerMeterFailure", 9 },
                    { "Error_PowerSwitchFailure", 10 },
                    { "Error_ReaderFailure", 11 },
                    { "Error_ResetFailure", 12 },
                    { "Error_UnderVoltage", 13 },
                    { "Error_OverVoltage", 14 },
                    { "Error_WeakSignal", 15 },
                };
            }
        }
    }
}
