using System;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// A property of the BACnet server's device object that the project sets: the property id,
    /// its application tag and its default value; the server gives each one a shared property
    /// (its value) under the entry's name.
    /// </summary>
    [Serializable]
    public class BacNetServerProperty : SharedPropertyCandidateEntry
    {
        #region Properties
        public BacnetPropertyIds Property { get; set; }
        public BacnetApplicationTags ApplicationTag { get; set; }
        public object DefaultValue { get; set; }
        #endregion Properties

        #region ISharedPropertyCandidate
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            BacNetServerProperty other = (BacNetServerProperty)isc;
            Name = other.Name;
            Property = other.Property;
            ApplicationTag = other.ApplicationTag;
            DefaultValue = other.DefaultValue;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new[] { typeof(object) };
        }
        #endregion ISharedPropertyCandidate
    }
}
