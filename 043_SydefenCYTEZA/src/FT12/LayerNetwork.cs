/*
 * Sits above LayerBCU2: outgoing frames pass through to it, and each incoming variable frame is
 * dispatched by its first byte. 0x2B frames go to busmonitor listeners, and 0x2E and 0x29 frames
 * go to the open connection whose remote address matches. 0x29 frames addressed to 00 00 are
 * queued as broadcasts while recording is on, and 0xA8 frames answer getLocalBAUInformation. The
 * receive handler and calling threads share openConnections, the broadcast queue and
 * bauInformationWaiter; this class locks the list and the queue whenever it touches them.
 */
namespace Sydefen.CYTEZA.FT12
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;

    public class LayerNetwork
    {
        private Queue broadcasts = new Queue();

        private ManualResetEvent incomingBroadcast = new ManualResetEvent(false);

        public ArrayList openConnections = new ArrayList();

        public LayerNetwork(LayerBCU2 bcu2)
        {
            this.bcu2 = bcu2;
            this.bcu2.VariableLengthFrameEvent += new VariableLengthFrameHandler(bcu2_VariableLengthFrameEvent);
        }

        /// <summary>
        /// Disposes the LayerBCU2 passed to the constructor, so that object must not be used
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            this.bcu2.Dispose();
        }

        public event L_Data_Handler L_Data_reqEvent;

        public event L_Data_Handler L_Data_conEvent;

        public event L_Data_Handler L_Data_indEvent;

        public event BusmonPacketHandler BusmonPacketEvent;

        public event ConfirmHandler ConfirmEvent;

        protected LayerBCU2 bcu2;

        /// <summary>
        /// Broadcasts are queued only between startRecordingBroadcasts and stopRecordingBroadcasts.
        /// </summary>
        private bool storeBroadcasts;

        /// <summary>
        /// Stays null until getLocalBAUInformation runs; 0xA8 frames received before that are
        /// dropped.
        /// </summary>
        private dataTimeoutWaiter bauInformationWaiter;

        public void Start()
        {
            this.bcu2.Start();
        }

        public void Stop()
        {
            this.bcu2.Stop();
        }

        /// <summary>
        /// Locking this serializes senders, so a request event stays paired with its frame and
        /// frames from several connections are written one at a time.
        /// </summary>
        public bool syncedOutputFrame(byte[] bytes)
        {
            lock (this)
            {
                if (this.L_Data_reqEvent != null)
                {
                    this.L_Data_reqEvent();
                }

                return this.bcu2.syncedOutputFrame(bytes);
            }
        }

        /// <summary>
        /// The delay is spent inside the lock, so every other synchronized sender waits for it as
        /// well.
        /// </summary>
        public bool SyncedOutputFrameWithDelay(byte[] bytes, int nTelegramDelay)
        {
            lock (this)
            {
                if (this.L_Data_reqEvent != null)
                {
                    this.L_Data_reqEvent();
                }

                Thread.Sleep(nTelegramDelay);
                return this.bcu2.syncedOutputFrame(bytes);
            }
        }

        /// <summary>
        /// Bypasses the lock and raises no request event.
        /// </summary>
        public void outputFrame(byte[] bytes)
        {
            this.bcu2.outputFrame(bytes);
        }

        private void bcu2_VariableLengthFrameEvent(ArrayList bytes)
        {
            byte[] incomingBytes = (byte[])bytes.ToArray(Type.GetType("System.Byte"));

            // Empty frames are ignored; the count check below guards the read of byte 4.
            if (incomingBytes.Length == 0)
            {
                return;
            }

            // Frames whose fifth byte is 0x9C are dropped before any dispatch.
            if (bytes.Count >= 5 && (Byte)bytes[4] == 0x9C)
            {
                return;
            }

            string debugText = string.Empty;
            foreach (byte b in incomingBytes)
            {
                debugText += string.Format("{0:X2}", b);
            }

            LayerNetworkConnection connection = null;

            switch (incomingBytes[0])
            {
                case 0x2b:

                    BusmonitorMessage message = new BusmonitorMessage(incomingBytes);

                    if (this.BusmonPacketEvent != null)
                    {
                        this.BusmonPacketEvent(message);
                    }

                    // Listeners still see status messages, but these raise no L_Data event.
                    if (message.IsStatusMessage())
                    {
                        return;
                    }

                    if (message.apci == 0x02 && this.L_Data_indEvent != null)
                    {
                        this.L_Data_indEvent();
                    }

                    if (message.apci == 0x01 && this.L_Data_conEvent != null)
                    {
                        this.L_Data_conEvent();
                    }

                    if (message.apci == 0x00 && this.L_Data_reqEvent != null)
                    {
                        this.L_Data_reqEvent();
                    }

                    break;

                case 0x2e:

                    // Bytes 4 and 5 are read as the remote address, so shorter frames are skipped.
                    if (incomingBytes.Length < 6)
                    {
                        break;
                    }

                    lock (this.openConnections)
                    {
                        // The loop has no break, so if two connections share an address, the later
                        // one in the list gets the frame.
                        foreach (LayerNetworkConnection conn in this.openConnections)
                        {
                            if (conn.remoteAddr[0] == incomingBytes[4] && conn.remoteAddr[1] == incomingBytes[5])
                            {
                                connection = conn;
                            }
                        }
                    }

                    if (connection != null)
                    {
                        connection.dataReceived(incomingBytes);
                    }

                    // Raised for every such frame with bit 0 of byte 1 clear, whether or not a
                    // connection matched; for example, 0x0C qualifies and 0x0D does not.
                    if (this.ConfirmEvent != null && (incomingBytes[1] & 0x01) == 0)
                    {
                        this.ConfirmEvent(incomingBytes);
                    }

                    break;

                case 0x29:
                    if (incomingBytes.Length < 6)
                    {
                        break;
                    }

                    // Destination 00 00 marks a broadcast; otherwise the connection is found by
                    // the source address in bytes 2 and 3.
                    if (incomingBytes[4] == 0x00 && incomingBytes[5] == 0x00)
                    {
                        this.processIncomingBroadcast(incomingBytes);
                    }
                    else
                    {
                        lock (this.openConnections)
                        {
                            foreach (LayerNetworkConnection conn in this.openConnections)
                            {
                                if (conn.remoteAddr[0] == incomingBytes[2] && conn.remoteAddr[1] == incomingBytes[3])
                                {
                                    connection = conn;
                                }
                            }
                        }

                        if (connection != null)
                        {
                            connection.dataReceived(incomingBytes);
                        }
                    }

                    // Raised for every 0x29 frame of at least six bytes, broadcast or not.
                    if (this.L_Data_indEvent != null)
                    {
                        this.L_Data_indEvent();
                    }

                    break;

                case 0xA8:
                    // The waiter stays set after getLocalBAUInformation returns, so later 0xA8
                    // frames overwrite its data.
                    if (this.bauInformationWaiter != null)
                    {
                        bauInformationWaiter.setData(incomingBytes);
                    }

                    break;

                case 0x11:
                    if (this.L_Data_reqEvent != null)
                    {
                        this.L_Data_reqEvent();
                    }

                    break;
            }
        }

        private void processIncomingBroadcast(byte[] bytes)
        {
            if (!this.storeBroadcasts)
            {
                return;
            }

            lock (this.broadcasts)
            {
                this.broadcasts.Enqueue(bytes);
                this.incomingBroadcast.Set();
            }
        }

        /// <summary>
        /// Returns a queued broadcast at once; otherwise it waits about one second and returns null
        /// if none arrived. The event is reset under the same lock that processIncomingBroadcast
        /// uses to enqueue and set, so a broadcast arriving after the empty check still ends the
        /// wait.
        /// </summary>
        public byte[] getNextBroadcastPackage()
        {
            lock (this.broadcasts)
            {
                if (this.broadcasts.Count > 0)
                {
                    return (byte[])this.broadcasts.Dequeue();
                }
                else
                {
                    this.incomingBroadcast.Reset();
                }
            }

            eventTimeoutThread ett = new eventTimeoutThread(this.incomingBroadcast, 1000);
            Thread t = new Thread(new ThreadStart(ett.timeoutWatch));
            t.Start();
            incomingBroadcast.WaitOne();
            // Stops this watcher from setting the shared event later, which would cut short a
            // later call's wait.
            ett.noMoreTimeOut = true;

            lock (this.broadcasts)
            {
                if (this.broadcasts.Count > 0)
                {
                    return (byte[])this.broadcasts.Dequeue();
                }
                else
                {
                    return null;
                }
            }
        }

        public void startRecordingBroadcasts()
        {
            lock (this.broadcasts)
            {
                // Old broadcasts are cleared before recording starts, so only new ones are
                // returned.
                this.broadcasts.Clear();
            }

            this.storeBroadcasts = true;
        }

        public void stopRecordingBroadcasts()
        {
            this.storeBroadcasts = false;
        }

        public LayerNetworkConnection openConnection(byte[] addr)
        {
            // The connection is listed before open() so that frames routed by address during
            // opening can reach it; its close event removes it again.
            LayerNetworkConnection connection = new LayerNetworkConnection(this, addr);
            connection.connectionCloseEvent += new LayerNetworkConnection.connectionCloseHandler(this.connection_connectionCloseEvent);

            lock (this.openConnections)
            {
                this.openConnections.Add(connection);
            }

            bool connect = connection.open();
            if (connect)
            {
                return connection;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The waiter is created before the request is sent, so a fast reply is not lost; the
        /// method returns null if nothing arrived within about two seconds.
        /// </summary>
        public byte[] getLocalBAUInformation()
        {
            this.bauInformationWaiter = new dataTimeoutWaiter();
            this.bcu2.AskForLocalBCUInfo();
            this.bauInformationWaiter.waitForEvent(2000);
            return this.bauInformationWaiter.getData();
        }

        private void connection_connectionCloseEvent(LayerNetworkConnection connection)
        {
            lock (this.openConnections)
            {
                this.openConnections.Remove(connection);
            }
        }
    }
}
