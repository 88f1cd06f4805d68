using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Wallbe;
using Sydefen.Definitions.Wallbe;

namespace Component.Tests
{
    /// <summary>
    /// The Wallbe component as the runtime drives it, against a Wallbe cloud peer on loopback HTTP:
    /// it signs in with the tenant's client, reads the charging stations and the charging processes
    /// with the token, and sends the station's and its latest charging process's values.
    /// </summary>
    [TestFixture]
    public class WallbeTests
    {
        private const string StationId = "6f0c1d6e-2a41-4c87-9d2e-1b7a0f3c5e11";

        [Test]
        public void StationAndLatestChargingProcessAreReadFromTheCloud()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener cloud = new HttpListener();
            cloud.Prefixes.Add("http://127.0.0.1:" + port + "/");
            cloud.Start();
            List<string> requests = new List<string>();
            Thread server = new Thread(() =>
            {
                try
                {
                    while (cloud.IsListening)
                    {
                        HttpListenerContext context = cloud.GetContext();
                        string path = context.Request.Url.AbsolutePath;
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        lock (requests)
                        {
                            requests.Add(context.Request.HttpMethod + " " + path);
                        }
                        string answer = null;
                        if (path == "/oauth/token" && body.Contains("username=fleet%40example.org") && body.Contains("client_secret=s3cret"))
                        {
                            answer = "{\"access_token\":\"T0KEN\",\"expires_in\":3600}";
                        }
                        else if (context.Request.Headers["Authorization"] == "Bearer T0KEN" && context.Request.Headers["X-Tenant-Id"] == "acme")
                        {
                            if (path == "/charging-stations")
                            {
                                answer = "{\"content\":[{\"id\":\"" + StationId + "\",\"name\":\"Pro 22\",\"status\":\"CHARGING\"," +
                                    "\"address\":{\"street\":\"Hauptstr.\",\"streetNumber\":\"7\",\"zip\":\"12345\",\"city\":\"Musterstadt\",\"country\":\"DE\"}," +
                                    "\"geographicCoordinates\":{\"longitude\":9.5,\"latitude\":48.25,\"geohash\":\"u0wt\"}}],\"page\":{\"size\":20,\"number\":0}}";
                            }
                            else if (path == "/charging-processes")
                            {
                                answer = "{\"content\":[" +
                                    "{\"id\":\"0a4e2f9c-5b6d-4e8f-9a1b-2c3d4e5f6a70\",\"shortId\":41,\"chargingStationId\":\"" + StationId + "\",\"chargingPointId\":\"" + StationId + "\",\"startedAt\":\"2024-05-01T08:00:00Z\",\"endedAt\":\"2024-05-01T10:00:00Z\",\"statusSince\":\"2024-05-01T10:00:00Z\",\"status\":\"FINISHED\",\"totalEnergy\":11000}," +
                                    "{\"id\":\"1b5f3a0d-6c7e-4f90-8b2c-3d4e5f6a7b81\",\"shortId\":42,\"chargingStationId\":\"" + StationId + "\",\"chargingPointId\":\"" + StationId + "\",\"startedAt\":\"2024-05-02T07:30:00Z\",\"endedAt\":\"2024-05-02T07:30:00Z\",\"statusSince\":\"2024-05-02T07:30:00Z\",\"status\":\"CHARGING\",\"currentEnergy\":4200,\"currentPower\":11000}" +
                                    "]}";
                            }
                        }
                        context.Response.StatusCode = answer == null ? 401 : 200;
                        byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "{}");
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // listener closed
                }
            }) { IsBackground = true };
            server.Start();

            RecordingFacade facade = new RecordingFacade();
            var processRead = new ManualResetEventSlim();
            facade.ValueSent += (name, value) => { if (name == "Carport#SpNameSuffixChargingProcessCurrentPower") processRead.Set(); };
            WallbeComponent wallbe = ComponentRun.Start(new WallbeComponent(), facade, configure: c =>
            {
                c._Property_Connection = new WallbeConnectionConfig
                {
                    AuthenticationServer = "http://127.0.0.1:" + port,
                    ApiServer = "http://127.0.0.1:" + port,
                    User = "fleet@example.org",
                    Password = "pw",
                    Tenant = "acme",
                    ClientId = "sydefen",
                    ClientSecret = "s3cret",
                };
                WallbeChannelList channels = new WallbeChannelList();
                channels.Add(new WallbeChannel { Name = "Carport", WallbeId = StationId });
                c._Property_Channels = channels;
                c._Property_DriverOnOff = true;
                c._Property_UpdateInterval = 3600;
            });
            try
            {
                wallbe.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(processRead.Wait(TimeSpan.FromSeconds(20)), Is.True, "requests: " + string.Join(", ", requests));
                // The station's and the process's values come from requests of their own, which may end in any order.
                SpinWait.SpinUntil(() => facade.SentOn("Carport#SpNameSuffixStatusAvailable").Any()
                    && facade.SentOn("Carport#SpNameSuffixChargingProcessStatus").Any(), TimeSpan.FromSeconds(20));

                Assert.That(facade.SentOn("Carport#SpNameSuffixName").Last(), Is.EqualTo("Pro 22"));
                Assert.That(facade.SentOn("Carport#SpNameSuffixCity").Last(), Is.EqualTo("Musterstadt"));
                Assert.That(facade.SentOn("Carport#SpNameSuffixGpsLat").Last(), Is.EqualTo(48.25));
                Assert.That(facade.SentOn("Carport#SpNameSuffixStatusOccupiedOrCharging").Last(), Is.EqualTo(true));
                Assert.That(facade.SentOn("Carport#SpNameSuffixStatusAvailable").Last(), Is.EqualTo(false));
                // The process started last is the one shown.
                Assert.That(facade.SentOn("Carport#SpNameSuffixChargingProcessShortId").Last(), Is.EqualTo(42L));
                Assert.That(facade.SentOn("Carport#SpNameSuffixChargingProcessCurrentEnergy").Last(), Is.EqualTo(4200L));
                Assert.That(facade.SentOn("Carport#SpNameSuffixChargingProcessStatus").Last(), Is.EqualTo("CHARGING"));
            }
            finally
            {
                ComponentRun.Stop(wallbe);
                Thread.Sleep(500);
                cloud.Close();
            }
        }

        [Test]
        public void EachStationGetsOnlyItsOwnChargingProcessFromOneRequest()
        {
            const string OtherStationId = "9a8b7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c6d";
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener cloud = new HttpListener();
            cloud.Prefixes.Add("http://127.0.0.1:" + port + "/");
            cloud.Start();
            List<string> requests = new List<string>();
            Thread server = new Thread(() =>
            {
                try
                {
                    while (cloud.IsListening)
                    {
                        HttpListenerContext context = cloud.GetContext();
                        string path = context.Request.Url.AbsolutePath;
                        lock (requests)
                        {
                            requests.Add(context.Request.HttpMethod + " " + path);
                        }
                        string answer = "{}";
                        if (path == "/oauth/token")
                        {
                            answer = "{\"access_token\":\"T0KEN\",\"expires_in\":3600}";
                        }
                        else if (path == "/charging-stations")
                        {
                            answer = "{\"content\":[{\"id\":\"" + StationId + "\",\"name\":\"Pro 22\",\"status\":\"CHARGING\"}," +
                                "{\"id\":\"" + OtherStationId + "\",\"name\":\"Eco 11\",\"status\":\"AVAILABLE\"}]}";
                        }
                        else if (path == "/charging-processes")
                        {
                            answer = "{\"content\":[{\"id\":\"1b5f3a0d-6c7e-4f90-8b2c-3d4e5f6a7b81\",\"shortId\":42,\"chargingStationId\":\"" + StationId + "\",\"chargingPointId\":\"" + StationId + "\",\"startedAt\":\"2024-05-02T07:30:00Z\",\"endedAt\":\"2024-05-02T07:30:00Z\",\"statusSince\":\"2024-05-02T07:30:00Z\",\"status\":\"CHARGING\"}]}";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(answer);
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // listener closed
                }
            }) { IsBackground = true };
            server.Start();

            RecordingFacade facade = new RecordingFacade();
            WallbeComponent wallbe = ComponentRun.Start(new WallbeComponent(), facade, configure: c =>
            {
                c._Property_Connection = new WallbeConnectionConfig
                {
                    AuthenticationServer = "http://127.0.0.1:" + port,
                    ApiServer = "http://127.0.0.1:" + port,
                    User = "fleet@example.org",
                    Password = "pw",
                    Tenant = "acme",
                    ClientId = "sydefen",
                    ClientSecret = "s3cret",
                };
                WallbeChannelList channels = new WallbeChannelList();
                channels.Add(new WallbeChannel { Name = "Carport", WallbeId = StationId });
                channels.Add(new WallbeChannel { Name = "Garage", WallbeId = OtherStationId });
                c._Property_Channels = channels;
                c._Property_DriverOnOff = true;
                c._Property_UpdateInterval = 3600;
            });
            try
            {
                wallbe.SendValuesAfterAllComponentsAreTurnedOn();
                bool read = SpinWait.SpinUntil(() => facade.SentOn("Carport#SpNameSuffixChargingProcessShortId").Any()
                    && facade.SentOn("Garage#SpNameSuffixName").Any(), TimeSpan.FromSeconds(20));
                Thread.Sleep(500);
                lock (requests)
                {
                    Assert.That(read, Is.True, "requests: " + string.Join(", ", requests));
                }

                Assert.That(facade.SentOn("Carport#SpNameSuffixChargingProcessShortId").Last(), Is.EqualTo(42L));
                Assert.That(facade.SentOn("Garage#SpNameSuffixChargingProcessShortId"), Is.Empty);
                lock (requests)
                {
                    Assert.That(requests.Count(r => r == "GET /charging-processes"), Is.EqualTo(1));
                }
            }
            finally
            {
                ComponentRun.Stop(wallbe);
                Thread.Sleep(500);
                cloud.Close();
            }
        }
    }
}
