using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// A net whose values a plotter subscribes to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SubscripedNet
    {
    }
}
