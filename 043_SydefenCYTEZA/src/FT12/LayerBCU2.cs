namespace Sydefen.CYTEZA.FT12
{
#if REPEATED_DEFINITIONS // the wrappers pass the state on as Sydefen.CYTEZA.BCUState (Definitions.cs), which this repeats under other numbers
    /// <summary>
    /// This is separate from LayerFT12.BCUState, which only tracks whether the link is initialised.
    /// </summary>
    public enum BCUState { SERVER = 0, NORMAL = 1 , BUSMONITOR = 2 , UNITIALIZED = 3};
#endif
    /// <summary>
    /// BCU v2
    /// driver layer instance for special BCU (PEI 16) commands
    /// This is directly attached to the 
    /// FT12 functionality which tells the BCU to change
    /// into a mode or to send a busmonitor frame
    /// </summary>
    public class LayerBCU2
    {
        public event VariableLengthFrameHandler VariableLengthFrameEvent;
        protected ILayerFT12 ft12Layer;

        /// <summary>
        /// The mode to restore whenever the connection is regained; it defaults to server mode.
        /// </summary>
        private BCUState requestedBCUState = BCUState.SERVER;
        private BCUState _actualBCUState = BCUState.UNITIALIZED;
        public event BCUStateChangedHandler BCUStateChangedEvent;

        /// <summary>
        /// Sends a frame of message data to the bus. The BCU will automatically
        /// build a data link layer frame around the message. Blocks until ACK was received.
        /// </summary>
        /// <param name="bytes"></param>
        public bool syncedOutputFrame(byte[] bytes)
        {
            return ft12Layer.syncedOutputFrame(bytes);
        }


        /// <summary>
        /// Sends a frame of message data to the bus. The BCU will automatically
        /// build a data link layer frame around the message. Blocks until the frame was transmitted but not ACKed.
        /// </summary>
        /// <param name="bytes"></param>
        public void outputFrame(byte[] bytes)
        {
            ft12Layer.outputFrame(bytes);
        }
        /// <summary>
        /// Close this field busdriver layer instance
        /// </summary>
        public void Dispose()
        {
            ft12Layer.Dispose();
        }

        public void Start()
        {
            ft12Layer.Start();
        }

        public void Stop()
        {
            ft12Layer.Stop();
        }


        /*
        * starts the busmonitor functionality of the modules. Datapackets from the busline will be send
        * to the serial port. The dataframes have been removed already.
        */
        public void outputActivateBusmonitor()
        {
            switchBCUToState(BCUState.BUSMONITOR);
        }

        /// <summary>
        /// Switch to normal mode
        /// </summary>
        public void outputActivateNormal()
        {
            switchBCUToState(BCUState.NORMAL);
        }


        /// <summary>
        /// no busmon into serial port. BCU will go back to idle mode afterwards
        /// </summary>
        public void outputDeactivateBusmonitor()
        {
            // These one-shot mode commands bypass switchBCUToState, so ActualBCUState is not
            // updated by them.
            ft12Layer.syncedOutputFrame(busmonitor_off);
        }

        /// <summary>
        /// sets the BCU into modus where all data is transmitted to the serial port
        /// BCU will go back to idle mode afterwards
        /// </summary>
        public void outputActivateLinkLayer()
        {
            ft12Layer.syncedOutputFrame(linklayer_on);
        }

        /// <summary>
        /// sets the BCU into the mode that the data link layer frames are kept but the
        /// sequence numbers and the ack packets and such of the data link layer are removed.
        /// All other data is transmitted directly to serial port. BCU will go back to idle mode
        /// afterwards
        /// </summary>
        public void outputActivateNormalLayer()
        {
            ft12Layer.syncedOutputFrame(normallayer_on);
        }

        /// <summary>
        /// sets the BCU into the mode that the data link layer frames have been removed and only
        /// the network and application layer data is transmitted to the serial port. Sending FT1.2 frames
        /// has not been tested for this mode. BCU will go back to idle mode afterwards
        /// </summary>
        public void outputActivateApplicationLayer()
        {
            ft12Layer.syncedOutputFrame(applicationlayer_on);
        }

        /// <summary>
        /// activate the servermode again
        /// </summary>
        public void outputActivateTransportLayer()
        {
            ft12Layer.syncedOutputFrame(transportlayer_on);
        }

        public void outputActivateTempLayer()
        {
            switchBCUToState(BCUState.SERVER);
        }


        public void outputActivateTempServerLayer()
        {
            switchBCUToState(BCUState.SERVER);
        }


        /// <summary>
        /// This is usually the first thing to send (after a failed reset or during the bcu initialization process). Will result into information (like mask version etc.) 
        /// regarding the BCU and finally the BCU will be configured into the requested mode. The result is not processed at the moment, so it is transmitted before the FT1.2
        /// ACK frame into the serial port and your application may fall over it.
        /// </summary>
        public void AskForLocalBCUInfo()
        {
            ft12Layer.outputReset();
            ft12Layer.outputFrame(new byte[] { 0xA9, 0x00, 0x12, 0x34, 0x56, 0x78, 0x9A });
            ft12Layer.outputReset();
            ft12Layer.outputFrame(new byte[] { 0xA9, 0x00, 0x12, 0x34, 0x56, 0x78, 0x9A });
            // 0xA7 is sent through the synced path, so the call blocks until the coupler ACKs or
            // retries run out.
            syncedOutputFrame(new byte[] { 0xA7 });
            System.Threading.Thread.Sleep(200);	// wait that the BCU finished the signgle-char transaction with a 0xE5
            // Applying the requested mode last restores whatever mode was asked for before the
            // reset.
            switchBCUToState(requestedBCUState);
        }

        /// <summary>
        /// Several of these tables hold identical bytes; busmonitor_on, temp_server_layer,
        /// temp_layer2 and temp_layer3 are the same frame.
        /// </summary>
        protected byte[] temp_server_layer = new byte[] { 0xA9, 0x90, 0x18, 0x34, 0x56, 0x78, 0x0A };
        protected byte[] temp_layer = new byte[] { 0xA9, 0x12, 0x18, 0x00, 0x00, 0x00, 0x0A };
        protected byte[] temp_layer2 = new byte[] { 0xA9, 0x90, 0x18, 0x34, 0x56, 0x78, 0x0A };
        protected byte[] temp_layer3 = new byte[] { 0xA9, 0x90, 0x18, 0x34, 0x56, 0x78, 0x0A };
        protected byte[] busmonitor_on = new byte[] { 0xA9, 0x90, 0x18, 0x34, 0x56, 0x78, 0x0A };
        protected byte[] busmonitor_off = new byte[] { 0xA9, 0xC0, 0x12, 0x34, 0x56, 0x78, 0x0A };
        protected byte[] linklayer_on = new byte[] { 0xA9, 0x12, 0x18, 0x34, 0x56, 0x78, 0x0A };
        protected byte[] applicationlayer_on = new byte[] { 0xA9, 0x00, 0x12, 0x34, 0x56, 0x78, 0x8A };
        protected byte[] transportlayer_on = new byte[] { 0xA9, 0x00, 0x12, 0x34, 0x56, 0x78, 0x0A };
        protected byte[] normallayer_on = new byte[] { 0xA9, 0x00, 0x12, 0x34, 0x56, 0x78, 0x9A };

        public LayerBCU2(ILayerFT12 ft12Layer)
        {
            this.ft12Layer = ft12Layer;
            // Subscribing here makes every regained connection reapply the requested mode
            // automatically.
            ft12Layer.BCUConnectionGainedEvent += new genericEvent(ft12Layer_BCUConnectionGainedEvent);
            ft12Layer.BCUConnectionLostEvent += new genericEvent(ft12Layer_BCUConnectionLostEvent);
            ft12Layer.VariableLengthFrameEvent += new VariableLengthFrameHandler(ft12Layer_VariableLengthFrameEvent);
        }

        private void ft12Layer_VariableLengthFrameEvent(System.Collections.ArrayList bytes)
        {
            if (VariableLengthFrameEvent != null)
                VariableLengthFrameEvent(bytes);
        }

        public BCUState ActualBCUState
        {
            get { return _actualBCUState; }
            set
            {
                // Listeners run before the field is updated, so inside the handler the getter
                // still returns the old state.
                if (value != _actualBCUState && BCUStateChangedEvent != null)
                    BCUStateChangedEvent(value);
                _actualBCUState = value;
            }
        }

        private void switchBCUToState(BCUState state)
        {
            requestedBCUState = state;
            // While uninitialised, only the request is stored; the connection-gained handler
            // applies it later.
            if (ActualBCUState != BCUState.UNITIALIZED)
            {
                switch (state)
                {
                    case BCUState.BUSMONITOR:
                        // Each mode frame is preceded by a reset, and the whole pair is sent
                        // twice; outputFrame is dropped while the FT1.2 link is uninitialised.
                        ft12Layer.outputReset();
                        ft12Layer.outputFrame(busmonitor_on);
                        ft12Layer.outputReset();
                        ft12Layer.outputFrame(busmonitor_on);
                        break;
                    case BCUState.SERVER:
                        ft12Layer.outputReset();
                        ft12Layer.outputFrame(PlatformAbstractionFactory.NormalBCUMode());
                        ft12Layer.outputReset();
                        ft12Layer.outputFrame(PlatformAbstractionFactory.NormalBCUMode());
                        break;
                    case BCUState.NORMAL:
                        ft12Layer.outputReset();
                        ft12Layer.outputFrame(normallayer_on);
                        ft12Layer.outputReset();
                        ft12Layer.outputFrame(normallayer_on);
                        break;
                }
                ActualBCUState = state;
            }
        }
        private void ft12Layer_BCUConnectionGainedEvent()
        {
            // Set before switching, because switchBCUToState does nothing while the state reads
            // UNITIALIZED.
            ActualBCUState = requestedBCUState;
            switchBCUToState(requestedBCUState);
        }

        private void ft12Layer_BCUConnectionLostEvent()
        {
            ActualBCUState = BCUState.UNITIALIZED;
        }
    }
}
