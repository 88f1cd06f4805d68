using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MQTTnet.Protocol;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttCommon
{
    /// <summary>
    /// What the topics of the MQTT client and broker have in common: the topic, the factor numbers
    /// are divided by when sent (multiplied when received), the texts a boolean is sent as, the
    /// quality of service and retain flag, whether the topic is published and subscribed, and the
    /// payload profile whose fields become data points (their values kept until they are sent).
    /// </summary>
    [Serializable]
    public abstract class MqttChannelEntry : GatewayChannelEntry, ICloneable
    {
        #region Attributes
        [NonSerialized]
        private ProfileFieldValues _FieldValues;
        #endregion Attributes

        #region Properties
        public int ID { get; set; }

        public string Topic { get; set; } = string.Empty;

        public double Factor { get; set; } = 1.0;

        public string TrueString { get; set; } = "true";

        public string FalseString { get; set; } = "false";

        public MqttQualityOfServiceLevel Qos { get; set; } = MqttQualityOfServiceLevel.AtMostOnce;

        public bool Retain { get; set; }

        /// <summary>
        /// Values of the data point are published on the topic.
        /// </summary>
        public bool Publish { get; set; } = true;

        /// <summary>
        /// Messages on the topic reach the data point.
        /// </summary>
        public bool Subscribe { get; set; } = true;

        public string ProfileId { get; set; } = string.Empty;

        [XmlIgnore]
        private ProfileFieldValues FieldValues
        {
            get { return _FieldValues ?? (_FieldValues = new ProfileFieldValues()); }
        }
        #endregion Properties

        #region Field values
        public void SetFieldValue(string path, object value)
        {
            FieldValues.Set(path, value);
        }

        public void DiscardFieldValue(string path)
        {
            FieldValues.Discard(path);
        }

        public bool AllFieldValuesSet(List<string> paths)
        {
            return FieldValues.AllSet(paths);
        }

        public string GetFieldValueJsonString()
        {
            return FieldValues.ToJson();
        }
        #endregion Field values

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        /// <summary>
        /// Copies what all MQTT topics have of another one.
        /// </summary>
        protected void CopyChannelFrom(MqttChannelEntry other)
        {
            ID = other.ID;
            Name = other.Name;
            Topic = other.Topic;
            Factor = other.Factor;
            TrueString = other.TrueString;
            FalseString = other.FalseString;
            Qos = other.Qos;
            Retain = other.Retain;
            Publish = other.Publish;
            Subscribe = other.Subscribe;
            ProfileId = other.ProfileId;
            CopyReferencesFrom(other);
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            MqttChannelEntry clone = (MqttChannelEntry)MemberwiseClone();
            clone._FieldValues = null;
            return clone;
        }
        #endregion ISharedPropertyCandidate
    }
}
