using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.Lua;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lua;

namespace Component.Tests
{
    /// <summary>
    /// The script component as the runtime drives it: a value received on a trigger input runs
    /// the Lua script, and what the script writes to an output goes out on that output.
    /// </summary>
    [TestFixture]
    public class LuaTests
    {
        [Test]
        public void ValueOnATriggerInputRunsTheScriptAndItsOutputIsSent()
        {
            RecordingFacade facade = new RecordingFacade();
            LuaComponent script = new LuaComponent();
            script.ID = new PPCID(1, 2, 14);
            script.AutoIncrementID = 14;
            script.CommunicationFacade = facade;
            script.RTValueStore = new MemoryRTValueStore();
            using (TempConfigStore store = new TempConfigStore())
            {
                script.ConnectToRTConfigDataStore(store.Manager);
                script.InitStaticProperties();
                LuaChannelList channels = new LuaChannelList();
                channels.Add("1", new LuaChannel { ID = 1, Name = "Level", Direction = Direction.Input, UseAsTriggerInput = true });
                channels.Add("2", new LuaChannel { ID = 2, Name = "Doubled", Direction = Direction.Output });
                script._Property_Channels = channels;
                script._Property_Code = new LuaCodeData { Code = "function ScriptFunc()\n  Doubled = Level * 2\nend" };
                script.InitDynamicProperties();
                script.AfterLoad();
                script.TurnOn();
                script.SendValuesAfterAllComponentsAreTurnedOn();
                try
                {
                    Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("Debug").Exists(d => ((string)d).Contains("Init done"))), Is.True);
                    script.SharedProperties.GetSharedPropertyByInternalName("Level").ReceiveValue(21, DateTime.Now);

                    Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("Doubled").Count > 0), Is.True, string.Join("\n", facade.SentOn("Debug")));
                    Assert.That(Convert.ToDouble(facade.SentOn("Doubled")[0]), Is.EqualTo(42.0));
                }
                finally
                {
                    script.TurnOff();
                    script.Dispose();
                    script.DisconnectFromRTConfigDataStore();
                }
            }
        }

        [Test]
        public void FirstWriteToAnArrayOutputIsStoredSoAnEqualSecondWriteIsNotSentAgain()
        {
            LuaChannelList channels = new LuaChannelList();
            channels.Add("1", new LuaChannel { ID = 1, Name = "Level", Direction = Direction.Input, UseAsTriggerInput = true });
            channels.Add("2", new LuaChannel { ID = 2, Name = "Arr", Direction = Direction.Output, NumberOfElements = 2, TriggerOutputsOnlyOnchange = true });
            RunScript(channels, "function ScriptFunc()\n  sydefenComponent:SetOutputSpFromLua(\"Arr\", Level, 0, false)\n  sydefenComponent:SetOutputSpFromLua(\"Arr\", Level, 0, false)\nend", (script, facade) =>
            {
                script.SharedProperties.GetSharedPropertyByInternalName("Level").ReceiveValue(21, DateTime.Now);

                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("Finished").Count > 0), Is.True);
                Assert.That(facade.SentOn("Arr[0]").Count, Is.EqualTo(1), string.Join("\n", facade.SentOn("Debug")));
            });
        }

        [Test]
        public void ThreeBitControlledValueIsBuiltFromATableOfBooleanNumberBoolean()
        {
            LuaChannelList channels = new LuaChannelList();
            channels.Add("1", new LuaChannel { ID = 1, Name = "Level", Direction = Direction.Input, UseAsTriggerInput = true });
            channels.Add("2", new LuaChannel { ID = 2, Name = "Dim", Direction = Direction.Output });
            RunScript(channels, "function ScriptFunc()\n  sydefenComponent:SetOutputSpFromLuaAsDpt(\"Dim\", {true, 3, false}, \"DataPoint3BitControlledValue\")\nend", (script, facade) =>
            {
                script.SharedProperties.GetSharedPropertyByInternalName("Level").ReceiveValue(21, DateTime.Now);

                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("Dim").Count > 0), Is.True);
                Assert.That(facade.SentOn("Dim")[0], Is.InstanceOf<DataPoint3BitControlledValue>(), string.Join("\n", facade.SentOn("Debug")));
                Assert.That(((DataPoint3BitControlledValue)facade.SentOn("Dim")[0]).Get3BitValue(), Is.EqualTo(3));
            });
        }

        [Test]
        public void ReadUntilAnEndMarkerWaitsForTheRestOfAReplyThatArrivesInParts()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        stream.ReadByte();
                        stream.Write(Encoding.ASCII.GetBytes("part1"), 0, 5);
                        Thread.Sleep(300);
                        stream.Write(Encoding.ASCII.GetBytes("END"), 0, 3);
                        Thread.Sleep(3000);
                    }
                }
                catch (Exception)
                {
                    // listener stopped
                }
            }) { IsBackground = true }.Start();
            LuaChannelList channels = new LuaChannelList();
            channels.Add("1", new LuaChannel { ID = 1, Name = "Level", Direction = Direction.Input, UseAsTriggerInput = true });
            channels.Add("2", new LuaChannel { ID = 2, Name = "Reply", Direction = Direction.Output });
            string code = "function ScriptFunc()\n  if Level_triggered then\n" +
                "    sydefenComponent:TcpClient_Connect(\"127.0.0.1\", " + port + ")\n" +
                "    sydefenComponent:TcpClient_SendString(\"GET\", true)\n" +
                "    Reply = sydefenComponent:TcpClient_ReadString(3000, \"END\", false)\n" +
                "    sydefenComponent:TcpClient_Close()\n  end\nend";
            try
            {
                RunScript(channels, code, (script, facade) =>
                {
                    script.SharedProperties.GetSharedPropertyByInternalName("Level").ReceiveValue(1, DateTime.Now);

                    Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("Reply").Count > 0), Is.True, string.Join("\n", facade.SentOn("Debug")));
                    Assert.That(facade.SentOn("Reply")[0], Is.EqualTo("part1END"));
                });
            }
            finally
            {
                listener.Stop();
            }
        }

        [Test]
        public void StartOnAPortThatIsTakenFailsAfterAnEarlierStartSucceeded()
        {
            TcpListener taken = new TcpListener(IPAddress.Loopback, 0);
            taken.Start();
            TcpServer server = new TcpServer();
            string error;
            try
            {
                Assert.That(server.Start(IPAddress.Loopback, 0, out error), Is.True, error);
                Assert.That(server.Start(IPAddress.Loopback, ((IPEndPoint)taken.LocalEndpoint).Port, out error), Is.False);
            }
            finally
            {
                server.Stop();
                taken.Stop();
            }
        }

        [Test]
        public void ChannelTurnedFromInputToArrayOutputGetsSendingPropertiesInOneUpdate()
        {
            RecordingFacade facade = new RecordingFacade();
            SharedPropertyBag bag = new SharedPropertyBag();
            bag.CommunicationFacade = facade;
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate h = (value, timestamp, sp) => { };
            LuaChannelList channels = new LuaChannelList();
            LuaChannelList first = new LuaChannelList();
            first.Add("1", new LuaChannel { ID = 1, Name = "Val", Direction = Direction.Input });
            LuaChannelSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, first, channels, facade);

            LuaChannelList second = new LuaChannelList();
            second.Add("1", new LuaChannel { ID = 1, Name = "Val", Direction = Direction.Output, NumberOfElements = 3 });
            LuaChannelSharedPropertyCandidateListTrimmer.Trim(() => new PPCID(1, 2, 3), bag, h, second, channels, facade);

            Assert.That(bag.ExistSharedProperty("Val"), Is.False);
            for (int i = 0; i < 3; i++)
            {
                Assert.That(bag.GetSharedPropertyByInternalName("Val[" + i + "]").TypeSending, Is.EqualTo(typeof(object)), "Val[" + i + "]");
            }
        }

        /// <summary>
        /// Starts a script with the given channels and code as the runtime does and runs check
        /// once it has initialised.
        /// </summary>
        private static void RunScript(LuaChannelList channels, string code, Action<LuaComponent, RecordingFacade> check)
        {
            RecordingFacade facade = new RecordingFacade();
            LuaComponent script = new LuaComponent();
            script.ID = new PPCID(1, 2, 14);
            script.AutoIncrementID = 14;
            script.CommunicationFacade = facade;
            script.RTValueStore = new MemoryRTValueStore();
            using (TempConfigStore store = new TempConfigStore())
            {
                script.ConnectToRTConfigDataStore(store.Manager);
                script.InitStaticProperties();
                script._Property_Channels = channels;
                script._Property_Code = new LuaCodeData { Code = code };
                script.InitDynamicProperties();
                script.AfterLoad();
                script.TurnOn();
                script.SendValuesAfterAllComponentsAreTurnedOn();
                try
                {
                    Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("Debug").Exists(d => ((string)d).Contains("Init done"))), Is.True);
                    check(script, facade);
                }
                finally
                {
                    script.TurnOff();
                    script.Dispose();
                    script.DisconnectFromRTConfigDataStore();
                }
            }
        }
    }
}
