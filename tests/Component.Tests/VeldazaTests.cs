using System;
using System.IO;
using System.Net;
using System.Text;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Veldaza;
using Sydefen.Definitions.Veldaza;

namespace Component.Tests
{
    /// <summary>
    /// The Veldaza component as the runtime drives it: its REST server on a free port, spoken to by
    /// a client as a Veldaza app would (login, device list, an action, a state query); the action
    /// goes out on the device's shared properties.
    /// </summary>
    [TestFixture]
    public class VeldazaTests
    {
        private static string Request(string method, string url, string token, string body, out HttpStatusCode status)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Timeout = 20000;
            if (token != null)
            {
                request.Headers["Authorization"] = "Bearer " + token;
            }
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/json";
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                status = response.StatusCode;
                return reader.ReadToEnd();
            }
        }

        [Test]
        public void AppLogsInListsDevicesAndSetsBrightness()
        {
            int port = HttpListenerTests.FreePort();
            VeldazaDeviceList devices = new VeldazaDeviceList();
            devices.Add("1", new VeldazaDevice { ID = 1, Name = "Ground floor", DeviceType = VeldazaDeviceTypes.Zone, ZoneId = 1 });
            devices.Add("2", new VeldazaDevice { ID = 2, ParentId = 1, Name = "Living", DeviceType = VeldazaDeviceTypes.ROOM, ZoneId = 1, RoomId = 4 });
            VeldazaDevice lamp = new VeldazaDevice { ID = 3, ParentId = 2, Name = "Lamp", DeviceType = VeldazaDeviceTypes.LIGHT, ZoneId = 1, RoomId = 4, DeviceId = 7 };
            devices.Add("3", lamp);

            RecordingFacade facade = new RecordingFacade();
            VeldazaComponent veldaza = ComponentRun.Start(new VeldazaComponent(), facade, configure: c =>
            {
                c._Property_Devices = devices;
                ComponentRun.Set(c, "Port", port);
                ComponentRun.Set(c, "UseSSL", false);
                ComponentRun.Set(c, "User", "app");
                ComponentRun.Set(c, "Password", "secret");
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                veldaza.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("DriverState").Contains(true)), Is.True, "REST server started");

                string api = "http://127.0.0.1:" + port + "/veldaza/api/";
                HttpStatusCode status;
                string refused = Request("GET", api + "devices", null, null, out status);
                Assert.That(refused, Does.Contain("\"status\":401"));

                string login = Request("POST", api + "login", null, "{\"user\":\"app\",\"password\":\"secret\"}", out status);
                StringAssert.Contains("\"token\":\"", login);
                int start = login.IndexOf("\"token\":\"", StringComparison.Ordinal) + 9;
                string token = login.Substring(start, login.IndexOf('"', start) - start);

                string list = Request("GET", api + "devices", token, null, out status);
                Assert.That(list, Does.Contain("\"id\":7").And.Contain("\"name\":\"Lamp\"").And.Contain("\"zone\":\"Ground floor\"").And.Contain("\"room\":\"Living\""));

                string done = Request("POST", api + "devices/7", token, "{\"action\":\"Brightness\",\"value\":40}", out status);
                Assert.That(done, Is.EqualTo("ok"));
                string scaled = HelperFunctions.GetSpNameFromChannelName(lamp, "_BrightnessScaled", devices);
                string brightness = HelperFunctions.GetSpNameFromChannelName(lamp, "_Brightness", devices);
                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn(scaled).Count > 0 && facade.SentOn(brightness).Count > 0), Is.True, "brightness sent");
                Assert.That(facade.SentOn(brightness), Is.EqualTo(new object[] { (byte)40 }));
                Assert.That(Convert.ToInt32(facade.SentOn(scaled)[0]), Is.EqualTo(102));

                Assert.That(Request("GET", api + "devices/states/7?query=Brightness", token, null, out status), Is.EqualTo("40"));
            }
            finally
            {
                ComponentRun.Stop(veldaza);
            }
        }

        [Test]
        public void AnActionWithoutItsValueIsAnsweredWithTheError()
        {
            int port = HttpListenerTests.FreePort();
            VeldazaDeviceList devices = new VeldazaDeviceList();
            devices.Add("1", new VeldazaDevice { ID = 1, Name = "Ground floor", DeviceType = VeldazaDeviceTypes.Zone, ZoneId = 1 });
            devices.Add("2", new VeldazaDevice { ID = 2, ParentId = 1, Name = "Living", DeviceType = VeldazaDeviceTypes.ROOM, ZoneId = 1, RoomId = 4 });
            devices.Add("3", new VeldazaDevice { ID = 3, ParentId = 2, Name = "Lamp", DeviceType = VeldazaDeviceTypes.LIGHT, ZoneId = 1, RoomId = 4, DeviceId = 7 });

            RecordingFacade facade = new RecordingFacade();
            VeldazaComponent veldaza = ComponentRun.Start(new VeldazaComponent(), facade, configure: c =>
            {
                c._Property_Devices = devices;
                ComponentRun.Set(c, "Port", port);
                ComponentRun.Set(c, "UseSSL", false);
                ComponentRun.Set(c, "User", "app");
                ComponentRun.Set(c, "Password", "secret");
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                veldaza.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("DriverState").Contains(true)), Is.True, "REST server started");

                string api = "http://127.0.0.1:" + port + "/veldaza/api/";
                HttpStatusCode status;
                string login = Request("POST", api + "login", null, "{\"user\":\"app\",\"password\":\"secret\"}", out status);
                int start = login.IndexOf("\"token\":\"", StringComparison.Ordinal) + 9;
                string token = login.Substring(start, login.IndexOf('"', start) - start);

                string answer = Request("POST", api + "devices/7", token, "{\"action\":\"Brightness\"}", out status);
                Assert.That(answer, Does.Contain("Missing value."));
            }
            finally
            {
                ComponentRun.Stop(veldaza);
            }
        }

        [Test]
        public void OnOffPointStartsTheServerAfterDriverOnOffIsSwitchedOnAtRuntime()
        {
            int port = HttpListenerTests.FreePort();
            RecordingFacade facade = new RecordingFacade();
            VeldazaComponent veldaza = ComponentRun.Start(new VeldazaComponent(), facade, configure: c =>
            {
                ComponentRun.Set(c, "Port", port);
                ComponentRun.Set(c, "UseSSL", false);
            });
            try
            {
                ComponentRun.Set(veldaza, "DriverOnOff", true);
                ComponentRun.Receive(veldaza, "SpDriverOnOff", true);
                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("DriverState").Contains(true)), Is.True, "REST server started");
            }
            finally
            {
                ComponentRun.Stop(veldaza);
            }
        }
    }
}
