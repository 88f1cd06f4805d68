using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Weather;
using Sydefen.Definitions.Weather;
using Sydefen.Utils.Weather.CurrentWeather;

namespace Component.Tests
{
    /// <summary>
    /// The weather component as the runtime drives it: its start reads the current weather, the
    /// UV index and the daily forecast of its place, here from a peer on loopback that the system
    /// proxy setting ("Use system proxy", http_proxy) leads the OpenWeatherMap requests to.
    /// </summary>
    [TestFixture]
    public class WeatherTests
    {
        private const string CURRENT = "{\"weather\":[{\"id\":500,\"main\":\"Rain\",\"description\":\"light rain\",\"icon\":\"10d\"}],\"main\":{\"temp\":20.0,\"feels_like\":19.5,\"pressure\":1012,\"humidity\":50},\"visibility\":10000,\"wind\":{\"speed\":3.5,\"deg\":270},\"dt\":1600000000,\"name\":\"Testtown\"}";
        private const string UV = "{\"lat\":47.5,\"lon\":9.7,\"date_iso\":\"2020-09-13T12:00:00Z\",\"date\":1599998400,\"value\":4.2}";
        private const string FORECAST = "{\"cod\":\"200\",\"cnt\":2,\"list\":[{\"dt\":1600000000,\"sunrise\":1599970000,\"sunset\":1600016000,\"temp\":{\"day\":21.0,\"min\":12.0,\"max\":23.5,\"night\":13.0,\"eve\":19.0,\"morn\":12.5},\"pressure\":1012,\"humidity\":55,\"weather\":[{\"id\":500,\"description\":\"light rain\",\"icon\":\"10d\"}],\"speed\":3.0,\"deg\":90,\"clouds\":40,\"pop\":0.3,\"rain\":1.5},{\"dt\":1600086400,\"temp\":{\"day\":18.0,\"min\":10.0,\"max\":19.0},\"pressure\":1008,\"humidity\":70,\"speed\":5.0,\"deg\":180,\"clouds\":90}]}";

        [Test]
        public void CurrentWeatherAndForecastArePublished()
        {
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            Thread peer = new Thread(() => Serve(proxy)) { IsBackground = true };
            peer.Start();
            string oldProxy = Environment.GetEnvironmentVariable("http_proxy");
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port + "/");
            RecordingFacade net = new RecordingFacade();
            WeatherComponent weather = null;
            try
            {
                weather = ComponentRun.Start(new WeatherComponent(), net, configure: c =>
                {
                    c.SetValue("WeatherLocation", new WeatherLocactionData { Location = "Testtown", LocationLatitude = "47.5", LocationLongitude = "9.7" });
                    c.SetValue("Use system proxy", true);
                });
                DateTime until = DateTime.Now.AddSeconds(30);
                while (net.SentOn("Tomorrow Max Temperature").Count == 0 && DateTime.Now < until)
                {
                    Thread.Sleep(50);
                }
                Assert.That(net.SentOn("Tomorrow Max Temperature"), Does.Contain(19.0), string.Join(" | ", net.SentOn("Debug")));
                Assert.That(net.SentOn("Current Temperature"), Does.Contain(20.0));
                Assert.That(net.SentOn("Current Wind Direction"), Does.Contain("W"));
                Assert.That(net.SentOn("Observation Location"), Does.Contain("Testtown"));
                Assert.That(net.SentOn("Current UV"), Does.Contain(4.2));
                Assert.That(net.SentOn("Today Rain probability").Single(), Is.EqualTo(30.0).Within(1e-9));
                Assert.That(net.SentOn("Today Wind Direction"), Does.Contain("E"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("http_proxy", oldProxy);
                if (weather != null)
                {
                    ComponentRun.Stop(weather);
                }
                proxy.Stop();
            }
        }

        [Test]
        public void FractionalCoordinatesOfTheCurrentWeatherAreRead()
        {
            CurrentWeatherData current = CurrentWeatherData.FromJson("{\"coord\":{\"lon\":9.7,\"lat\":47.5}," + CURRENT.Substring(1));

            Assert.That(current.Coord.Lon, Is.EqualTo(9.7));
            Assert.That(current.Coord.Lat, Is.EqualTo(47.5));
            Assert.That(current.Main.Temp, Is.EqualTo(20.0));
        }

        /// <summary>
        /// Answers each proxied request (absolute address in the request line) by its path.
        /// </summary>
        private static void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                using (client)
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        string requestLine = reader.ReadLine() ?? string.Empty;
                        string line;
                        while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        {
                        }
                        string body = requestLine.Contains("/data/2.5/weather?") ? CURRENT
                            : requestLine.Contains("/data/2.5/uvi?") ? UV
                            : requestLine.Contains("/data/2.5/forecast/daily?") ? FORECAST : "{}";
                        byte[] content = Encoding.UTF8.GetBytes(body);
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(content, 0, content.Length);
                        stream.Flush();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
