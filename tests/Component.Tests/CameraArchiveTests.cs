using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CameraArchive;
using Sydefen.Utils.Settings;

namespace Component.Tests
{
    /// <summary>
    /// The camera archive as the runtime drives it: on trigger it fetches the camera's picture over
    /// HTTP (a local listener in place of the camera) and keeps it as a file in its folder, whose
    /// path it sends on its data pipe, and its address on the server's web folder.
    /// </summary>
    [TestFixture]
    public class CameraArchiveTests
    {
        [Test]
        public void ATriggeredSnapshotIsKeptAsAFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CameraArchiveTests_" + Guid.NewGuid().ToString("N"));
            // The server's settings (its address in the picture's URL), as the server's start reads them.
            Directory.CreateDirectory(folder);
            ServerConfigSettingsManager.Singleton.ConfigFile = Path.Combine(folder, "ServerSettings.config");
            ServerConfigSettingsManager.Singleton.Initialize();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            byte[] picture;
            using (Bitmap bmp = new Bitmap(4, 3))
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.SetPixel(1, 1, Color.Red);
                bmp.Save(ms, ImageFormat.Png);
                picture = ms.ToArray();
            }
            using (HttpListener camera = new HttpListener())
            {
                camera.Prefixes.Add("http://127.0.0.1:" + port + "/");
                camera.Start();
                new Thread(() =>
                {
                    while (camera.IsListening)
                    {
                        try
                        {
                            HttpListenerContext context = camera.GetContext();
                            context.Response.StatusCode = context.Request.Url.AbsolutePath == "/snapshot.png" ? 200 : 404;
                            context.Response.ContentType = "image/png";
                            context.Response.OutputStream.Write(picture, 0, picture.Length);
                            context.Response.Close();
                        }
                        catch (Exception)
                        {
                            return;
                        }
                    }
                }) { IsBackground = true }.Start();

                RecordingFacade facade = new RecordingFacade();
                CameraArchiveComponent archive = ComponentRun.Start(new CameraArchiveComponent(), facade, configure: c =>
                {
                    c.SetValue("Ip Address", "127.0.0.1");
                    c.SetValue("Port", port);
                    c.SetValue("RelativePathToImage", "/snapshot.png");
                    c.SetValue("FilePath", folder);
                });
                try
                {
                    archive.SendValuesAfterAllComponentsAreTurnedOn();
                    ComponentRun.Receive(archive, "TriggerSnapshot", true);

                    Stopwatch watch = Stopwatch.StartNew();
                    while (facade.SentOn("DataPipe").Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(20))
                    {
                        Thread.Sleep(100);
                    }
                    string file = (string)facade.SentOn("DataPipe").Single();
                    Assert.That(Path.GetDirectoryName(file), Is.EqualTo(folder));
                    Assert.That(Path.GetFileName(file), Does.StartWith("9_").And.EndWith(".png"));
                    Assert.That((string)facade.SentOn("HttpPath").Single(), Does.EndWith("/Sydefen.RESTServices/CustomWebsite/" + Path.GetFileName(file)));
                    using (Bitmap saved = new Bitmap(file))
                    {
                        Assert.That(saved.Size, Is.EqualTo(new Size(4, 3)));
                        Assert.That(saved.GetPixel(1, 1).ToArgb(), Is.EqualTo(Color.Red.ToArgb()));
                    }
                }
                finally
                {
                    ComponentRun.Stop(archive);
                    try
                    {
                        Directory.Delete(folder, true);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }
    }
}
