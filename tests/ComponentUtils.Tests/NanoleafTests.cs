using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using NUnit.Framework;
using Sydefen.ComponentUtils.Nanoleaf;
using Sydefen.Definitions.Nanoleaf;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Nanoleaf wrapper against a panel controller on this machine (its API on port 16021):
    /// the controller's information is read with the token, and a static colour frame is written
    /// as the controller's animation data.
    /// </summary>
    [TestFixture]
    public class NanoleafTests
    {
        private const string Info = "{\"name\":\"Hall\",\"serialNo\":\"S19124C8036\",\"firmwareVersion\":\"1.5.0\",\"model\":\"NL22\"," +
            "\"state\":{\"on\":{\"value\":true},\"brightness\":{\"value\":80,\"max\":100,\"min\":0},\"colorMode\":\"effect\"}," +
            "\"effects\":{\"select\":\"Flames\",\"effectsList\":[\"Flames\",\"Forest\"]}," +
            "\"panelLayout\":{\"layout\":{\"numPanels\":2,\"sideLength\":150}}}";

        [Test]
        public void InformationIsReadAndAStaticFrameWithABlinkingPanelIsWritten()
        {
            string frame = null;
            Func<string, string, string, Tuple<int, string>> controller = (method, path, body) =>
            {
                if (method == "GET" && path == "/api/v1/T0KEN")
                {
                    return Tuple.Create(200, Info);
                }
                if (method == "PUT" && path == "/api/v1/T0KEN/effects")
                {
                    frame = body;
                    return Tuple.Create(204, "");
                }
                return Tuple.Create(401, "");
            };
            using (new HttpPeer("http://127.0.0.1:16021/", controller))
            {
                NanoleafWrapper wrapper = new NanoleafWrapper(new ConnectionConfig { Server = "127.0.0.1", AuthenticationToken = "T0KEN", Timeout = 5 });

                Assert.That(wrapper.Init(false, out var info, out string error), Is.True, error);
                Assert.That(info.Name, Is.EqualTo("Hall"));
                Assert.That(info.State.On.Value, Is.True);
                Assert.That(info.State.Brightness.Value, Is.EqualTo(80));
                Assert.That(info.Effects.Select, Is.EqualTo("Flames"));
                Assert.That(info.PanelLayout.Layout.NumPanels, Is.EqualTo(2));

                Dictionary<int, PanelData> colors = new Dictionary<int, PanelData>
                {
                    { 1, new PanelData { Red = 255 } },
                    { 2, new PanelData { Blue = 255, Blink = true, BlinkInterval = 5 } },
                };
                Assert.That(wrapper.SetStaticColor(colors, out string response, out error, out HttpStatusCode status), Is.True, error);
                Assert.That(status, Is.EqualTo(HttpStatusCode.NoContent));
                // A blinking panel makes the frame a looping custom animation: its colour, then black.
                Assert.That(frame, Does.Contain("\"animType\": \"custom\""));
                Assert.That(frame, Does.Contain("\"animData\": \"2 1 1 255 0 0 0 0 2 2 0 0 255 0 5 0 0 0 0 5\""));
                Assert.That(frame, Does.Contain("\"loop\": true"));
            }
        }
    }
}
