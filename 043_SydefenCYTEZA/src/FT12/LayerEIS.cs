using System;

namespace Sydefen.CYTEZA.FT12
{
    /// <summary>
    /// this is the EIS 1 GA layer. It simplifies some tasks: make a datapoint switch, request a value etc.
    /// </summary>
    public class LayerEIS
    {
        protected LayerNetwork networkLayer;

        /// <summary>
        /// Constructor for EIS layer
        /// </summary>
        /// <param name="networkLayer">the networking layer instance to use</param>
        public LayerEIS(LayerNetwork networkLayer)
        {
            this.networkLayer = networkLayer;
            networkLayer.BusmonPacketEvent += new BusmonPacketHandler(networkLayer_BusmonPacketEvent);
            networkLayer.ConfirmEvent += new ConfirmHandler(networkLayer_ConfirmEvent);
        }

        /// <summary>
        /// send a 1 to a GA. Most useful for switching - writes 1 value to a DPT1 GA. Intended to be used for switching
        /// on lights, consumers and such like.
        /// </summary>
        /// <param name="group">the group address</param>
        public void switchOnGroup(byte[] group)
        {
            networkLayer.syncedOutputFrame(new byte[] { 0x11, 12, 0, 0, group[0], group[1], 0xE1, 0, 0x81 });
        }

        /// <summary>
        /// send a 0 to a GA. Most useful for switching - writes 0 value to a DPT1 GA. Intended to be used for switching
        /// off lights, consumers and such like.
        /// </summary>
        /// <param name="group">the group address</param>
        public void switchOffGroup(byte[] group)
        {
            networkLayer.syncedOutputFrame(new byte[] { 0x11, 12, 0, 0, group[0], group[1], 0xE1, 0, 0x80 });
        }

        /// <summary>
        /// this event is invoked when the boarding layer has analized a incoming frame
        /// and packed it into an EISData class instance.
        /// raised when there was request/response or switching-telegram on the bus. Packages of other types will not be passed to the listeners.
        /// </summary>
        public delegate void eisDataHandler(byte[] paSrc, EISData data, byte[] destGroupAddr, string RawTelegram);
        public event eisDataHandler eisDataEvent;

        public delegate void eisConfirmationHandler(byte[] paSrc, EISData data, byte[] destGroupAddr, string RawTelegram);
        public event eisConfirmationHandler eisConfirmationEvent;

        /// <summary>
        /// processes incoming parsed H_DATA_IND frames and transforms it in an EISData structure.
        /// We do nothing with other telegram types here. 
        /// </summary>
        /// <param name="msg"></param>
        private void networkLayer_BusmonPacketEvent(BusmonitorMessage msg)
        {
            if (msg.IsStatusMessage())
                return;

            // Status messages and empty telegrams are dropped before any offsets are read from the
            // raw bytes.
            if (msg.dataBytes.Count == 0)
                return;

            byte[] rawBytes = msg.originalMessage;

            // Header type?
            if ((rawBytes[4] & 0x20) == 0)
                return;

            if (eisDataEvent != null)
            {

                // Addresses
                byte[] src = new byte[] { rawBytes[5], rawBytes[6] };
                byte[] dest = new byte[] { rawBytes[7], rawBytes[8] };

                // Payload
                byte[] payload;
                // Longer frames carry their data after offset 12, so payload[0] stays zero and the
                // data starts at payload[1]. Short frames keep the 6 bit value from byte 11.
                if (rawBytes.Length > 13)
                {
                    payload = new byte[rawBytes.Length - 13 + 1];
                    // Copies Length - 13 bytes starting at offset 12, which matches the payload
                    // size minus its leading zero byte.
                    for (int i = 0; i < rawBytes.Length - 12 - 1; i++)
                        payload[i + 1] = rawBytes[i + 12];
                }
                else
                {
                    payload = new byte[1];
                    payload[0] = (byte)(rawBytes[11] & 0x3F);
                }
                EISData data = new EISData(payload);
                eisDataEvent(src, data, dest , string.Empty);
                
            }
        }

        private void networkLayer_ConfirmEvent(byte[] bytes)
        {
            // A short confirm frame throws on indexing; the catch logs it, so no event is raised
            // for it.
            try
            {
                // Confirm frames use different offsets: source at bytes 2 and 3, destination at 4
                // and 5, data from offset 9.
                byte[] dest = new byte[] { bytes[4], bytes[5] };
                byte[] src = new byte[] { bytes[2], bytes[3] };

                // Payload
                byte[] payload;
                if (bytes.Length > 9)
                {
                    payload = new byte[bytes.Length - 9 + 1];
                    for (int i = 0; i < bytes.Length - 9; i++)
                        payload[i + 1] = bytes[i + 9];
                }
                else
                {
                    payload = new byte[1];
                    payload[0] = (byte)(bytes[8] & 0x3F);
                }
                EISData data = new EISData(payload);

                if (eisConfirmationEvent != null)
                {
                    eisConfirmationEvent(src, data, dest, Sydefen.Utils.ByteArrayFunctions.ByteArrayToString(bytes));
                }
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
            }
        }

    }
}
