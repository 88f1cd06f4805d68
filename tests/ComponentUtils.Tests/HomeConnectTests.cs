using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentUtils.HomeConnect;
using Sydefen.Definitions.HomeConnect;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Home Connect functions against the appliance API on this machine: the JSON bodies of
    /// the requests they send.
    /// </summary>
    [TestFixture]
    public class HomeConnectTests
    {
        [Test]
        public void AProgramStartsWithItsDecimalOptionWrittenWithAPointUnderAGermanCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (HttpPeer api = new HttpPeer((method, path, body) => HttpPeer.Answer(204, "")))
                {
                    ConnectionConfig connection = new ConnectionConfig { Server = "http://127.0.0.1:" + api.Port, SessionToken = "T0KEN", Timeout = 5 };
                    Dictionary<string, object> options = new Dictionary<string, object> { { "Cooking.Oven.Option.SetpointTemperature", 180.5 } };

                    bool ok = Functions.StartStopProgram("OVEN1", "Cooking.Oven.Program.HeatingMode.HotAir", true, options, connection, out string response, out var errorObject, out var statusCode, out string sentRequest, out string error);

                    Assert.That(ok, Is.True, error);

                    Assert.That(api.Received.Single(), Does.Contain("{\"key\":\"Cooking.Oven.Option.SetpointTemperature\",\"value\":180.5}"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
