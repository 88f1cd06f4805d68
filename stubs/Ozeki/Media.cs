// Stand-in for Ozeki.Media (media connector, devices, players, mixers, image providers, the WPF video viewer),
// Ozeki.VoIP.Media (call senders and receivers) and Ozeki.Common.Logger, written from the project's calls. The
// connector records which handlers are joined; no audio or video flows, as there are no sound or camera devices
// here: GetDefaultDevice gives null, which the callers check.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Ozeki.Media.MediaHandlers;
using Ozeki.Media.MediaHandlers.Video;
using Ozeki.VoIP;

namespace Ozeki.Common.Logger
{
    public enum LogLevel { NoLogging, Error, Warning, Info, Debug }

    /// <summary>A log line of the SDK, handed to the application's logger.</summary>
    public class LogEvent
    {
        public int EventCode { get; set; }
        public string Message { get; set; }
        public LogLevel Level { get; set; }
    }

    /// <summary>What an application implements to take the SDK's log lines.</summary>
    public interface ILogger
    {
        void Append(LogEvent logEvent);
    }

    public class LogConfig
    {
        public LogConfig(LogLevel logLevel) { LogLevel = logLevel; }
        public LogLevel LogLevel { get; set; }
        public LogLevel MediaLogLevel { get; set; }
    }
}

namespace Ozeki.Media
{
    public class ImageEventArgs<T> : EventArgs
    {
        public ImageEventArgs(T item) { Item = item; }
        public T Item { get; }
    }

    /// <summary>Joins media handlers pairwise; the pairs are kept, nothing is carried.</summary>
    public class MediaConnector : IDisposable
    {
        private readonly List<Tuple<VoIPMediaHandler, VoIPMediaHandler>> _Links = new List<Tuple<VoIPMediaHandler, VoIPMediaHandler>>();
        public bool Connect(VoIPMediaHandler source, VoIPMediaHandler destination) { if (source == null || destination == null) return false; _Links.Add(Tuple.Create(source, destination)); return true; }
        public bool Disconnect(VoIPMediaHandler source, VoIPMediaHandler destination) => _Links.RemoveAll(l => l.Item1 == source && l.Item2 == destination) > 0;
        public void Dispose() => _Links.Clear();
    }

    public abstract class MediaDevice : VoIPMediaHandler
    {
        public float Volume { get; set; } = 1f;
        public bool Muted { get; set; }
        public bool IsRunning { get; private set; }
        public event EventHandler Stopped;
        public virtual void Start() => IsRunning = true;
        public virtual void Stop() { IsRunning = false; Stopped?.Invoke(this, EventArgs.Empty); }
    }

    public class Microphone : MediaDevice { public static Microphone GetDefaultDevice() => null; }
    public class Speaker : MediaDevice { public static Speaker GetDefaultDevice() => null; }
    public class WebCamera : MediaDevice { public static WebCamera GetDefaultDevice() => null; }
}

namespace Ozeki.Media.Codec
{
    internal static class NamespaceMarker { }
}

namespace Ozeki.Media.MediaHandlers
{
    using Ozeki.Media;

    public abstract class VoIPMediaHandler : IDisposable
    {
        public virtual void Dispose() { }
    }

    public abstract class AudioHandler : VoIPMediaHandler { }

    public class AudioMixerMediaHandler : AudioHandler { }

    public class AudioQualityEnhancer : AudioHandler
    {
        public VoIPMediaHandler EchoSource { get; private set; }
        public void SetEchoSource(VoIPMediaHandler source) => EchoSource = source;
    }

    public class DtmfEventWavePlayer : AudioHandler
    {
        public void Start(int signal) { }
        public void Start(DtmfNamedEvents signal) => Start((int)signal);
        public void Stop(int signal) { }
        public void Stop(DtmfNamedEvents signal) => Stop((int)signal);
        public void Stop() { }
    }

    /// <summary>A wave or MP3 sound to stream; with no output device it only keeps its streaming state.</summary>
    public abstract class StreamPlayback : AudioHandler
    {
        public bool IsStreaming { get; private set; }
        public bool Loop { get; }
        public event EventHandler Stopped;
        protected StreamPlayback(bool loop) { Loop = loop; }
        public void StartStreaming() => IsStreaming = true;
        public void StopStreaming() { IsStreaming = false; Stopped?.Invoke(this, EventArgs.Empty); }
    }

    public class WaveStreamPlayback : StreamPlayback
    {
        public WaveStreamPlayback(string fileName, bool repeat = false, bool cacheStream = false) : base(repeat) { if (!File.Exists(fileName)) throw new FileNotFoundException(fileName); }
        public WaveStreamPlayback(Stream stream, bool repeat = false, bool cacheStream = false) : base(repeat) { if (stream == null) throw new ArgumentNullException(nameof(stream)); }
    }

    public class MP3StreamPlayback : StreamPlayback
    {
        public MP3StreamPlayback(string fileName, bool repeat = false) : base(repeat) { if (!File.Exists(fileName)) throw new FileNotFoundException(fileName); }
    }
}

namespace Ozeki.Media.MediaHandlers.Facade
{
    public class MediaHandlerCollection : IDisposable
    {
        public MediaHandlerCollection(Ozeki.Media.MediaConnector connector, IDictionary<string, VoIPMediaHandler> handlers) { Connector = connector; Handlers = new Dictionary<string, VoIPMediaHandler>(handlers); }
        public Ozeki.Media.MediaConnector Connector { get; }
        public Dictionary<string, VoIPMediaHandler> Handlers { get; }
        public bool IsRunning { get; private set; }
        public void AttachToCall(IPhoneCall call) { foreach (var h in Handlers.Values.OfType<PhoneCallMediaHandler>()) h.AttachToCall(call); }
        public void Detach() { foreach (var h in Handlers.Values.OfType<PhoneCallMediaHandler>()) h.Detach(); }
        public void Start() => IsRunning = true;
        public void Stop() => IsRunning = false;
        public void Dispose() { foreach (var h in Handlers.Values) h.Dispose(); Handlers.Clear(); }
    }
}

namespace Ozeki.Media.MediaHandlers.Video
{
    /// <summary>Gives the frames of a video source as images of type T.</summary>
    public abstract class ImageProvider<T> : VoIPMediaHandler
    {
        public T Image { get; protected set; }
        public event EventHandler<Ozeki.Media.ImageEventArgs<T>> ImageReady;
        protected void OnImageReady(T image) { Image = image; ImageReady?.Invoke(this, new Ozeki.Media.ImageEventArgs<T>(image)); }
    }

    public class BitmapSourceProvider : ImageProvider<BitmapSource> { }
}

namespace Ozeki.VoIP.Media
{
    public enum CallType { Audio, AudioOnly = Audio, Video, AudioVideo }
}

namespace Ozeki.Media.MediaHandlers
{
    public abstract class PhoneCallMediaHandler : AudioHandler
    {
        public IPhoneCall Call { get; private set; }
        public void AttachToCall(IPhoneCall call) => Call = call;
        public void Detach() => Call = null;
    }

    public class PhoneCallAudioSender : PhoneCallMediaHandler { }
    public class PhoneCallAudioReceiver : PhoneCallMediaHandler { }
    public class PhoneCallVideoSender : PhoneCallMediaHandler { }
    public class PhoneCallVideoReceiver : PhoneCallMediaHandler { }
}

namespace Ozeki.Media.Video.Controls
{
    /// <summary>Shows the images of its image provider.</summary>
    public class VideoViewerWPF : Image, IDisposable
    {
        private ImageProvider<BitmapSource> _Provider;
        private bool _Running;

        public void SetImageProvider(ImageProvider<BitmapSource> provider)
        {
            if (_Provider != null) _Provider.ImageReady -= Provider_ImageReady;
            _Provider = provider;
            if (_Provider != null) _Provider.ImageReady += Provider_ImageReady;
        }

        private void Provider_ImageReady(object sender, Ozeki.Media.ImageEventArgs<BitmapSource> e)
        {
            if (_Running) Dispatcher.BeginInvoke(new Action(() => Source = e.Item));
        }

        public void Start() => _Running = true;
        public void Stop() => _Running = false;
        public void Dispose() => SetImageProvider(null);
    }
}
