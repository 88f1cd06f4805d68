// Stand-in for MQTTnet: application messages, topic filters and their builders, the factory, and topic matching.
using System;
using System.Collections.Generic;
using System.Text;
using MQTTnet.Client;
using MQTTnet.Protocol;
using MQTTnet.Server;

namespace MQTTnet
{
    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
        public bool Retain { get; set; }

        internal MqttApplicationMessage Clone()
        {
            return new MqttApplicationMessage { Topic = Topic, Payload = Payload, QualityOfServiceLevel = QualityOfServiceLevel, Retain = Retain };
        }
    }

    public class MqttApplicationMessageBuilder
    {
        private readonly MqttApplicationMessage _message = new MqttApplicationMessage { Payload = new byte[0] };

        public MqttApplicationMessageBuilder WithTopic(string topic) { _message.Topic = topic; return this; }
        public MqttApplicationMessageBuilder WithPayload(byte[] payload) { _message.Payload = payload ?? new byte[0]; return this; }
        public MqttApplicationMessageBuilder WithPayload(string payload) { _message.Payload = Encoding.UTF8.GetBytes(payload ?? ""); return this; }
        public MqttApplicationMessageBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel qos) { _message.QualityOfServiceLevel = qos; return this; }
        public MqttApplicationMessageBuilder WithAtLeastOnceQoS() { return WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce); }
        public MqttApplicationMessageBuilder WithExactlyOnceQoS() { return WithQualityOfServiceLevel(MqttQualityOfServiceLevel.ExactlyOnce); }
        public MqttApplicationMessageBuilder WithRetainFlag(bool retain = true) { _message.Retain = retain; return this; }

        public MqttApplicationMessage Build()
        {
            if (string.IsNullOrEmpty(_message.Topic))
                throw new InvalidOperationException("An application message needs a topic.");
            return _message;
        }
    }

    public class TopicFilter
    {
        public TopicFilter() { }
        public TopicFilter(string topic, MqttQualityOfServiceLevel qos) { Topic = topic; QualityOfServiceLevel = qos; }
        public string Topic { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
        public override string ToString() { return Topic + "@" + QualityOfServiceLevel; }
    }

    public class TopicFilterBuilder
    {
        private readonly TopicFilter _filter = new TopicFilter();
        public TopicFilterBuilder WithTopic(string topic) { _filter.Topic = topic; return this; }
        public TopicFilterBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel qos) { _filter.QualityOfServiceLevel = qos; return this; }
        public TopicFilterBuilder WithAtLeastOnceQoS() { return WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce); }
        public TopicFilterBuilder WithExactlyOnceQoS() { return WithQualityOfServiceLevel(MqttQualityOfServiceLevel.ExactlyOnce); }

        public TopicFilter Build()
        {
            if (string.IsNullOrEmpty(_filter.Topic))
                throw new InvalidOperationException("A topic filter needs a topic.");
            return _filter;
        }
    }

    public class MqttFactory
    {
        public IMqttClient CreateMqttClient() { return new MqttClient(); }
        public IMqttServer CreateMqttServer() { return new MqttServer(); }
    }

    /// <summary>Received message (client side: ClientId is the client's own id; server side: the publisher's).</summary>
    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(string clientId, MqttApplicationMessage applicationMessage)
        {
            ClientId = clientId;
            ApplicationMessage = applicationMessage;
        }

        public string ClientId { get; private set; }
        public MqttApplicationMessage ApplicationMessage { get; private set; }
    }

    /// <summary>MQTT topic filter matching: '+' one level, '#' the rest; '$' topics only by filters that name them.</summary>
    public static class MqttTopicFilterComparer
    {
        public static bool IsMatch(string topic, string filter)
        {
            if (topic == null || filter == null) return false;
            string[] t = topic.Split('/'), f = filter.Split('/');
            if (t[0].StartsWith("$") && (f[0] == "#" || f[0] == "+")) return false;
            for (int i = 0; i < f.Length; i++)
            {
                if (f[i] == "#") return true;
                if (i >= t.Length) return false;
                if (f[i] != "+" && f[i] != t[i]) return false;
            }
            return t.Length == f.Length;
        }
    }
}
