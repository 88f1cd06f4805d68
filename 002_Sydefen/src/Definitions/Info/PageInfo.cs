using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A page of a project with its components and the pages below it.
    /// </summary>
    [Serializable]
    public class PageInfo
    {
        public PPCID ID { get; set; }

        public string Name { get; set; } = string.Empty;

        public bool IsMasterPage { get; set; }

        /// <summary>
        /// The master page shown below this page, the empty id when there is none.
        /// </summary>
        public PPCID MasterPageID { get; set; }

        public uint HorizontalResolution { get; set; }

        public uint VerticalResolution { get; set; }

        public PageInfoList SubPages { get; set; } = new PageInfoList();

        public ComponentInfoList Components { get; set; } = new ComponentInfoList();

        /// <summary>
        /// The drawing layers of the page (ID, name, state; the components name their layer).
        /// </summary>
        public LayerInfoList Layers { get; set; } = new LayerInfoList();
    }
}
