using System;
using System.Collections.Generic;
using System.Net;
using NUnit.Framework;
using Sydefen.ComponentUtils.Daikin;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Daikin wrapper against an indoor unit's local HTTP interface on this machine: Init reads
    /// the control info, SetControlInfo sends the whole record, a refused write reports false.
    /// </summary>
    [TestFixture]
    public class DaikinTests
    {
        [Test]
        public void ControlInfoIsReadAndTheWholeRecordIsSent()
        {
            string set = null;
            Func<string, string, string, Tuple<int, string>> unit = (method, path, body) =>
            {
                if (path == "/aircon/get_control_info")
                {
                    return Tuple.Create(200, "ret=OK,pow=1,mode=4,adv=,stemp=21.5,shum=0,f_rate=A,f_dir=3");
                }
                if (path.StartsWith("/aircon/set_control_info?"))
                {
                    set = path;
                    return Tuple.Create(200, path.Contains("mode=9") ? "ret=PARAM NG" : "ret=OK");
                }
                return Tuple.Create(404, "");
            };
            using (new HttpPeer("http://127.0.0.1:18731/", unit))
            {
                var wrapper = new DaikinWrapper("127.0.0.1:18731", 0);
                var connected = new List<bool>();
                wrapper.OnConnection += a => connected.Add(a.Connected);
                string response;
                ControlInfo info;
                Dictionary<string, string> keys;
                Assert.IsTrue(wrapper.Init(out response, out info, out keys));
                Assert.AreEqual(new[] { true }, connected.ToArray());
                Assert.AreEqual(1, info.Power);
                Assert.AreEqual(4, info.Mode);
                Assert.AreEqual(22, info.TargetTemperature);
                Assert.AreEqual("A", info.FanRate);
                Assert.AreEqual(3, info.FanDirection);
                Assert.AreEqual("", keys["adv"]);

                info.Mode = 3;
                info.TargetTemperature = 24;
                info.FanRate = "B";
                HttpStatusCode code;
                string request;
                Assert.IsTrue(wrapper.SetControlInfo(info, out response, out code, out request));
                Assert.AreEqual("/aircon/set_control_info?pow=1&mode=3&stemp=24&shum=0&f_rate=B&f_dir=3", set);

                info.Mode = 9;
                Assert.IsFalse(wrapper.SetControlInfo(info, out response, out code, out request));
                Assert.AreEqual("ret=PARAM NG", response);
                wrapper.Close();
            }
        }
    }
}
