/*
 * Keeps the settings of one door phone VoIP component as typed values in the keyed store inherited
 * from SettingsManager, under slash-separated keys such as "VoipComponent/SIPAccount/Domain".
 * Values arrive in layers. SetDefaultValuesFromEditorConfig copies the editor's container through
 * the setters. Initialize runs InitStrings and then, if the component's config file exists,
 * UpdateConfigValuesFromFile. That method turns the file's text into bools, ints, enums, an
 * IPAddress or deserialized lists, and overwrites only keys whose text is non-empty. Since the
 * setters write unconditionally, editor defaults must be set before Initialize for file values to
 * win. Most getters cast the stored object straight back, so each key must hold the type its
 * getter expects.
 */
using System.Xml;
using Sydefen.Definitions;
using Sydefen.Definitions.DataTypes;
using Sydefen.Definitions.DoorPhone;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.VoIP;
using System;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Serialization;

namespace Sydefen.Utils.Settings;

public class DoorPhoneComponentSettingsManager : SettingsManager
{
    public DoorPhoneComponentSettingsManager(SolutionID slnID, PPCID ComponentId)
    {
        // The name joins the solution's ID and the component ID, so each component of each
        // solution gets its own file in the project's local folder. For example, a solution ID of
        // 7 and a component whose text is 3 give "7_3.config".
        string pathfilename = $"{PathDef.ProjectLocalPath}/{slnID.ID}_{ComponentId}.config";
        // Only the path is set here; nothing is read until Initialize or
        // UpdateConfigValuesFromFile checks and opens this file.
        this.ConfigFile = pathfilename;
    }

    /// <summary>
    /// Takes the defaults the editor gave the component; a settings file read afterwards by
    /// Initialize overwrites them. A null container or section leaves its keys unset.
    /// </summary>
    public void SetDefaultValuesFromEditorConfig(VoipConfigurationContainer DpConfiguration)
    {
        if (DpConfiguration == null)
        {
            return;
        }
        if (DpConfiguration.SIPAccount != null)
        {
            this.SetDomain(DpConfiguration.SIPAccount.DomainHost);
            this.SetDomainPort(DpConfiguration.SIPAccount.DomainPort);
            this.SetPassword(DpConfiguration.SIPAccount.RegisterPassword);
            this.SetProxy(DpConfiguration.SIPAccount.Proxy);
            this.SetRegisterName(DpConfiguration.SIPAccount.RegisterName);
            this.SetRegisterRequired(DpConfiguration.SIPAccount.RegistrationRequired);
            this.SetUserName(DpConfiguration.SIPAccount.UserName);
            this.SetDisplayName(DpConfiguration.SIPAccount.DisplayName);
        }
        if (DpConfiguration.DPSettings != null)
        {
            this.SetDoorPhoneNumber(DpConfiguration.DPSettings.DoorPhoneNumber);
            // DTMF values are stored as given; a null here later makes GetDtmfKey and GetDtmfLight
            // fall back to "1" and "3".
            this.SetDtmfKey(DpConfiguration.DPSettings.KeyDtmfSignal);
            this.SetDtmfLight(DpConfiguration.DPSettings.LightDtmfSignal);
        }
        if (DpConfiguration.VoiceQualitySettings != null)
        {
            this.SetAutoGainCtrl(DpConfiguration.VoiceQualitySettings.AutoGainControl);
            this.SetEchoCancellation(DpConfiguration.VoiceQualitySettings.EchoCancellation);
            this.SetEchoDelay(DpConfiguration.VoiceQualitySettings.EchoDelay);
            this.SetMaxGain(DpConfiguration.VoiceQualitySettings.MaxGain);
            this.SetNoiseRedLevel(DpConfiguration.VoiceQualitySettings.NoiseReductionLevel);
        }
        if (DpConfiguration.AudioCodecSettings != null)
        {
            this.SetAudioCodecs(DpConfiguration.AudioCodecSettings);
        }
        if (DpConfiguration.VideoCodecSettings != null)
        {
            this.SetVideoCodecs(DpConfiguration.VideoCodecSettings);
            // The video quality comes from the video codec section, so a container without that
            // section leaves both codecs and quality unset.
            this.SetVideoQuality(DpConfiguration.VideoCodecSettings.VideoQuality);
        }
        if (DpConfiguration.PhoneLineSetting != null)
        {
            // The editor's keep-alive choices: None is off, Option(s) sends OPTIONS, the others
            // refresh the registration.
            EibKeepAliveMode mode = DpConfiguration.PhoneLineSetting.KeepAliveMode;
            this.SetKeepAliveMode(mode == EibKeepAliveMode.None ? KeepAliveMode.NONE : mode == EibKeepAliveMode.Option ? KeepAliveMode.OPTIONS : KeepAliveMode.REGISTER);
            this.SetKeepAliveInterval(DpConfiguration.PhoneLineSetting.KeepAliveInterval);
            this.SetAutoAnswerSetting(DpConfiguration.PhoneLineSetting.AutoAnswer);
        }
        // These four are outside any section check and are written whenever the container itself
        // is not null, even when the paths are null or the flags false.
        this.SetRingToneFile(DpConfiguration.RingToneFilePath);
        this.SetRingToneBackFile(DpConfiguration.RingToneBackFilePath);
        this.SetRingToneOn(DpConfiguration.RingToneOn);
        this.SetAudioCallOnly(DpConfiguration.AudioCallOnly);
        if (DpConfiguration.IPCamSettings != null)
        {
            this.SetIpCamUrl(DpConfiguration.IPCamSettings.DpIPCameraUrl);
            this.SetIpCamFps(DpConfiguration.IPCamSettings.DpIPCameraFramesPerSecond);
            this.SetIpCamUsername(DpConfiguration.IPCamSettings.DpIPCameraUsername);
            this.SetIpCamPassword(DpConfiguration.IPCamSettings.DpIPCameraPassword);
        }
        if (DpConfiguration.NetworkSetting != null)
        {
            // The address is stored as an IPAddress object, the same type the file reader produces
            // with IPAddress.Parse, so GetLocalIP's cast works for both sources.
            this.SetLocalIP(DpConfiguration.NetworkSetting.LocalIP);
            this.SetAutoDetectNat(DpConfiguration.NetworkSetting.AutoDetectNat);
            this.SetTransportType(DpConfiguration.NetworkSetting.TransportType);
            this.SetSrtpMode(DpConfiguration.NetworkSetting.SRTPMode);
        }
        if (DpConfiguration.DpPropertiesList != null)
        {
            this.SetDoorPhonePropertiesList(DpConfiguration.DpPropertiesList);
        }
    }

    public override void Initialize()
    {
        // InitStrings runs first so that values read from the file afterwards take precedence over
        // whatever it sets.
        this.InitStrings();

        // Without a file, the settings keep what InitStrings and any earlier setter calls left in
        // the store.
        if (File.Exists(this.ConfigFile) == true)
        {
            this.UpdateConfigValuesFromFile();
        }
    }

    public override void UpdateConfigValuesFromFile()
    {
        // The base reads first; this class then parses its own keys on top of whatever the base
        // has set.
        base.UpdateConfigValuesFromFile();

        // One try covers every key, so the first throw ends the whole read. Examples are "yes" for
        // a boolean or text that is not an IP address. Keys before the failing one are already
        // applied; the failing key and all later ones keep their earlier values.
        try
        {

            // If OpenXMLFile returns false, every value stays unchanged and nothing is logged.
            if (File.Exists(this.ConfigFile) == true && this._SettingsManager.OpenXMLFile(this.ConfigFile) == true)
            {
                // Each key follows one pattern: read as text; if missing or empty, keep the
                // current value (editor default or InitStrings); otherwise convert and store. The
                // file therefore only overrides what it actually holds.
                string tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Domain");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // The key is read again here instead of reusing tmpString, and the text is
                    // stored unchanged.
                    this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Domain", this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Domain"));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Password");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Password", this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Password"));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Proxy");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Proxy", this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Proxy"));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Registername");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Registername", this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Registername"));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/RegistrationRequired");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // Booleans are lowered first because XmlConvert.ToBoolean accepts "true",
                    // "false", "1" and "0" but not "True". So "True" becomes "true" and then true,
                    // while "yes" throws FormatException and ends the read.
                    this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/RegistrationRequired", XmlConvert.ToBoolean(this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/RegistrationRequired").ToLower()));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Username");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Username", this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Username"));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Displayname");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Displayname", this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/Displayname"));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/DomainPort");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // The port is stored as text here, whereas SetDomainPort stores an int.
                    // GetDomainPort uses Convert.ToInt32, which accepts both, so "5060" still
                    // yields 5060.
                    this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/DomainPort", this._SettingsManager.ReadValueFromFile("VoipComponent/SIPAccount/DomainPort"));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/DPSettings/DoorphoneNumber");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/DPSettings/DoorphoneNumber", this._SettingsManager.ReadValueFromFile("VoipComponent/DPSettings/DoorphoneNumber"));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/DPSettings/DtmfKey");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // DTMF values stay strings, matching what SetDtmfKey and SetDtmfLight store.
                    this._SettingsManager.SetConfigValue("VoipComponent/DPSettings/DtmfKey", tmpString);
                }


                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/DPSettings/DtmfLight");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/DPSettings/DtmfLight", tmpString);
                }


                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/VoiceQuality/AutoGainCtrl");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/AutoGainCtrl", XmlConvert.ToBoolean(tmpString.ToLower()));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/VoiceQuality/EchoCancellation");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/EchoCancellation", XmlConvert.ToBoolean(tmpString.ToLower()));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/VoiceQuality/EchoDelay");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    int n = 0;
                    // Non-numeric text falls back, so "abc" gives 250 and "300" gives 300. An int
                    // is stored, which GetEchoDelay's direct cast requires.
                    n = int.TryParse(tmpString, out n) ? n : 250; // default 250
                    this._SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/EchoDelay", n);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/VoiceQuality/MaxGain");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    int m = 0;
                    // Same rule as the echo delay: "abc" gives 250, and the stored int fits
                    // GetMaxGain's cast.
                    m = int.TryParse(tmpString, out m) ? m : 250; // default 250
                    this._SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/MaxGain", m);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/VoiceQuality/NoiseReductionLevel");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // Names are matched exactly, so an unrecognized name such as "high" is stored
                    // as NoReduction.
                    EiBNoiseReductionLevel NoiseRedLevel = this.XmlConvertNoiseRedLevel(tmpString);
                    this._SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/NoiseReductionLevel", NoiseRedLevel);
                }

                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Codecs/AudioCodecs");
                if (string.IsNullOrEmpty(tmpString) == false)
                {

                    // DeSerializeSetting returns null when the XML does not deserialize, and `as`
                    // also gives null for another type. That null is stored, replacing any editor
                    // default, and GetAudioCodecs then returns null.
                    AudioCodecInfoList AudioCodecs = this.DeSerializeSetting(tmpString, typeof(AudioCodecInfoList)) as AudioCodecInfoList;
                    this._SettingsManager.SetConfigValue("VoipComponent/Codecs/AudioCodecs", AudioCodecs);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Codecs/VideoCodecs");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // Same as the audio list: unreadable XML stores null over the editor's video
                    // codecs.
                    VideoCodecInfoList VideoCodecs = this.DeSerializeSetting(tmpString, typeof(VideoCodecInfoList)) as VideoCodecInfoList;
                    this._SettingsManager.SetConfigValue("VoipComponent/Codecs/VideoCodecs", VideoCodecs);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Codecs/VideoQuality");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    EiBVideoQuality VideoQuality = this.XmlConvertVideoQuality(tmpString);
                    this._SettingsManager.SetConfigValue("VoipComponent/Codecs/VideoQuality", VideoQuality);
                }

                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/PhoneLine/KeepAliveMode");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // Only "NONE", "OPTIONS" and "REGISTER" are recognized; any other text,
                    // including "Options", is stored as NONE.
                    KeepAliveMode keepAliveMode = this.XmlConvertKeepAliveMode(tmpString);
                    this._SettingsManager.SetConfigValue("VoipComponent/PhoneLine/KeepAliveMode", keepAliveMode);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/PhoneLine/AutoAnswer");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/PhoneLine/AutoAnswer", XmlConvert.ToBoolean(tmpString.ToLower()));
                }
                // This key is "KeepActiveInterval"; SetKeepAliveInterval and GetAliveInterval use
                // the same spelling, so all three must change together.
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/PhoneLine/KeepActiveInterval");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // The initial 5000 is overwritten by TryParse's out value, so non-numeric text
                    // yields 250: "abc" gives 250, "30000" gives 30000.
                    int n1 = 5000;
                    n1 = int.TryParse(tmpString, out n1) ? n1 : 250; // default 250
                    this._SettingsManager.SetConfigValue("VoipComponent/PhoneLine/KeepActiveInterval", n1);
                }
                // The ring tone and call keys sit under "Phoneline", while keep-alive and
                // auto-answer use "PhoneLine". Each getter and setter uses the same spelling as
                // its reader here.
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Phoneline/RingToneFile");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/Phoneline/RingToneFile", tmpString);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Phoneline/RingToneBackFile");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/Phoneline/RingToneBackFile", tmpString);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Phoneline/RingTonesOn");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/Phoneline/RingTonesOn", XmlConvert.ToBoolean(tmpString.ToLower()));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Phoneline/AudioCallOnly");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/Phoneline/AudioCallOnly", XmlConvert.ToBoolean(tmpString.ToLower()));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/IpCam/Url");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/IpCam/Url", tmpString);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/IpCam/Fps");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    int n1 = 0;
                    // Non-numeric frame rate text is stored as 0.
                    n1 = int.TryParse(tmpString, out n1) ? n1 : 0;
                    this._SettingsManager.SetConfigValue("VoipComponent/IpCam/Fps", n1);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/IpCam/Username");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/IpCam/Username", tmpString);
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/IpCam/Password");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/IpCam/Password", tmpString);
                }

                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Network/LocalIP");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // Text that does not parse as an address throws FormatException, ending the
                    // read and skipping the remaining keys.
                    this._SettingsManager.SetConfigValue("VoipComponent/Network/LocalIP", IPAddress.Parse(tmpString));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Network/TransportType");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // Unrecognized transport names are stored as Udp.
                    this._SettingsManager.SetConfigValue("VoipComponent/Network/TransportType", this.XmlConvertTransportType(tmpString));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Network/AutoDetectNat");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    this._SettingsManager.SetConfigValue("VoipComponent/Network/AutoDetectNat", XmlConvert.ToBoolean(tmpString.ToLower()));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/Network/SrtpMode");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    // Unrecognized SRTP names are stored as None.
                    this._SettingsManager.SetConfigValue("VoipComponent/Network/SrtpMode", this.XmlConvertSrtpMode(tmpString));
                }
                tmpString = this._SettingsManager.ReadValueFromFile("VoipComponent/DoorPhonePropertiesList");
                if (string.IsNullOrEmpty(tmpString) == false)
                {
                    object ob = this.DeSerializeSetting(tmpString, typeof(DoorPhonePropertiesList));
                    // Unlike the codec lists, a failed deserialization here stores an empty list
                    // rather than null.
                    var DpPropertiesList = ob != null ? ob : new DoorPhonePropertiesList();
                    this._SettingsManager.SetConfigValue("VoipComponent/DoorPhonePropertiesList", DpPropertiesList);
                }
            }
        }
        catch (Exception e)
        {
            // Only the exception text is logged; the method returns normally, so callers of
            // Initialize get no signal that the read stopped partway.
            SimpleTrace.Error(e.ToString());
        }
    }


    public string GetDomain()
    {
        // Convert.ToString turns a missing (null) value into an empty string, so this never
        // returns null.
        string strVal = Convert.ToString(this._SettingsManager.GetConfigValue("VoipComponent/SIPAccount/Domain"));
        return strVal;
    }

    /// <summary>
    /// Setters store the value as given, null included, with no checks; the getters handle the
    /// stored types.
    /// </summary>
    public void SetDomain(string Domain)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Domain", Domain);
    }

    public string GetProxy()
    {
        string strVal = Convert.ToString(this._SettingsManager.GetConfigValue("VoipComponent/SIPAccount/Proxy"));
        return strVal;
    }

    public void SetProxy(string Proxy)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Proxy", Proxy);
    }

    public string GetUserName()
    {
        string strVal = Convert.ToString(this._SettingsManager.GetConfigValue("VoipComponent/SIPAccount/Username"));
        return strVal;
    }

    public void SetUserName(string UserName)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Username", UserName);
    }

    public string GetDisplayName()
    {
        string strVal = Convert.ToString(this._SettingsManager.GetConfigValue("VoipComponent/SIPAccount/Displayname"));
        return strVal;
    }

    public void SetDisplayName(string DisplayName)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Displayname", DisplayName);
    }

    public string GetRegisterName()
    {
        string strVal = Convert.ToString(this._SettingsManager.GetConfigValue("VoipComponent/SIPAccount/Registername"));
        return strVal;
    }

    public void SetRegisterName(string RegisterName)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Registername", RegisterName);
    }
    public bool GetRegisterRequired()
    {
        // Convert.ToBoolean gives false for a missing value. It also converts a stored bool or
        // text such as "True".
        bool out_val = Convert.ToBoolean(this._SettingsManager.GetConfigValue("VoipComponent/SIPAccount/RegistrationRequired"));
        return out_val;

    }

    public void SetRegisterRequired(bool RegisterRequired)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/RegistrationRequired", RegisterRequired);
    }
    public string GetPassword()
    {
        string strVal = Convert.ToString(this._SettingsManager.GetConfigValue("VoipComponent/SIPAccount/Password"));
        return strVal;
    }

    public void SetPassword(string Password)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/Password", Password);
    }
    public int GetDomainPort()
    {
        // A missing value gives 0 and text from the file such as "5060" parses; non-numeric text
        // throws FormatException to the caller.
        int intVal = Convert.ToInt32(this._SettingsManager.GetConfigValue("VoipComponent/SIPAccount/DomainPort"));
        return intVal;
    }

    public void SetDomainPort(int DomainPort)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/SIPAccount/DomainPort", DomainPort);
    }

    public string GetDoorPhoneNumber()
    {
        string strVal = Convert.ToString(this._SettingsManager.GetConfigValue("VoipComponent/DPSettings/DoorphoneNumber"));
        return strVal;
    }

    public void SetDoorPhoneNumber(string DoorPhoneNumber)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/DPSettings/DoorphoneNumber", DoorPhoneNumber);
    }


    public string GetDtmfKey()
    {
        string strVal;
        // Only null falls back to "1"; a stored empty string is returned as "". The file reader
        // never stores empty text, but SetDtmfKey("") would.
        if (this._SettingsManager.GetConfigValue("VoipComponent/DPSettings/DtmfKey") != null)
        {
            strVal = this._SettingsManager.GetConfigValue("VoipComponent/DPSettings/DtmfKey").ToString();

        }
        else
        {
            strVal = "1";
        }
        return strVal;
    }

    public void SetDtmfKey(string DtmfKey)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/DPSettings/DtmfKey", DtmfKey);
    }


    public string GetDtmfLight()
    {
        string strVal;

        // Same rule as GetDtmfKey, with "3" as the fallback for a null value.
        if (this._SettingsManager.GetConfigValue("VoipComponent/DPSettings/DtmfLight") != null)
        {
            strVal = this._SettingsManager.GetConfigValue("VoipComponent/DPSettings/DtmfLight").ToString();

        }
        else
        {
            strVal = "3";

        }
        return strVal;
    }

    public void SetDtmfLight(string DtmfLight)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/DPSettings/DtmfLight", DtmfLight);
    }


    public EiBNoiseReductionLevel GetNoiseRedLevel()
    {
        var NoiseRedLevel = this._SettingsManager.GetConfigValue("VoipComponent/VoiceQuality/NoiseReductionLevel");
        // This is an unboxing cast. A missing value throws NullReferenceException, and a value of
        // another type throws InvalidCastException. The file reader and the setter both store the
        // enum itself.
        return (EiBNoiseReductionLevel)NoiseRedLevel;
    }

    public void SetNoiseRedLevel(EiBNoiseReductionLevel NoiseRedLevel)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/NoiseReductionLevel", NoiseRedLevel);
    }

    public bool GetAutoGainCtrl()
    {
        // A boxed bool prints as "True", which is lowered to "true" for XmlConvert. A missing
        // value throws NullReferenceException at ToString, and nothing here catches it.
        bool out_val = XmlConvert.ToBoolean(_SettingsManager.GetConfigValue("VoipComponent/VoiceQuality/AutoGainCtrl").ToString().ToLower());
        return out_val;
    }

    public void SetAutoGainCtrl(bool AutoGainCtrl)
    {
        _SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/AutoGainCtrl", AutoGainCtrl);
    }
    public bool GetEchoCancellation()
    {
        bool out_val = XmlConvert.ToBoolean(_SettingsManager.GetConfigValue("VoipComponent/VoiceQuality/EchoCancellation").ToString().ToLower());
        return out_val;
    }
    public void SetEchoCancellation(bool EchoCancellation)
    {
        _SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/EchoCancellation", EchoCancellation);
    }
    public int GetEchoDelay()
    {

        // The direct cast needs a boxed int; text would throw InvalidCastException. Both the file
        // reader and SetEchoDelay store an int.
        int out_val = (int)_SettingsManager.GetConfigValue("VoipComponent/VoiceQuality/EchoDelay");
        return out_val;
    }
    public void SetEchoDelay(int EchoDelay)
    {
        _SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/EchoDelay", EchoDelay);
    }
    public int GetMaxGain()
    {
        int out_val = (int)_SettingsManager.GetConfigValue("VoipComponent/VoiceQuality/MaxGain");
        return out_val;
    }
    public void SetMaxGain(int MaxGain)
    {
        _SettingsManager.SetConfigValue("VoipComponent/VoiceQuality/MaxGain", MaxGain);
    }

    public VideoCodecInfoList GetVideoCodecs()
    {
        object Codecs = this._SettingsManager.GetConfigValue("VoipComponent/Codecs/VideoCodecs");
        // `as` returns null when the key is missing or holds another type, and never throws.
        return Codecs as VideoCodecInfoList;
    }
    public void SetVideoCodecs(VideoCodecInfoList VideoCodecList)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Codecs/VideoCodecs", VideoCodecList);
    }
    public EiBVideoQuality GetVideoQuality()
    {
        // Same unboxing rule as GetNoiseRedLevel: a missing value or one of another type throws.
        EiBVideoQuality videoQuality = (EiBVideoQuality)this._SettingsManager.GetConfigValue("VoipComponent/Codecs/VideoQuality");
        return videoQuality;
    }

    public void SetVideoQuality(EiBVideoQuality VideoQuality)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Codecs/VideoQuality", VideoQuality);
    }
    public AudioCodecInfoList GetAudioCodecs()
    {

        object Codecs = this._SettingsManager.GetConfigValue("VoipComponent/Codecs/AudioCodecs");

        return Codecs as AudioCodecInfoList;
    }
    public void SetAudioCodecs(AudioCodecInfoList AudioCodecList)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Codecs/AudioCodecs", AudioCodecList);
    }
    public string GetRingToneFile()
    {
        // The string cast returns null for a missing value and throws for a stored non-string.
        string strTmp = (string)this._SettingsManager.GetConfigValue("VoipComponent/Phoneline/RingToneFile");
        return strTmp;
    }
    public void SetRingToneFile(string RingToneFile)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Phoneline/RingToneFile", RingToneFile);
    }
    public string GetRingToneBackFile()
    {
        string strTmp = (string)this._SettingsManager.GetConfigValue("VoipComponent/Phoneline/RingToneBackFile");
        return strTmp;
    }
    public void SetRingToneBackFile(string RingToneBackFile)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Phoneline/RingToneBackFile", RingToneBackFile);
    }
    public bool GetAudioCallOnly()
    {
        // The result starts as true, so a missing value or a non-bool (the cast throws) returns
        // true after logging.
        bool ret = true;

        try
        {
            ret = (bool)this._SettingsManager.GetConfigValue("VoipComponent/Phoneline/AudioCallOnly");
        }
        catch (Exception e)
        {
            SimpleTrace.Error(e.ToString());
        }

        return ret;
    }
    public void SetAudioCallOnly(bool AudioCallOnly)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Phoneline/AudioCallOnly", AudioCallOnly);
    }
    public bool GetRingToneOn()
    {
        // Same fallback as GetAudioCallOnly: ring tones count as on when the stored value is
        // missing or not a bool.
        bool ret = true;

        try
        {
            ret = (bool)this._SettingsManager.GetConfigValue("VoipComponent/Phoneline/RingTonesOn");
        }
        catch (Exception e)
        {
            SimpleTrace.Error(e.ToString());
        }

        return ret;
    }
    public void SetRingToneOn(bool RingToneOn)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Phoneline/RingTonesOn",
            RingToneOn);
    }
    public KeepAliveMode GetKeepAliveMode()
    {
        // Both SetKeepAliveMode and the file reader store the enum, so the unboxing succeeds for
        // either source; a missing value throws.
        KeepAliveMode keepAliveMode = (KeepAliveMode)this._SettingsManager.GetConfigValue("VoipComponent/PhoneLine/KeepAliveMode");
        return keepAliveMode;
    }
    public void SetKeepAliveMode(KeepAliveMode keepAliveMode)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/PhoneLine/KeepAliveMode", keepAliveMode);
    }
    public bool GetAutoAnswerSetting()
    {
        // Unlike GetAudioCallOnly, this cast is not caught, so a missing value throws to the
        // caller.
        bool AutoAnswer = (bool)this._SettingsManager.GetConfigValue("VoipComponent/PhoneLine/AutoAnswer");
        return AutoAnswer;
    }
    public void SetAutoAnswerSetting(bool AutoAnswer)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/PhoneLine/AutoAnswer", AutoAnswer);
    }
    public int GetAliveInterval()
    {
        // This reads the "KeepActiveInterval" key that SetKeepAliveInterval and the file reader
        // write, and it throws if that key is missing.
        int KeepAliveInterval = (int)this._SettingsManager.GetConfigValue("VoipComponent/PhoneLine/KeepActiveInterval");
        return KeepAliveInterval;
    }
    public void SetKeepAliveInterval(int KeepAliveInterval)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/PhoneLine/KeepActiveInterval", KeepAliveInterval);
    }
    public string GetIpCamUrl()
    {
        string IpCamUrl = (string)this._SettingsManager.GetConfigValue("VoipComponent/IpCam/Url");
        return IpCamUrl;
    }
    public void SetIpCamUrl(string IpCamUrl)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/IpCam/Url", IpCamUrl);
    }
    public int GetIpCamFps()
    {
        // The file reader stores 0 for unparseable text, so this cast only fails when the key was
        // never set.
        int IpCamFps = (int)this._SettingsManager.GetConfigValue("VoipComponent/IpCam/Fps");
        return IpCamFps;
    }
    public void SetIpCamFps(int IpCamFps)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/IpCam/Fps", IpCamFps);
    }
    public string GetIpCamUsername()
    {
        string IpCamUsername = (string)this._SettingsManager.GetConfigValue("VoipComponent/IpCam/Username");
        return IpCamUsername;
    }
    public void SetIpCamUsername(string IpCamUsername)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/IpCam/Username", IpCamUsername);
    }
    public string GetIpCamPassword()
    {
        string IpCamPassword = (string)this._SettingsManager.GetConfigValue("VoipComponent/IpCam/Password");
        return IpCamPassword;
    }
    public void SetIpCamPassword(string IpCamPassword)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/IpCam/Password", IpCamPassword);
    }
    public IPAddress GetLocalIP()
    {
        // A missing address returns null instead of throwing, since IPAddress is a reference type.
        IPAddress ipaddress = (System.Net.IPAddress)this._SettingsManager.GetConfigValue("VoipComponent/Network/LocalIP");
        return ipaddress;
    }
    public void SetLocalIP(IPAddress ipaddress)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Network/LocalIP", ipaddress);
    }
    public EibTransportType GetTransportType()
    {
        EibTransportType TransportType = (EibTransportType)this._SettingsManager.GetConfigValue("VoipComponent/Network/TransportType");
        return TransportType;
    }
    public void SetTransportType(EibTransportType TransportType)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Network/TransportType", TransportType);
    }
    public EibSRTPMode GetSrtpMode()
    {
        EibSRTPMode SrtpMode = (EibSRTPMode)this._SettingsManager.GetConfigValue("VoipComponent/Network/SrtpMode");

        return SrtpMode;
    }
    public void SetSrtpMode(EibSRTPMode sRtpMode)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Network/SrtpMode", sRtpMode);
    }
    public bool GetAutoDetectNat()
    {
        // This is an uncaught unboxing, so a missing value throws.
        bool AutoDetectNat = (bool)(this._SettingsManager.GetConfigValue("VoipComponent/Network/AutoDetectNat"));

        return AutoDetectNat;
    }
    public void SetAutoDetectNat(bool bAutoDetectNat)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/Network/AutoDetectNat", bAutoDetectNat);

    }
    public void SetDoorPhonePropertiesList(DoorPhonePropertiesList DpPropertiesList)
    {
        this._SettingsManager.SetConfigValue("VoipComponent/DoorPhonePropertiesList", DpPropertiesList);
    }

    public DoorPhonePropertiesList GetDoorPhonePropertiesList()
    {
        // The empty list is returned only when the cast throws because another type is stored; a
        // stored null casts fine and is returned as null.
        var DpPropertiesList = new DoorPhonePropertiesList();

        try
        {
            DpPropertiesList = (DoorPhonePropertiesList)this._SettingsManager.GetConfigValue("VoipComponent/DoorPhonePropertiesList");
        }
        catch (Exception e)
        {
            SimpleTrace.Error(e.ToString());
        }

        return DpPropertiesList;
    }


    private EiBVideoQuality XmlConvertVideoQuality(string sVideoQualtiy)
    {
        // Names are matched exactly and case-sensitively, so "VeryHight" must be spelled that way,
        // and unknown text such as "high" gives Low.
        EiBVideoQuality VideoQuality = EiBVideoQuality.Low;

        switch (sVideoQualtiy)
        {
            case "High":
                VideoQuality = EiBVideoQuality.High;
                break;
            case "Low":
                VideoQuality = EiBVideoQuality.Low;
                break;
            case "VeryHight":
                VideoQuality = EiBVideoQuality.VeryHight;
                break;
            case "VeryLow":
                VideoQuality = EiBVideoQuality.VeryLow;
                break;
            case "Medium":
                VideoQuality = EiBVideoQuality.Medium;
                break;
        }

        return VideoQuality;
    }

    private EiBNoiseReductionLevel XmlConvertNoiseRedLevel(string sNoiseRedLevel)
    {
        // Unknown text gives NoReduction, which is the same result as an explicit "NoReduction".
        var NoiseRedLevel = EiBNoiseReductionLevel.NoReduction;

        switch (sNoiseRedLevel)
        {
            case "High":
                NoiseRedLevel = EiBNoiseReductionLevel.High;
                break;
            case "Medium":
                NoiseRedLevel = EiBNoiseReductionLevel.Medium;
                break;
            case "Low":
                NoiseRedLevel = EiBNoiseReductionLevel.Low;
                break;
            case "NoReduction":
                NoiseRedLevel = EiBNoiseReductionLevel.NoReduction;
                break;
        }

        return NoiseRedLevel;
    }

    private KeepAliveMode XmlConvertKeepAliveMode(string sKeepAliveMode)
    {
        // Unknown text gives NONE.
        KeepAliveMode keepAliveMode = KeepAliveMode.NONE;
        switch (sKeepAliveMode)
        {
            case "NONE":
                keepAliveMode = KeepAliveMode.NONE;
                break;
            case "OPTIONS":
                keepAliveMode = KeepAliveMode.OPTIONS;
                break;
            case "REGISTER":
                keepAliveMode = KeepAliveMode.REGISTER;
                break;
        }
        return keepAliveMode;
    }

    private EibTransportType XmlConvertTransportType(string sTransportType)
    {
        // Unknown text gives Udp.
        EibTransportType TransportType = EibTransportType.Udp;
        switch (sTransportType)
        {
            case "Udp":
                TransportType = EibTransportType.Udp;
                break;
            case "Tcp":
                TransportType = EibTransportType.Tcp;
                break;
            case "Connectionless":
                TransportType = EibTransportType.Connectionless;
                break;
            case "ConnectionOriented":
                TransportType = EibTransportType.ConnectionOriented;
                break;
            case "All":
                TransportType = EibTransportType.All;
                break;
        }
        return TransportType;
    }

    private EibSRTPMode XmlConvertSrtpMode(string sSRTPMode)
    {
        // Unknown text gives None.
        EibSRTPMode SrtpMode = EibSRTPMode.None;

        try
        {
            switch (sSRTPMode)
            {
                case "None":
                    SrtpMode = EibSRTPMode.None;
                    break;
                case "Force":
                    SrtpMode = EibSRTPMode.Force;
                    break;
                case "Prefer":
                    SrtpMode = EibSRTPMode.Prefer;
                    break;
            }
        }
        catch (Exception e)
        {
            SimpleTrace.Error(e.ToString());
        }

        return SrtpMode;
    }
    private XmlReaderSettings GetReaderSettings()
    {
        XmlReaderSettings settings = new XmlReaderSettings();
        // Ignoring comments and whitespace lets MoveToContent below land directly on the root
        // element.
        settings.IgnoreComments = true;
        settings.IgnoreWhitespace = true;
        return settings;
    }

    private object DeSerializeSetting(string sXml, Type tp)
    {
        object obj = null;
        MemoryStream memoryStream = null;
        XmlReader xmlReader = null;

        try
        {
            // The text is turned into UTF-16 bytes so that XmlReader can read it from a stream.
            byte[] sXmlByte = Encoding.Unicode.GetBytes(sXml);
            memoryStream = new MemoryStream(sXmlByte);
            xmlReader = XmlReader.Create(memoryStream, this.GetReaderSettings());
            // Skips any declaration or leading nodes to the root element, where Deserialize
            // expects to start.
            xmlReader.MoveToContent();

            // The serializer for tp comes from a shared provider rather than being built on each
            // call.
            var serializer = XmlSerializerProvider.Singleton.GetSerializer(tp);
            obj = serializer.Deserialize(xmlReader);
            // ChangeType returns obj when it is already of type tp. If it throws instead, the
            // assignment does not happen and obj still holds the deserialized object.
            obj = Convert.ChangeType(obj, tp);
        }
        catch (Exception e)
        {
            // After logging, obj is null if reading or deserializing failed. The callers above
            // store that null for codec lists and replace it with an empty list for the door phone
            // properties.
            SimpleTrace.Error(e.ToString());
        }

        return obj;
    }



}
