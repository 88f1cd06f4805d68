using Sydefen.Definitions;
using System;
/**
 * An object of this class represents a telegram transmitted CYTEZA bus.
 * Since the bus monitor mode is somewhat bitty in terms of its access to
 * bus telegrams, the data direction (R and S flags) are not returned.
 */
namespace Sydefen.CYTEZA.BusMonitor
{
    /// <summary>
    /// Read-only view of one monitored telegram; every member only has a getter.
    /// </summary>
    public interface EIBBusmonitorMessage
    {
        /// <summary>
        /// Status messages come from the monitor itself, so callers check this before reading
        /// address members.
        /// </summary>
        bool IsStatusMessage
        {
            get;
        }

        bool IsACK
        {
            get;
        }

        BusmonitorMessagePriority Priority
        {
            get;
        }

        /**
         * Retrieve the receive date of the telegram in human-readable form
         * @return the receive date in the form "3. Januar 21"
         */
        string DateReceivedSpecialFormat
        {
            get;
        }

        /**
         * Retrieve the hours and minutes of the telegram receive timestamp
         * @return the receive time in the form "14:23"
         */
        string TimeReceived
        {
            get;
        }

        /// <summary>
        /// Raw timestamp; the two formatted string properties present this same value for display.
        /// </summary>
        DateTime DateTimeReceived
        {
            get;
        }

        /**
         * Retrieve the destination group address in the form <main group> '/'
         * <middle group> '/' <sub group>
         * @return the destination group address in the form "1/12/123"
         */
        string DestinationGroupAddr(bool threeStages);

        /**
         * Retrieve the destination address in the form <area> '.' <line> '.'
         * <subnet address> in case of individual addresses and in the format
         * <main group> '/' <middle group> '/' <sub group> in case of group
         * addresses
         * @return the destination address in the form 1.2.3 or 1/12/123
         */
        string DestinationAddrString(bool threeStages);

        /// <summary>
        /// Raw address bytes; whether they are a group or an individual address is given by
        /// IsDestinationGroupAddr.
        /// </summary>
        byte[] DestinationAddrByteArray
        {
            get;
        }

        /// <summary>
        /// Selects which notation DestinationAddrString uses: slashes for group addresses, dots for
        /// individual ones.
        /// </summary>
        bool IsDestinationGroupAddr
        {
            get;
        }

        /**
         * Retrieve the source address in the form <area> '.' <line> '.'
         * <subnet address>
         * @return the source address as a string in form 1.2.3
         */
        string SourceAddrString
        {
            get;
        }

        /// <summary>
        /// Byte form of SourceAddrString, for comparing addresses without parsing text.
        /// </summary>
        byte[] SourceAddrByteArray
        {
            get;
        }

        /**
		 * Retrieve the value of the ACPI (APCI) field of the telegram
		 * @return the ACPI value
		 */
        int ACPI
        {
            get;
        }

        /**
		 * Retrieve the ACPI in string format (use primarily for debugging purposes)
		 * @return
		 */
        string ACPIAsString
        {
            get;
        }

        /// <summary>
        /// Hex text of Payload, for display and logging.
        /// </summary>
        string PayloadHex
        {
            get;
        }

        byte[] Payload
        {
            get;
        }
    }
}
