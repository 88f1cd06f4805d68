using System;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Sydefen.ComponentUtils.BoseSoundTouch;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Bose SoundTouch wrapper against a speaker's web API played on this machine: the volume is
    /// read from the speaker's XML answer and a new volume is posted as the speaker expects it.
    /// </summary>
    [TestFixture]
    public class BoseSoundTouchTests
    {
        [Test]
        public void VolumeIsReadFromTheSpeakersAnswerAndANewVolumeIsPosted()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string posted = null;
            Func<string, string, string, Tuple<int, string>> speaker = (method, path, body) =>
            {
                if (method == "GET" && path == "/volume")
                {
                    return Tuple.Create(200, "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><volume deviceID=\"689E19B8BB8A\">"
                        + "<targetvolume>32</targetvolume><actualvolume>30</actualvolume><muteenabled>true</muteenabled></volume>");
                }
                if (method == "POST" && path == "/volume")
                {
                    posted = body;
                    return Tuple.Create(200, "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><status>/volume</status>");
                }
                return Tuple.Create(404, "");
            };
            using (new HttpPeer("http://127.0.0.1:" + port + "/", speaker))
            {
                BoseSoundTouchWrapper wrapper = new BoseSoundTouchWrapper("127.0.0.1", port, 5000, 5000);

                Assert.That(wrapper.Control_Volume_Get(out int target, out int actual, out bool mute, out string response), Is.True, response);
                Assert.That(target, Is.EqualTo(32));
                Assert.That(actual, Is.EqualTo(30));
                Assert.That(mute, Is.True);

                Assert.That(wrapper.Control_Volume_Set(25, out response), Is.True, response);
                Assert.That(posted, Is.EqualTo("<volume>25</volume>"));
            }
        }
    }
}
