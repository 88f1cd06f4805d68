/*
 * Carries one call queued by InitiateCall: the destination address in Slave and the six values
 * that SendCallInfo sends as records 1 to 6 of a data block. BeepCode, CallType and Priority each
 * travel as one character, value + '0'.
 */
namespace Sydefen.Utils.ESPA444
{
    public class CallInfo
    {
        public byte Slave;
        public string CallAddress;
        public string Message;
        public byte BeepCode;
        public byte CallType;
        public byte NoOfTransmissions;
        public byte Priority;

        public CallInfo(byte slave, string callAddress, string message, byte beepCode, byte callType, byte noOfTransmissions, byte priority)
        {
            Slave = slave;
            CallAddress = callAddress;
            Message = message;
            BeepCode = beepCode;
            CallType = callType;
            NoOfTransmissions = noOfTransmissions;
            Priority = priority;
        }
    }
}
