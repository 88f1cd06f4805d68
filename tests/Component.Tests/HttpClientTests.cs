using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.HttpClient;
using Sydefen.ComponentProvider.Components.HttpListener;
using Sydefen.Definitions.HttpClient;
using Sydefen.Definitions.HttpListener;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The HTTP client as the runtime drives it, posting to an HTTP listener component on this
    /// machine: a trigger posts the values of its event channels, the values of the reply go out
    /// on its polling channels.
    /// </summary>
    [TestFixture]
    public class HttpClientTests
    {
        [Test]
        public void TriggerPostsEventChannelsAndSendsTheReplyOnPollingChannels()
        {
            RecordingFacade listenerNet = new RecordingFacade();
            int port = HttpListenerTests.FreePort();
            HttpListenerComponent listener = HttpListenerTests.StartListener(listenerNet, port);
            // The listener's input channel "Cmd" is answered from here, its output channel "Temp"
            // gets the client's value: the channels of the same name are crossed.
            listener.SharedProperties.GetSharedPropertyByInternalName("Temp").ReceiveValue(7, DateTime.Now);

            RecordingFacade clientNet = new RecordingFacade();
            HttpClientComponent client = new HttpClientComponent();
            client.ID = new PPCID(1, 2, 6);
            client.CommunicationFacade = clientNet;
            client.RTValueStore = new MemoryRTValueStore();
            client.InitStaticProperties();
            HttpClientChannelList channels = new HttpClientChannelList();
            channels.Add("1", new HttpClientChannel { ID = 1, Name = "Cmd", ChannelType = ChannelTypeEnum.Event });
            channels.Add("2", new HttpClientChannel { ID = 2, Name = "Temp", ChannelType = ChannelTypeEnum.Polling });
            client.HttpClientChannels = channels;
            client.HttpServiceUrl = "http://127.0.0.1:" + port + "/";
            client.InitDynamicProperties();
            client.AfterLoad();
            client.TurnOn();
            client.SendValuesAfterAllComponentsAreTurnedOn();
            try
            {
                client.SharedProperties.GetSharedPropertyByInternalName("Cmd").ReceiveValue(true, DateTime.Now);
                client.SharedProperties.GetSharedPropertyByInternalName("SpInTriggerRequest").ReceiveValue(true, DateTime.Now);

                Assert.That(HttpListenerTests.WaitFor(() => listenerNet.SentOn("Cmd").Count == 1), Is.True);
                Assert.That(listenerNet.SentOn("Cmd")[0], Is.EqualTo(true));
                Assert.That(HttpListenerTests.WaitFor(() => clientNet.SentOn("Temp").Count == 1), Is.True);
                Assert.That(clientNet.SentOn("Temp")[0], Is.EqualTo(7));
            }
            finally
            {
                client.TurnOff();
                client.Dispose();
                listener.TurnOff();
                listener.Dispose();
            }
        }

        [Test]
        public void ATriggerBeforeTheStartIsCompletePostsTheEventChannels()
        {
            RecordingFacade listenerNet = new RecordingFacade();
            int port = HttpListenerTests.FreePort();
            HttpListenerComponent listener = HttpListenerTests.StartListener(listenerNet, port);

            HttpClientComponent client = new HttpClientComponent();
            client.ID = new PPCID(1, 2, 6);
            client.CommunicationFacade = new RecordingFacade();
            client.RTValueStore = new MemoryRTValueStore();
            client.InitStaticProperties();
            HttpClientChannelList channels = new HttpClientChannelList();
            channels.Add("1", new HttpClientChannel { ID = 1, Name = "Cmd", ChannelType = ChannelTypeEnum.Event });
            channels.Add("2", new HttpClientChannel { ID = 2, Name = "Level", ChannelType = ChannelTypeEnum.Event });
            client.HttpClientChannels = channels;
            client.HttpServiceUrl = "http://127.0.0.1:" + port + "/";
            client.InitDynamicProperties();
            client.AfterLoad();
            client.TurnOn();
            try
            {
                // SendValuesAfterAllComponentsAreTurnedOn has not run yet, and "Level" has had no value.
                client.SharedProperties.GetSharedPropertyByInternalName("Cmd").ReceiveValue(true, DateTime.Now);
                client.SharedProperties.GetSharedPropertyByInternalName("SpInTriggerRequest").ReceiveValue(true, DateTime.Now);

                Assert.That(HttpListenerTests.WaitFor(() => listenerNet.SentOn("Cmd").Count == 1), Is.True);
                Assert.That(listenerNet.SentOn("Cmd")[0], Is.EqualTo(true));
            }
            finally
            {
                client.TurnOff();
                client.Dispose();
                listener.TurnOff();
                listener.Dispose();
            }
        }
    }
}
