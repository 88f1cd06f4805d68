using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Tesla;
using Sydefen.Definitions.Tesla;
using Sydefen.Utils.ConfigDBManager;
using ComponentUtils.Tests;

namespace Component.Tests
{
    /// <summary>
    /// The Tesla component as the runtime drives it, against the Tesla cloud played by an HTTP peer on
    /// loopback: it renews its access token, reads the vehicle list and the car's data and sends them on
    /// the car's data points (ranges turned from miles into kilometres); a write to a task data point
    /// sends the command to the car.
    /// </summary>
    [TestFixture]
    public class TeslaTests
    {
        private static KeyValuePair<int, string> Cloud(string method, string path, string body)
        {
            if (method == "POST" && path == "/oauth2/v3/token")
            {
                return HttpPeer.Answer(200, "{\"access_token\":\"token-2\",\"refresh_token\":\"refresh-2\",\"expires_in\":28800}");
            }
            if (path == "/api/1/vehicles")
            {
                return HttpPeer.Answer(200, "{\"response\":[{\"id\":42,\"vehicle_id\":7,\"vin\":\"5YJ3E1\",\"state\":\"online\",\"option_codes\":\"AD15\",\"calendar_enabled\":true}],\"count\":1}");
            }
            if (path == "/api/1/vehicles/42/mobile_enabled")
            {
                return HttpPeer.Answer(200, "{\"response\":true}");
            }
            if (path == "/api/1/vehicles/42/vehicle_data")
            {
                return HttpPeer.Answer(200, "{\"response\":{\"id\":42,\"state\":\"online\",\"charge_state\":{\"battery_level\":81,\"battery_range\":100.0,\"charging_state\":\"Charging\"},"
                    + "\"climate_state\":{\"inside_temp\":21.5},\"vehicle_state\":{\"locked\":true,\"odometer\":1234.5}}}");
            }
            if (method == "POST" && path == "/api/1/vehicles/42/command/honk_horn")
            {
                return HttpPeer.Answer(200, "{\"response\":{\"result\":true,\"reason\":\"\"}}");
            }
            return HttpPeer.Answer(404, "{\"error\":\"not found\"}");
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
        public void PositionAndHeadingAreSentUnscaledWhenTheUnitIsKilometres()
        {
            string folder = Path.Combine(Path.GetTempPath(), "TeslaTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ConfigDbAccessManager config = new ConfigDbAccessManager();
            config.Initialize(Path.Combine(folder, "RTConfig.EisDB"));
            using (HttpPeer cloud = new HttpPeer((method, path, body) => path == "/api/1/vehicles/42/vehicle_data"
                ? HttpPeer.Answer(200, "{\"response\":{\"id\":42,\"state\":\"online\",\"drive_state\":{\"latitude\":48.137,\"longitude\":11.575,\"heading\":270,\"speed\":10.0}}}")
                : Cloud(method, path, body)))
            {
                string url = "http://127.0.0.1:" + cloud.Port;
                TeslaVehicle car = new TeslaVehicle { Name = "Car", VehicleId = 42 };
                TeslaVehicleList vehicles = new TeslaVehicleList();
                vehicles.Add(car.ID.ToString(), car);
                RecordingFacade facade = new RecordingFacade();
                TeslaComponent tesla = new TeslaComponent();
                tesla.ConnectToRTConfigDataStore(config);
                ComponentRun.Start(tesla, facade, configure: c =>
                {
                    c.SetValue("Vehicles", vehicles);
                    c.SetValue("Connection", new TeslaConnection { ServerUrl = url, AuthUrl = url, RefreshToken = "refresh-1" });
                    c.SetValue("DistanceUnit", DistanceUnit.Kilometer);
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    tesla.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(Convert.ToDouble(WaitForValue(facade, "Car#42#DriveState#SpNameSuffixSpeed")), Is.EqualTo(16.093).Within(1e-9));
                    Assert.That(Convert.ToDouble(WaitForValue(facade, "Car#42#DriveState#SpNameSuffixLatitude")), Is.EqualTo(48.137).Within(1e-9));
                    Assert.That(Convert.ToDouble(WaitForValue(facade, "Car#42#DriveState#SpNameSuffixLongitude")), Is.EqualTo(11.575).Within(1e-9));
                    Assert.That(Convert.ToDouble(WaitForValue(facade, "Car#42#DriveState#SpNameSuffixHeadding")), Is.EqualTo(270));
                }
                finally
                {
                    ComponentRun.Stop(tesla);
                    config.Dispose();
                }
            }
            Thread.Sleep(200);
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        [Test]
        public void TokenRenewalAndVehicleDataReachTheCarsDataPointsAndATaskSendsItsCommand()
        {
            string folder = Path.Combine(Path.GetTempPath(), "TeslaTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ConfigDbAccessManager config = new ConfigDbAccessManager();
            config.Initialize(Path.Combine(folder, "RTConfig.EisDB"));
            using (HttpPeer cloud = new HttpPeer(Cloud))
            {
                string url = "http://127.0.0.1:" + cloud.Port;
                TeslaVehicle car = new TeslaVehicle { Name = "Car", VehicleId = 42 };
                TeslaVehicleList vehicles = new TeslaVehicleList();
                vehicles.Add(car.ID.ToString(), car);
                RecordingFacade facade = new RecordingFacade();
                TeslaComponent tesla = new TeslaComponent();
                tesla.ConnectToRTConfigDataStore(config);
                ComponentRun.Start(tesla, facade, configure: c =>
                {
                    c.SetValue("Vehicles", vehicles);
                    c.SetValue("Connection", new TeslaConnection { ServerUrl = url, AuthUrl = url, RefreshToken = "refresh-1" });
                    c.SetValue("DistanceUnit", DistanceUnit.Kilometer);
                    c.SetValue("DriverOnOff", true);
                });
                try
                {
                    tesla.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(WaitForValue(facade, "Car#42#ChargeState#SpNameSuffixBatteryLevel"), Is.EqualTo(81L));
                    Assert.That(WaitForValue(facade, "Car#42#ChargeState#SpNameSuffixBatteryRange"), Is.EqualTo(160.934));
                    Assert.That(WaitForValue(facade, "Car#42#ChargeState#SpNameSuffixChargingState"), Is.EqualTo("Charging"));
                    Assert.That(WaitForValue(facade, "Car#42#ClimateState#SpNameSuffixInsideTemperature"), Is.EqualTo(21.5));
                    Assert.That(WaitForValue(facade, "Car#42#VehicleState#SpNameSuffixVin"), Is.EqualTo("5YJ3E1"));
                    Assert.That(cloud.Received, Has.Some.Contains("refresh-1"));
                    Assert.That(((TeslaConnection)tesla.GetValue("Connection")).AccessToken, Is.EqualTo("token-2"));

                    ComponentRun.Receive(tesla, "Car#42#Task#SpNameSuffixTaskHonkHorn", true);
                    Assert.That(WaitForValue(facade, "Debug"), Is.Not.Null);
                    DateTime end = DateTime.Now.AddSeconds(20);
                    while (DateTime.Now < end && !facade.SentOn("Debug").Any(v => Convert.ToString(v).Contains("HonkHorn() Command -> success")))
                    {
                        Thread.Sleep(50);
                    }
                    Assert.That(cloud.Received, Has.Some.StartsWith("POST /api/1/vehicles/42/command/honk_horn"));
                    Assert.That(facade.SentOn("Debug").Select(Convert.ToString), Has.Some.Contains("HonkHorn() Command -> success"));
                }
                finally
                {
                    ComponentRun.Stop(tesla);
                    config.Dispose();
                }
            }
            Thread.Sleep(200);
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
