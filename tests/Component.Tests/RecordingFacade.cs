using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;

namespace Component.Tests
{
    /// <summary>
    /// Test helper in place of the runtime's communication framework: records what the shared
    /// properties send and which ones are taken off their nets.
    /// </summary>
    public class RecordingFacade : IComponentCommunicationFacade
    {
        public readonly List<KeyValuePair<string, object>> Sent = new List<KeyValuePair<string, object>>();
        public readonly List<string> DeletedFromNet = new List<string>();

        /// <summary>
        /// Raised after a value is recorded (name of the sending shared property, value).
        /// </summary>
        public event System.Action<string, object> ValueSent;

        public void SendValue(SharedProperty sharedProperty, object value)
        {
            lock (Sent)
            {
                Sent.Add(new KeyValuePair<string, object>(sharedProperty.Name, value));
            }
            ValueSent?.Invoke(sharedProperty.Name, value);
        }

        public void DeleteSPFromNet(SharedProperty sharedProperty)
        {
            DeletedFromNet.Add(sharedProperty.Name);
        }

        public void PublishSharedProperties(Sydefen.Definitions.IDs.PPCID projectID, ISharedPropertyBag sharedProperties)
        {
        }

        public List<object> SentOn(string name)
        {
            lock (Sent)
            {
                return Sent.FindAll(kv => kv.Key == name).ConvertAll(kv => kv.Value);
            }
        }
    }
}
