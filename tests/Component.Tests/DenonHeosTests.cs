using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.DenonHeos;
using Sydefen.Definitions.DenonHeos;

namespace Component.Tests
{
    /// <summary>
    /// The HEOS component as the runtime drives it, against a HEOS device played by a TCP peer on
    /// loopback that answers the telnet command lines: the component registers for events, reads
    /// the states of its player and group, takes the device's change events and sends commands.
    /// </summary>
    [TestFixture]
    public class DenonHeosTests
    {
        private static string Reply(string command, string message, string payload = null)
        {
            return "{\"heos\":{\"command\":\"" + command + "\",\"result\":\"success\",\"message\":\"" + message + "\"}"
                + (payload == null ? "" : ",\"payload\":" + payload) + "}\r\n";
        }

        private static string Device(string line)
        {
            string request = line.Replace("heos://", "");
            string command = request.Split('?')[0];
            string args = request.Contains("?") ? request.Substring(request.IndexOf('?') + 1) : "";
            switch (command)
            {
                case "player/get_volume":
                    return Reply(command, args + "&level=35");
                case "player/get_mute":
                    return Reply(command, args + "&state=on");
                case "player/get_play_state":
                    return Reply(command, args + "&state=play");
                case "player/get_play_mode":
                    return Reply(command, args + "&repeat=on_all&shuffle=off");
                case "player/get_now_playing_media":
                    return Reply(command, args, "{\"type\":\"song\",\"song\":\"Blue Train\",\"album\":\"Blue Train\",\"artist\":\"John Coltrane\","
                        + "\"image_url\":\"http://img/1.jpg\",\"album_id\":\"77\",\"mid\":\"123\",\"qid\":3,\"sid\":1024}");
                case "group/get_volume":
                    return Reply(command, args + "&level=20");
                case "group/get_mute":
                    return Reply(command, args + "&state=off");
                default:
                    return Reply(command, args);
            }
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

        private static bool WaitForLine(LoopbackPeer device, string line)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end)
            {
                if (device.Received.Contains(line))
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        private static DenonHeosComponent Start(LoopbackPeer device, RecordingFacade facade)
        {
            DenonHeosPlayerList players = new DenonHeosPlayerList();
            players.AddCandidate(new DenonHeosPlayer { Name = "Kitchen", HeosName = "HEOS 1", HeosPlayerId = 11 });
            DenonHeosGroupList groups = new DenonHeosGroupList();
            groups.AddCandidate(new DenonHeosGroup { Name = "Downstairs", HeosGroupName = "Kitchen + Living", HeosGroupId = 7 });
            DenonHeosComponent heos = ComponentRun.Start(new DenonHeosComponent(), facade, configure: c =>
            {
                c.SetValue("Players", players);
                c.SetValue("Groups", groups);
                c.SetValue("Device", "127.0.0.1");
                c.SetValue("Port", device.Port);
                c.SetValue("DriverOnOff", true);
            });
            heos.SendValuesAfterAllComponentsAreTurnedOn();
            return heos;
        }

        [Test]
        public void RegistersForEventsAndReadsThePlayersAndGroupsStates()
        {
            using (LoopbackPeer device = new LoopbackPeer(0, Device))
            {
                RecordingFacade facade = new RecordingFacade();
                DenonHeosComponent heos = Start(device, facade);
                try
                {
                    Assert.That(WaitForValue(facade, "Kitchen#SpSuffix_PlayerNowPlayingSourceId"), Is.EqualTo(1024));
                    Assert.That(WaitForValue(facade, "Downstairs#SpSuffix_GroupVolumeMute"), Is.EqualTo(false));
                    Assert.That(device.Received.Take(2), Is.EqualTo(new[] { "heos://system/heart_beat", "heos://system/register_for_change_events?enable=on" }));
                    Assert.That(facade.SentOn("Kitchen#PlayerVolume").Last(), Is.EqualTo((byte)35));
                    Assert.That(facade.SentOn("Kitchen#SpSuffix_PlayerVolumeMute").Last(), Is.EqualTo(true));
                    Assert.That(facade.SentOn("Kitchen#PlayerPlayStatePlay").Last(), Is.EqualTo(true));
                    Assert.That(facade.SentOn("Kitchen#PlayerPlayStatePause").Last(), Is.EqualTo(false));
                    Assert.That(facade.SentOn("Kitchen#SpSuffix_PlayerPlayModeRepeatAll").Last(), Is.EqualTo(true));
                    Assert.That(facade.SentOn("Kitchen#SpSuffix_PlayerPlayModeRepeatOff").Last(), Is.EqualTo(false));
                    Assert.That(facade.SentOn("Kitchen#SpSuffix_PlayerPlayModeShuffle").Last(), Is.EqualTo(false));
                    Assert.That(facade.SentOn("Kitchen#SpSuffix_PlayerNowPlayingArtist").Last(), Is.EqualTo("John Coltrane"));
                    Assert.That(facade.SentOn("Kitchen#SpSuffix_PlayerNowPlayingMediaId").Last(), Is.EqualTo(123));
                    Assert.That(facade.SentOn("Kitchen#SpSuffix_PlayerNowPlayingQueueId").Last(), Is.EqualTo(3));
                    Assert.That(facade.SentOn("Downstairs#GroupVolume").Last(), Is.EqualTo((byte)20));
                }
                finally
                {
                    ComponentRun.Stop(heos);
                }
            }
        }

        [Test]
        public void DeviceEventsSetDataPointsAndCommandsReachTheDevice()
        {
            using (LoopbackPeer device = new LoopbackPeer(0, Device))
            {
                RecordingFacade facade = new RecordingFacade();
                DenonHeosComponent heos = Start(device, facade);
                try
                {
                    Assert.That(WaitForValue(facade, "Downstairs#SpSuffix_GroupVolumeMute"), Is.Not.Null);

                    device.Send("{\"heos\":{\"command\":\"event/player_volume_changed\",\"message\":\"pid=11&level=62&mute=off\"}}\r\n"
                        + "{\"heos\":{\"command\":\"event/player_state_changed\",\"message\":\"pid=11&state=pause\"}}\r\n"
                        + "{\"heos\":{\"command\":\"event/group_volume_changed\",\"message\":\"gid=7&level=44&mute=off\"}}\r\n"
                        + "{\"heos\":{\"command\":\"event/player_volume_changed\",\"message\":\"pid=99&level=1\"}}\r\n");
                    DateTime end = DateTime.Now.AddSeconds(20);
                    while (DateTime.Now < end && !facade.SentOn("Downstairs#GroupVolume").Contains((byte)44))
                    {
                        Thread.Sleep(50);
                    }
                    Assert.That(facade.SentOn("Kitchen#PlayerVolume").Last(), Is.EqualTo((byte)62));
                    Assert.That(facade.SentOn("Kitchen#PlayerPlayStatePause").Last(), Is.EqualTo(true));
                    Assert.That(facade.SentOn("Kitchen#PlayerPlayStatePlay").Last(), Is.EqualTo(false));
                    Assert.That(facade.SentOn("Downstairs#GroupVolume").Last(), Is.EqualTo((byte)44));

                    ComponentRun.Receive(heos, "Kitchen#SpSuffix_PlayerVolumeUp", true);
                    ComponentRun.Receive(heos, "Kitchen#SpSuffix_PlayerPlayModeRepeatOne", true);
                    ComponentRun.Receive(heos, "Downstairs#SpSuffix_GroupVolumeMute", true);
                    ComponentRun.Receive(heos, "Kitchen#PlayerPlayStateStop", false);
                    Assert.That(WaitForLine(device, "heos://player/volume_up?pid=11&step=5"), Is.True);
                    Assert.That(WaitForLine(device, "heos://player/set_play_mode?pid=11&repeat=on_one"), Is.True);
                    Assert.That(WaitForLine(device, "heos://group/set_mute?gid=7&state=on"), Is.True);
                    Assert.That(device.Received, Has.None.StartsWith("heos://player/set_play_state"));
                }
                finally
                {
                    ComponentRun.Stop(heos);
                }
            }
        }
    }
}
