using System;
using System.IO;
using System.Net;
using System.Text;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ProCyteza;
using Sydefen.Definitions.ProCyteza;

namespace Component.Tests
{
    /// <summary>
    /// The ProCyteza component as the runtime drives it: its REST server on a free port, spoken to
    /// by a client (registration with basic authorization, the device list and an action with the
    /// token it got); the action goes out on the device's shared properties.
    /// </summary>
    [TestFixture]
    public class ProCytezaTests
    {
        private static string Request(string method, string url, string authorization, string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Timeout = 20000;
            if (authorization != null)
            {
                request.Headers["Authorization"] = authorization;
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
                return reader.ReadToEnd();
            }
        }

        [Test]
        public void ClientRegistersListsDevicesAndDimsALight()
        {
            int port = HttpListenerTests.FreePort();
            ProCytezaDeviceList devices = new ProCytezaDeviceList();
            devices.Add("1", new ProCytezaDevice { ID = 1, Name = "Upstairs", DeviceType = ProCytezaDeviceTypes.Zone, ZoneId = 2 });
            devices.Add("2", new ProCytezaDevice { ID = 2, ParentId = 1, Name = "Office", DeviceType = ProCytezaDeviceTypes.Room, ZoneId = 2, RoomId = 5 });
            ProCytezaDevice light = new ProCytezaDevice { ID = 3, ParentId = 2, Name = "Desk", DeviceType = ProCytezaDeviceTypes.Light, ZoneId = 2, RoomId = 5, DeviceId = 11 };
            devices.Add("3", light);

            RecordingFacade facade = new RecordingFacade();
            ProCytezaComponent component = ComponentRun.Start(new ProCytezaComponent(), facade, configure: c =>
            {
                c._Property_Devices = devices;
                c._Property_Port = port;
                c._Property_UseSSL = false;
                c._Property_User = "client";
                c._Property_Password = "pass:word";
                c._Property_DriverOnOff = true;
            });
            try
            {
                component.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("DriverState").Contains(true)), Is.True, "REST server started");

                string api = "http://127.0.0.1:" + port + "/api/v1/";
                Assert.That(Request("GET", api + "devices?token=guess", null, null), Does.Contain("\"status\":401"));

                string basic = "Basic " + Convert.ToBase64String(Encoding.GetEncoding("iso-8859-1").GetBytes("client:pass:word"));
                string registered = Request("POST", api + "clients", basic, "{}");
                StringAssert.Contains("\"token\":\"", registered);
                int start = registered.IndexOf("\"token\":\"", StringComparison.Ordinal) + 9;
                string token = registered.Substring(start, registered.IndexOf('"', start) - start);

                string list = Request("GET", api + "devices?token=" + token, null, null);
                Assert.That(list, Does.Contain("\"id\":11").And.Contain("\"name\":\"Desk\"").And.Contain("\"zone\":\"Upstairs\"").And.Contain("\"room\":\"Office\""));

                string done = Request("PUT", api + "values/11?token=" + token, null, "{\"action\":\"setBrightness\",\"value\":60}");
                Assert.That(done, Is.EqualTo("ok"));
                // The answer goes out before the values are sent.
                string scaled = HelperFunctions.GetSpNameFromChannelName(light, "_BrightnessScaled", devices);
                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn(scaled).Count > 0), Is.True, "brightness sent");
                Assert.That(facade.SentOn(HelperFunctions.GetSpNameFromChannelName(light, "_Brightness", devices)), Is.EqualTo(new object[] { (byte)60 }));
                Assert.That(Convert.ToInt32(facade.SentOn(scaled)[0]), Is.EqualTo(153));
            }
            finally
            {
                ComponentRun.Stop(component);
            }
        }

        [Test]
        public void OnOffPointStartsTheServerAfterDriverOnOffIsSwitchedOnAtRuntime()
        {
            int port = HttpListenerTests.FreePort();
            RecordingFacade facade = new RecordingFacade();
            ProCytezaComponent component = ComponentRun.Start(new ProCytezaComponent(), facade, configure: c =>
            {
                c._Property_Port = port;
                c._Property_UseSSL = false;
            });
            try
            {
                ComponentRun.Set(component, "DriverOnOff", true);
                ComponentRun.Receive(component, "SpDriverOnOff", true);
                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("DriverState").Contains(true)), Is.True, "REST server started");
            }
            finally
            {
                ComponentRun.Stop(component);
            }
        }
    }
}
