/*
 * Keeps a remote device service in sync through the static Functions helpers, passing one
 * ConnectionConfig to every call. Init requests a session and, when UpdateInerval is positive,
 * registers a cyclic timer whose callback runs UpdateDevices on a pool task; Close unregisters
 * that timer. UpdateDevices requests a new session while disconnected, fetches the device list and
 * reports it through OnState. It reports failures through OnDebug and changes of the _connected
 * flag through OnConnectionChaned. The remaining public methods each forward one command to
 * Functions with the same connection, and the XML-mapped classes at the end hold readings as raw
 * strings.
 */
using Sydefen.Definitions.AvmAHA;

using Sydefen.Utils.TimeTools;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

using static Sydefen.ComponentUtils.AvmAHA.Functions;

namespace Sydefen.ComponentUtils.AvmAHA
{
    /// <summary>
    /// Carries a diagnostic text for OnDebug; UpdateDevices sends its failure notice with verbose
    /// set to false.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool verbose;
    }

    public class ConnectionChanedEventArgs : EventArgs
    {
        public bool connected;
    }

    public class StatesEventArgs : EventArgs
    {
        public Devicelist devices;
    }

    public class AvmAHAWrapper
    {
        private ConnectionConfig Connection;

        public StatesEventDelegate OnState;
        public DebugEventDelegate OnDebug;
        public ConnectionChanedEEventDelegate OnConnectionChaned;

        /// <summary>
        /// Last known connection state; Init and UpdateDevices raise OnConnectionChaned only when a
        /// new result differs from it, while Close raises it regardless.
        /// </summary>
        private bool _connected = false;

        CyclicTimerProvider _cyclicTimerProvider;
        Guid _updateTimerGuid;

        #region init und close

        public AvmAHAWrapper(ConnectionConfig connection)
        {
            Connection = connection;
        }

        private bool _stopRequestd = false;

        public bool Init()
        {
            _stopRequestd = false;

            bool success = false;
            if (GetSessionId(Connection))
            {
                success = true;
            }

            // With UpdateInerval zero or negative no timer is created, so devices are never
            // refreshed automatically and the first UpdateDevices below is skipped as well.
            if (Connection.UpdateInerval > 0)
            {
                _cyclicTimerProvider = new CyclicTimerProvider();
                _updateTimerGuid = _cyclicTimerProvider.RegisterTimer(Connection.UpdateInerval, _updateTimerCallback);

                // Runs synchronously before _connected is updated, so it still sees the old state,
                // asks for a session again and, if the fetch succeeds, raises the connected event
                // and sets the flag itself; the check below then finds no change and does not
                // raise it a second time.
                UpdateDevices();

            }

            if (this._connected != success)
            {
                OnConnectionChaned?.Invoke(new ConnectionChanedEventArgs(){connected = success});
            }
            this._connected = success;
            return success;
        }

        public void Close()
        {
            _stopRequestd = true;
           
            // Raised unconditionally, even if never connected. _connected is reset to false, so a
            // later Init raises the event when it connects again.
            OnConnectionChaned?.Invoke(new ConnectionChanedEventArgs(){connected = false});
            this._connected = false;

            if(_cyclicTimerProvider != null)
            { 
                _cyclicTimerProvider.UnregisterRegisterTimer(_updateTimerGuid);
            }
        }

        /// <summary>
        /// Starts UpdateDevices on a pool task so the callback returns without waiting for the
        /// network calls; ticks that arrive while an update runs are turned away by
        /// deviceUpdateInProgress.
        /// </summary>
        private void _updateTimerCallback(string obj)
        {
            Task.Factory.StartNew(() =>
            {
                UpdateDevices();
            });
        }

        /// <summary>
        /// Marks a running UpdateDevices; it is volatile because updates start on pool threads as
        /// well as on the Init caller's thread.
        /// </summary>
        private volatile bool deviceUpdateInProgress = false;
      
        private void UpdateDevices()
        {
            if(deviceUpdateInProgress)
            {
                return;
            }

            deviceUpdateInProgress = true;
            try
            { 
                bool success = false;
                // A session is requested only when disconnected; while connected the existing
                // session is reused until a device fetch fails.
                if (!this._connected)
                {
                    success = GetSessionId(Connection);
                }
                // Here success is true only after a fresh session, so a failed login skips the
                // fetch and, with _connected already false, raises no event.
                if(this._connected | success)
                { 
                    string response;
                    Devicelist devices;
                    success = Functions.GetDevices(Connection, out response, out devices);
                    if (success)
                    {
                        OnState?.Invoke(new StatesEventArgs() { devices = devices });
                    }
                    else
                    {
                        OnDebug?.Invoke(new DebugEventArgs() { verbose = false, message = "UpdateDevices failed -> Set Disconnected" });
                    }
                }

                // A failed fetch while connected leaves success false, which raises the
                // disconnected event; the next tick then requests a new session.
                if(this._connected != success)
                {
                    OnConnectionChaned?.Invoke(new ConnectionChanedEventArgs(){connected = success});
                    this._connected = success;
                }
            }
            catch(Exception)
            {
               
            }

            // Reached after the catch as well, so an exception does not leave the flag set and
            // block every later update.
            deviceUpdateInProgress = false;

        }
        #endregion init und close
        #region Wrapped Functions
        public bool GetDevices(out string response, out Devicelist devices)
        {
            return Functions.GetDevices(Connection, out response, out devices);
        }

        /// <summary>
        /// The out results from Functions are written into the caller's ref variables, replacing
        /// whatever they held; the same holds for every Set method below.
        /// </summary>
        public bool SetSwitch(string ain, SwitchCmd cmd, ref string response, ref string url)
        {
            return Functions.SetSwitch(Connection, ain, cmd, out response, out url);
        }
                

        public bool SetSimpleSwitch(string ain, SwitchCmd cmd, ref string response, ref string url)
        {
            return Functions.SetSimpleSwitch(Connection, ain, cmd, out response, out url);
        }
        public bool SetLevel(string ain, byte level, ref string response, ref string url)
        {
            return Functions.SetLevel(Connection, ain, level, out response, out url);
        }
        public bool SetTemperature(string ain, double temp, ref string response, ref string url)
        {
            return Functions.SetTemperature(Connection, ain, temp, out response, out url);
        }
        public bool SetBoost(string ain, DateTime endTime, ref string response, ref string url)
        {
            return Functions.SetBoost(Connection, ain, endTime, out response, out url);
        }
        public bool SetWindowOpen(string ain, DateTime endTime, ref string response, ref string url)
        {
            return Functions.SetWindowOpen(Connection, ain, endTime, out response, out url);
        }

        public bool SetColorTemperature(string ain, uint colorTemp, ref string response, ref string url)
        {
            return Functions.SetColorTemperature(Connection, ain, colorTemp, out response, out url);
        }

        public bool SetColor(string ain, uint? hue, uint? sat, ref string response, ref string url)
        {
            return Functions.SetColor(Connection, ain, hue, sat, out response, out url);
        }

        
        #endregion Wrapped Functions
    }
    
    

    /// <summary>
    /// Maps a switch element; every value here and in the classes below is kept as the raw element
    /// text and left to the caller to convert.
    /// </summary>
    [XmlRoot(ElementName = "switch")]
    public class Switch
    {

        [XmlElement(ElementName = "state")]
        public string State { get; set; }

        [XmlElement(ElementName = "mode")]
        public string Mode { get; set; }

        [XmlElement(ElementName = "lock")]
        public string Lock { get; set; }

        [XmlElement(ElementName = "devicelock")]
        public string Devicelock { get; set; }

    }

    [XmlRoot(ElementName = "simpleonoff")]
    public class Simpleonoff
    {

        [XmlElement(ElementName = "state")]
        public string State { get; set; }

    }

    [XmlRoot(ElementName = "powermeter")]
    public class Powermeter
    {

        [XmlElement(ElementName = "voltage")]
        public string Voltage { get; set; }

        [XmlElement(ElementName = "power")]
        public string Power { get; set; }

        [XmlElement(ElementName = "energy")]
        public string Energy { get; set; }
    }

    [XmlRoot(ElementName = "temperature")]
    public class Temperature
    {

        [XmlElement(ElementName = "celsius")]
        public string Celsius { get; set; }

        [XmlElement(ElementName = "offset")]
        public string Offset { get; set; }

    }

}
