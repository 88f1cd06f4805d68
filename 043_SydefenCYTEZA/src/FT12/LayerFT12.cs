using System;
using System.Collections;
using System.Threading;

namespace Sydefen.CYTEZA.FT12
{
    /// <summary>
    /// Main and central part of the stack. This mediates between
    /// LayerSerialInterface below and the LayerBCU above. There are no more communication 
    /// layers in between (this goal has been dropped - LayerFT12 can know send a frame of
    /// data link layer direct to serial port instead of using layer in between) 
    /// </summary>
    public class LayerFT12 : ILayerFT12, ILayerFT12Downwards, ILayerFT12Upwards
	{
		public enum FT12State { OPEN, CLOSED }
		public enum BCUState { INITIALIZED, UNINITIALIZED }

		public LayerFT12.FT12State ft12state = LayerFT12.FT12State.CLOSED;
		public LayerFT12.BCUState bcustate = LayerFT12.BCUState.UNINITIALIZED;
		/// <summary>
		/// Guards the bcustate transitions so that the lost and gained events fire only once per
		/// change.
		/// </summary>
		public string bcustateLock = "bcustateLock";
		protected bool terminateThreads = false;


		FT12OutputThread outThread;
		FT12IncomingThread inThread;
		public bool timeout = false;

        public event VariableLengthFrameHandler VariableLengthFrameEvent;
		protected LayerSerialInterface serialLayer;

		public Queue outputQueue = new Queue();
		public Queue incomingQueue = new Queue();

        protected LayerFT12StateMachine stateMachine = new LayerFT12StateMachine();
        /// <summary>
        /// Not read by the output thread, which always waits 300 ms per attempt.
        /// </summary>
        public int timeoutValueMs = 200;
        private bool deactivated = false;

        /// <summary>
        /// 0x10 starts a fixed-length FT1.2 frame; 0x40 is both the control field and its checksum.
        /// </summary>
        protected byte[] reset = new byte[] { 0x10, 0x40, 0x40, 0x16 };
        FT12TryResetThread resetThread;

        protected byte[] keep_alive = new byte[] { 0x10, 0x49, 0x49, 0x16 };

        public System.Threading.ManualResetEvent somethingInIncomingQueue = new System.Threading.ManualResetEvent(false);
        public ResetEventInterface ackOrTimeoutReceived = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
        public System.Threading.ManualResetEvent somethingInOutputQueue = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// constructor with a serial layer as interface to the serial port
        /// </summary>
        /// <param name="serialLayer"></param>
        public LayerFT12(LayerSerialInterface serialLayer)
		{
			this.serialLayer = serialLayer;
            stateMachine.ACKEvent += new LayerFT12StateMachine.ACKHandler(stateMachine_ACKEvent);
            stateMachine.FT12ByteRejectedEvent += new genericEvent(stateMachine_FT12ByteRejectedEvent);
            stateMachine.FT12FrameReceivedEvent += new genericEvent(stateMachine_FT12FrameReceivedEvent);

            serialLayer.DataReceivedEvent += new DataReceivedHandler(processIncomingByte);
            serialLayer.SerialConnectionBrokenEvent += new SerialConnectionBrokenHandler(serialLayer_SerialConnectionBrokenEvent);
            serialLayer.ResponseTimeoutEvent += new ResponseTimeoutHandler(serialLayer_ResponseTimeoutEvent);
        }

        public void Dispose()
        {
            // does nothing at the moment
        }

        /// <summary>
        /// Sends a frame of message data to the bus. The BCU will automatically
        /// build a data link layer frame around the message. Blocks until the frame was transmitted but not ACKed.
        /// </summary>
        /// <param name="bytes"></param>
        public void outputFrame(byte[] bytes)
        {
            // Frames sent before the first ACK are silently dropped, but the reset frame does not
            // pass through this check, so it can still start the link.
            if (bcustate == BCUState.UNINITIALIZED)
                return;
            byte[] frame = buildFrame(bytes);
            queuedDataPacket p = new queuedDataPacket();
            p.ackAwaited = true;
            p.payload = frame;
            p.informAboutAck = false;
            output(p);
        }

        /// <summary>
        /// Sends a frame of message data to the bus. The BCU will automatically
        /// build a data link layer frame around the message. Blocks until ACK was received.
        /// </summary>
        /// <param name="bytes"></param>
        public bool syncedOutputFrame(byte[] bytes)
        {
            if (bcustate == BCUState.UNINITIALIZED)
                return false;
            byte[] frame = buildFrame(bytes);
            queuedDataPacket p = new queuedDataPacket();
            p.ackAwaited = true;
            p.payload = frame;
            p.informAboutAck = true;
            p.waiter = new System.Threading.AutoResetEvent(false);
            output(p);
            // Waits with no timeout; it returns only once the output thread or ClearOutputQueue
            // signals the waiter.
            p.waiter.WaitOne();
            bool ret = p.successfull;
            p.waiter.Close();
            if (ret)
                return true;
            else
                return false;
        }

		public void outputReset()
		{
			queuedDataPacket p = new queuedDataPacket();
			p.ackAwaited = true;
			p.informAboutAck = true;
			p.payload = reset;
			p.waiter = new System.Threading.AutoResetEvent(false);
			output(p);
			// The FCB is reset when the reset is queued, not when it is sent, so a frame built
			// before the reset goes out will use the restarted sequence.
			resetNextOutputFCB();
		}

		public void outputKeepAlivePacket()
		{
			queuedDataPacket p = new queuedDataPacket();
			p.ackAwaited = true;
			p.informAboutAck = true;
			p.payload = keep_alive;
			p.waiter = new System.Threading.AutoResetEvent(false);
			output(p);
		}

		
        /// <summary>
        /// starts the FT12 driver layer. Opening the port and resetting the device must be done
        /// independently by setupBCUconnection()
        /// </summary>
		public void Start()
		{
			if (ft12state == LayerFT12.FT12State.OPEN)
				throw new Exception("FT12 already opened");
            // Clears any partial decoder state left from an earlier session before the threads
            // start.
            stateMachine.processTimeout();
            outThread = new FT12OutputThread();
			outThread.Start(this);
			
			inThread = new FT12IncomingThread();
			inThread.Start(this);

			serialLayer.Start();
            resetThread = new FT12TryResetThread();
            resetThread.Start(this);

            ft12state = LayerFT12.FT12State.OPEN;
		}
		
		/// <summary>
		/// close this serial port (or other selected interface).
		/// </summary>
		public void Stop()
		{
			if (ft12state == LayerFT12.FT12State.CLOSED)
				return;

			// inform threads to close immediately
			this.serialLayer.Stop();
			
			// The worker threads only see the terminate flag after their wait events are Set
			// below.
			outThread.Stop();
			inThread.Stop();
            resetThread.Stop();
		
			somethingInOutputQueue.Set();
            somethingInIncomingQueue.Set();
			
			outThread = null;
			inThread = null;
			resetThread = null;

			ClearOutputQueue();

			lock (incomingQueue)
			{
				incomingQueue.Clear();
			}

			ft12state = LayerFT12.FT12State.CLOSED;
		}

        /// <summary>
        /// this instance will ignore all data incoming from the serial port as long as it 
        /// is in this state
        /// </summary>
        public void Deactivate()
        {
            deactivated = true;
        }


        /// <summary>
        /// Add one incoming byte to the FT1.2 handling state machine - the deserializer.
        /// Also this sends the ack/nack-frames to the bus after successfull reception.
        /// 
        /// All data which is more than simple ACK will automatically be evaluated and an
        /// outgoing ack will be added to the ft12Layer
        /// </summary>
        /// <param name="b">byte to add to FT12 decoder stream</param>
        public void processIncomingByte(byte b)
        {
            if (deactivated)
                return;

            if (ft12state == LayerFT12.FT12State.OPEN)
            {
                stateMachine.processIncomingByte(b);
                while (stateMachine.framesOnQueue())
                {
                    System.Collections.ArrayList frame = (System.Collections.ArrayList)stateMachine.getNextFrameOnQueue();
                    // ACKs each complete frame before queuing it, so the coupler gets its 0xE5
                    // even if the consumer is slow.
                    outputACK();
                    lock (incomingQueue)
                        incomingQueue.Enqueue(frame);
                    somethingInIncomingQueue.Set();
                }
            }
            // A single-character answer from the coupler also releases the output thread's wait.
            if (stateMachine.bcu_answer_received)
            {
                timeout = false;
                ackOrTimeoutReceived.Set();
            }
        }

        /// <summary>
        /// Forwards a time out event to the current instance of the state machine. This starts timeout processing
        /// of the state machine and eventually clears the buffers it is holding at the moment due to the timeout
        /// </summary>
        public void processTimeout()
        {
            stateMachine.processTimeout();
        }

        /* +++++++++++++ THREAD SAFETY ++++++++++++++++++++++++++++++++
         * The module locks access to its output queue with the loop.
         */

        void serialLayer_SerialConnectionBrokenEvent()
		{
            lock (this.bcustateLock)
            {
                if (this.bcustate == BCUState.INITIALIZED)
                {
                    this.bcustate = BCUState.UNINITIALIZED;
                    if (BCUConnectionLostEvent != null)
                        BCUConnectionLostEvent();
                }
            }
			ClearOutputQueue();
		}

		private void ClearOutputQueue()
		{
			// The queue is read and cleared under its lock, so no packet is enqueued during the
			// loop and every cleared packet has its waiter signalled.
			lock (outputQueue)
			{
				foreach (queuedDataPacket p in outputQueue)
				{
					if (p.informAboutAck)
						if (p.waiter != null)
						{
							p.successfull = false;
							p.waiter.Set();
						}
				}
				outputQueue.Clear();
			}

		}

		
		/*
		 * builds the FT or UDP frame from the given message
		 * wraps it in the wrapper and calculates the checksum
		 */ 
		protected byte[] buildFrame(byte[] bytes)
		{
			// Building a frame consumes an FCB toggle, so frames must be sent in the order they
			// were built.
			byte cf = this.calculateOutputControlField();
			byte cs = calculateChecksum(cf, bytes);
			// Frame is 0x68, L, L, 0x68, control field, data, checksum, 0x16. L counts the control
			// field plus the data, so a nine byte message gives L = 10 and sixteen bytes in total.
			byte[] frame = new byte[bytes.Length + 7];
			frame[0] = 0x68;
			frame[1] = (byte)(bytes.Length + 1);
			frame[2] = (byte)(bytes.Length + 1);
			frame[3] = 0x68;
			frame[4] = cf;
			int numCharsInFrame = 5;
			foreach (byte b in bytes)
				frame[numCharsInFrame++] = b;
			// The checksum is a byte sum modulo 256 of the control field and data; for example,
			// 0x73 plus 0x11 gives 0x84.
			frame[frame.Length - 2] = cs;
			frame[frame.Length - 1] = 0x16;
			return frame;
		}

		/*
		 * @ returns the FT1.2 check sum of the given control field and data bytes
		 */ 
		protected static byte calculateChecksum(byte controlField, byte[] bytes)
		{
			byte sum = 0x00;
			sum += controlField;
			foreach (byte b in bytes)
				sum += b;
			return sum;
		}

		/*
		 * @ returns the FT1.2 check sum byte of the given data
		 */ 
		protected static byte calculateChecksum(byte[] bytes)
		{
			return calculateChecksum(0x00, bytes);
		}
		

		/// <summary>
		/// Default FT1.2 control field, toggling the FrameCountBit (FCB) with every frame
		/// </summary>
		/// <returns></returns>
		protected  byte calculateOutputControlField()
		{
			byte control_f = 0;
			// 64 is decimal (0x40), not 0x64; it sets the direction bit.
			control_f |= 64; // 0x64 = start/stop as well as FCV (Frame count valid/ no error in previous msg) = on (allowing FCB bits)

			if (consumeNextOutputFCB())
				control_f |= 32;

			control_f |= 16; // FCV = on (default)
			control_f |= 3; // Control Field Format = primary-station-user-data-request

			return control_f;
		}

		private bool nextOutputFCB = true;

		/// <summary>
		/// return (and reset) the value of the output FCB correctly for the next 
		/// transmitted message
		/// </summary>
		/// <returns></returns>
		protected  bool consumeNextOutputFCB()
		{
			// Returns the value before the toggle. The first frame after a reset sets 0x20, giving
			// 0x73, and the next gives 0x53.
			nextOutputFCB = !nextOutputFCB;
			return !nextOutputFCB;
		}

		/// <summary>
		/// Output-FCB will be reset to its initial value.
		/// </summary>
		protected  void resetNextOutputFCB()
		{
			nextOutputFCB = true;
		}

		/*
		 * Put an ack into the output buffer. No blocking call.
		 */
		byte[] _bytetoWrite = {0xE5};
        private string writeLocker = "";
		protected void outputACK()
		{
			/* output ACK packet */
			lock (writeLocker)
			{
				// writeLocker is re-entered inside write; C# locks are reentrant on the same
				// thread, so this does not deadlock.
				write(_bytetoWrite);
			}
		}

        /// <summary>
        /// Output thread save method to write frame to serial port: should be used instead of direct call to serialLayer
        /// </summary>
        /// <param name="bytes"></param>
        public void write(byte[] bytes)
        {
            lock (writeLocker)
                serialLayer.Write(bytes);
        }

		/// <summary>
		/// put a frame into the output queue
		/// </summary>
		/// <param name="packet"></param>
		protected void output(queuedDataPacket packet)
		{
			lock (outputQueue)
			{
				outputQueue.Enqueue(packet);
                somethingInOutputQueue.Set();
			}
		}

        #region EventHandler
        private void stateMachine_ACKEvent()
        {
            timeout = false;
            ackOrTimeoutReceived.Set();
        }

        /// <summary>
        /// notify registered client that the BCU has send an intact FT1.2 frame
        /// </summary>
        /// <param name="packet"></param>
        public void ExecuteVariableLengthFrameEvent(Object packet)
        {
            ArrayList input = (ArrayList)packet;
            if (VariableLengthFrameEvent != null)
                VariableLengthFrameEvent(input);
        }

        /// <summary>
        /// raised if a connection attempt has exhausted its timelimit and is
        /// therefore considered 'failed because of a lack of an ACK frame'
        /// </summary>
        public void NoACKEvent()
        {
            lock (bcustateLock)
            {
                if (bcustate == BCUState.INITIALIZED)
                {
                    bcustate = BCUState.UNINITIALIZED;
                    if (BCUConnectionLostEvent != null)
                        BCUConnectionLostEvent();
                }
            }
            ClearOutputQueue();
        }

        public void ACKEvent()
        {
            lock (this.bcustateLock)
            {
                if (bcustate == BCUState.UNINITIALIZED)
                {
                    bcustate = BCUState.INITIALIZED;
                    if (this.BCUConnectionGainedEvent != null)
                        BCUConnectionGainedEvent();
                }
            }
        }

        private void serialLayer_ResponseTimeoutEvent()
        {
            timeout = true;
            ackOrTimeoutReceived.Set();
        }

        public event genericEvent BCUConnectionLostEvent;
        public event genericEvent BCUConnectionGainedEvent;

        /// <summary>
        /// The serial driver layer received something which was not complete FT1.2 frame (e.g. no
        /// begin, end or checksum was not correct.
        /// </summary>
        public event genericEvent FT12ByteRejectedEvent;
        /// <summary>
        /// A complete and correct FT1.2 frame has been extracted from the incoming data stream. Reply acks will be send
        /// as this event is raised. (following events: FT12_ACK_Received).
        /// </summary>
        public event genericEvent FT12FrameReceivedEvent;
        #endregion
        private void stateMachine_FT12ByteRejectedEvent()
        {
            if (FT12ByteRejectedEvent != null)
                FT12ByteRejectedEvent();
        }

        private void stateMachine_FT12FrameReceivedEvent()
        {
            if (FT12FrameReceivedEvent != null)
                FT12FrameReceivedEvent();
        }
    }
}
