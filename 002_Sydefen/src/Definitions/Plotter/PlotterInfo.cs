using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// A plotter of the project that channels can be cloned from.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlotterInfo
    {
    }
}
