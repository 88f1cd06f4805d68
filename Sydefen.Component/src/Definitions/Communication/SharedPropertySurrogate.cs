using System;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// A shared property of a component as it was saved: its name and ID (the SPSGATE element of
    /// the saved shared property bag).
    /// </summary>
    [Serializable]
    [XmlType("SPSGATE")]
    public class SharedPropertySurrogate
    {
        public string Name { get; set; } = string.Empty;

        public SharedPropertyID SPID { get; set; }
    }
}
