/*
 * Runs one connection to a remote address on top of LayerNetwork. open() sends a connect frame and
 * blocks until dataReceived, called from LayerNetwork's receive handler, sees the local
 * confirmation. After that, data frames from the remote side are checked for the next 4-bit
 * sequence number, acknowledged or rejected, and queued for readOnePackage.
 * writeAndWaitForRemoteACK stamps the local number into a frame and blocks until the remote
 * acknowledgement arrives. The calling thread and the receive thread share the state field and the
 * reset events, and every wait is bounded by EIBGlobalSettings.ConnectionAnswerTimeout.
 */
namespace Sydefen.CYTEZA.FT12
{
    using System.Collections;
    using System.Collections.Generic;

    public class LayerNetworkConnection
    {
        /// <summary>
        /// OPEN means a connect frame was sent and the local confirmation is awaited;
        /// WAITING_FOR_ACK means a data frame was sent and the remote acknowledgement is awaited.
        /// </summary>
        private enum ConnectionState
        {
            CLOSED,
            OPEN,
            OPENED,
            WAITING_FOR_ACK
        }

        private ConnectionState state;

        private LayerNetwork netLayer;

        public event connectionCloseHandler connectionCloseEvent;

        public delegate void connectionCloseHandler(LayerNetworkConnection connection);

        private enum packetType
        {
            REMOTEACK,
            REMOTENACK,
            LOCALACK,
            CLOSE,
            DATA
        }

        /// <summary>
        /// Replaced by the constructor's array, which is stored as given rather than copied; its
        /// two bytes are compared with the address bytes of incoming frames.
        /// </summary>
        public byte[] remoteAddr = new byte[2];

        /// <summary>
        /// A value of -1 means no number has been used yet: the first local send uses 0, and the
        /// first remote data frame sets the remote counter to its own number.
        /// </summary>
        private int localSequenceCounter = -1;
        private int remoteSequenceCounter = -1;

        protected Queue incomingData = new Queue();

        protected ResetEventInterface dataIncoming = PlatformAbstractionFactory.CreateNewManualResetEvent(false);

        private ResetEventInterface remoteACKReceived = PlatformAbstractionFactory.CreateNewManualResetEvent(false);

        private ResetEventInterface opened = PlatformAbstractionFactory.CreateNewManualResetEvent(false);

        private ResetEventInterface remoteDataReceived = PlatformAbstractionFactory.CreateNewManualResetEvent(false);

        public LayerNetworkConnection(LayerNetwork netLayer, byte[] remoteAddress)
        {
            this.remoteAddr = remoteAddress;
            this.netLayer = netLayer;
        }

        /// <summary>
        /// Counts from 0 to 15 and wraps, so the value after 15 is 0.
        /// </summary>
        private byte getNextLocalSequenceCounter()
        {
            this.localSequenceCounter++;
            if (this.localSequenceCounter > 15)
            {
                this.localSequenceCounter = 0;
            }

            return (byte)this.localSequenceCounter;
        }

        private byte getNextRemoteSequenceCounter()
        {
            this.remoteSequenceCounter++;
            if (this.remoteSequenceCounter > 15)
            {
                this.remoteSequenceCounter = 0;
            }

            return (byte)this.remoteSequenceCounter;
        }

        public void dataReceived(byte[] bytes)
        {
            // Byte 7 carries the packet type and sequence number, so shorter frames are ignored.
            if (bytes == null || bytes.Length < 8)
            {
                return;
            }

            packetType t = this.getPacketType(bytes);
            string debugTXT = "In receive: State: " + this.state.ToString() + " Typ: " + string.Format("{0:x2}", bytes[0]) + " Typ: " + t.ToString() + " SEQ: " + this.getSequenceCounter(bytes) + "\r\n";

            switch (this.state)
            {
                // Anything other than a local confirmation closes the connection. opened is set in
                // both cases, so open() wakes at once and reads the state.
                case ConnectionState.OPEN:
                    if (t == packetType.LOCALACK)
                    {
                        this.state = ConnectionState.OPENED;
                    }
                    else
                    {
                        this.close();
                    }

                    this.opened.Set();

                    break;

                case ConnectionState.OPENED:

                    if (t == packetType.DATA)
                    {
                        // The frame must carry exactly the next number, for example 0 after 15; on
                        // a mismatch it is rejected and the connection closed.
                        if (this.remoteSequenceCounter >= 0)
                        {
                            if (this.getNextRemoteSequenceCounter() == this.getSequenceCounter(bytes))
                            {
                                this.writeACK(this.getSequenceCounter(bytes));
                                this.processIncomingData(bytes);
                            }
                            else
                            {
                                this.writeNACK(this.getSequenceCounter(bytes));
                                this.close();
                            }
                        }
                        else
                        {
                            // The first data frame's number is taken as the starting point without
                            // any check.
                            this.remoteSequenceCounter = this.getSequenceCounter(bytes);
                            this.writeACK(this.getSequenceCounter(bytes));
                            this.processIncomingData(bytes);
                        }
                    }
                    else if (t == packetType.CLOSE)
                    {
                        // Unlike close(), this sends no frame and raises no close event.
                        this.state = ConnectionState.CLOSED;
                    }

                    break;

                case ConnectionState.WAITING_FOR_ACK:

                    // The acknowledgement's sequence number is not compared with the one that was
                    // sent.
                    if (t == packetType.REMOTEACK)
                    {
                        this.state = ConnectionState.OPENED;
                        this.remoteACKReceived.Set();
                    }
                    else if (t == packetType.REMOTENACK)
                    {
                        this.close();
                    }

                    break;

                case ConnectionState.CLOSED:
                    break;
            }

            debugTXT = "Ende receive: State: " + this.state.ToString() + " \r\n";
        }

        /// <summary>
        /// Reads bits 2 to 5 of byte 7, with the mask ~0xC3 clearing the rest. Example: 0xC6 &amp;
        /// 0x3C = 0x04, which gives 1.
        /// </summary>
        private byte getSequenceCounter(byte[] bytes)
        {
            return (byte)((bytes[7] & ~(0xc3)) >> 2);
        }

        private void writeACK(byte sequenceNumber)
        {
            // Builds 0xC2 with the number in bits 2 to 5, so 5 gives 0xD6. This matches
            // getPacketType: top bits 11 with low bits 10 are an acknowledgement, and low bits 11
            // (0xC3 in writeNACK) a rejection.
            byte ackInfo = (byte)(0xc2 | (sequenceNumber << 2));

            byte[] bytes = new byte[8];
            bytes[0] = 0x11;
            bytes[1] = 0x0c;

            bytes[2] = 0x00;
            bytes[3] = 0x00;

            bytes[4] = this.remoteAddr[0];
            bytes[5] = this.remoteAddr[1];

            bytes[6] = 0x60;
            bytes[7] = ackInfo;

            this.netLayer.syncedOutputFrame(bytes);
        }

        private void writeNACK(byte sequenceNumber)
        {
            byte ackInfo = (byte)(0xc3 | (sequenceNumber << 2));

            byte[] bytes = new byte[8];
            bytes[0] = 0x11;
            bytes[1] = 0x0c;

            bytes[2] = 0x00;
            bytes[3] = 0x00;

            bytes[4] = this.remoteAddr[0];
            bytes[5] = this.remoteAddr[1];

            bytes[6] = 0x60;
            bytes[7] = ackInfo;

            this.netLayer.syncedOutputFrame(bytes);
        }

        private void writeCLOSE()
        {
            byte[] bytes = new byte[8];
            bytes[0] = 0x11;
            bytes[1] = 0x0c;

            bytes[2] = 0x00;
            bytes[3] = 0x00;

            bytes[4] = this.remoteAddr[0];
            bytes[5] = this.remoteAddr[1];

            bytes[6] = 0x60;
            // Top bits 10, which getPacketType reads as CLOSE.
            bytes[7] = 0x81;

            this.netLayer.syncedOutputFrame(bytes);
        }

        /// <summary>
        /// Raises the close event first, which makes LayerNetwork drop this connection from its
        /// list. It then sends the close frame and marks the state CLOSED.
        /// </summary>
        public void close()
        {
            if (this.connectionCloseEvent != null)
            {
                this.connectionCloseEvent(this);
            }

            this.writeCLOSE();
            this.state = ConnectionState.CLOSED;
        }

        private void processIncomingData(byte[] bytes)
        {
            // Enqueue and Set share the lock that readOnePackage holds while it finds the queue
            // empty and resets the event, so data arriving between its check and its wait is not
            // missed.
            lock (this.incomingData)
            {
                this.incomingData.Enqueue(bytes);
                this.remoteDataReceived.Set();
            }
        }

        /// <summary>
        /// Changes the caller's array in place and needs at least eight bytes: byte 7 keeps bits
        /// 0xC3 and gets the next local number in bits 2 to 5, so 0x42 with number 3 becomes 0x4E.
        /// Returns true only if a remote acknowledgement moved the state to OPENED within the
        /// timeout; otherwise it closes the connection and returns false.
        /// </summary>
        public bool writeAndWaitForRemoteACK(byte[] bytes)
        {
            // Reset first so that an acknowledgement left over from an earlier send cannot end
            // this wait.
            this.remoteACKReceived.Reset();

            byte sequenceNumber = this.getNextLocalSequenceCounter();
            bytes[7] = (byte)((bytes[7] & 0xC3) | (sequenceNumber << 2));

            // State is set before the send, so an acknowledgement handled while sending is
            // recognised.
            this.state = ConnectionState.WAITING_FOR_ACK;
            this.netLayer.syncedOutputFrame(bytes);

            this.remoteACKReceived.Wait(EIBGlobalSettings.ConnectionAnswerTimeout);

            // A timeout, a rejection or a close all leave the state at something other than
            // OPENED.
            if (this.state == ConnectionState.OPENED)
            {
                return true;
            }
            else
            {
                this.close();
                return false;
            }
        }

        /// <summary>
        /// Sends a connect frame with control byte 0x80 and returns true only if the local
        /// confirmation moved the state to OPENED within the timeout. opened is not reset here, so
        /// once it has been set, a later call does not wait.
        /// </summary>
        public bool open()
        {
            this.state = ConnectionState.OPEN;
            this.netLayer.syncedOutputFrame(new byte[] { 0x11, 0x0c, 0x00, 0x00, this.remoteAddr[0], this.remoteAddr[1], 0x60, 0x80 });
            this.opened.Wait(EIBGlobalSettings.ConnectionAnswerTimeout);
            if (this.state == ConnectionState.OPENED)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A 0x2E frame is always a local confirmation. For a 0x29 frame, top bits 11 in byte 7
        /// mean an acknowledgement, or a rejection when the low bits are also 11, and top bits 10
        /// mean close. Everything else counts as data, for example a 0x29 frame whose byte 7 is
        /// 0x42.
        /// </summary>
        private packetType getPacketType(byte[] bytes)
        {
            if (bytes[0] == 0x2e)
            {
                return packetType.LOCALACK;
            }
            else if (bytes[0] == 0x29)
            {
                if ((bytes[7] & 0xc0) == 0xc0)
                {
                    if ((bytes[7] & 0x03) == 0x03)
                    {
                        return packetType.REMOTENACK;
                    }
                    else
                    {
                        return packetType.REMOTEACK;
                    }
                }
                else if ((bytes[7] & 0xc0) == 0x80)
                {
                    return packetType.CLOSE;
                }
            }

            return packetType.DATA;
        }

        /// <summary>
        /// Returns a queued frame at once; otherwise it waits up to ConnectionAnswerTimeout and
        /// returns null if none came.
        /// </summary>
        public byte[] readOnePackage()
        {
            lock (this.incomingData)
            {
                if (this.incomingData.Count > 0)
                {
                    return (byte[])this.incomingData.Dequeue();
                }
                else
                {
                    this.remoteDataReceived.Reset();
                }
            }

            this.remoteDataReceived.Wait(EIBGlobalSettings.ConnectionAnswerTimeout);

            lock (this.incomingData)
            {
                if (this.incomingData.Count > 0)
                {
                    return (byte[])this.incomingData.Dequeue();
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
