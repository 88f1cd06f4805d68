using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.RestClient;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.RestClient;

namespace Component.Tests
{
    /// <summary>
    /// The REST client as the runtime drives it: an API on this machine (an HTTP listener on
    /// loopback), an endpoint configured with a parameter profile, a value arriving on a
    /// parameter field that triggers the request; the request body and the response.
    /// </summary>
    [TestFixture]
    public class RestClientTests
    {
        [Test]
        public void ParameterValueTriggersAPostWithItsJsonAndSendsTheResponse()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener api = new HttpListener();
            api.Prefixes.Add("http://127.0.0.1:" + port + "/api/");
            api.Start();
            string receivedBody = null;
            string receivedPath = null;
            api.BeginGetContext(ar =>
            {
                HttpListenerContext context = api.EndGetContext(ar);
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    receivedBody = reader.ReadToEnd();
                }
                receivedPath = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
                byte[] answer = Encoding.UTF8.GetBytes("{\"result\":\"ok\"}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }, null);

            DeviceProfileList parameters = new DeviceProfileList();
            parameters.Add("1", new DeviceProfile { ID = 1, ProfileId = "Heating", Name = "Heating", IsContainer = true });
            parameters.Add("2", new DeviceProfile { ID = 2, ParentId = 1, ProfileId = "Heating", Name = "setpoint", Direction = CommonDirection.Output,
                Type = TypeSurrogate.Create(typeof(double).FullName), UseAsTrigger = true });
            ChannelList channels = new ChannelList();
            channels.Add("1", new Channel { ID = 1, Name = "Setpoint", Endpoint = "setpoint", WebRequestType = WebRequestTypes.POST,
                QueryFormat = QueryFormat.JSON, ParameterProfile = "Heating" });

            RecordingFacade facade = new RecordingFacade();
            Semaphore responded = new Semaphore(0, 10);
            Semaphore initialized = new Semaphore(0, 10);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Setpoint.SpNameSuffixResponseCode") responded.Release();
                if (name == "Debug" && Convert.ToString(value).EndsWith("Init done.")) initialized.Release();
            };
            TempConfigStore config = new TempConfigStore();
            RestClientComponent client = new RestClientComponent();
            client.ConnectToRTConfigDataStore(config.Manager);
            ComponentRun.Start(client, facade, configure: c =>
            {
                // As a loaded project sets them.
                c.SetValue("ParameterProfiles", parameters);
                c.SetValue("Channels", channels);
                c.SetValue("Connection", new Connection { ApiUrl = "http://127.0.0.1:" + port + "/api", Timeout = 5000 });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                client.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(initialized.WaitOne(15000), Is.True, "client initialized");
                ComponentRun.Receive(client, "Setpoint.SpNameFolderParameterFields.setpoint", 21.5);

                Assert.That(responded.WaitOne(15000), Is.True, "response: " + string.Join(" | ", facade.SentOn("Debug")));
                Assert.That(receivedPath, Is.EqualTo("POST /api/setpoint"));
                Assert.That(receivedBody, Is.EqualTo("{\"setpoint\":21.5}"));
                Assert.That(facade.SentOn("Setpoint.SpNameSuffixResponse")[0], Is.EqualTo("{\"result\":\"ok\"}"));
                Assert.That(facade.SentOn("Setpoint.SpNameSuffixResponseCode")[0], Is.EqualTo(HttpStatusCode.OK));
            }
            finally
            {
                ComponentRun.Stop(client);
                config.Dispose();
                api.Close();
            }
        }

        [Test]
        public void ANewContainerUnderARenamedOneGetsItsJsonPointUnderTheNewName()
        {
            DeviceProfileList responses = new DeviceProfileList();
            responses.Add("1", new DeviceProfile { ID = 1, ProfileId = "Weather", Name = "Weather", IsContainer = true });
            responses.Add("2", new DeviceProfile { ID = 2, ParentId = 1, ProfileId = "Weather", Name = "current", IsContainer = true });
            ChannelList channels = new ChannelList();
            channels.Add("1", new Channel { ID = 1, Name = "Weather", Endpoint = "weather", WebRequestType = WebRequestTypes.GET, ResultProfile = "Weather" });

            TempConfigStore config = new TempConfigStore();
            RestClientComponent client = new RestClientComponent();
            client.ConnectToRTConfigDataStore(config.Manager);
            ComponentRun.Start(client, new RecordingFacade(), configure: c =>
            {
                c.SetValue("ResponseProfiles", responses);
                c.SetValue("Channels", channels);
            });
            try
            {
                DeviceProfileList edited = new DeviceProfileList();
                edited.Add("1", new DeviceProfile { ID = 1, ProfileId = "Weather", Name = "Weather", IsContainer = true });
                edited.Add("2", new DeviceProfile { ID = 2, ParentId = 1, ProfileId = "Weather", Name = "now", IsContainer = true });
                edited.Add("3", new DeviceProfile { ID = 3, ParentId = 2, ProfileId = "Weather", Name = "wind", IsContainer = true });
                ComponentRun.Set(client, "ResponseProfiles", edited);

                Assert.That(client.GetSharedPropertyByInternalName("Weather.SpNameFolderResponseFields.now.SpNameSuffixJson"), Is.Not.Null);
                Assert.That(client.GetSharedPropertyByInternalName("Weather.SpNameFolderResponseFields.now#wind.SpNameSuffixJson"), Is.Not.Null);
            }
            finally
            {
                ComponentRun.Stop(client);
                config.Dispose();
            }
        }

        [Test]
        public void AuthorizationCodeGrantSendsARedirectUrlWithQueryParametersWhole()
        {
            using (ComponentUtils.Tests.HttpPeer server = new ComponentUtils.Tests.HttpPeer((method, path, body) => ComponentUtils.Tests.HttpPeer.Answer(200, "{\"access_token\":\"t1\"}")))
            {
                Connection connection = new Connection { ApiUrl = "http://127.0.0.1:" + server.Port, TokenEndpoint = "token", ClientId = "app",
                    ClientSecret = "s1", RedirectUrl = "https://example.com/cb?site=2&lang=de", Timeout = 5000 };

                Assert.That(Sydefen.ComponentUtils.RestClient.Functions.GetSessionToken_AuthCodeGrant(connection, "c1", out string response, out _, out _), Is.True, response);
                string body = server.Received[0].Substring("POST /token ".Length);
                Assert.That(HttpUtility.ParseQueryString(body)["redirect_uri"], Is.EqualTo("https://example.com/cb?site=2&lang=de"));
            }
        }

        [Test]
        public void AConfiguredHeaderWhoseValueHoldsAnEqualsSignIsSent()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener api = new HttpListener();
            api.Prefixes.Add("http://127.0.0.1:" + port + "/api/");
            api.Start();
            string apiKey = null;
            api.BeginGetContext(ar =>
            {
                HttpListenerContext context = api.EndGetContext(ar);
                apiKey = context.Request.Headers["X-Api-Key"];
                context.Response.Close();
            }, null);
            try
            {
                Sydefen.ComponentUtils.RestClient.RestClientWrapper wrapper = new Sydefen.ComponentUtils.RestClient.RestClientWrapper(
                    new Connection { ApiUrl = "http://127.0.0.1:" + port + "/api", Timeout = 5000, Header = "X-Api-Key=c2VjcmV0==" });
                wrapper.CallEndpoint("status", null, WebRequestTypes.GET, QueryFormat.PostJson, out string response, out HttpStatusCode status, out string error);

                Assert.That(apiKey, Is.EqualTo("c2VjcmV0=="), error);
            }
            finally
            {
                api.Close();
            }
        }
    }
}
