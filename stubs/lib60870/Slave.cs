// Stand-in for lib60870.NET (lib60870.CS101): what the CS101 slave and the CS104 server share: the handlers for the
// standard commands (interrogation, counter interrogation, read, clock synchronization, reset process, delay
// acquisition, any other ASDU) and the dispatch of a received ASDU to them; a command nobody handles is answered
// negatively with "unknown type identification".
using System;

namespace lib60870.CS101
{
    /// <summary>The master side of a connection, to answer a received ASDU on.</summary>
    public interface IMasterConnection
    {
        void SendASDU(ASDU asdu);
        /// <summary>Activation confirmation (or deactivation confirmation) of a command ASDU.</summary>
        void SendACT_CON(ASDU asdu, bool negative);
        /// <summary>Activation termination of a command ASDU.</summary>
        void SendACT_TERM(ASDU asdu);
        ApplicationLayerParameters GetApplicationLayerParameters();
    }

    public delegate bool InterrogationHandler(object parameter, IMasterConnection connection, ASDU asdu, byte qoi);
    public delegate bool CounterInterrogationHandler(object parameter, IMasterConnection connection, ASDU asdu, byte qoi);
    public delegate bool ReadHandler(object parameter, IMasterConnection connection, ASDU asdu, int ioa);
    public delegate bool ClockSynchronizationHandler(object parameter, IMasterConnection connection, ASDU asdu, CP56Time2a newTime);
    public delegate bool ResetProcessHandler(object parameter, IMasterConnection connection, ASDU asdu, byte qrp);
    public delegate bool DelayAcquisitionHandler(object parameter, IMasterConnection connection, ASDU asdu, CP16Time2a delayTime);
    public delegate bool ASDUHandler(object parameter, IMasterConnection connection, ASDU asdu);
    /// <summary>A raw frame sent or received; <paramref name="messageSize"/> bytes of <paramref name="message"/> are valid.</summary>
    public delegate bool RawMessageHandler(object parameter, byte[] message, int messageSize);

    public abstract class Slave
    {
        private InterrogationHandler _interrogation; private object _interrogationParameter;
        private CounterInterrogationHandler _counterInterrogation; private object _counterInterrogationParameter;
        private ReadHandler _read; private object _readParameter;
        private ClockSynchronizationHandler _clockSync; private object _clockSyncParameter;
        private ResetProcessHandler _resetProcess; private object _resetProcessParameter;
        private DelayAcquisitionHandler _delayAcquisition; private object _delayAcquisitionParameter;
        private ASDUHandler _asdu; private object _asduParameter;

        /// <summary>Writes what the slave does to the console.</summary>
        public bool DebugOutput { get; set; }

        public void SetInterrogationHandler(InterrogationHandler handler, object parameter) { _interrogation = handler; _interrogationParameter = parameter; }
        public void SetCounterInterrogationHandler(CounterInterrogationHandler handler, object parameter) { _counterInterrogation = handler; _counterInterrogationParameter = parameter; }
        public void SetReadHandler(ReadHandler handler, object parameter) { _read = handler; _readParameter = parameter; }
        public void SetClockSynchronizationHandler(ClockSynchronizationHandler handler, object parameter) { _clockSync = handler; _clockSyncParameter = parameter; }
        public void SetResetProcessHandler(ResetProcessHandler handler, object parameter) { _resetProcess = handler; _resetProcessParameter = parameter; }
        public void SetDelayAcquisitionHandler(DelayAcquisitionHandler handler, object parameter) { _delayAcquisition = handler; _delayAcquisitionParameter = parameter; }
        public void SetASDUHandler(ASDUHandler handler, object parameter) { _asdu = handler; _asduParameter = parameter; }

        protected void DebugLog(string message)
        {
            if (DebugOutput)
                Console.WriteLine("IEC60870: " + message);
        }

        /// <summary>Gives a received ASDU to its handler.</summary>
        internal void HandleAsdu(IMasterConnection connection, ASDU asdu)
        {
            bool handled = false;
            bool activation = asdu.Cot == CauseOfTransmission.ACTIVATION || asdu.Cot == CauseOfTransmission.DEACTIVATION;
            try
            {
                switch (asdu.TypeId)
                {
                    case TypeID.C_IC_NA_1:
                        if (_interrogation != null && activation && asdu.NumberOfElements > 0)
                            handled = _interrogation(_interrogationParameter, connection, asdu, ((InterrogationCommand)asdu.GetElement(0)).QOI);
                        break;
                    case TypeID.C_CI_NA_1:
                        if (_counterInterrogation != null && activation && asdu.NumberOfElements > 0)
                            handled = _counterInterrogation(_counterInterrogationParameter, connection, asdu, ((CounterInterrogationCommand)asdu.GetElement(0)).QCC);
                        break;
                    case TypeID.C_RD_NA_1:
                        if (_read != null && asdu.Cot == CauseOfTransmission.REQUEST && asdu.NumberOfElements > 0)
                            handled = _read(_readParameter, connection, asdu, asdu.GetElement(0).ObjectAddress);
                        break;
                    case TypeID.C_CS_NA_1:
                        if (_clockSync != null && asdu.Cot == CauseOfTransmission.ACTIVATION && asdu.NumberOfElements > 0)
                        {
                            handled = _clockSync(_clockSyncParameter, connection, asdu, ((ClockSynchronizationCommand)asdu.GetElement(0)).NewTime);
                            if (handled)
                                connection.SendACT_CON(asdu, false);
                        }
                        break;
                    case TypeID.C_TS_NA_1:
                        connection.SendACT_CON(asdu, false);
                        handled = true;
                        break;
                    case TypeID.C_RP_NA_1:
                        if (_resetProcess != null && asdu.Cot == CauseOfTransmission.ACTIVATION && asdu.NumberOfElements > 0)
                            handled = _resetProcess(_resetProcessParameter, connection, asdu, ((ResetProcessCommand)asdu.GetElement(0)).QRP);
                        break;
                    case TypeID.C_CD_NA_1:
                        if (_delayAcquisition != null && activation && asdu.NumberOfElements > 0)
                            handled = _delayAcquisition(_delayAcquisitionParameter, connection, asdu, ((DelayAcquisitionCommand)asdu.GetElement(0)).Delay);
                        break;
                }
                if (!handled && _asdu != null)
                    handled = _asdu(_asduParameter, connection, asdu);
            }
            catch (Exception e)
            {
                DebugLog("handler failed: " + e.Message);
            }
            if (!handled)
            {
                DebugLog("ASDU not handled: " + asdu);
                connection.SendASDU(asdu.Mirror(CauseOfTransmission.UNKNOWN_TYPE_ID, true));
            }
        }

        internal static ASDU Confirmation(ASDU asdu, bool negative)
        {
            CauseOfTransmission cot = asdu.Cot == CauseOfTransmission.DEACTIVATION ? CauseOfTransmission.DEACTIVATION_CON : CauseOfTransmission.ACTIVATION_CON;
            return asdu.Mirror(cot, negative);
        }
    }
}
