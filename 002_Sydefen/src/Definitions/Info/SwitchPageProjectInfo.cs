using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A project with the pages a page switch can go to.
    /// </summary>
    [Serializable]
    public class SwitchPageProjectInfo : ICloneable
    {
        public PPCID ProjectID { get; set; }

        public string ProjectName { get; set; } = string.Empty;

        public List<SwitchPageInfo> Pages { get; set; } = new List<SwitchPageInfo>();

        public object Clone()
        {
            SwitchPageProjectInfo result = (SwitchPageProjectInfo)MemberwiseClone();
            result.Pages = Pages.ConvertAll(p => (SwitchPageInfo)p.Clone());
            return result;
        }
    }
}
