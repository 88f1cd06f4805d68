// Stand-in for AForge.Video.MJPEGStream, written from the project's calls: a background thread reads the HTTP
// motion-JPEG stream at Source (with Login/Password), cuts out each JPEG image between its start and end markers and
// raises NewFrame with the decoded bitmap. A failed connection is retried after a pause until Stop.
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;

namespace AForge
{
    internal static class NamespaceMarker { }
}

namespace AForge.Video
{
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame) { Frame = frame; }
        public Bitmap Frame { get; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class MJPEGStream
    {
        private Thread _Thread;
        private volatile bool _Stop;

        public MJPEGStream() { }
        public MJPEGStream(string source) { Source = source; }

        public string Source { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public bool ForceBasicAuthentication { get; set; }
        public int RequestTimeout { get; set; } = 10000;
        public bool IsRunning => _Thread != null && _Thread.IsAlive;
        public event NewFrameEventHandler NewFrame;

        public void Start()
        {
            if (IsRunning) return;
            _Stop = false;
            _Thread = new Thread(Run) { IsBackground = true, Name = "MJPEGStream" };
            _Thread.Start();
        }


        public void Stop()
        {
            _Stop = true;
            _Thread?.Join(RequestTimeout);
            _Thread = null;
        }

        private void Run()
        {
            while (!_Stop)
            {
                try { ReadStream(); }
                catch (Exception) { }
                for (int i = 0; i < 10 && !_Stop; i++) Thread.Sleep(100);
            }
        }

        private void ReadStream()
        {
            var request = (HttpWebRequest)WebRequest.Create(Source);
            request.Timeout = RequestTimeout;
            request.ReadWriteTimeout = RequestTimeout;
            if (!string.IsNullOrEmpty(Login))
            {
                request.Credentials = new NetworkCredential(Login, Password);
                if (ForceBasicAuthentication)
                    request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Login + ":" + Password));
            }
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            {
                var image = new MemoryStream();
                bool inImage = false;
                int previous = -1, current;
                while (!_Stop && (current = stream.ReadByte()) != -1)
                {
                    if (!inImage && previous == 0xFF && current == 0xD8)
                    {
                        inImage = true;
                        image.SetLength(0);
                        image.WriteByte(0xFF);
                    }
                    if (inImage)
                    {
                        image.WriteByte((byte)current);
                        if (previous == 0xFF && current == 0xD9)
                        {
                            inImage = false;
                            image.Position = 0;
                            using (var bitmap = new Bitmap(image))
                                NewFrame?.Invoke(this, new NewFrameEventArgs(bitmap));
                        }
                    }
                    previous = current;
                }
            }
        }
    }
}
