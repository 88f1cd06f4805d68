using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.YamahaMusicCast;

namespace Component.Tests
{
    /// <summary>
    /// The MusicCast control as the runtime drives it: a device on this machine (an HTTP
    /// listener on loopback answering its extended control API), the driver switched on, a zone
    /// switched on through the zone's power input.
    /// </summary>
    [TestFixture]
    public class YamahaMusicCastTests
    {
        private static bool WaitForRequest(List<string> requests, Semaphore requested, string request)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (true)
            {
                lock (requests)
                {
                    if (requests.Contains(request))
                    {
                        return true;
                    }
                }
                TimeSpan left = end - DateTime.Now;
                if (left <= TimeSpan.Zero || !requested.WaitOne(left))
                {
                    return false;
                }
            }
        }

        [Test]
        public void ZonePowerInputCallsTheDevicesSetPower()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener device = new HttpListener();
            device.Prefixes.Add("http://127.0.0.1:" + port + "/YamahaExtendedControl/");
            device.Start();
            List<string> requests = new List<string>();
            Semaphore requested = new Semaphore(0, 10000);
            Thread server = new Thread(() =>
            {
                try
                {
                    while (device.IsListening)
                    {
                        HttpListenerContext context = device.GetContext();
                        lock (requests)
                        {
                            requests.Add(context.Request.Url.PathAndQuery);
                        }
                        byte[] answer = Encoding.UTF8.GetBytes("{\"response_code\":0}");
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                        requested.Release();
                    }
                }
                catch (Exception)
                {
                    // listener closed
                }
            }) { IsBackground = true };
            server.Start();

            YamahaMusicCastComponent musicCast = ComponentRun.Start(new YamahaMusicCastComponent(), new RecordingFacade(), configure: c =>
            {
                ComponentRun.Set(c, "Device", "127.0.0.1:" + port);
                ComponentRun.Set(c, "CyclicStatusUpdate", false);
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                musicCast.SendValuesAfterAllComponentsAreTurnedOn();
                // The driver connects on a task of its own; it asks for the network status last.
                Assert.That(WaitForRequest(requests, requested, "/YamahaExtendedControl/v1/system/getNetworkStatus"), Is.True, "connected");

                ComponentRun.Receive(musicCast, "main_Function_Power_PowerOnOff", true);

                Assert.That(WaitForRequest(requests, requested, "/YamahaExtendedControl/v1/main/setPower?power=on"), Is.True,
                    "power on requested: " + string.Join(", ", requests));
            }
            finally
            {
                ComponentRun.Stop(musicCast);
                // A connect task still running asks on; the device answers until it has been quiet for a second.
                while (requested.WaitOne(1000))
                {
                }
                device.Close();
            }
        }

        [Test]
        public void AnFmFrequencyInKilohertzIsTunedOnTheDevice()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener device = new HttpListener();
            device.Prefixes.Add("http://127.0.0.1:" + port + "/YamahaExtendedControl/");
            device.Start();
            List<string> requests = new List<string>();
            Semaphore requested = new Semaphore(0, 10000);
            Thread server = new Thread(() =>
            {
                try
                {
                    while (device.IsListening)
                    {
                        HttpListenerContext context = device.GetContext();
                        lock (requests)
                        {
                            requests.Add(context.Request.Url.PathAndQuery);
                        }
                        byte[] answer = Encoding.UTF8.GetBytes("{\"response_code\":0}");
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                        requested.Release();
                    }
                }
                catch (Exception)
                {
                    // listener closed
                }
            }) { IsBackground = true };
            server.Start();

            YamahaMusicCastComponent musicCast = ComponentRun.Start(new YamahaMusicCastComponent(), new RecordingFacade(), configure: c =>
            {
                ComponentRun.Set(c, "Device", "127.0.0.1:" + port);
                ComponentRun.Set(c, "CyclicStatusUpdate", false);
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                musicCast.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(WaitForRequest(requests, requested, "/YamahaExtendedControl/v1/system/getNetworkStatus"), Is.True, "connected");

                // 98.5 MHz, in the kHz the device takes for FM.
                ComponentRun.Receive(musicCast, "Function_Tuner_SetFrequencyFm", 98500.0);

                Assert.That(WaitForRequest(requests, requested, "/YamahaExtendedControl/v1/tuner/setFrequency?band=fm&tuning=direct&num=98500"), Is.True,
                    "frequency set: " + string.Join(", ", requests));
            }
            finally
            {
                ComponentRun.Stop(musicCast);
                while (requested.WaitOne(1000))
                {
                }
                device.Close();
            }
        }

        [Test]
        public void TheNextDabServiceIsSelectedOnTheDevice()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener device = new HttpListener();
            device.Prefixes.Add("http://127.0.0.1:" + port + "/YamahaExtendedControl/");
            device.Start();
            List<string> requests = new List<string>();
            Semaphore requested = new Semaphore(0, 10000);
            Thread server = new Thread(() =>
            {
                try
                {
                    while (device.IsListening)
                    {
                        HttpListenerContext context = device.GetContext();
                        lock (requests)
                        {
                            requests.Add(context.Request.Url.PathAndQuery);
                        }
                        byte[] answer = Encoding.UTF8.GetBytes("{\"response_code\":0}");
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                        requested.Release();
                    }
                }
                catch (Exception)
                {
                    // listener closed
                }
            }) { IsBackground = true };
            server.Start();

            YamahaMusicCastComponent musicCast = ComponentRun.Start(new YamahaMusicCastComponent(), new RecordingFacade(), configure: c =>
            {
                ComponentRun.Set(c, "Device", "127.0.0.1:" + port);
                ComponentRun.Set(c, "CyclicStatusUpdate", false);
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                musicCast.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(WaitForRequest(requests, requested, "/YamahaExtendedControl/v1/system/getNetworkStatus"), Is.True, "connected");

                ComponentRun.Receive(musicCast, "Function_DabService_Next", true);

                Assert.That(WaitForRequest(requests, requested, "/YamahaExtendedControl/v1/tuner/setDabService?dir=next"), Is.True,
                    "next DAB service requested: " + string.Join(", ", requests));
            }
            finally
            {
                ComponentRun.Stop(musicCast);
                while (requested.WaitOne(1000))
                {
                }
                device.Close();
            }
        }
    }
}
