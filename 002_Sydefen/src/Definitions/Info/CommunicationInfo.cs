using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A component with its shared properties as the communication window shows it, with the
    /// names of the solution, project and page it lies in.
    /// </summary>
    [Serializable]
    public class CommunicationInfo : IDisposable
    {
        public SolutionID SolutionID { get; set; }

        public string SolutionName { get; set; } = string.Empty;

        public string ProjectName { get; set; } = string.Empty;

        public string PageName { get; set; } = string.Empty;

        public PPCID ComponentID { get; set; }

        public string ComponentName { get; set; } = string.Empty;

        /// <summary>
        /// Component type name.
        /// </summary>
        public string Type { get; set; } = string.Empty;

        public uint ComponentMakroID { get; set; }

        public bool IsMakroComponent { get; set; }

        public List<SharedPropertyInfo> SharedProperties { get; set; } = new List<SharedPropertyInfo>();

        public void Dispose()
        {
            SharedProperties.Clear();
        }
    }
}
