using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Debugger;
using Sydefen.Definitions.Debugger;

namespace Component.Tests
{
    /// <summary>
    /// The debugger as the runtime drives it: a debug text received on a channel is shown (sent on
    /// its output) without the sender's prefix, and the channel is listed among the known
    /// identifiers with the component id the sender gave; a text of an unknown sender lands under
    /// "Other".
    /// </summary>
    [TestFixture]
    public class DebuggerTests
    {
        [Test]
        public void AChannelsTextIsShownAndItsSenderListed()
        {
            using (TempConfigStore store = new TempConfigStore())
            {
                ChannelList channels = new ChannelList();
                channels.Add(new Channel { ID = 1, Name = "Pump" });
                RecordingFacade facade = new RecordingFacade();
                DebuggerComponent debugger = ComponentRun.Start(new DebuggerComponent(), facade, configure: c =>
                {
                    c.ConnectToRTConfigDataStore(store.Manager);
                    c.SetValue("AddTimestampToMessages", false);
                    c.SetValue("Channels", channels);
                });
                try
                {
                    ComponentRun.Receive(debugger, "Pump", "Motor (42)$%&started");
                    Assert.That(facade.SentOn("DebugOut").Last(), Is.EqualTo("started"));
                    string known = (string)facade.SentOn("KnownIdentifiers").Last();
                    Assert.That(known, Does.Contain("42\tPump"));

                    ComponentRun.Receive(debugger, "DebugIn", "no prefix");
                    Assert.That((string)facade.SentOn("KnownIdentifiers").Last(), Does.Contain("Other"));
                }
                finally
                {
                    ComponentRun.Stop(debugger);
                }
            }
        }
    }
}
