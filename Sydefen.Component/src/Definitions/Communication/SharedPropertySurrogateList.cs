using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// The saved shared properties of a component on their own: a SharedPropertySurrogateList
    /// element of SPSGATE elements, as the shared property bag surrogate stores its list.
    /// </summary>
    [Serializable]
    [XmlRoot("SharedPropertySurrogateList")]
    public class SharedPropertySurrogateList : List<SharedPropertySurrogate>
    {
    }
}
