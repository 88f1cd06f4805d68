using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Rights
{
    /// <summary>
    /// A right that groups are given. A page right names the page it opens (PageID); other rights
    /// have the empty id there.
    /// </summary>
    [Serializable]
    public class EiSUserRight : ICloneable
    {
        public GuidID ID { get; set; }

        public string Name { get; set; } = string.Empty;

        public PPCID PageID { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
