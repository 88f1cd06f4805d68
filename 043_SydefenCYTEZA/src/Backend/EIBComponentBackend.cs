using System;
using Sydefen.CYTEZA.Configuration;

namespace Sydefen.CYTEZA.Backend
{
    /**
     * Base EIBBackendComponent
     *
     * This class provides basic methods for implementing a CYTEZA backend.
     * Also, it ensures that CYTEZA devices' backends provide the same interface
     * which means that in case you choose another CYTEZA device that the rest of
     * your code remains the same.
     */
    public interface EIBComponentBackend
    {
        #region overloaded methods

        /**
         * Opens the connection to the bus
         */
        void Open(CYTEZAInterfaceConfigurationData ConfigurationData, bool SimulateACKs);

        /**
         * Closes the connection to the bus
         */
        void Close();

        /**
         * Request a value from the bus
         *
         * @param grpAddr group address to request the value for
         * @return the value on the bus
         */
        EISData requestValue(byte[] grpAddr, ref string RawTelegram);

        /// <summary>
        /// Sends without waiting; the confirming variant below takes a source address and a
        /// telegram delay.
        /// </summary>
        string EISSendData(byte[] grpAddr, EISData data);
        bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] grpAddr, EISData data, int nTelegramDelay, ref string RawTelegram);

        event CounterIndication LData_conEvent;
        event CounterIndication LData_reqEvent;
        event CounterIndication LData_indEvent;

        /// <summary>
        /// Uses the upper-level state handler, unlike the wrapper interface, which uses
        /// BCUStateChangedHandler.
        /// </summary>
        event BCUStateChangedHandlerUpperLevel BCUStateChangedEvent;

        /// <summary>
        /// Raised for every telegram seen in bus monitor mode; BusmonPackageSentEvent covers
        /// telegrams this side sent.
        /// </summary>
        event BusmonPacketHandler BusmonPacketEvent;
        event BusmonPackageSentHandler BusmonPackageSentEvent;
        event eisDataHandler eisDataEvent;
        event EIBDebugMessageHandler OnDebugMessage;        
        event EIBRequestValueExecutedHandler RequestValueExecutedEvent;
        event EIBDeviceDisconnectedHandler OnEIBDeviceDisconnected;

        #endregion

        #region configuration methods

        /// <summary>
        /// The int parameter is in milliseconds, as its name says; the bool result tells whether
        /// silence was reached.
        /// </summary>
        bool WaitForSilentBus(int ms);

        /// <summary>
        /// memoryPos holds the start address as bytes and length is one byte, so a single read
        /// returns at most 255 bytes.
        /// </summary>
        byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length);


        /**
         * Establish the connection between PC and CYTEZA device and
         * send telegram to check connection (i.e. no reaction to this telegram,
         * expect to find the device absent from the CYTEZA bus).
         * 
         * @param testGrpAddress the group address to send a telegram to
         * @throws Exception upon connection failure
         */
        void CheckConnect(string testGrpAddress = null);

        #region properties

        /// <summary>
        /// Also passed to Open, so the value given there and this property should agree.
        /// </summary>
        bool SimulateACKs
        {
            set;
            get;
        }

        #endregion

        #endregion

        void Dispose();
    }
}
