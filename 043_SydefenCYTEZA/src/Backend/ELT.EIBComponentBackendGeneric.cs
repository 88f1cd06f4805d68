/*
 * Drives an interchangeable bus wrapper, which each subclass sets in its constructor, and passes
 * the wrapper's events on to this component's own events. Open subscribes the handlers and starts
 * the wrapper, and Close or a second Open first unsubscribes and stops it. The _Started flag is
 * the shared state: while it is false, sends and reads return defaults and most forwarded events
 * are dropped. Outgoing sends are also copied to the bus monitor as outgoing messages, so locally
 * sent telegrams show up next to received ones.
 */
namespace Sydefen.CYTEZA.Backend
{

    using System;
    using Sydefen.Utils.StaticFunctions;
    using Sydefen.Definitions;

    /**
     * Legt das grundlegendes Verhalten der Interface-Backend-Komponente fest.
     */
    public abstract class EIBComponentBackendGeneric : EIBComponentBackend
    {
        /// <summary>
        /// Set only after the wrapper has started, and cleared in a finally block when stopping. It
        /// gates sends, reads and event forwarding.
        /// </summary>
        bool _Started = false;
        /// <summary>
        /// Protected so subclass constructors can choose the concrete wrapper. Nothing here checks
        /// for null, so a subclass that leaves it unset fails on the first use.
        /// </summary>
        protected SimpleEIBWrapperInterface _EIBWrapper;
        bool _SimulateACKs = false;

        public SimpleEIBWrapperInterface EIBWrapper
        {
            get { return _EIBWrapper; }
        }

        /**
         * Open driver.
         */
        public void Open(Configuration.CYTEZAInterfaceConfigurationData ConfigurationData, bool SimulateACKs)
        {
            // Stored before the restart, so the new value is in place even if starting the wrapper
            // throws.
            _SimulateACKs = SimulateACKs;
            //Falls EIB bereits gestartet wurde, dann zunächst alles ausschalten.
            if (_Started)
                SwitchEIBOff();
            // Runs whether or not a stop happened, so reopening with new configuration data
            // rebinds the wrapper from scratch.
            SwitchEIBOn(ConfigurationData);
        }

        /**
         * Close driver.
         */
        public void Close()
        {
            // Calling this when the backend is not started only resets the flag, and no state
            // event is raised.
            SwitchEIBOff();
        }

        /**
         * EIB-Backend-Komponente starten.
         */
        protected void SwitchEIBOn(Configuration.CYTEZAInterfaceConfigurationData ConfigurationData)
        {
            // The configuration must be assigned before Start below, since starting is the step
            // that uses it.
            _EIBWrapper.ConfigurationData = ConfigurationData;
            // Each handler is removed before it is added. A delegate to the same method on the
            // same instance compares equal, so repeated starts never stack duplicate
            // subscriptions; removing a handler that is not attached does nothing.
            _EIBWrapper.BCUStateChangedEvent -= new BCUStateChangedHandler(_EIBWrapper_BCUStateChangedEvent);
            _EIBWrapper.BCUStateChangedEvent += new BCUStateChangedHandler(_EIBWrapper_BCUStateChangedEvent);
            _EIBWrapper.BusmonPacketEvent -= new BusmonPacketHandler(_EIBWrapper_BusmonPacketEvent);
            _EIBWrapper.BusmonPacketEvent += new BusmonPacketHandler(_EIBWrapper_BusmonPacketEvent);
            _EIBWrapper.eisDataEvent -= new eisDataHandler(_EIBWrapper_eisDataEvent);
            _EIBWrapper.eisDataEvent += new eisDataHandler(_EIBWrapper_eisDataEvent);
            _EIBWrapper.OnDebugMessage -= new EIBDebugMessageHandler(_EIBWrapper_eisDebugMessageEvent);
            _EIBWrapper.OnDebugMessage += new EIBDebugMessageHandler(_EIBWrapper_eisDebugMessageEvent);

            _EIBWrapper.L_Data_conEvent -= new L_Data_Handler(_EIBWrapper_L_Data_conEvent);
            _EIBWrapper.L_Data_conEvent += new L_Data_Handler(_EIBWrapper_L_Data_conEvent);
            _EIBWrapper.L_Data_indEvent -= new L_Data_Handler(_EIBWrapper_L_Data_indEvent);
            _EIBWrapper.L_Data_indEvent += new L_Data_Handler(_EIBWrapper_L_Data_indEvent);
            _EIBWrapper.L_Data_reqEvent -= new L_Data_Handler(_EIBWrapper_L_Data_reqEvent);
            _EIBWrapper.L_Data_reqEvent += new L_Data_Handler(_EIBWrapper_L_Data_reqEvent);

            _EIBWrapper.RequestValueExecutedEvent -= new EIBRequestValueExecutedHandler(_EIBWrapper_RequestValueExecutedEvent);
            _EIBWrapper.RequestValueExecutedEvent += new EIBRequestValueExecutedHandler(_EIBWrapper_RequestValueExecutedEvent);

            // _Started is set only after Start returns, so if Start throws, the backend stays not
            // started and sends remain disabled.
            _EIBWrapper.Start(false);
            _Started = true;
        }

        /**
         * EIB-Backend-Komponente stoppen.
         */
        protected void SwitchEIBOff()
        {
            // The finally block clears _Started even when unsubscribing or Stop throws, so a
            // failed stop is never reported as still running.
            try
            {
                if (_Started)
                {
                    _EIBWrapper.BCUStateChangedEvent -= new BCUStateChangedHandler(_EIBWrapper_BCUStateChangedEvent);
                    _EIBWrapper.BusmonPacketEvent -= new BusmonPacketHandler(_EIBWrapper_BusmonPacketEvent);
                    _EIBWrapper.eisDataEvent -= new eisDataHandler(_EIBWrapper_eisDataEvent);
                    _EIBWrapper.OnDebugMessage -= new EIBDebugMessageHandler(_EIBWrapper_eisDebugMessageEvent);
                    _EIBWrapper.L_Data_conEvent -= new L_Data_Handler(_EIBWrapper_L_Data_conEvent);
                    _EIBWrapper.L_Data_indEvent -= new L_Data_Handler(_EIBWrapper_L_Data_indEvent);
                    _EIBWrapper.L_Data_reqEvent -= new L_Data_Handler(_EIBWrapper_L_Data_reqEvent);
                    _EIBWrapper.RequestValueExecutedEvent -= new EIBRequestValueExecutedHandler(_EIBWrapper_RequestValueExecutedEvent);
                    _EIBWrapper.Stop();

                    // Listeners hear NOTOK only when a running backend was actually stopped.
                    if (BCUStateChangedEvent != null)
                        BCUStateChangedEvent(BCUStates.NOTOK);
                }

            }
            finally
            {
                _Started = false;
            }
        }

        public bool SimulateACKs
        {
            get
            {
                return _SimulateACKs;
            }
            set
            {
                _SimulateACKs = value;
            }
        }

        /// <summary>
        /// Returns null without touching the bus when the backend is not started. RawTelegram is
        /// then left as the caller passed it.
        /// </summary>
        public EISData requestValue(byte[] grpAddr, ref string RawTelegram)
        {
            EISData data = null;

            if (_Started)
            {
                data = _EIBWrapper.requestValue(grpAddr, ref RawTelegram);
            }

            return data;
        }

        /// <summary>
        /// Returns an empty string when not started, yet the outgoing bus monitor message is still
        /// built and raised. data must therefore be non-null, because AsByteArray is called on it
        /// in both cases.
        /// </summary>
        public string EISSendData(byte[] grpAddr, EISData data)
        {
            string ret = string.Empty;

            if (_Started)
            {
                ret = _EIBWrapper.EISSendData(grpAddr, data);
            }

            BusMonitor.EIBBusmonitorMessage testMsg = new BusMonitor.EIBBusmonitorMessageImplOutgoing(grpAddr, data.AsByteArray());
            if (BusmonPackageSentEvent != null)
                BusmonPackageSentEvent(testMsg);

            return ret;
        }

        /// <summary>
        /// Returns false and raises no bus monitor event when the backend is stopped or data is
        /// null. Otherwise it first reports the outgoing data telegram, then a separate ACK entry
        /// only if the wrapper confirmed the send. A send of value 1 with confirmation therefore
        /// produces two monitor entries, one for the data and one for the ACK.
        /// </summary>
        public bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] grpAddr, EISData data, int nTelegramDelay, ref string RawTelegram)
        {
            bool ret = false;

            if (_Started && data != null)
            {
                ret = _EIBWrapper.EISSendDataAndWaitForEIBConfirmation(srcAddr, grpAddr, data, nTelegramDelay, ref RawTelegram);

                BusMonitor.EIBBusmonitorMessage testMsgData = new BusMonitor.EIBBusmonitorMessageImplOutgoing(grpAddr, data.AsByteArray());
                if (BusmonPackageSentEvent != null)
                    BusmonPackageSentEvent(testMsgData);

                if (ret == true)
                {
                    BusMonitor.EIBBusmonitorMessage testMsg = new BusMonitor.EIBBusmonitorMessageImplOutgoing(true);
                    if (BusmonPackageSentEvent != null)
                        BusmonPackageSentEvent(testMsg);
                }

            }

            return ret;
        }

        public event CounterIndication LData_conEvent;
        public event CounterIndication LData_reqEvent;
        public event CounterIndication LData_indEvent;




        public event BCUStateChangedHandlerUpperLevel BCUStateChangedEvent;

        public event BusmonPacketHandler BusmonPacketEvent;
        public event BusmonPackageSentHandler BusmonPackageSentEvent;

        public event eisDataHandler eisDataEvent;

        public event EIBRequestValueExecutedHandler RequestValueExecutedEvent;

        public event EIBDeviceDisconnectedHandler OnEIBDeviceDisconnected;

        public event EIBDebugMessageHandler OnDebugMessage;

        /// <summary>
        /// Returns false when the backend is not started, so callers cannot tell "not started" from
        /// "bus not silent in time".
        /// </summary>
        public bool WaitForSilentBus(int ms)
        {
            bool result = false;

            if (_Started)
            {
                result = _EIBWrapper.WaitForSilentBus(ms);
            }

            return result;
        }


        /// <summary>
        /// Not gated by _Started, so it goes straight to the wrapper whatever the open state is.
        /// </summary>
        public byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length)
        {
            return _EIBWrapper.ReadDeviceMemory(physAddr, memoryPos, length);
        }


        /// <summary>
        /// Only BCUState.SERVER maps to OK. Every other wrapper state is reported upward as NOTOK.
        /// </summary>
        void _EIBWrapper_BCUStateChangedEvent(BCUState state)
        {
            if (state == BCUState.SERVER)
            {
                if (BCUStateChangedEvent != null)
                    BCUStateChangedEvent(BCUStates.OK);
            }
            else
            {
                if (BCUStateChangedEvent != null)
                    BCUStateChangedEvent(BCUStates.NOTOK);
            }

        }

        /// <summary>
        /// Packets that arrive after SwitchEIBOff cleared _Started are dropped, even if the wrapper
        /// still raises them.
        /// </summary>
        void _EIBWrapper_BusmonPacketEvent(BusmonitorMessage msg)
        {
            if ((BusmonPacketEvent != null) && (_Started))
                BusmonPacketEvent(msg);
        }

        void _EIBWrapper_eisDataEvent(byte[] pa, EISData data, byte[] destGroupAddr, bool bIntern, string RawTelegram, string eventType = null)
        {
            if ((eisDataEvent != null) && (_Started))
                eisDataEvent(pa, data, destGroupAddr, bIntern, RawTelegram, eventType);
        }

        /// <summary>
        /// Unlike the other forwarders, debug messages are passed on whatever the started state is.
        /// </summary>
        void _EIBWrapper_eisDebugMessageEvent(String msg)
        {
            if (OnDebugMessage != null)
                OnDebugMessage(msg);
        }

        void _EIBWrapper_L_Data_conEvent()
        {
            if ((LData_conEvent != null) && (_Started))
                LData_conEvent();
        }

        void _EIBWrapper_L_Data_indEvent()
        {
            if ((LData_indEvent != null) && (_Started))
                LData_indEvent();
        }

        void _EIBWrapper_L_Data_reqEvent()
        {
            if ((LData_reqEvent != null) && (_Started))
                LData_reqEvent();
        }

        void _EIBWrapper_RequestValueExecutedEvent(byte[] grpAddr)
        {
            if ((RequestValueExecutedEvent != null) && (_Started))
                RequestValueExecutedEvent(grpAddr);
        }

        /// <summary>
        /// Public so a subclass or its device callback can raise the disconnect event from outside
        /// the wrapper events.
        /// </summary>
        public void ExecuteOnEIBDeviceDisconnected()
        {
            if (OnEIBDeviceDisconnected != null)
                OnEIBDeviceDisconnected();
        }

        //Check if connection still exists
        public void CheckConnect(string testGrpAddress = null)
        {
            //Eibnet

            if (_EIBWrapper is EIBFalconEibnetWrapper) {
                (_EIBWrapper as EIBFalconEibnetWrapper).CheckConnect(testGrpAddress);
            }
            else if (_EIBWrapper is Sydefen.CYTEZA.USB.EIBFalconUSBWrapper) {
                (_EIBWrapper as Sydefen.CYTEZA.USB.EIBFalconUSBWrapper).CheckConnect();
            }
            else if (_EIBWrapper is EIBEibnetWrapper) {
                (_EIBWrapper as EIBEibnetWrapper).CheckConnect();
            }
        }

        /// <summary>
        /// Disposes only the wrapper. It does not go through SwitchEIBOff, so no handlers are
        /// removed and no NOTOK state is raised here.
        /// </summary>
        public void Dispose()
        {
            _EIBWrapper.Dispose();
        }
    }
}
