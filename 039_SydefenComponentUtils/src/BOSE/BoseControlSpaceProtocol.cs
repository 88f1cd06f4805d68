/*
 * Talks to a device over a single TCP connection on port 10055 using short text commands: a
 * two-letter code, comma-separated hexadecimal arguments and a carriage return. Init opens the one
 * shared TcpClient that every other call reads, so it has to run first; Close drops it. GetVolume
 * builds a command, GetResponse checks the connection, writes through SendCommand and reads one
 * reply, and the reply is split and converted from hex to decibels. Failures are reported through
 * return values and the errorMessage ref rather than exceptions, and errorMessage is only written
 * on failure, so a successful call leaves the caller's earlier text in place.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Text;

namespace Sydefen.ComponentUtils.BOSE
{

    /// <summary>
    /// Wichtig: Die Parameter werden Hexdezimal angegeben !!!
    /// Bsp.: 	debug,1-1-0,15\r
    /// Hier wird der Debug-Level von Slot 1 Channel 0 auf 15 gestellt - es erfolgt die Antwort: AR
    /// Da 15 in dez. = 0x0F in hex. ist, muß beim Erstellen der Anfrage ieses genauso gemacht werden
    /// denn die Antwort gibt es auch in hex. zurück: AR,0 hieße also in dez: 0, also einfach
    /// </summary>
    public class BoseControlSpaceProtocol
    {
        /// <summary>
        /// Fixed TCP port for the connection Init opens; no call takes another port.
        /// </summary>
        public const int ESP_PORT = 10055;
        /// <summary>
        /// Every command has to end with this carriage return; GetVolume also strips it from the
        /// last reply field before parsing.
        /// </summary>
        public const char COMMAND_TERMINATOR = '\r';
        /// <summary>
        /// Separates a command's arguments in a request and splits a reply into its fields.
        /// </summary>
        public const char COMMAND_SEPERATOR = ',';

        /// <summary>
        /// Two-letter command codes; of these only GET_VOLUME is used here, both as the request
        /// prefix and as the marker looked for in the reply.
        /// </summary>
        private class Commands
        {
            // Preset I/O
            public const string GET_PRESET = "GP";
            public const string SET_PRESET = "SP";
            // Get Set Parameter Sets
            public const string GET_PARAMETER_SET = "GS";
            public const string SET_PARAMETER_SET = "SS";
            // Volume Level I/O
            public const string GET_VOLUME = "GV";
            public const string SET_VOLUME = "SV";
            // Mute State I/O
            public const string GET_MUTE = "GM";
            public const string SET_MUTE = "SM";
            // Set Volume Increment/Decrement
            public const string SET_VOLUME_INCREMENT = "SI";
            // Level Meter
            public const string GET_LEVEL = "GL";
            // Group Level I/O
            public const string GET_GROUP_LEVEL = "GG";
            public const string SET_GROUP_LEVEL = "SG";
            // Group Volume Increment
            public const string SET_GROUP_VOLUME_INCREMENT = "SH";
            // Group Mute State I/O
            public const string SET_GROUP_MUTE = "SN";
            public const string GET_GROUP_MUTE = "GN";
            // GET_SET_Module_PARAMETERS_
            public const string SET_MODULE_PARAMETER = "SA";
            public const string GET_MODULE_PARAMETER = "GA";
            // OTHER COMMANDS
            public const string DISCOVERY_RESPONSE = "AMXB";
            public const string GET_SET_IP = "IP";										// Getting and setting IP information
        }
        //---------------------------------------------------------------
        private TcpClient _Client;

        //---------------------------------------------------------------
        public bool Init(string ip, ref string errorMessage)
        {
            bool init = false;

            // Each Init call makes a fresh client and replaces the shared one that every later
            // call reads.
            _Client = new TcpClient();

            try
            {
                // Connect blocks until the TCP handshake completes or throws; the 100 ms timeouts
                // set afterwards apply only to later reads and writes, so a reply slower than that
                // makes the read in GetResponse fail.
                _Client.Connect(ip, ESP_PORT);
                _Client.ReceiveTimeout = 100;
                _Client.SendTimeout = 100;
                init = _Client.Connected;
            }
            catch (System.Exception ex)
            {            
                // On failure _Client stays set but unconnected, so later calls report the
                // disconnected message rather than not initialized.
                errorMessage = ex.Message;
            }

            return (init);
        }

        //---------------------------------------------------------------
        public void Close()
        {
            // After the first call _Client is null, so repeated calls do nothing and the other
            // methods report not initialized.
            if (_Client != null)
            {
                _Client.Close();
                _Client = null;
            }
        }

        //---------------------------------------------------------------
        public bool CheckConnection(ref string errorMessage)
        {
            bool success = false;

            if (_Client == null)
            {
                errorMessage = "not initialized";
            }
            else
            {
                // Writes a bare terminator twice and succeeds only if both writes go through; no
                // reply is read. A single write can be accepted locally even after the peer has
                // gone, so the second write gives a lost connection a chance to fail.
                if (SendCommand("\r", ref errorMessage) && SendCommand("\r", ref errorMessage))
                {
                    success = true;
                }
            }

            return (success);
        }

        //---------------------------------------------------------------
        private bool ConnectionEstablished(ref string errorMessage)
        {
            bool success = false;

            if (_Client == null)
            {
                errorMessage = "not initialized";
            }
            else
            {
                // Connected reflects the outcome of the last socket operation, not a fresh check,
                // so it turns false only after a send or read has failed.
                if (_Client.Connected == false)
                {
                    errorMessage = "last transmission failed - maybe client was disconnected";
                }
                else
                {
                    success = true;
                }
            }

            return (success);
        }
        
        //---------------------------------------------------------------
        private bool SendCommand(string command, ref string errorMessage)
        {
            bool success = true;

            try
            {
                // The writer is flushed but not disposed, because disposing it would also close
                // the shared network stream; its default UTF-8 encoding writes plain ASCII
                // commands byte for byte.
                StreamWriter sWriter = new StreamWriter(_Client.GetStream());
                sWriter.Write(command);
                sWriter.Flush();
            }
            catch (System.Exception ex)
            {
                success = false;
                errorMessage = ex.Message;
            }

            return (success);
        }

        //---------------------------------------------------------------
        private string GetResponse(string command, ref string errorMessage)
        {
            string response = "";
            byte[] buffer = new byte[4096];

            if (ConnectionEstablished(ref errorMessage) && SendCommand(command, ref errorMessage))
            {  
                try
                {   
                    // A single Read returns whatever has arrived, up to 4096 bytes, so a reply
                    // that arrives in more than one piece comes back only in part; a timeout
                    // leaves the response empty with errorMessage set, while a closed stream
                    // returns 0 bytes and an empty response with no message.
                    int bytesRead = _Client.GetStream().Read(buffer, 0, 4096);   

                    System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
                    // ASCII decoding turns any byte above 127 into a question mark.
                    response = asen.GetString(buffer, 0, bytesRead);
                }
                catch (System.Exception ex)
                {
                    errorMessage = ex.Message;
                }
            }

            return (response);
        }

        //---------------------------------------------------------------
        public bool GetVolume(byte slot, byte channel, ref double volume, ref string errorMessage)
        {
            bool success = false;

            if (ConnectionEstablished(ref errorMessage))
            {
                // With slot and channel limited to 1 through 8, their decimal ToString text is the
                // same digit as in hexadecimal, which is the form the protocol expects.
                if (slot >= 1 && slot <= 8 && channel >= 1 && channel <= 8)
                {
                    // For slot 1 and channel 2 this builds GV1,2\r.
                    string cmd = Commands.GET_VOLUME + slot.ToString() + COMMAND_SEPERATOR + channel.ToString() + COMMAND_TERMINATOR;
                    string response = GetResponse(cmd, ref errorMessage);
                    // An empty response from a failed read fails this test, leaving success false.
                    if (response.Contains(Commands.GET_VOLUME.ToString()))
                    {
                        string[] responseParts = response.Split(COMMAND_SEPERATOR);
                        // Only a reply of exactly three comma fields is accepted, e.g. GV1,2,78\r;
                        // any other shape leaves volume unchanged and errorMessage untouched.
                        if (responseParts.Length == 3)
                        {
                            try
                            {
                                // The last field, with the terminator removed, is read as
                                // hexadecimal; a bad value throws, the exception is swallowed
                                // below, and the call just returns false.
                                int hexValue = Convert.ToInt32(responseParts[2].Replace(COMMAND_TERMINATOR.ToString(), ""), 16);
                                // Each step is 0.5 dB starting from -60 dB: 0x78 = 120 gives 120 ×
                                // 0.5 − 60 = 0 dB, and 0x00 gives −60 dB.
                                volume = (hexValue * 0.5) - 60.0;																			// Converting the Hex no. to Decibels
                                success = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                else
                {
                    // Reached only while connected, so an out-of-range pair fails without sending
                    // anything.
                    errorMessage = "Slot/Channel out of range";
                }
            }

            return(success);
        }

    }
}
