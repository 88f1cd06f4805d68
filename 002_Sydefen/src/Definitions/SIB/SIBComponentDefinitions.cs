namespace Sydefen.Definitions
{
    /// <summary>
    /// The SIB component's type name and the names of its properties and shared properties, as
    /// the component adds them.
    /// </summary>
    public static class SIBComponentDefinitions
    {
        public const string TYPE = "SIBComponent";

        public const string ComPort = "ComPort";
        public const string Active = "Active";
        public const string Delay1 = "Delay1";
        public const string Delay2 = "Delay2";
        public const string Delay3 = "Delay3";
        public const string Delay4 = "Delay4";
        public const string Delay5 = "Delay5";
        public const string DelayStandard = "DelayStandard";
        public const string DriverOnOff = "DriverOnOff";
        public const string Debug = "Debug";
        public const string ConnectionState = "ConnectionState";
        public const string ReleaseAllOutputs = "ReleaseAllOutputs";
        public const string ReleaseAllGroups = "ReleaseAllGroups";
        public const string UpdateOutputs = "UpdateOutputs";
        public const string UpdateInputs = "UpdateInputs";
        public const string UpdateGroups = "UpdateGroups";
        public const string SetTime = "SetTime";
    }
}
