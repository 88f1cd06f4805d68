using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.HomeConnect;
using Sydefen.Definitions.HomeConnect;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The Home Connect component as the runtime drives it, against the Home Connect cloud played by
    /// an HTTP peer on loopback: the component renews its token, lists the appliances and reads the
    /// washer's status; its data points show what it read.
    /// </summary>
    [TestFixture]
    public class HomeConnectTests
    {
        private static KeyValuePair<int, string> Cloud(string method, string path, string body)
        {
            if (method == "POST" && path == "/security/oauth/token")
            {
                return HttpPeer.Answer(200, "{\"access_token\":\"session-2\",\"refresh_token\":\"refresh-2\",\"expires_in\":86400,\"token_type\":\"Bearer\"}");
            }
            if (path == "/api/homeappliances")
            {
                return HttpPeer.Answer(200, "{\"data\":{\"homeappliances\":[{\"haId\":\"HA-1\",\"name\":\"Washer\",\"type\":\"Washer\","
                    + "\"brand\":\"B\",\"vib\":\"W1\",\"enumber\":\"E1\",\"connected\":true}]}}");
            }
            if (path == "/api/homeappliances/HA-1/status")
            {
                return HttpPeer.Answer(200, "{\"data\":{\"status\":[{\"key\":\"BSH.Common.Status.DoorState\",\"value\":\"BSH.Common.EnumType.DoorState.Open\"},"
                    + "{\"key\":\"BSH.Common.Status.RemoteControlActive\",\"value\":true}]}}");
            }
            return HttpPeer.Answer(404, "{\"error\":{\"key\":\"SDK.Error.UnsupportedOperation\",\"description\":\"not here\"}}");
        }

        private static object WaitForValue(RecordingFacade facade, string spName)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end)
            {
                List<object> values = facade.SentOn(spName);
                if (values.Count > 0 && values.Last() != null)
                {
                    return values.Last();
                }
                Thread.Sleep(50);
            }
            return null;
        }

        [Test]
        public void TokenRenewalApplianceListAndStatusReachTheWashersDataPoints()
        {
            using (HttpPeer cloud = new HttpPeer(Cloud))
            {
                HomeConnectChannelList appliances = new HomeConnectChannelList();
                appliances.Add("1", new HomeConnectChannel { ID = 1, Name = "Washer", DeviceId = "HA-1", DeviceType = "Washer" });
                RecordingFacade facade = new RecordingFacade();
                HomeConnectComponent homeConnect = ComponentRun.Start(new HomeConnectComponent(), facade, configure: c =>
                {
                    c.SetValue("Channels", appliances);
                    c.SetValue("Connection", new ConnectionConfig
                    {
                        Server = "http://127.0.0.1:" + cloud.Port,
                        ClientId = "client",
                        RefreshToken = "refresh-1",
                        SessionToken = "session-1"
                    });
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    homeConnect.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(WaitForValue(facade, "Washer#SpNameSuffix_Online"), Is.EqualTo(true));
                    Assert.That(WaitForValue(facade, "Washer#<States>#SpNameSuffix.State.Common.DoorState"), Is.EqualTo("Open"));
                    Assert.That(WaitForValue(facade, "Washer#<States>#SpNameSuffix.State.Common.DoorState.Open"), Is.EqualTo(true));
                    Assert.That(WaitForValue(facade, "Washer#<States>#SpNameSuffix.State.Common.RemoteControlActive"), Is.EqualTo(true));
                    Assert.That(cloud.Received, Has.Some.Contains("refresh_token=refresh-1"));
                }
                finally
                {
                    ComponentRun.Stop(homeConnect);
                }
            }
        }
    }
}
