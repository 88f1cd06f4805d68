namespace Sydefen.CYTEZA.FT12
{
    /// <summary>
    /// Application layer of the CYTEZA stack. Provides higher level functions
    /// for the BCU it has been attached to, serialising and deserialising
    /// multiple short packages to larger frames and contains
    /// ready made functions for common tasks like writing memory, reading
    /// mask version etc.
    /// </summary>
    public class LayerApplication
    {
        protected LayerNetwork networkLayer;

        /// <summary>
        /// the application layer is delegating all incoming data it received from the network layer. Subsribing to this event is
        /// one way to buffer all incoming data to have access to recently received messages instead of fetching it from the network
        /// layer by polling. As the BCU does not support confirm-frames on the EIS-5 protocol the best optio is to buffer the outgoing
        /// requests until till the confirmation is received.
        /// </summary>
        public delegate void RawIncomingDataHandler(byte[] bytes);
        public event RawIncomingDataHandler RawIncomingDataEvent;

        /// <summary>
        /// start the application layer
        /// </summary>
        public void Start()
        {
            networkLayer.Start();
        }

        /// <summary>
        /// stop the application layer
        /// </summary>
        public void Stop()
        {
            networkLayer.Stop();
        }

        /// <summary>
        /// Assumes that BCU has been activated with a busmonitor and is sending 3 byte APCI packages.
        /// Returns collecton of all 3 byte APCI packages received in between this and a switchoffAPCI
        /// command of the device.
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList getPressedButtonDevices()
        {
            System.Collections.ArrayList ret = new System.Collections.ArrayList();

            // broadcast read mode  
            networkLayer.startRecordingBroadcasts();
            networkLayer.syncedOutputFrame(new byte[] { 0x11, 0xB0, 0x00, 0x00, 0x00, 0x00, 0xE1, 0x03, 0xE1 });
            System.Threading.Thread.Sleep(200);
            // unknown B0 value, but works.

            // switch off
            networkLayer.syncedOutputFrame(new byte[] { 0x11, 0xB0, 0x00, 0x00, 0x00, 0x00, 0xE1, 0x01, 0x00 });

            // Drains the broadcast buffer until the network layer returns null, so an empty buffer
            // yields an empty list.
            while (true)
            {
                byte[] res = networkLayer.getNextBroadcastPackage();
                if (res == null)
                    break;
                ret.Add(res);
            }
            return ret;
        }

        /// <summary>
        /// send A_ADDR (physical address setting) to the bus.
        /// </summary>
        /// <param name="newAddr"></param>
        /// <returns></returns>
        public bool writePhysicalAddress(byte[] newAddr)
        {
            // The new address travels in the two bytes after the 0xC0 command byte; newAddr must
            // hold at least two bytes.
            if (!networkLayer.syncedOutputFrame(new byte[] { 0x11, 0xB0, 0x00, 0x00, 0x00, 0x00, 0xE3, 0x00, 0xC0, newAddr[0], newAddr[1] }))
                return false;
            // Sends an LED write to the device at its new address straight after the address
            // write, which assumes the device already answers there.
            blinkLEDoff(new byte[] { newAddr[0], newAddr[1] });
            return true;
        }

        /// <summary>
        /// send a read request to a group address. No response handling here. Response data is buffered and can be obtained with popResponseData()
        /// </summary>
        /// <param name="grpAddr"></param>
        public void requestValue(byte[] grpAddr)
        {
            // Nine byte request: the destination group address sits at offsets 4 and 5, and
            // offsets 7 and 8 stay zero for a read.
            byte[] data = new byte[9];
            data[0] = 0x11;
            data[1] = 12;
            data[2] = 0;
            data[3] = 0;
            data[4] = grpAddr[0];
            data[5] = grpAddr[1];
            data[6] = 0xE1;
            data[7] = 0;
            data[8] = 0;
            networkLayer.syncedOutputFrame(data);
        }

        /// <summary>
        /// write an array of bytes to a group address. 
        /// </summary>
        /// <param name="grpAddr">the logical group address the data should be transmitted to</param>
        /// <param name="data">the data values, first byte is the value byte (possibly no other bytes), the others are 1..14 byte user data</param>
        public void writeGroupPackage(byte[] grpAddr, byte[] data)
        {
            // Length is 8 + data.Length, so a one byte value gives a nine byte frame with the
            // value packed into offset 8. An empty data array throws on data[0].
            byte[] request = new byte[9 + data.Length - 1];
            request[0] = 0x11;
            request[1] = 12;
            request[2] = 0;
            request[3] = 0;
            request[4] = grpAddr[0];
            request[5] = grpAddr[1];
            // The low bits carry data.Length, so data longer than 15 bytes would spill into the
            // upper nibble.
            request[6] = (byte)(0xE0 | data.Length);
            request[7] = 0;
            // 0x80 is ORed onto the first byte, so only its low bits should carry the value.
            request[8] = (byte)(0x80 | data[0]);
            for (int i = 1; i < data.Length; i++)
            {
                request[8 + i] = data[i];
            }
            networkLayer.syncedOutputFrame(request);
        }

        /// <summary>
        /// write an array of bytes to a group address with a given delay. 
        /// </summary>
        /// <param name="grpAddr">the logical group address the data should be transmitted to</param>
        /// <param name="data">the data values, first byte is the value byte (possibly no other bytes), the others are 1..14 byte user data</param>
        /// <param name="nTelegramDelay">The time in milliseconds to wait before sending the next sequencial telegram</param>
        public void WriteGroupPackageWithDelay(byte[] grpAddr, byte[] data, int nTelegramDelay)
        {
            // Builds the same frame as writeGroupPackage; only the send call differs, passing the
            // delay on.
            byte[] request = new byte[9 + data.Length - 1];
            request[0] = 0x11;
            request[1] = 12;
            request[2] = 0;
            request[3] = 0;
            request[4] = grpAddr[0];
            request[5] = grpAddr[1];
            request[6] = (byte)(0xE0 | data.Length);
            request[7] = 0;
            request[8] = (byte)(0x80 | data[0]);
            for (int i = 1; i < data.Length; i++)
            {
                request[8 + i] = data[i];
            }

            networkLayer.SyncedOutputFrameWithDelay(request, nTelegramDelay);

        }


        /// <summary>
        /// mask version string request (0x8013 for BCU2)
        /// </summary>
        /// <param name="addr">recepient address</param>
        /// <returns>mask version, null if not available</returns>
        public byte[] readMaskVersion(byte[] addr)
        {
            byte[] ret = new byte[2];
            LayerNetworkConnection conn = networkLayer.openConnection(addr);
            if (conn == null)
                return null;

            // The ACK result is not checked; the outcome depends only on the package read
            // afterwards.
            bool res = conn.writeAndWaitForRemoteACK(new byte[] { 0x11, 12, 0, 0, addr[0], addr[1], 97, 0x43, 0x00 });

            byte[] maskResponse = conn.readOnePackage();
            if (maskResponse == null)
            {
                conn.close();
                return null;
            }
            // The four bit APCI spans the two low bits of byte 7 and the two high bits of byte 8.
            // For example, 0x03 and 0x40 give (3<<2)|1 = 13, the only value accepted here.
            int apci = ((maskResponse[7] & (byte)3) << 2) | ((maskResponse[8] & 192) >> 6);
            if (apci == 13)
            {
                ret[0] = maskResponse[9];
                ret[1] = maskResponse[10];
                conn.close();
                return ret;
            }
            // The connection is also closed on a null or mismatched response.
            conn.close();
            return null;
        }

        /// <summary>
        /// read a memory value directly from the BCU memory
        /// </summary>
        /// <param name="addr">the modules address</param>
        /// <param name="memaddr">the memory address</param>
        /// <param name="length">the number of bytes to read</param>
        /// <returns></returns>
        public byte[] readMemory(byte[] addr, byte[] memaddr, byte length)
        {
            LayerNetworkConnection conn = networkLayer.openConnection(addr);
            if (conn == null)
                return null;
            byte[] ret = readMemory(conn, addr, memaddr, length);
            conn.close();
            return ret;
        }

        public byte[] readMemory(LayerNetworkConnection connection, byte[] addr, byte[] memaddr, byte length)
        {
            // memory read address f0 40
            if (connection == null)
                return null;

            // The byte count is sent before the two memory address bytes; length must fit the
            // device's reply, which is read from offset 11.
            bool res = connection.writeAndWaitForRemoteACK(new byte[] { 0x11, 12, 0, 0, addr[0], addr[1], 100, 0x46, length, memaddr[0], memaddr[1] });

            // This buffer is never returned; the result is built in ans.
            byte[] ret = new byte[2];
            byte[] memoryResponse = connection.readOnePackage();
            if (memoryResponse == null)
                return null;
            byte[] ans = new byte[length];
            // Assumes the response holds at least 11 + length bytes; a shorter reply throws
            // IndexOutOfRange.
            for (int i = 0; i < length; i++)
                ans[i] = memoryResponse[11 + i];
            return ans;
        }

        /// <summary>
        /// write a memory value directly to the BCU memory
        /// </summary>
        /// <param name="addr">the modules address</param>
        /// <param name="memaddr">the memory address</param>
        /// <param name="val">the byte value to write</param>
        /// <returns></returns>
        public bool writeMemory(byte[] addr, byte[] memaddr, byte val)
        {
            LayerNetworkConnection conn = networkLayer.openConnection(addr);
            if (conn == null)
                return false;
            bool ret = writeMemory(conn, addr, memaddr, val);
            conn.close();
            return ret;
        }

        public bool writeMemory(LayerNetworkConnection connection, byte[] addr, byte[] memaddr, byte val)
        {
            if (connection == null)
                return false;
            // 0x81 appears to encode a one byte write, so only a single value byte follows the
            // address.
            return connection.writeAndWaitForRemoteACK(new byte[] { 0x11, 12, 0, 0, addr[0], addr[1], 100, 0x4E, 0x81, memaddr[0], memaddr[1], val });
        }
        public bool blinkLED(byte[] addr)
        {
            // The connection and the memory frames both go to addr.
            LayerNetworkConnection conn = networkLayer.openConnection(addr);
            if (conn == null)
                return false;

            // Address 0x0060 is written with 0x8E, then with 0x0F 600 ms later; the read in
            // between only confirms that the device answers.
            writeMemory(conn, addr, new byte[] { 0x00, 0x60 }, (byte)0x8E);
            System.Threading.Thread.Sleep(300);
            byte[] val = readMemory(conn, addr, new byte[] { 0x00, 0x60 }, 1);
            if (val == null)
            {
                conn.close();
                return false;
            }
            System.Threading.Thread.Sleep(300);
            writeMemory(conn, addr, new byte[] { 0x00, 0x60 }, (byte)0x0F);
            conn.close();
            return true;
        }

        public bool blinkLEDoff(byte[] addr)
        {
            LayerNetworkConnection conn = networkLayer.openConnection(addr);
            if (conn == null)
                return false;

            writeMemory(conn, addr, new byte[] { 0x00, 0x60 }, (byte)0x8E);

            conn.close();
            return true;
        }

        public bool blinkLEDon(byte[] addr)
        {
            LayerNetworkConnection conn = networkLayer.openConnection(addr);
            if (conn == null)
                return false;

            writeMemory(conn, addr, new byte[] { 0x00, 0x60 }, (byte)0x0F);

            conn.close();
            return true;
        }

        public bool blinkLED(byte[] addr, int times)
        {
            // Each cycle takes at least one second; times <= 0 sends nothing and still returns
            // true.
            for (int i = 0; i < times; i++)
            {
                blinkLEDon(addr);
                System.Threading.Thread.Sleep(500);
                blinkLEDoff(addr);
                System.Threading.Thread.Sleep(500);
            }
            return true;
        }

        /// <summary>
        /// close the whole CYTEZA stack
        /// </summary>
        public void Dispose()
        {
            networkLayer.Dispose();
        }

        public LayerApplication(LayerNetwork networkLayer)
        {
            this.networkLayer = networkLayer;
        }

        public bool syncedOutputFrame(byte[] bytes)
        {
            return networkLayer.syncedOutputFrame(bytes);
        }

        public void outputFrame(byte[] bytes)
        {
            networkLayer.outputFrame(bytes);
        }

        /// <summary>
        /// Nothing shown subscribes this handler, so RawIncomingDataEvent is raised only if it is
        /// wired elsewhere.
        /// </summary>
        private void networkLayer_RawIncomingDataEvent(byte[] bytes)
        {
            if (RawIncomingDataEvent != null)
                RawIncomingDataEvent(bytes);
        }
    }

}
