// Stand-in for Ozeki.VoIP, Ozeki.Network and Ozeki.VoIP.SDK.Protection, written from the project's calls. There is no
// SIP engine here: a softphone is made and keeps its codecs; a phone line goes to RegistrationFailed when it is
// registered (NoRegNeeded without registration) and a call ends in Error when it is started, each through the
// events the caller listens to. No call ever comes in. The licence manager takes no licence.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Ozeki.Media;
using Ozeki.Network;
using Ozeki.Network.Nat;
using Ozeki.VoIP.Media;

namespace Ozeki.Network
{
    public enum TransportType { Udp, Tcp, Tls }
}

namespace Ozeki.Network.Nat
{
    public enum NatTraversalMethod { None, STUN, TURN }

    public class NatConfiguration
    {
        public NatConfiguration(NatTraversalMethod method) { Method = method; }
        public NatTraversalMethod Method { get; }
    }
}

namespace Ozeki.VoIP.SDK
{
    internal static class NamespaceMarker { }
}

namespace Ozeki.VoIP.SDK.Protection
{
    public enum LicenseType { None, Trial, Standard, Professional }

    /// <summary>Holds the licence state; this stand-in accepts no licence.</summary>
    public class LicenseManager
    {
        public static LicenseManager Instance { get; } = new LicenseManager();
        public LicenseType LicenseType { get; private set; } = LicenseType.Trial;
        public bool SetLicense(string licenseId, string licenseKey) => false;
    }
}

namespace Ozeki.VoIP
{
    public class VoIPEventArgs<T> : EventArgs
    {
        public VoIPEventArgs(T item) { Item = item; }
        public T Item { get; }
    }

    public enum PhoneLineState { Unknown, NotRegistered, RegistrationRequested, RegRequired, RegistrationSucceeded, RegistrationFailed, RegistrationTimedOut, UnregRequested, Unregistered, UnregistrationFailed, NoRegNeeded }
    public enum CallState { Setup, Ringing, InProgress, Answered, LocalHeld, RemoteHeld, InCall, Transferring, Completed, Busy, Cancelled, Rejected, Error }
    public enum CallError { InternalError, NetworkError, AudioError, VideoError }

    /// <summary>Sorts the call states: ringing, and the states in which a call is over.</summary>
    public static class CallStateHelper
    {
        public static bool IsRinging(CallState state) => state == CallState.Ringing;
        public static bool IsCallEnded(CallState state) => state == CallState.Completed || state == CallState.Busy || state == CallState.Cancelled || state == CallState.Rejected || state == CallState.Error;
    }
    public enum SRTPMode { None, Inactive, Prefer, Force }
    public enum KeepAliveMode { None, NoKeepAlive = None, REGISTER, OPTIONS, NOTIFY }
    public enum DtmfSignalingMode { Inband, Outband, SipInfo, RFC2833 = Outband }
    public enum CodecMediaType { Audio, Video }

    public enum DtmfNamedEvents
    {
        Dtmf0 = 0, Dtmf1, Dtmf2, Dtmf3, Dtmf4, Dtmf5, Dtmf6, Dtmf7, Dtmf8, Dtmf9, DtmfStar, DtmfHashMark, DtmfA, DtmfB, DtmfC, DtmfD,
        Zero = Dtmf0, One = Dtmf1, Two = Dtmf2, Three = Dtmf3, Four = Dtmf4, Five = Dtmf5, Six = Dtmf6, Seven = Dtmf7, Eight = Dtmf8, Nine = Dtmf9, Star = DtmfStar, HashMark = DtmfHashMark, Hash = DtmfHashMark, DtmfPound = DtmfHashMark, A = DtmfA, B = DtmfB, C = DtmfC, D = DtmfD
    }

    public class DtmfSignal
    {
        public DtmfSignal(int signal) { Signal = signal; }
        public int Signal { get; }
    }

    public class DtmfInfo
    {
        public DtmfInfo(DtmfSignal signal) { Signal = signal; }
        public DtmfSignal Signal { get; }
    }

    public class CodecInfo
    {
        public CodecInfo(int payloadType, string codecName, CodecMediaType mediaType) { PayloadType = payloadType; CodecName = codecName; MediaType = mediaType; }
        public int PayloadType { get; }
        public string CodecName { get; }
        public CodecMediaType MediaType { get; }
        public bool Enabled { get; internal set; } = true;
    }

    public class SIPAccount
    {
        public SIPAccount(bool registrationRequired, string displayName, string userName, string registerName, string registerPassword, string domainServerHost, int domainServerPort, string outboundProxy = null)
        {
            RegistrationRequired = registrationRequired; DisplayName = displayName; UserName = userName; RegisterName = registerName;
            RegisterPassword = registerPassword; DomainServerHost = domainServerHost; DomainServerPort = domainServerPort; OutboundProxy = outboundProxy;
        }
        public bool RegistrationRequired { get; }
        public string DisplayName { get; }
        public string UserName { get; }
        public string RegisterName { get; }
        public string RegisterPassword { get; }
        public string DomainServerHost { get; }
        public int DomainServerPort { get; }
        public string OutboundProxy { get; }
    }

    public class DialInfo
    {
        public DialInfo(string userName, string displayName) { UserName = userName; DisplayName = displayName; }
        public string UserName { get; }
        public string DisplayName { get; }
    }

    public interface IPhoneLine : IDisposable
    {
        SIPAccount SIPAccount { get; }
        PhoneLineState RegState { get; }
        KeepAliveMode KeepAliveMode { get; set; }
        int KeepAliveInterval { get; set; }
        event EventHandler<VoIPEventArgs<PhoneLineState>> PhoneLineStateChanged;
    }

    internal class PhoneLine : IPhoneLine
    {
        public PhoneLine(SIPAccount account) { SIPAccount = account; }
        public SIPAccount SIPAccount { get; }
        public PhoneLineState RegState { get; private set; } = PhoneLineState.NotRegistered;
        public KeepAliveMode KeepAliveMode { get; set; }
        public int KeepAliveInterval { get; set; }
        public event EventHandler<VoIPEventArgs<PhoneLineState>> PhoneLineStateChanged;
        internal void SetState(PhoneLineState state) { RegState = state; PhoneLineStateChanged?.Invoke(this, new VoIPEventArgs<PhoneLineState>(state)); }
        public void Dispose() { }
    }

    public interface IPhoneCall
    {
        string CallID { get; }
        CallState CallState { get; }
        CallType CallType { get; }
        bool IsIncoming { get; }
        DialInfo OtherParty { get; }
        DialInfo From { get; }
        DialInfo DialInfo { get; }
        event EventHandler<VoIPEventArgs<CallState>> CallStateChanged;
        event EventHandler<VoIPEventArgs<DtmfInfo>> DtmfReceived;
        event EventHandler<VoIPEventArgs<DtmfInfo>> DtmfStarted;
        event EventHandler<VoIPEventArgs<CallError>> CallErrorOccured;
        void Start();
        void Accept();
        void Reject();
        void HangUp();
        void StartDTMFSignal(DtmfNamedEvents signal, DtmfSignalingMode mode = DtmfSignalingMode.Outband);
        void StopDTMFSignal(DtmfNamedEvents signal);
        void ModifyCallType(CallType callType);
    }

    /// <summary>A call with no network behind it: starting it ends in Error.</summary>
    internal class PhoneCall : IPhoneCall
    {
        public PhoneCall(IPhoneLine line, string number, CallType type) { CallID = Guid.NewGuid().ToString(); OtherParty = DialInfo = new DialInfo(number, number); From = new DialInfo(line.SIPAccount.UserName, line.SIPAccount.DisplayName); CallType = type; }
        public string CallID { get; }
        public CallState CallState { get; private set; } = CallState.Setup;
        public CallType CallType { get; private set; }
        public bool IsIncoming => false;
        public DialInfo OtherParty { get; }
        public DialInfo From { get; }
        public DialInfo DialInfo { get; }
        public event EventHandler<VoIPEventArgs<CallState>> CallStateChanged;
        public event EventHandler<VoIPEventArgs<DtmfInfo>> DtmfReceived;
        public event EventHandler<VoIPEventArgs<DtmfInfo>> DtmfStarted;
        public event EventHandler<VoIPEventArgs<CallError>> CallErrorOccured;
        private void Set(CallState state) { CallState = state; CallStateChanged?.Invoke(this, new VoIPEventArgs<CallState>(state)); }
        public void Start() { CallErrorOccured?.Invoke(this, new VoIPEventArgs<CallError>(CallError.InternalError)); Set(CallState.Error); }
        public void Accept() { }
        public void Reject() => Set(CallState.Rejected);
        public void HangUp() => Set(CallState.Completed);
        public void StartDTMFSignal(DtmfNamedEvents signal, DtmfSignalingMode mode = DtmfSignalingMode.Outband) { }
        public void StopDTMFSignal(DtmfNamedEvents signal) { }
        public void ModifyCallType(CallType callType) => CallType = callType;
    }

    public interface ISoftPhone
    {
        IEnumerable<CodecInfo> Codecs { get; }
        event EventHandler<VoIPEventArgs<IPhoneCall>> IncomingCall;
        IPhoneLine CreatePhoneLine(SIPAccount account, NatConfiguration natConfig, Ozeki.Network.TransportType transportType, SRTPMode srtpMode, int expirationTime = 600);
        void RegisterPhoneLine(IPhoneLine line);
        void UnregisterPhoneLine(IPhoneLine line);
        IPhoneCall CreateCallObject(IPhoneLine line, string number, CallType callType = CallType.Audio);
        void EnableCodec(int payloadType);
        void DisableCodec(int payloadType);
        void Close();
    }

    internal class SoftPhone : ISoftPhone
    {
        private readonly List<CodecInfo> _Codecs = new List<CodecInfo>
        {
            new CodecInfo(0, "PCMU", CodecMediaType.Audio), new CodecInfo(8, "PCMA", CodecMediaType.Audio), new CodecInfo(9, "G722", CodecMediaType.Audio),
            new CodecInfo(18, "G729", CodecMediaType.Audio), new CodecInfo(101, "telephone-event", CodecMediaType.Audio),
            new CodecInfo(34, "H263", CodecMediaType.Video), new CodecInfo(99, "H264", CodecMediaType.Video), new CodecInfo(100, "VP8", CodecMediaType.Video),
        };
        public IEnumerable<CodecInfo> Codecs => _Codecs;
        public event EventHandler<VoIPEventArgs<IPhoneCall>> IncomingCall { add { } remove { } }
        public IPhoneLine CreatePhoneLine(SIPAccount account, NatConfiguration natConfig, Ozeki.Network.TransportType transportType, SRTPMode srtpMode, int expirationTime = 600) => new PhoneLine(account);
        public void RegisterPhoneLine(IPhoneLine line) => ((PhoneLine)line).SetState(line.SIPAccount.RegistrationRequired ? PhoneLineState.RegistrationFailed : PhoneLineState.NoRegNeeded);
        public void UnregisterPhoneLine(IPhoneLine line) => ((PhoneLine)line).SetState(PhoneLineState.Unregistered);
        public IPhoneCall CreateCallObject(IPhoneLine line, string number, CallType callType = CallType.Audio) => new PhoneCall(line, number, callType);
        public void EnableCodec(int payloadType) { foreach (var c in _Codecs.Where(c => c.PayloadType == payloadType)) c.Enabled = true; }
        public void DisableCodec(int payloadType) { foreach (var c in _Codecs.Where(c => c.PayloadType == payloadType)) c.Enabled = false; }
        public void Close() { }
    }

    public static class SoftPhoneFactory
    {
        public static ISoftPhone CreateSoftPhone(IPAddress localAddress, int minPortRange, int maxPortRange, int listenPort = 5060) => new SoftPhone();

        public static List<IPAddress> GetAddressList() =>
            NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address).Where(a => a.AddressFamily == AddressFamily.InterNetwork).ToList();

        public static IPAddress GetLocalIP() => GetAddressList().FirstOrDefault(a => !IPAddress.IsLoopback(a)) ?? IPAddress.Loopback;
    }
}
