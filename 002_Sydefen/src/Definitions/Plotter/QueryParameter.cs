using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// What a plotter asks its archive for.
    /// </summary>
    [Serializable]
    [DataContract]
    public class QueryParameter
    {
    }
}
