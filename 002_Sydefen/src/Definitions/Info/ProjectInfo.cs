using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A project of a solution with its top level pages.
    /// </summary>
    [Serializable]
    public class ProjectInfo
    {
        public PPCID ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The page the project starts with.
        /// </summary>
        public PPCID MainPage { get; set; }

        public PageInfoList Pages { get; set; } = new PageInfoList();

        /// <summary>
        /// The languages (LCIDs) the project is translated into.
        /// </summary>
        public IntegerList LCIDs { get; set; } = new IntegerList();

        public void AddPage(PageInfo Page)
        {
            Pages.Add(Page);
        }
    }
}
