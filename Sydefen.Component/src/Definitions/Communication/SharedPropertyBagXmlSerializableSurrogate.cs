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
        private List<SharedPropertySurrogate> _SPNameAndIDs = new List<SharedPropertySurrogate>();

        /// <summary>
        /// The names and IDs: once SPBag is set, those the bag holds now (so the surrogate is
        /// stored with the component's present shared properties), else the ones loaded.
        /// </summary>
        [XmlArray("SharedPropertySurrogateList")]
        public List<SharedPropertySurrogate> SPNameAndIDs
        {
            get
            {
                if (SPBag == null)
                {
                    return _SPNameAndIDs;
                }
                List<SharedPropertySurrogate> current = new List<SharedPropertySurrogate>();
                System.Collections.IEnumerator en = SPBag.GetSharedProperties();
                while (en.MoveNext())
                {
                    SharedProperty sp = (SharedProperty)en.Current;
                    current.Add(new SharedPropertySurrogate { Name = sp.Name, SPID = sp.SPID });
                }
                return current;
            }
            set { _SPNameAndIDs = value; }
        }

        /// <summary>
        /// The names and IDs as loaded (what PatchSharedProperties gives back to the bag).
        /// </summary>
        internal List<SharedPropertySurrogate> LoadedSurrogates
        {
            get { return _SPNameAndIDs; }
        }

        /// <summary>
        /// The bag of the component the surrogate belongs to (not saved).
        /// </summary>
        [XmlIgnore]
        public ISharedPropertyBag SPBag { get; set; }
    }
}
