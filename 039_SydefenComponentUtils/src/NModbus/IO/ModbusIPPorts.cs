namespace NModbus.IO
{
    /// <summary>
    /// Valid ModBus/IP ports
    /// </summary>
    public static class ModbusIPPorts
    {
        /// <summary>
        /// try connecting to the insecure port[502] ( defined in the Specifications for MODBUS Messaging on TCP/IP[2006] )
        /// </summary>
        public const int Insecure = 502;

        /// <summary>
        /// try connecting to the secure port [802] ( https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?search=modbus )
        /// </summary>
        public const int Secure = 802;
    }
}
