using System;
using Sydefen.CYTEZA.Eibnet;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// Builds an EMI2 L_Data request frame for a group telegram and wraps it as a cEMI telegram.
    /// </summary>
    public class EIBEibnetPacket
    {
        public EIBEibnetPacket(bool isRequest, byte[] senderAddr, byte[] groupAddr, byte[] values)
        {
            // Nine header bytes plus the value bytes. One value byte gives a 10-byte buffer with
            // buffer[0] = 9 and buffer[7] = 0xE1.
            byte[] buffer =
                new byte[values.Length
                         +1/*sizebyte*/
                         +1/*msgcode*/
                         +1/*control1*/
                         +1/*control2*/
                         +2/*sender*/
                         +2/*grp*/
                         +1/*length*/];
            buffer[0] = (byte)(buffer.Length - 1);
            buffer[1] = cDefinitions.EMI2_CODE_L_DATA_REQ;
            buffer[2] = (byte)(isRequest ? /*EIB_GROUP_REQUEST*/0xB0 : /*EIB_GROUP_RESPONSE*/0xBC); //contains the repeated-flag the destination adress type flag and the propagation control

            // Only the first two bytes of each address array are used, in array order.
            buffer[3] = senderAddr[0];
            buffer[4] = senderAddr[1];            //the EIB sender addr shall be 0x0000
            buffer[5] = groupAddr[0];
            buffer[6] = groupAddr[1];
            // The length is added to 0xE0, so it only stays within the low four bits for up to 15
            // value bytes.
            buffer[7] = (byte)(0xE0 + values.Length);//contains cmdcode, field for future extension and datalength
            buffer[8] = 0x00;                             //application control byte

            // The first value byte shares byte 9 with this flag, so its 0x80 bit must be clear.
            // values must hold at least one byte.
            byte isreq = (byte)(isRequest ? 0x00 : 0x80);

            buffer[9] = (byte) (isreq | values[0]);


            for (int i = 1; i < values.Length; i++)
               buffer[9+i] = values[i];


            cEmiTelegram telegram = new cEmiTelegram();
            telegram.InitializeFromEmi2Frame(buffer);

            _buffer = new cEmiData();
            _buffer.cEmiTel = telegram;            
        }

        private cEmiData _buffer;
        public cEmiData Buffer
        {
            get { return _buffer; }
        }


    }
}
