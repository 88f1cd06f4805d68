using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A page a page switch can go to, with the pages below it.
    /// </summary>
    [Serializable]
    public class SwitchPageInfo : ICloneable
    {
        public PPCID PageID { get; set; }

        public string PageName { get; set; } = string.Empty;

        public string ProjectName { get; set; } = string.Empty;

        public bool IsMasterPage { get; set; }

        public List<SwitchPageInfo> SubPages { get; set; } = new List<SwitchPageInfo>();

        public object Clone()
        {
            SwitchPageInfo result = (SwitchPageInfo)MemberwiseClone();
            result.SubPages = SubPages.ConvertAll(p => (SwitchPageInfo)p.Clone());
            return result;
        }

        /// <summary>
        /// This page or the page below it with the given id, null when there is none.
        /// </summary>
        public SwitchPageInfo Find(PPCID ID)
        {
            if (PageID == ID)
            {
                return this;
            }
            foreach (SwitchPageInfo sub in SubPages)
            {
                SwitchPageInfo found = sub.Find(ID);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
