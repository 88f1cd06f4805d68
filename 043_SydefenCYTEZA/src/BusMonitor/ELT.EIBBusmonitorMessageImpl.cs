/*
 * Adapts a received bus monitor packet to the shared bus monitor message interface by reading each
 * property from the wrapped packet. ACK or status packets show an empty APCI text, the payload is
 * copied out of the packet's byte list, and these entries always report HIGH priority.
 */
namespace Sydefen.CYTEZA.BusMonitor
{

    using System;
    using Sydefen.CYTEZA.FT12;

    [Serializable()]
    public class EIBBusmonitorMessageImpl : EIBBusmonitorMessage
    {
        /// <summary>
        /// Every property reads through this packet. A null packet makes each access throw.
        /// </summary>
        protected BusmonitorMessage _EibMsg;

        public EIBBusmonitorMessageImpl(BusmonitorMessage eibMsg)
        {
            _EibMsg = eibMsg;
        }

        public bool IsStatusMessage
        {
            get { return _EibMsg.IsStatusMessage(); }
        }

        public DateTime DateTimeReceived
        {
            get
            {
                return _EibMsg.DateTimeReceived;
            }
        }

        public string DateReceivedSpecialFormat
        {
            get { return _EibMsg.DateReceivedSpecialFormat; }
        }

        public string TimeReceived
        {
            get { return _EibMsg.TimeReceived; }
        }

        public string DestinationGroupAddr(bool threeStages)
        {
            return _EibMsg.destGroupAddrString(threeStages);
        }

        public string DestinationAddrString(bool threeStages)
        {
            return _EibMsg.getDestAddString(threeStages);
        }

        public byte[] DestinationAddrByteArray
        {
            get { return _EibMsg.destination; }
        }

        public bool IsDestinationGroupAddr
        {
            get { return _EibMsg.destAddrType == DestAddrType.GROUP; }
        }

        public string SourceAddrString
        {
            get { return _EibMsg.getSrcAddrString(); }
        }

        public byte[] SourceAddrByteArray
        {
            get { return _EibMsg.source; }
        }

        public int ACPI
        {
            get { return _EibMsg.apci; }
        }

        public string ACPIAsString
        {
            get
            {
                // Status/ACK packets carry no meaningful APCI, so an empty text is shown for them.
                if (IsACK)
                    return "";
                else
                {
                    return _EibMsg.getAPCIString();
                }
            }
        }

        public string PayloadHex
        {
            get
            {
                return _EibMsg.getDataStringHex();
            }
        }

        public byte[] Payload
        {
            get
            {
                // Copies the packet's byte list into a new byte array on each read, so changing
                // the result leaves the packet untouched.
                byte[] arr = (byte[])_EibMsg.dataBytes.ToArray(typeof(byte));
                return arr;
            }
        }
        /// <summary>
        /// Same test as IsStatusMessage: every status packet counts as an ACK here.
        /// </summary>
        public bool IsACK
        { get { return _EibMsg.IsStatusMessage(); } }

        public BusmonitorMessagePriority Priority
        {
            get
            {
                // Always HIGH, unlike the LOW of locally created outgoing entries.
                return BusmonitorMessagePriority.HIGH;
            }
        }
        /// <summary>
        /// Uses the wrapped packet's own text form.
        /// </summary>
        public override string ToString()
        {
            return _EibMsg.ToString();
        }
    }



}
