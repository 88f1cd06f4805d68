using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// The shared properties a component had when it was saved (SPBXSS element): the names and IDs
    /// it may add again when it loads, e.g. data points the editor created for it.
    /// </summary>
    [Serializable]
    [XmlRoot("SPBXSS")]
    public class SharedPropertyBagXmlSerializableSurrogate
    {
        [XmlArray("SharedPropertySurrogateList")]
        public List<SharedPropertySurrogate> SPNameAndIDs { get; set; } = new List<SharedPropertySurrogate>();

        /// <summary>
        /// The bag of the component the surrogate belongs to (not saved).
        /// </summary>
        [XmlIgnore]
        public ISharedPropertyBag SPBag { get; set; }
    }
}
