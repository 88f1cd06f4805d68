using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Netatmo;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Netatmo;
using ComponentUtils.Tests;
using Sydefen.ComponentUtils.Netatmo.HomesStatusResponse;

namespace Component.Tests
{
    /// <summary>
    /// The Netatmo component as the runtime drives it, against the Netatmo cloud played by an HTTP
    /// peer on loopback: it renews its token with the stored refresh token, reads the stations and
    /// sends the base station's and its module's measurements on their data points.
    /// </summary>
    [TestFixture]
    public class NetatmoTests
    {
        private static KeyValuePair<int, string> Cloud(string method, string path, string body)
        {
            if (method == "POST" && path == "/oauth2/token")
            {
                return HttpPeer.Answer(200, "{\"access_token\":\"token-2\",\"refresh_token\":\"refresh-2\",\"expires_in\":10800}");
            }
            if (path == "/api/getstationsdata")
            {
                return HttpPeer.Answer(200, "{\"status\":\"ok\",\"body\":{\"devices\":[{\"_id\":\"70:ee:50:00:00:01\",\"station_name\":\"Home\",\"type\":\"NAMain\","
                    + "\"firmware\":181,\"wifi_status\":52,\"last_upgrade\":1600000000,\"data_type\":[\"Temperature\",\"CO2\"],"
                    + "\"dashboard_data\":{\"Temperature\":21.5,\"CO2\":612,\"temp_trend\":\"up\"},"
                    + "\"modules\":[{\"_id\":\"02:00:00:00:00:02\",\"type\":\"NAModule1\",\"module_name\":\"Garden\",\"battery_percent\":77,"
                    + "\"data_type\":[\"Temperature\"],\"dashboard_data\":{\"Temperature\":-3.25}}]}]}}");
            }
            return HttpPeer.Answer(404, "{\"error\":{\"code\":1,\"message\":\"not found\"}}");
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
        public void TokenRenewalAndStationDataReachTheDevicesDataPoints()
        {
            using (HttpPeer cloud = new HttpPeer(Cloud))
            {
                Connection connection = new Connection { BaseUrl = "http://127.0.0.1:" + cloud.Port, ClientId = "app", RefreshToken = "refresh-1" };
                NetatmoDeviceList devices = new NetatmoDeviceList { _Connection = connection };
                devices.Add("1", new NetatmoDevice { ID = 1, Name = "Indoor", DeviceId = "70:ee:50:00:00:01", DeviceType = NetatmoDeviceTypes.MainStation, DataTypes = new List<string> { "Temperature", "CO2" } });
                devices.Add("2", new NetatmoDevice { ID = 2, Name = "Garden", DeviceId = "02:00:00:00:00:02", BaseStationId = "70:ee:50:00:00:01", DeviceType = NetatmoDeviceTypes.ModuleOutdoor, DataTypes = new List<string> { "Temperature" } });
                RecordingFacade facade = new RecordingFacade();
                NetatmoComponent netatmo = new NetatmoComponent();
                ComponentRun.Start(netatmo, facade, configure: c =>
                {
                    c.SetValue("Devices", devices);
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    netatmo.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(((DataPoint4OctetFloatValue)WaitForValue(facade, "Indoor#SPSuffix_Temperature")).GetOctet4FloatValue(), Is.EqualTo(21.5f));
                    Assert.That(((DataPoint4OctetUnsignedValue)WaitForValue(facade, "Indoor#SPSuffix_CO2")), Is.Not.Null);
                    Assert.That(WaitForValue(facade, "Indoor#SPSuffix_TemperatureTrend"), Is.EqualTo("up"));
                    Assert.That(((DataPoint4OctetFloatValue)WaitForValue(facade, "Garden#SPSuffix_Temperature")).GetOctet4FloatValue(), Is.EqualTo(-3.25f));
                    Assert.That(WaitForValue(facade, "Garden#SPSuffix_BatteryPercent"), Is.Not.Null);
                    Assert.That(cloud.Received, Has.Some.Contains("refresh-1"));
                    Assert.That(connection.AccessToken, Is.EqualTo("token-2"));
                    Assert.That(WaitForValue(facade, "DriverState"), Is.EqualTo(true));
                }
                finally
                {
                    ComponentRun.Stop(netatmo);
                }
            }
        }

        [Test]
        public void HomeStatusKeepsFractionalRainfall()
        {
            HomesStatusResponse status = HomesStatusResponse.FromJson("{\"status\":\"ok\",\"body\":{\"home\":{\"id\":\"h1\",\"modules\":["
                + "{\"id\":\"05:00:00:00:00:03\",\"type\":\"NAModule3\",\"Rain\":0.3,\"sum_rain_1\":0.6,\"sum_rain_24\":2.4}]}}}");

            Module gauge = status.Body.Home.Modules[0];
            Assert.That(new object[] { gauge.Rain, gauge.SumRain1, gauge.SumRain24 }, Is.EqualTo(new object[] { 0.3, 0.6, 2.4 }));
        }
    }
}
