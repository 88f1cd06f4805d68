namespace Sydefen.Utils.SMS.SMSPDULib
{
    public partial class SMSSubmit
    {
        /// <summary>
        /// The PDU of a message that carries only a header part: a copy of this submit with that
        /// message as its user data. The part's name is kept for the log.
        /// </summary>
        private byte[] CreateHeaderMessage(string partName, Message headerMessage)
        {
            SMSSubmit header = CreateCopy();
            header.MessageToSend = headerMessage;
            Definitions.SimpleTrace.Verbose("SMS header part " + partName);
            return header.GetPDU();
        }
    }
}
