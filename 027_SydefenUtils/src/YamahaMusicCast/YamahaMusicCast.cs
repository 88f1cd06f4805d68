/*
 * Defines the data-contract shapes of MusicCast replies and a wrapper class whose methods each
 * forward one request to the static Functions helper, passing the stored device string and timeout
 * and dropping the returned HttpStatusCode. Each forwarding method stores Environment.TickCount in
 * lastSuccessfullCommunication when the helper reports success. IsConnected reads that field, so a
 * recent success answers without a new request, and it probes with getDeviceInfo only once
 * TimeFunctions reports the 10000 ms window elapsed. Init wraps that probe in exception handling.
 * The constant classes at the end collect the string tokens used as zone names, parameter values,
 * function names and mode or source names.
 */
using Sydefen.Utils.EiFunc;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Net;

namespace Sydefen.Utils.YamahaMusicCast
{
    /// <summary>
    /// Every attribute here is written with global:: because a type named System can be reached by
    /// simple name in this namespace (it is the type of GetFeaturesResponse.system), so a bare
    /// System.Runtime would bind to that type instead of the root namespace. Under DataContract,
    /// only members marked DataMember take part in serialization.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class RecentInfo
    {
        /// <summary>
        /// With no Name given, the property name itself is the key, which is why these members keep
        /// the reply's lower-case, underscore spelling.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        public int num { get; set; }
    }

    /// <summary>
    /// Nested under Netusb.play_queue in the getFeatures reply.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class PlayQueue
    {
        [global::System.Runtime.Serialization.DataMember]
        public int size { get; set; }
    }

    /// <summary>
    /// Nested under Netusb.mc_playlist, with two separate integer keys, size and num.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class McPlaylist
    {
        [global::System.Runtime.Serialization.DataMember]
        public int size { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public int num { get; set; }
    }

    /// <summary>
    /// sort_option_list has no initializer, so it stays null when the reply has no such key.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class Pandora
    {
        [global::System.Runtime.Serialization.DataMember]
        public List<string> sort_option_list { get; set; }
    }

    /// <summary>
    /// The netusb section of the getFeatures reply. None of its list or object members has an
    /// initializer, so a section missing from the reply leaves that member null, and callers must
    /// check before dereferencing it.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class Netusb
    {
        [global::System.Runtime.Serialization.DataMember]
        public List<string> func_list { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public Preset preset { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public RecentInfo recent_info { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public PlayQueue play_queue { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public McPlaylist mc_playlist { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public string net_radio_type { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public string vtuner_fver { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public Pandora pandora { get; set; }
    }

    [global::System.Runtime.Serialization.DataContract]
    public class Distribution
    {
        [global::System.Runtime.Serialization.DataMember]
        public List<string> server_zone_list { get; set; }
    }

    /// <summary>
    /// Result type of System_GetFeatures. response_code is mapped to ResponseCode through an
    /// explicit Name because the property name differs from the key, and each IResponse type in
    /// this file repeats that mapping.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class GetFeaturesResponse : IResponse
    {
        [global::System.Runtime.Serialization.DataMember(Name = "response_code")]
        public int ResponseCode { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public System system { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public List<Zone> zone { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public Netusb netusb { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        public Distribution distribution { get; set; }
    }

    /// <summary>
    /// Reply shape for every command method of the wrapper (power, volume, input, presets, playback
    /// and so on); only response_code is read from those replies.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class DefaultResponse : IResponse
    {
        [global::System.Runtime.Serialization.DataMember(Name = "response_code")]
        public int ResponseCode { get; set; }
    }

    /// <summary>
    /// The explicit Names here equal the property names, so a property can be renamed without
    /// changing the key it is read from.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class Equalizer
    {
        [global::System.Runtime.Serialization.DataMember(Name = "mode")]
        public string mode { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "low")]
        public int low { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "mid")]
        public int mid { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "high")]
        public int high { get; set; }
    }

    /// <summary>
    /// Result type of Zone_GetStatus for one zone. Every member has an explicit Name, so renaming a
    /// property keeps its key. mute and distribution_enable are bool, so the reply must carry true
    /// or false for them rather than text.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class GetStatusResponse : IResponse
    {
        [global::System.Runtime.Serialization.DataMember(Name = "response_code")]
        public int ResponseCode { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "power")]
        public string power { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "sleep")]
        public int sleep { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "volume")]
        public int volume { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "mute")]
        public bool mute { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "max_volume")]
        public int max_volume { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "input")]
        public string input { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "distribution_enable")]
        public bool distribution_enable { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "equalizer")]
        public Equalizer equalizer { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "link_control")]
        public string link_control { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "disable_flags")]
        public int disable_flags { get; set; }
    }

    /// <summary>
    /// Nested under GetNetworkStatusResposne.wireless_lan. WirelessDirect repeats the ssid, type
    /// and key trio but has no ch or strength.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class WirelessLan
    {
        [global::System.Runtime.Serialization.DataMember(Name = "ssid")]
        public string ssid { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "type")]
        public string type { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "key")]
        public string key { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "ch")]
        public int ch { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "strength")]
        public int strength { get; set; }
    }

    [global::System.Runtime.Serialization.DataContract]
    public class WirelessDirect
    {
        [global::System.Runtime.Serialization.DataMember(Name = "ssid")]
        public string ssid { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "type")]
        public string type { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "key")]
        public string key { get; set; }
    }

    [global::System.Runtime.Serialization.DataContract]
    public class MusiccastNetwork
    {
        [global::System.Runtime.Serialization.DataMember(Name = "ready")]
        public bool ready { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "device_type")]
        public string device_type { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "child_num")]
        public int child_num { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "ch")]
        public int ch { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "initial_join_running")]
        public bool initial_join_running { get; set; }
    }

    /// <summary>
    /// The three addresses are kept as plain strings exactly as the reply gives them; nothing here
    /// parses them.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class MacAddress
    {
        [global::System.Runtime.Serialization.DataMember(Name = "wired_lan")]
        public string wired_lan { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "wireless_lan")]
        public string wireless_lan { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "wireless_direct")]
        public string wireless_direct { get; set; }
    }

    /// <summary>
    /// Result type of System_GetNetworkStatus. The class name is spelled Resposne, and the
    /// wrapper's signature uses that spelling too, so a rename must update both.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class GetNetworkStatusResposne : IResponse
    {
        [global::System.Runtime.Serialization.DataMember(Name = "response_code")]
        public int ResponseCode { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "network_name")]
        public string network_name { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "connection")]
        public string connection { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "dhcp")]
        public bool dhcp { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "ip_address")]
        public string ip_address { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "subnet_mask")]
        public string subnet_mask { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "default_gateway")]
        public string default_gateway { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "dns_server_1")]
        public string dns_server_1 { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "dns_server_2")]
        public string dns_server_2 { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "wireless_lan")]
        public WirelessLan wireless_lan { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "wireless_direct")]
        public WirelessDirect wireless_direct { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "musiccast_network")]
        public MusiccastNetwork musiccast_network { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "mac_address")]
        public MacAddress mac_address { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "vtuner_id")]
        public string vtuner_id { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "airplay_pin")]
        public string airplay_pin { get; set; }
    }

    /// <summary>
    /// Result type of System_GetDeviceInfo, which IsConnected also uses as its probe.
    /// system_version and api_version are double, while netmodule_version is string, so only the
    /// first two are read as numbers.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public class GetDeviceInfoResponse : IResponse
    {
        [global::System.Runtime.Serialization.DataMember(Name = "response_code")]
        public int ResponseCode { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "model_name")]
        public string model_name { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "destination")]
        public string destination { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "device_id")]
        public string device_id { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "system_id")]
        public string system_id { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "system_version")]
        public double system_version { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "api_version")]
        public double api_version { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "netmodule_version")]
        public string netmodule_version { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "netmodule_checksum")]
        public string netmodule_checksum { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "operation_mode")]
        public string operation_mode { get; set; }

        [global::System.Runtime.Serialization.DataMember(Name = "update_error_code")]
        public string update_error_code { get; set; }
    }

    /// <summary>
    /// Carries a single public text field, info, to OnDebugInfo handlers.
    /// </summary>
    public class YamahaMusicCastDebugEventArgs : EventArgs
    {
        public string info;
    }


    /// <summary>
    /// Holds no connection object. Each call hands Device and Timeout to Functions again, so the
    /// only state kept between calls is the tick count of the last successful exchange.
    /// </summary>
    public class YamahaMusicCastWrapper
    {
        private volatile bool _StopRequested = false;
        /// <summary>
        /// Device and Timeout are passed unchanged to every Functions call; the wrapper neither
        /// validates nor parses them.
        /// </summary>
        private string Device;
        private int Timeout;
        /// <summary>
        /// Environment.TickCount (milliseconds since system start, as an int) at the last
        /// successful call, and 0 until a call succeeds. Every forwarding method and IsConnected
        /// write it; only IsConnected reads it.
        /// </summary>
        private int lastSuccessfullCommunication;
        public event YamahaMusicCastDebugDelegate OnDebugInfo;

        public YamahaMusicCastWrapper(string device, int timeout)
        {
            this.Device = device;
            this.Timeout = timeout;
        }

        /// <summary>
        /// Returns true without contacting the device unless TimeFunctions.IsTimeoutEllapsed
        /// reports the 10000 ms window since lastSuccessfullCommunication as elapsed. Only then
        /// does it send getDeviceInfo and return that call's result.
        /// </summary>
        public bool IsConnected()
        {
            // Starting at true is what makes an unexpired window count as connected.
            bool retVal = true;
            if (TimeFunctions.IsTimeoutEllapsed(lastSuccessfullCommunication, 10000))
            {
                // do a dummy function to determinate connection
                GetDeviceInfoResponse deviceInfo;
                string response;
                string error;
                // A failed probe leaves lastSuccessfullCommunication unchanged, so the next
                // IsConnected call probes again instead of waiting out another window.
                retVal = System_GetDeviceInfo(out deviceInfo, out response, out error);
                if (retVal == true)
                {
                    lastSuccessfullCommunication = Environment.TickCount;
                }
            }

            return retVal;
        }


        public void Close()
        {

        }

        /// <summary>
        /// Turns any exception thrown while probing into false, with the exception's message in
        /// error; on success error stays an empty string. The forwarding methods below have no such
        /// catch, so exceptions from Functions reach their callers.
        /// </summary>
        public bool Init(out string error)
        {
            bool retVal = false;
            // Set before the try so that the success path returns an empty string; the catch
            // overwrites it on failure.
            error = "";

            try
            {
                retVal = IsConnected();
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Every forwarding method follows this pattern: call the Functions method of the same name
        /// with Device and Timeout, pass the out values through unchanged, and refresh
        /// lastSuccessfullCommunication only when the call returns true.
        /// </summary>
        public bool System_GetDeviceInfo(out GetDeviceInfoResponse deviceInfo, out string response, out string error)
        {
            HttpStatusCode statusCode;
            // statusCode is dropped here, so a caller that needs the HTTP status has no way to get
            // it through the wrapper.
            bool retVal = Functions.System_GetDeviceInfo(Device, Timeout, out deviceInfo, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool System_GetFeatures(out GetFeaturesResponse features, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.System_GetFeatures(Device, Timeout, out features, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// Returns the reply type spelled GetNetworkStatusResposne.
        /// </summary>
        public bool System_GetNetworkStatus(out GetNetworkStatusResposne networkStatus, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.System_GetNetworkStatus(Device, Timeout, out networkStatus, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool System_GetLocationInfo(out GetLocationInfoResponse locationInfo, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.System_GetLocationInfo(Device, Timeout, out locationInfo, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// zone is passed as given; Globals.Zones lists main, zone2, zone3 and zone4, the same
        /// values as the zone constants in FunctionCategories.
        /// </summary>
        public bool Zone_GetStatus(string zone, out GetStatusResponse status, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_GetStatus(zone, Device, Timeout, out status, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// A successful setter also refreshes the timestamp, so regular command traffic keeps
        /// IsConnected from sending its own probe.
        /// </summary>
        public bool System_SetAutoPowerStandby(bool enable, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.System_SetAutoPowerStandby(enable, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// nextOrPrevious is a free string; NextOrPrevious holds next and previous.
        /// </summary>
        public bool Tuner_SwitchPreset(string nextOrPrevious, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Tuner_SwitchPreset(nextOrPrevious, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// band is a free string, and Bands holds fm, am and dab; frequency is forwarded as given,
        /// with no range check in the wrapper.
        /// </summary>
        public bool Tuner_SetFrequency(string band, int frequency, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Tuner_SetFrequency(band, frequency, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// preset is forwarded with no range check in the wrapper.
        /// </summary>
        public bool Tuner_StorePreset(int preset, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Tuner_StorePreset(preset, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// Takes the same next and previous strings as Tuner_SwitchPreset.
        /// </summary>
        public bool Tuner_SwitchDabService(string nextOrPrevious, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Tuner_SwitchDabService(nextOrPrevious, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool NetUsb_StorePreset(int preset, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.NetUsb_StorePreset(preset, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool NetUsb_ToggleRepeat(out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.NetUsb_ToggleRepeat(Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool NetUsb_ToggleShuffle(out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.NetUsb_ToggleShuffle(Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// playbackOption is a free string; PlaybackOptions holds tokens such as play, pause and
        /// fast_forward_start.
        /// </summary>
        public bool NetUsb_SetPlayback(string playbackOption, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.NetUsb_SetPlayback(playbackOption, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool NetUsb_GetPlayInfo(out GetPlayInfoResponse playInfo, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.NetUsb_GetPlayInfo(Device, Timeout, out playInfo, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// power gives an explicit target state here, while Zone_PowerToggle below takes none.
        /// </summary>
        public bool Zone_PowerOnOff(string zone, bool power, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_PowerOnOff(zone, power, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool Zone_PowerToggle(string zone, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_PowerToggle(zone, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// minutes is forwarded as given, with no range check in the wrapper.
        /// </summary>
        public bool Zone_Sleep(string zone, int minutes, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_Sleep(zone, minutes, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool Zone_SetInput(string zone, string input, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_SetInput(zone, input, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// volume is an absolute value and is not clamped here; Zone_IncrementalVolumeChange is the
        /// relative form.
        /// </summary>
        public bool Zone_SetVolume(string zone, int volume, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_SetVolume(zone, volume, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// direction takes the strings in IncrementalVolumeChangeDirections (up, down) and step is
        /// an int; both are forwarded unchanged.
        /// </summary>
        public bool Zone_IncrementalVolumeChange(string zone, string direction, int step, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_IncrementalVolumeChange(zone, direction, step, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool Zone_SetMute(string zone, bool mute, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_SetMute(zone, mute, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        /// <summary>
        /// The method names spell Recal, while FunctionNames.ZoneRecalPreset holds recallPreset.
        /// </summary>
        public bool Zone_RecalPresetTuner(string zone, string band, int preset, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_RecalPresetTuner(zone, band, preset, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }

        public bool Zone_RecalPresetNetUsb(string zone, int preset, out DefaultResponse resp, out string response, out string error)
        {
            HttpStatusCode statusCode;
            bool retVal = Functions.Zone_RecalPresetNetUsb(zone, preset, Device, Timeout, out resp, out response, out error, out statusCode);
            if (retVal == true)
                lastSuccessfullCommunication = Environment.TickCount;

            return retVal;
        }
    }

    /// <summary>
    /// Zones is a public, mutable static List, so a caller that adds or removes entries changes it
    /// for every user in the process.
    /// </summary>
    public static class Globals
    {
        public static List<string> Zones = new List<string>() { "main", "zone2", "zone3", "zone4" };
    }

    /// <summary>
    /// Names and values differ for the fast-wind tokens. FastRewindStart sends fast_reverse_start,
    /// the Stop members send values ending in _end, and the forward members are spelled FasForward;
    /// use the names as they stand.
    /// </summary>
    public class PlaybackOptions
    {
        public const string Stop = "stop";
        public const string Play = "play";
        public const string Pause = "pause";
        public const string Previous = "previous";
        public const string Next = "next";
        public const string FastRewindStart = "fast_reverse_start";
        public const string FastRewindStop = "fast_reverse_end";
        public const string FasForwardStart = "fast_forward_start";
        public const string FasForwardStop = "fast_forward_end";
    }

    public class NextOrPrevious
    {
        public const string Next = "next";
        public const string Previous = "previous";
    }

    public class Bands
    {
        public const string FM = "fm";
        public const string AM = "am";
        public const string DAB = "dab";
    }

    public class IncrementalVolumeChangeDirections
    {
        public const string Up = "up";
        public const string Down = "down";
    }

    /// <summary>
    /// System plus the four zone names; the zone values repeat those in Globals.Zones.
    /// </summary>
    public class FunctionCategories
    {
        public const string System = "system";
        public const string ZoneMain = "main";
        public const string Zone2 = "zone2";
        public const string Zone3 = "zone3";
        public const string Zone4 = "zone4";
    }

    /// <summary>
    /// ZoneRecalPreset's value is recallPreset, with two l's, unlike the member name.
    /// </summary>
    public class FunctionNames
    {
        public const string SystemGetDeviceInfo = "getDeviceInfo";
        public const string SystemGetFeatures = "getFeatures";
        public const string SystemGetNetworkStatus = "getNetworkStatus";
        public const string SystemGetFuncStatus = "getFuncStatus";
        public const string SystemGetLocationInfo = "getLocationInfo";
        public const string SystemSetAutoPowerStandby = "setAutoPowerStandby";

        public const string SwitchPreset = "switchPreset";
        public const string StorePreset = "storePreset";
        public const string SetFrequency = "setFrequency";
        public const string SetDabService = "setDabService";

        public const string SetPlayback = "setPlayback";
        public const string ToggleRepeat = "toggleRepeat";
        public const string ToggleShuffle = "toggleShuffle";
        public const string GetPlayInfo = "getPlayInfo";

        public const string ZoneGetStatus = "getStatus";
        public const string ZoneSetPower = "setPower";
        public const string ZoneSetSleep = "setSleep";
        public const string ZoneSetInput = "setInput";
        public const string ZoneSetVolume = "setVolume";
        public const string ZoneSetMute = "setMute";
        public const string ZoneRecalPreset = "recallPreset";
    }

    /// <summary>
    /// Upper-case tokens, unlike the lower-case parameter strings above; C# string equality is
    /// case-sensitive by default, so comparisons must keep this case.
    /// </summary>
    public class ShuffleModes
    {
        public const string ShuffleOff = "SHUFFLE_OFF";
        public const string ShuffleOn = "SHUFFLE_ON";
    }

    public class RepeatModesStrings
    {
        public const string RepeatOff = "REPEAT_OFF";
        public const string RepeatOne = "REPEAT_ONE";
        public const string RepeatAll = "REPEAT_ALL";
    }

    /// <summary>
    /// CurratedRadio's value is spelled CURRATED_RADIO, so code that matches it should use the
    /// constant rather than retype the token.
    /// </summary>
    public class SourceStrings
    {
        public const string Invalid = "INVALID_SOURCE";
        public const string Slave = "SLAVE_SOURCE";
        public const string InternetRadio = "INTERNET_RADIO";
        public const string Pandora = "PANDORA";
        public const string Airplay = "AIRPLAY";
        public const string StoredMusic = "STORED_MUSIC";
        public const string Aux = "AUX";
        public const string OffSource = "OFF_SOURCE";
        public const string CurratedRadio = "CURRATED_RADIO";
        public const string Standby = "STANDBY";
        public const string Update = "UPDATE";
        public const string Deezer = "DEEZER";
        public const string Spotify = "SPOTIFY";
        public const string Iheart = "IHEART";
        public const string Bluetooth = "BLUETOOTH";
        public const string TuneIn = "TUNEIN";
    }
}
